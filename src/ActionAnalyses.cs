using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Reports what the player does (0 opens or clicks something, 1 starts and 2 ends a tutorial,
/// 3 installs a course, 4 is shown a purchase) to the server, POSTed to /learners/actions.
/// </summary>
public class ActionAnalyses : MonoBehaviour
{
	static ActionAnalyses _instance;
	public static ActionAnalyses instance
	{
		get
		{
			if (!_instance)
			{
				GameObject go = new GameObject("ActionAnalyses");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ActionAnalyses>();
			}
			return _instance;
		}
	}

	public void UploadData(string gameCode, int action, string desc = "")
	{
		Hashtable record = new Hashtable();
		record["game"] = gameCode;
		record["action"] = action;
		record["desc"] = desc;
		record["created_at"] = DateTime.Now.Add(BrarezaSetting.timeOffset).ToString("yyyy-MM-dd HH:mm:ss");
		Hashtable p = new Hashtable();
		p["tokens"] = BrarezaSetting.currUser.token;
		p["action"] = record;
		string url = string.Format("{0}/learners/actions?version=3&auth_string={1}", BrarezaSetting.currApiHost, BrarezaSetting.sParam);
		StartCoroutine(NWWW.doWebAsyncAccess(url, OnUploaded, p, this));
	}

	void OnUploaded(bool success, object data, object extra)
	{
		if (!success)
			Debug.LogWarning("action upload failed: " + ((NWWW)extra).error);
	}
}

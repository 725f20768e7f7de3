/*
 * Keeps a queue of finished game results and uploads them one at a time in a coroutine that lives
 * for the whole session. AddResult enqueues, commitResult sends the head through commitOneResult,
 * and the outcome decides whether the entry is dropped or the queue is written to a local file for
 * the next launch. Start first reloads that file, and firstStart tracks whether the queue still
 * mirrors it. signParam computes the signature each result carries.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultCommiter : MonoBehaviour
{
    private static ResultCommiter _instance = null;
    private ResultCommiter()
    {
        _instance = this;
    }

    public static ResultCommiter instance
    {
        get
        {
            // Created on first access as a new persistent GameObject; its Start then loads the
            // saved queue and starts the upload loop.
            if (!_instance)
            {
                GameObject go = new GameObject("ResultCommiter");
                _instance = go.AddComponent<ResultCommiter>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public bool firstStart = false;
    public bool uploadSuccess = false;
    private bool isTimeOut = false;
	public bool isUploaing = false;

    public List<GameResult> results = new List<GameResult>();

    public void BeginCommit()
    {
    }

    #region EventResult

    public event Action<bool> OnSuccessUploadData;


    #endregion

    void Start()
    {
        firstStart = true;
        loadResult();
        StartCoroutine(commitResult());
    }

    void OnDestroy()
    {

        StopAllCoroutines();
        _instance = null;
    }

    float UpLoadTimer = 0.0f;

    IEnumerator commitResult()
    {
        while (true)
        {
            // With an empty queue the coroutine polls once per fixed update; a new entry clears
            // isTimeOut so the next attempt is not skipped.
            if (results.Count == 0)
            {
                while (true)
                {
                    yield return new WaitForFixedUpdate();
                    if (results.Count > 0)
                    {
                        isTimeOut = false;
                        break;
                    }
                }
            }

            uploadSuccess = false;
            GameResult r = results[0];
            if (r != null)
            {
                UpLoadTimer = 0.0f;

                // With isTimeOut set, the upload is skipped and uploadSuccess stays false, so the
                // entry goes straight to the failure branch.
                if (!isTimeOut)
                {
                    yield return StartCoroutine(commitOneResult(r, r.token, true));
                }
                if (uploadSuccess)
                {
                    // During the first pass after launch the file is rewritten with what remains,
                    // so each uploaded saved result leaves the file.
                    results.RemoveAt(0);
                    if (firstStart)
                        RemoveOneSaveResult();
                    Debug.Log("上传用时" + UpLoadTimer);
                    if (Result.Instance)
                    {
                        Result.Instance.gameUI.resultUI.ShowUploadProgress("成绩上传成功");
                        Loading.LoadLevel("Main");
                    }


                    if (FitnessResult.Instance)
                    {
                        FitnessResult.Instance.FitnessResultUi.ShowUploadProgress("成绩上传成功");
                        Loading.LoadLevel("Main");
                    }

                }
                else
                {
                    if (Result.Instance)
                    {
                        Result.Instance.gameUI.resultUI.ShowUploadProgress("成绩上传失败，已保存本地，重启客户端后自动上传");
                    }

                    if (FitnessResult.Instance)
                    {
                        FitnessResult.Instance.FitnessResultUi.ShowUploadProgress("成绩上传失败，已保存本地，重启客户端后自动上传");
                    }

                    // Outside the first pass, the file is reloaded so a result added this session
                    // is merged with the saved ones; during the first pass the queue already holds
                    // them. saveResult then writes and empties the queue, so the loop idles until
                    // AddResult is called again.
                    if (!firstStart)
                    {
                        loadResult();
                    }
                    else
                    {
                        firstStart = false;
                    }
                    saveResult();
                    isTimeOut = true;
                }

                // Raised after every attempt with its outcome, not only on success.
                if (OnSuccessUploadData != null)
                {
                    OnSuccessUploadData(uploadSuccess);
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator commitOneResult(GameResult r, string token, bool commitPhotos)
    {
		isUploaing = true;
		Hashtable record = new Hashtable ();
        string shortName = string.Empty;
        // shortName starts empty, so it always becomes the game name.
        if (shortName.Length == 0)
        {
            shortName = r.gameName;
        }

		record ["game"] = shortName;
		record ["score"] = r.gameScore;
		record ["minutes"] = r.gameTime;
		record ["calories"] = r.calorie;
		record ["key"] = r.key;
		record ["created_at"] = r.playDateTime;
		record ["watch_video"] = r.isWatchVideo;
        if(r.eventID.Length > 0)
        { 
            record["activity"] = r.eventID;
        }

        ArrayList photos = new ArrayList();
		if (commitPhotos)
		{
			foreach (string image in r.photoString)
			{
				// The data URI prefix is added here, so stored photo strings are kept without it.
				photos.Add("data:image/jpeg;base64," + image);
			}
		} 
		record ["photos"] = photos;

		// The body carries the token, the record and the sign precomputed on the result.
		Hashtable p = new Hashtable ();
		p ["tokens"] = token;
		p ["record"] = record;
		p ["sign"] = r.sign;
        string url = string.Format("{0}/learners/records?version=3&auth_string={1}", BrarezaSetting.currApiHost, BrarezaSetting.sParam);

        NWWW.NAsyncCallback onCallback = delegate(bool success, object data, object extra)
        {
            if (success)
            {
                NWWW nw = extra as NWWW;
                string info = nw.text;
                Hashtable hash = JSON.JsonDecode(info) as Hashtable;
                // A reply that does not decode to a table counts as failure, and "status" must be
                // a boxed bool or the cast throws; a failed request leaves uploadSuccess false as
                // commitResult set it.
                uploadSuccess = (hash == null) ? false : (bool)hash["status"];
                isTimeOut = uploadSuccess ? false : true;
            }
			isUploaing = false;
        };
		yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onCallback, p, this));

        if (!uploadSuccess)
        {
            Debug.Log("commit one " + r.user + "  " + r.gameName + "  " + r.gameScore + "  " + r.gameTime + "  " + r.playDateTime + "  " + uploadSuccess);
        }
        AppStatus.instance.Hide();
    }

    #region load & Save
    public void loadResult()
    {
        // A missing file reads as an empty list, and content that is not a JSON array is treated
        // the same way. Entries are appended to results without clearing it, and those with an
        // empty game name are skipped.
        string filename = Application.persistentDataPath + "/local.save";
		Debug.Log (filename);
        string code = "[]";
        if (File.Exists(filename))
        {
            code = File.ReadAllText(filename);
        }

        ArrayList array = JSON.JsonDecode(code) as ArrayList;
        if (array == null)
            array = new ArrayList();

        foreach (Hashtable t in array)
        {
            GameResult result = GameResult.LoadFromJSON(t);
            if (result.gameName.Length > 0)
            {
                results.Add(result);
                Debug.Log("读取结果数量" + results.Count);
            }
        }
    }

    /// <summary>
    /// Counts every entry in the saved file, including ones loadResult would skip.
    /// </summary>
    public int GetResultNum()
    {
        //with json codes
        string filename = Application.persistentDataPath + "/local.save";
        string code = "[]";
        if (File.Exists(filename))
        {
            code = File.ReadAllText(filename);
        }

        ArrayList array = JSON.JsonDecode(code) as ArrayList;

        if (array != null)
        {
            return array.Count;
        }
        else
        {
            return 0;
        }
    }

    void saveResult()
    {
        ArrayList array = new ArrayList();
        foreach (GameResult r in results)
        {
            if (!array.Contains(r.SaveToJSON()))
            {
                // The check admits entries while the list holds 10 or fewer, so at most 11 results
                // are written; the in-memory queue is then emptied.
                if (array.Count <= 10)
                {
                    array.Add(r.SaveToJSON());
                }
            }
        }
        string code = JSON.JsonEncode(array);
        string filename = Application.persistentDataPath + "/local.save";
        File.WriteAllText(filename, code);
        results.Clear();
    }

    /// <summary>
    /// Rewrites the file from the current queue with no size limit and leaves the queue intact.
    /// </summary>
    void RemoveOneSaveResult()
    {
        ArrayList array = new ArrayList();
        foreach (GameResult r in results)
        {
            if (!array.Contains(r.SaveToJSON()))
            {
                array.Add(r.SaveToJSON());
            }
        }
        string code = JSON.JsonEncode(array);
        string filename = Application.persistentDataPath + "/local.save";
        File.WriteAllText(filename, code);
    }
    #endregion

    public void AddResult(GameResult r)
    {
        Debug.Log("AddResult      ==========" + r);
        results.Add(r);
    }

    void Update()
    {
    }

    #region 供服务器和ResultCommit计算验证信息
    public static string signParam(
        string gameScore,
        string gameTime,
        string calorie,
        string key,
        string playDateTime,
        string gameName,
        string token

        )
    {
        // After sorting, the joined string runs calories, created_at, game, key, minutes, score,
        // followed by the unsorted token; its SHA-1 is returned as 40 lowercase hex characters.
        List<string> signList = new List<string>();
        var item = "score" + gameScore.ToString();
        signList.Add(item);
        item = "minutes" + gameTime.ToString();
        signList.Add(item);
        item = "calories" + calorie.ToString();
        signList.Add(item);
        item = "key" + key;
        signList.Add(item);
        item = "created_at" + playDateTime;
        signList.Add(item);
        item = "game" + gameName;
        signList.Add(item);
        signList.Sort();
        signList.Add(token);
        byte[] encBuffer = System.Text.Encoding.Default.GetBytes(string.Join(string.Empty, signList.ToArray()));
        byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(encBuffer);
        string ret = BitConverter.ToString(hash).ToLower().Replace("-", string.Empty);
        return ret;

    }
    #endregion
}

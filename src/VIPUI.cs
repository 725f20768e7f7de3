using UnityEngine;
using System.Collections;

/// <summary>
/// Panel with the user's membership, shown after a membership purchase. It asks the server for the
/// user's info again, as the purchase changed it.
/// </summary>
public class VIPUI : MonoBehaviour
{
	public UILabel info;

	public void ShowVipInfo()
	{
		// It only shows the membership: it is no dialog (pushed, nothing closed it, and the lobby's keys were dead under it).
		gameObject.SetActive(true);
		ShowInfo(BrarezaSetting.currUser.data);
		StartCoroutine(RefreshInfo());
	}

	IEnumerator RefreshInfo()
	{
		NWWW.NAsyncCallback onInfo = delegate (bool success, object data, object extra)
		{
			Hashtable reply = data as Hashtable;
			if (success && reply != null && (bool)reply["status"])
			{
				BrarezaSetting.currUser.data.vip = UserData.Convert(reply).vip;
				ShowInfo(BrarezaSetting.currUser.data);
			}
		};
		string url = string.Format("{0}/learners/info?tokens={1}&version=3&auth_string={2}", BrarezaSetting.currApiHost, BrarezaSetting.currUser.token, BrarezaSetting.sParam);
		yield return StartCoroutine(NWWW.doWebAsyncAccess(url, onInfo, null, this));
	}

	void ShowInfo(UserData d)
	{
		info.text = d.vip > 0 ? string.Format("{0}\n会员等级：{1}", d.nickname, d.vip) : string.Format("{0}\n会员开通中", d.nickname);
	}
}

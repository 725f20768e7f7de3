/*
 * Holds one finished play session and converts it to and from the Hashtable form used by the JSON
 * encoder, so results can be queued, saved to disk and uploaded. LoadFromJSON and SaveToJSON use
 * the same keys, except that the video flag is stored as "watch_video" and the event ID as an
 * optional "activity".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameResult
{
    public string user;
    public string playDateTime;
    public string gameName;
    public int gameTime;
    public int gameScore;
    public int calorie;
    public string key;
    public string token;
    public string remark;
    public string sign;
	public bool isWatchVideo;

    //图片
    public List<string> photoString = new List<string>();
    //活动ID链接地址后缀
    public string eventID = string.Empty;

    public static GameResult LoadFromJSON(Hashtable t)
    {
		GameResult ret = new GameResult();
		ret.user = (string)t["user"];
		ret.playDateTime = (string)t["playDateTime"];
		ret.gameName = (string)t["gameName"];
		// The casts unbox through float, so numeric fields must arrive as boxed floats; a stored
		// 12.9 becomes 12, and a boxed int or a missing key throws here.
		ret.gameTime = (int)((float)t["gameTime"]);
		ret.gameScore = (int)((float)t["gameScore"]);
		ret.calorie = (int)((float)t["calorie"]);
		ret.key = (string)t["key"];
		ret.token = (string)t["token"];
		ret.remark = (string)t["remark"];
		ret.sign = (string)t["sign"];
		// "watch_video" and "photoString" are required: unboxing a missing flag throws, and so
		// does iterating a missing photo list.
		ret.isWatchVideo = (bool)t ["watch_video"];
		// An absent "activity" key gives an empty ID, which matches SaveToJSON writing that key
		// only when the ID is non-empty.
		ret.eventID = t["activity"]!=null?(string)t["activity"]:string.Empty;
        foreach (string item in (ArrayList)t["photoString"])
        {
            ret.photoString.Add(item);
        }
		return ret;
    }

    public Hashtable SaveToJSON()
    {
		Hashtable ret = new Hashtable();
        ret["user"] = user;
        ret["playDateTime"] = playDateTime;
        ret["gameName"] = gameName;
        ret["gameTime"] = gameTime;
        ret["gameScore"] = gameScore;
        ret["calorie"] = calorie;
        ret["key"] = key;
        ret["token"] = token;
        ret["remark"] = remark;
        ret["sign"] = sign;
        ret ["watch_video"] = isWatchVideo;
        if (eventID.Length > 0)
        {
            ret["activity"] = eventID;
        }
        ArrayList ps = new ArrayList();
        foreach (string item in photoString)
        {
            ps.Add(item);
        }
        ret["photoString"] = ps;

        return ret;
    }

    /// <summary>
    /// Log form of the result: the same table as SaveToJSON, encoded without the photo list.
    /// </summary>
    public override string ToString()
    {
        Hashtable t = SaveToJSON();
        t.Remove("photoString");//超大、超长不处理
        return JSON.JsonEncode(t);
    }
}

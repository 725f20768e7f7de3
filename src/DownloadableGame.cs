/*
 * Builds one downloadable game entry from a Hashtable, reading each key through
 * HashTableWrapper.GetValue with a per-key default. Several keys differ from their fields:
 * "guideimageUrl" fills guideimageurl, "size" fills sourceSize, "layout_id" fills layoutID, and
 * the "_vod_size" keys fill the video size fields. price and tutorialMd5 are never set by the
 * constructor and keep their field defaults. HasTag and ToString work only on the parsed fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class DownloadableGame 
{
	public DownloadableGame(Hashtable t)
	{
		MyUtility.HashTableWrapper o = new MyUtility.HashTableWrapper(t);
		name = o.GetValue<string>("name", string.Empty);
		code = o.GetValue<string>("code", string.Empty);
		popular = o.GetValue<float>("popular", 0);
		paid = o.GetValue<bool>("paid", false);
		free = o.GetValue<bool>("free", false);
		url = o.GetValue<string>("url", string.Empty);
		version = o.GetValue<string>("version", 0);
		md5 = o.GetValue<string>("md5", string.Empty);
		imageUrl = o.GetValue<string>("imageUrl", string.Empty);
		imageVersion = o.GetValue<int>("imageVersion", 0);
		guideimageurl = o.GetValue<string>("guideimageUrl", string.Empty);
		sourceSize = o.GetValue<int>("size", 0);
		// Adds exactly one tag per construction, an empty string when "tagname" is absent.
		tags.Add(o.GetValue<string>("tagname", string.Empty));
		weixinQRCode = o.GetValue<string>("weixinQRCode", string.Empty);
		star = o.GetValue<float>("star", 0);
		main_vod = o.GetValue<string>("main_vod", string.Empty);
		mainVideoSize = o.GetValue<int>("main_vod_size", 0);
		side_vod = o.GetValue<string>("side_vod", string.Empty);
		sideVideoSize = o.GetValue<int>("side_vod_size", 0);
		tutorial_vod = o.GetValue<string>("tutorial_vod", string.Empty);
		tutorialVideoSize = o.GetValue<int>("tutorial_vod_size", 0);

		// The default of 4 matches the field initialiser, so a missing key leaves type unchanged.
		type = o.GetValue<int>("type", 4);
        layout = o.GetValue<int>("layout", 0);
        id = o.GetValue<string>("id", string.Empty);
        layoutID = o.GetValue<string>("layout_id", string.Empty);
        param = o.GetValue<string>("param", string.Empty);
	}

    public string name = string.Empty;
    public string code = string.Empty;
    public string url = string.Empty;
	public int version;
	public string md5;
	public float price;
	public string imageUrl = string.Empty;
	public int imageVersion;
	public List<string> tags = new List<string>();
	public bool paid;
	public float popular;
	public string weixinQRCode = string.Empty;
	public float star;
	public bool free;
	public string main_vod = string.Empty;
	public int mainVideoSize;
	public string side_vod = string.Empty;
	public int sideVideoSize;
	public string tutorial_vod = string.Empty;
	public int tutorialVideoSize;
	public string guideimageurl = string.Empty;
	public int sourceSize;
	public int type = 4;
    public string id = string.Empty;
    public int layout;
    public string layoutID = string.Empty;
    public string param = string.Empty;

	public string tutorialMd5;
	public override string ToString()
	{
		// Prints only the download and pricing fields, not videos, tags or layout.
		return string.Format("[DownloadableGame name={0}, code={1}, url={2}, version={3}, md5={4}, price={5}, imageUrl={6}, imageVersion={7}]", name, code, url, version.ToString(), md5, price.ToString(), imageUrl, imageVersion);
	}
	
	/// <summary>
	/// Exact, case-sensitive match against each entry; false when tags is empty.
	/// </summary>
	public bool HasTag(string tag)
	{
		foreach(string t in tags)
		{
			if(tag == t)
			{
				return true;
			}
		}
		return false;
	}
	
}

/*
 * Describes one playable segment: front and side clip names with start and end times, optional
 * subtitle, audio, record and frame files, and an fps and a pass value. FromJson builds a segment
 * from a decoded hashtable and remembers the root folder. ToJson turns it back into a hashtable of
 * bare file names. Load then fetches the referenced files one after another through WWW into
 * recordBytes, clip, assText and recordFrame. Load needs a segment made by FromJson, since only
 * that sets the root folder used to resolve each file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class GameSegment {
    /// <summary>
    /// Kept out of Unity serialization, so it is not stored with the segment.
    /// </summary>
    [System.NonSerialized]
    public bool expand = true;
    public float frontStart = 0f;
    public float frontEnd = 0f;
    public float sideStart = 0f;
    public float sideEnd = 0f;
    public string front = string.Empty;
    public string side = string.Empty;
    public string ass = string.Empty;
    public string audio = string.Empty;
    public string record = string.Empty;
    public string frame = string.Empty;
    public float fps = 3;
    public float pass = 95;
    public byte[] recordBytes = null;
    public AudioClip clip = null;
    public MotionSegment[] recordFrame = new MotionSegment[0];
    public string assText = string.Empty;

    /// <summary>
    /// Root folder of the package. It is set only in FromJson, so a segment built with the plain
    /// constructor keeps it empty.
    /// </summary>
    private string path = string.Empty;
    private bool streamAudioClip = false;

    public GameSegment() { }

    public static GameSegment FromJson(Hashtable d, string path)
    {
        GameSegment seg = new GameSegment();
        seg.path = path;
        MyUtility.HashTableWrapper hash = new MyUtility.HashTableWrapper(d);
        seg.front = hash.GetValue<string>("front", string.Empty);
        seg.side = hash.GetValue<string>("side", string.Empty);
        seg.ass = hash.GetValue<string>("ass", string.Empty);
        seg.audio = hash.GetValue<string>("audio", string.Empty);
        seg.record = hash.GetValue<string>("record", string.Empty);
        seg.frame = hash.GetValue<string>("frame", string.Empty);
        seg.fps = hash.GetValue<float>("fps", 3);
        seg.pass = hash.GetValue<float>("pass", 95);
        seg.frontStart = hash.GetValue<float>("frontStart", 0f);
        seg.frontEnd = hash.GetValue<float>("frontEnd", 0f);
        seg.sideStart = hash.GetValue<float>("sideStart", 0f);
        seg.sideEnd = hash.GetValue<float>("sideEnd", 0f);

        // Only front and side become full paths here: path "pkg" and front "a.mp4" give
        // "pkg/a.mp4". The other names stay relative and are resolved in Load.
        if (seg.front.Length > 0)
            seg.front = path + "/" + seg.front;

        if (seg.side.Length > 0)
            seg.side = path + "/" + seg.side;

        Debug.Log("GameSegment FromJson");

        return seg;
    }

    /// <summary>
    /// getFileName strips the folder again, so "pkg/a.mp4" is written as "a.mp4" and a FromJson
    /// then ToJson round trip keeps the same names.
    /// </summary>
    public static Hashtable ToJson(GameSegment seg)
    {
        return new Hashtable()
        {
            {"front", getFileName(seg.front)},
            {"frontStart", seg.frontStart},
            {"frontEnd", seg.frontEnd},
            {"side", getFileName(seg.side)},
            {"sideStart", seg.sideStart},
            {"sideEnd", seg.sideEnd},
            {"ass", getFileName(seg.ass)},
            {"audio", getFileName(seg.audio)},
            {"record", getFileName(seg.record)},
            {"frame", getFileName(seg.frame)},
            {"fps", seg.fps},
            {"pass", seg.pass}
        };
    }

    /// <summary>
    /// Encodes recordFrame as one JSON array element per MotionSegment, in array order.
    /// </summary>
    public static string FramesToJson(GameSegment seg)
    {
        ArrayList d = new ArrayList();
        foreach (MotionSegment md in seg.recordFrame)
        {
            d.Add(md.ToJSON());
        }

        return JSON.JsonEncode(d);
    }

    public List<string> GetFiles()
    {
        List<string> ret = new List<string>();
        ret.Add(this.ass);
        ret.Add(this.frame);
        ret.Add(this.audio);
        ret.Add(this.record);
        ret.Add(this.front);
        ret.Add(this.side);
        return ret;
    }

    private static string getFileName(string path)
    {
        return Path.GetFileName(path);
    }

    public override string ToString()
    {
        return string.Format("[GameSegment {0}   {1}]", frontStart.ToString(), frontEnd.ToString());
    }

    public IEnumerator ReloadAudio()
    {
        if (audio.Length > 0)
        {
            string url = GameManager.getResourcePath(path, audio);
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // Passing false then true asks for a 2D clip that streams rather than being fully
                // decoded first.
                clip = www.GetAudioClip(false, true);
            }
        }
        else
        {
            // With no audio the name stays empty, so later Length checks in Load or here still work.
            audio = string.Empty;
        }
    }

    /// <summary>
    /// Each file is requested only when its name is non-empty, and each request is awaited before
    /// the next one starts. A request that returns an error is skipped and leaves that field at its
    /// previous value.
    /// </summary>
    public IEnumerator Load()
    {
        if (record.Length > 0)
        {
            string url = GameManager.getResourcePath(path, record);
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                recordBytes = www.bytes;
            }
        }

        if (audio.Length > 0)
        {
            string url = GameManager.getResourcePath(path, audio);

            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                clip = www.GetAudioClip(false, true);
            }
        }

        if (ass.Length > 0)
        {
            string url = GameManager.getResourcePath(path, ass);
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                assText = www.text;
            }
        }

        if (frame.Length > 0)
        {
            string url = GameManager.getResourcePath(path, frame);
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // Replaces recordFrame, the same array that FramesToJson encodes.
                recordFrame = MotionSegment.LoadFromJSON(www.text);
            }
        }

        yield break;
    }

}

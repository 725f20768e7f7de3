/*
 * Holds one game package: its name, code, time, name texture and four GameSegment parts, and moves
 * them to and from JSON. Save encodes the fields to a JSON string with each file reduced to its
 * bare name. Load reads a decoded hashtable back, then runs each rebuilt segment's own Load as a
 * coroutine on a host MonoBehaviour. GetFiles gathers every file path the package and its segments
 * refer to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class GamePackage {
    public string name = string.Empty;
    public string code = string.Empty;
    public float time = 0f;
    public string nameTexturePath = string.Empty;
    public Texture2D nameTexture = null;
    public GameSegment training = new GameSegment();
    public GameSegment tutorial = new GameSegment();
    public GameSegment positionH = new GameSegment();
    public GameSegment positionV = new GameSegment();

    public ArrayList photoTimeGroup = new ArrayList();

    private static string getFileName(string path) {
        return Path.GetFileName(path);
    }

    /// <summary>
    /// Always returns 25 entries: the name texture path, then six from each segment in the order
    /// horizontal, vertical, tutorial, training. Unset paths come through as empty strings.
    /// </summary>
    public List<string> GetFiles()
    {
        List<string> ret = new List<string>();
        ret.Add(nameTexturePath);
        ret.AddRange(positionH.GetFiles());
        ret.AddRange(positionV.GetFiles());
        ret.AddRange(tutorial.GetFiles());
        ret.AddRange(training.GetFiles());

        return ret;
    }

    /// <summary>
    /// Segment files are written through GameSegment.ToJson, so only file names go into the JSON
    /// and the root folder is supplied again at load time.
    /// </summary>
    public string Save()
    {
        string jsonString = string.Empty;
        jsonString = JSON.JsonEncode(new Hashtable()
        {
            {"name", name},
            {"code", code},
            {"time", time},
            {"nameTexture", getFileName(nameTexturePath)},
            {"positionHorizon", GameSegment.ToJson(positionH)},
            {"positionVertical", GameSegment.ToJson(positionV)},
            {"tutorial", GameSegment.ToJson(tutorial)},
            {"training", GameSegment.ToJson(training)}
        });
        return jsonString;
    }

    /// <summary>
    /// Each key is optional, and a missing one leaves the current value. Only tutorial and training
    /// are rebuilt, and training starts loading only after the tutorial coroutine has finished.
    /// </summary>
    public IEnumerator Load(string pathRoot, Hashtable package, MonoBehaviour mb)
    {
        if (package.ContainsKey("name"))
            name = (string)package["name"];
        if (package.ContainsKey("code"))
            code = (string)package["code"];
        if (package.ContainsKey("time"))
            time = (float)package["time"];

        if (package.ContainsKey("phototime"))
            photoTimeGroup = (ArrayList)package["phototime"];

        if(package.ContainsKey("tutorial"))
        {
            tutorial = GameSegment.FromJson(package["tutorial"] as Hashtable, pathRoot);
            yield return mb.StartCoroutine(tutorial.Load());
        }
        if (package.ContainsKey("training"))
        {
            training = GameSegment.FromJson(package["training"] as Hashtable, pathRoot);
            yield return mb.StartCoroutine(training.Load());
        }
    }

    public void Release()
    { }
}

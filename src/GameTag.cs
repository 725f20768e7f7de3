/*
 * Keeps a static list of tags fetched from a URL, each with a name, an integer value and a sort
 * key. It also offers lookup by name and a comparison that orders tags by sort key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameTag
{
    public string name = string.Empty;
    public int value = 0;
    public int sortBy = 0;
    public GameTag(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// The value is read as a string and then parsed, so a missing key gives 0. sortBy is not read
    /// and stays 0.
    /// </summary>
    public GameTag(Hashtable t)
    {
        MyUtility.HashTableWrapper hash = new MyUtility.HashTableWrapper(t);
        string valString = hash.GetValue<string>("value", "0");
        value = int.Parse(valString);
        name = hash.GetValue<string>("name", string.Empty);
    }

    /// <summary>
    /// Orders by sortBy, descending: l.sortBy 1 and r.sortBy 5 give 4, so l sorts after r.
    /// </summary>
    public static int Comparer(GameTag l, GameTag r)
    {
        return r.sortBy - l.sortBy;
    }

    public delegate ArrayList DataConverter(string data);
    public static List<GameTag> tags = new List<GameTag>();
    public static IEnumerator GetTagsList(string url,MonoBehaviour m, DataConverter converter= null)
    {
        // The list is emptied before the request, so it stays empty if the request fails. On
        // success, a fixed first entry with value 0 goes ahead of the fetched tags.
        tags.Clear();
        NWWW.NAsyncCallback onLoad = delegate (bool success, object data, object extra)
        {
            if (success)
            {
                NWWW www = extra as NWWW;


                ArrayList arr;
                if (converter != null)
                    arr = converter(www.text);
                else
                    arr = JSON.JsonDecode(www.text) as ArrayList;

                Hashtable temp = new Hashtable();
                temp.Add("value", "0");
                temp.Add("name", "我的");
                tags.Add(new GameTag(temp));
                foreach (Hashtable t in arr)
                    tags.Add(new GameTag(t));
            }
        };
        yield return m.StartCoroutine(NWWW.doWebAsyncAccess(url, onLoad, null, m));
    }

    public static List<GameTag> GetTags()
    {
        return tags;
    }

    /// <summary>
    /// Linear search that returns the first tag whose name matches exactly, or null.
    /// </summary>
    public static GameTag GetTag(string n)
    {
        foreach (GameTag t in tags)
            if (t.name == n)
                return t;
        return null;
    }
}

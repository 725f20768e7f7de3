/*
 * Loads .ogg voice clips from six subfolders and plays a random clip of a chosen category.
 * LoadAllFile first scans each folder for names, then makes one dictionary per folder and starts
 * one coroutine per file; each coroutine adds its clip when its load completes, so a category
 * fills gradually. Folder position is the category index: excellent, good, pass, fail, motion and
 * quiet map to Excellent, Good, Normal, Fail, Motion and Stop. Other components reach the instance
 * through the static field set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameAudiomanager : MonoBehaviour
{
    public enum TipVoiceType
    {
        None,
        Excellent,
        Good,
        Normal,
        Fail,
        Motion,
        Stop
    }

    /// <summary>
    /// Set by each Awake, so the last instance to wake is the one used; null before any Awake.
    /// </summary>
    public static GameAudiomanager Instacne;

    public AudioSource AudioSource;

    /// <summary>
    /// One list of file names per folder, indexed by folder position.
    /// </summary>
    private readonly List<List<string>> _allFilesNameList = new List<List<string>>();

    /// <summary>
    /// One dictionary per folder; each key is the file's position in that folder's name list.
    /// </summary>
    private readonly List<Dictionary<int, AudioClip>> _allVoiceDic = new List<Dictionary<int, AudioClip>>();

    private void Awake()
    {
        Instacne = this;
    }

    public void LoadAllFile(string soundFilesPath)
    {
        Debug.Log("读取所有声音文件" + soundFilesPath);
        _allFilesNameList.Clear();
        _allVoiceDic.Clear();
        // 优秀
        // 良好:
        // 及格:
        // 鼓励:
        string[] dicName = { "/excellent", "/good", "/pass", "/fail", "/motion", "/quiet" };
        // Names must all be read first: the second loop indexes _allFilesNameList[i], which needs
        // one list per folder.
        for (var i = 0; i < dicName.Length; i++)
        {
            LoadMp3FileNames(soundFilesPath + dicName[i]);
        }


        for (var i = 0; i < dicName.Length; i++)
        {
            var dic = new Dictionary<int, AudioClip>();
            // The dictionary is added before its coroutines start, so _allVoiceDic[dicIndex]
            // exists when they resume.
            _allVoiceDic.Add(dic);
            LoadClips(soundFilesPath + dicName[i], _allFilesNameList[i], i);
        }
    }

    /// <summary>
    /// Requires LoadAllFile to have run, since each case indexes _allVoiceDic directly.
    /// Random.Range with int bounds excludes the upper bound, so a count of 3 picks 0, 1 or 2.
    /// </summary>
    public void PlayClip(TipVoiceType type)
    {
        Debug.Log("播放声音类型 " + type);
        AudioClip clip = null;
        var randomIndex = 0;
        switch (type)
        {
            case TipVoiceType.None:
                break;
            case TipVoiceType.Excellent:
                if (_allVoiceDic[0].Count > 0)
                {
                    // Keys are file positions, but clips arrive asynchronously, so the index picks
                    // among the clips loaded so far rather than by key.
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[0].Count);
                    clip = new List<AudioClip>(_allVoiceDic[0].Values)[randomIndex];
                }

                break;
            case TipVoiceType.Good:
                if (_allVoiceDic[1].Count > 0)
                {
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[1].Count);
                    clip = new List<AudioClip>(_allVoiceDic[1].Values)[randomIndex];
                }

                break;
            case TipVoiceType.Normal:
                if (_allVoiceDic[2].Count > 0)
                {
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[2].Count);
                    clip = new List<AudioClip>(_allVoiceDic[2].Values)[randomIndex];
                }

                break;
            case TipVoiceType.Fail:
                if (_allVoiceDic[3].Count > 0)
                {
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[3].Count);
                    clip = new List<AudioClip>(_allVoiceDic[3].Values)[randomIndex];
                }

                break;
            case TipVoiceType.Motion:
                if (_allVoiceDic[4].Count > 0)
                {
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[4].Count);
                    clip = new List<AudioClip>(_allVoiceDic[4].Values)[randomIndex];
                }

                break;
            case TipVoiceType.Stop:
                if (_allVoiceDic[5].Count > 0)
                {
                    randomIndex = UnityEngine.Random.Range(0, _allVoiceDic[5].Count);
                    clip = new List<AudioClip>(_allVoiceDic[5].Values)[randomIndex];
                }

                break;
            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }

        // Nothing plays for None or an empty category, or when GameConfig.enableVoice is off;
        // otherwise the new clip replaces whatever the source was playing.
        if (clip != null && GameConfig.enableVoice)
        {
            Debug.Log("播放成功" + type);
            AudioSource.clip = clip;
            AudioSource.Play();
        }
    }

    public void LoadClips(string path, List<string> fileNames, int dicIndex)
    {
        // 使用www来读取文件夹下的音频文件。
        for (var i = 0; i < fileNames.Count; i++)
        {
            // i becomes the dictionary key, giving each file a fixed slot however the loads
            // finish.
            StartCoroutine(DoLoadCilp(path + "/" + fileNames[i], i, dicIndex));
            Debug.Log("mp3名字 " + fileNames[i]);
        }
    }

    //加载所有的剪辑到 _allVoiceDic;
    private IEnumerator DoLoadCilp(string path, int index, int dicIndex)
    {
        path = "file:///" + path;
        var www = new WWW(path);
        yield return www;
        do
        {
        } while (!www.isDone);

        Debug.Log("www.isDone  " + www.isDone);
        var clip = www.GetAudioClip();
        // A key already present is kept and the new clip dropped.
        if (!_allVoiceDic[dicIndex].ContainsKey(index))
        {
            _allVoiceDic[dicIndex].Add(index, clip);
        }

        Debug.Log("ClipCount " + _allVoiceDic[dicIndex].Count);
    }

    public void LoadMp3FileNames(string path)
    {
        var fileNames = new List<string>();
        // The list is added before the folder check, so a missing folder still yields an empty
        // list and later folders keep their indexes.
        _allFilesNameList.Add(fileNames);
        //拿到文件夹下面的所有文件
        if (Directory.Exists(path))
        {
            var dir = new DirectoryInfo(path);
            var fileArray = dir.GetFiles("*", SearchOption.TopDirectoryOnly);
            for (var i = 0; i < fileArray.Length; i++)
            {
                // 将ogg文件的名字 存入到集合中
                if (fileArray[i].Name.EndsWith(".ogg") || fileArray[i].Name.EndsWith(".OGG"))
                {
                    fileNames.Add(fileArray[i].Name);
                }
            }
        }
    }
}

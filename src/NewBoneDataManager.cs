/*
 * Holds SimpleSQL-mapped pose records. NewRoot stores settings, and NewBoneData stores a time T
 * and 25 joints packed as "x,y,s" groups joined by '|'. NewBoneDataManager reads both tables from
 * a folder and copies the first root's settings. It finds the first row of each MotionSegment,
 * then serves frames: GetCurrentBodyData steps row by row as time passes, refilling one shared
 * buffer, and GetBoneDatas averages S over five rows spaced by interval. BoneVector2 and PointBall
 * hold the first-generation format.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using SimpleSQL;

/// <summary>
/// 第二代采数据格式
/// </summary>
public class NewRoot
{
    [PrimaryKey, Unique]
    public int ID { set; get; }
    /// <summary>
    /// Stored as "a,b" text; LoadOpenPoseData parses it with the invariant culture into the ignored
    /// CubeSize field, e.g. "100,100" gives (100,100).
    /// </summary>
    public string CubeSizeString { set; get; }
    public string CubeDistanceString { set; get; }

    [Ignore]
    public List<NewBoneData> BodyDatas;

    public int interval { set; get; }
    [Ignore]
    public newBoneVector2 CubeSize = new newBoneVector2(100, 100);
    [Ignore]
    public newBoneVector2 CubeDistanceV2 = new newBoneVector2(2, 1.2f);
    public int VTeacherMove { set; get; }
    public int VStudentStay { set; get; }
    public int VStudentMove { set; get; }



}

public class NewBoneData
{
    [PrimaryKey, AutoIncrement]
    public int ID { set; get; }
    public int T { set; get; }
    [Ignore]
    public int[][] pInts = new int[5][];
    [Ignore]
    public List<NewPosShake> P = new List<NewPosShake>();
    /// <summary>
    /// Split on '|' into joint groups, each split on ',' into x, y and S; the readers parse the
    /// first 25 groups.
    /// </summary>
    public string pIntsStr { set; get; }
}
public class NewPosShake
{
    public NewPosShake(int x, int y, int s)
    {
        P = new newBoneVector2(x, y);
        S = s;
    }
    public int S = 0;
    public newBoneVector2 P = new newBoneVector2(0, 0);
}
public class newBoneVector2
{
    public newBoneVector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
    /// <summary>
    /// Both operators return new instances, e.g. (2,4)/2 gives (1,2); the fields stay mutable and
    /// are shared by reference.
    /// </summary>
    public static newBoneVector2 operator +(newBoneVector2 a, newBoneVector2 b)
    {
        return new newBoneVector2(a.x + b.x, a.y + b.y);
    }
    public static newBoneVector2 operator /(newBoneVector2 a, float d)
    {
        return new newBoneVector2(a.x / d, a.y / d);
    }
    public float x;
    public float y;
}

/// <summary>
/// 第一代采数据格式
/// </summary>
public class BoneVector2
{
    public BoneVector2(float x, float y)
    {
        // Rounds to two decimals by formatting and reparsing, e.g. 1.236 becomes 1.24.
        this.x = float.Parse(x.ToString("f2"));
        this.y = float.Parse(y.ToString("f2"));
    }
    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }
    public static BoneVector2 zero
    {
        get
        {
            // A new instance per call, so each PointBall gets its own default Pos.
            BoneVector2 bv2 = new BoneVector2(0, 0);
            return bv2;
        }
    }

    public float x;
    public float y;
}

[System.Serializable]
public class PointBall
{
    public BoneVector2 Pos = BoneVector2.zero;
    public float Rotate = 180;
    public BoneVector2 Size;
    public int BallTypeIndex;
    public int BallOrderIndex;
    public int BallDirIndex;
    public int BodyPart;
    public int ScoreProps;
    public string ClipName;


}

public class NewBoneDataManager : MonoBehaviour
{
    public newBoneVector2 CubeSize;
    public newBoneVector2 CubeDistanceV2;
    public int interval;
    public static NewBoneDataManager Instance;
    public int VTeacherMove;
    public int VStudentStay;
    public int VStudentMove;
    public List<NewBoneData> OpenPoseBodyDatasSQL;
    private List<NewRoot> NewRoots;
    private List<int> dataTimes;
    private List<string> dataStrs;
    private List<int> SqlIdList;
    public SimpleSQLManager dbManager;
    private int _currentID;
    private int count;//找到每一个对应的起始点的Count
    private int _currentTime;
    private int _sqlCount;
    private NewBoneData newBone;
    /// <summary>
    /// Reused buffer for the 25 parsed joint arrays.
    /// </summary>
    private int[][] ins = new int[25][];
    private void OnDestroy()
    {
        CubeSize = null;
        CubeDistanceV2 = null;
        Instance = null;
        OpenPoseBodyDatasSQL = null;
        NewRoots = null;
        dataTimes = null;
        dataStrs = null;
        SqlIdList = null;
        dbManager = null;
        newBone = null;
        ins = null;

    }
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 这个数据读取可能会出现两个class冲突的问题。
    /// </summary>
    public void LoadOpenPoseData(string path, MotionSegment[] recordFrames)
    {
        // When the folder is missing nothing loads, and the lists stay null.
        if (Directory.Exists(path))
        {
            dbManager.overrideBasePath = path;
            NewRoots = new List<NewRoot>(dbManager.Table<NewRoot>().Select(ps => ps));
            OpenPoseBodyDatasSQL = new List<NewBoneData>(dbManager.Table<NewBoneData>().Select(ps => ps));
            _sqlCount = OpenPoseBodyDatasSQL.Count;

            // Only the first root row is used; an empty table throws here.
            NewRoot root = NewRoots[0];
            string[] temTheSize = root.CubeSizeString.Split(',');
            root.CubeSize = new newBoneVector2(float.Parse(temTheSize[0], CultureInfo.InvariantCulture), float.Parse(temTheSize[1], CultureInfo.InvariantCulture));
            string[] temTheD = root.CubeDistanceString.Split(',');
            root.CubeDistanceV2 = new newBoneVector2(float.Parse(temTheD[0], CultureInfo.InvariantCulture), float.Parse(temTheD[1], CultureInfo.InvariantCulture));

            CubeSize = root.CubeSize;
            CubeDistanceV2 = root.CubeDistanceV2;
            interval = root.interval;
            VStudentMove = root.VStudentMove;
            VStudentStay = root.VStudentStay;
            VTeacherMove = root.VTeacherMove;
            SqlIdList = new List<int>();
            dataTimes = new List<int>();
            dataStrs = new List<string>();
            int start = 0;
            for (int i = 0; i < OpenPoseBodyDatasSQL.Count; i++)
            {
                dataTimes.Add(OpenPoseBodyDatasSQL[i].T);
                dataStrs.Add(OpenPoseBodyDatasSQL[i].pIntsStr);
            }
            // For each segment, scans forward from the previous match for the first row with T at
            // or after startTime*1000. With startTime 2.5 and rows at 2400 and 2520, the 2520
            // row's index is stored. A segment with no such row adds nothing, so SqlIdList can be
            // shorter than recordFrames.
            foreach (var segment in recordFrames)
            {
                int i = start;
                for (; i < dataTimes.Count; i++)
                {
                    if (dataTimes[i] >= segment.startTime * 1000)
                    {
                        SqlIdList.Add(i);
                        Debug.Log("id  " + i);
                        start = i;
                        break;
                    }
                }
            }
            // This single buffer of 25 zeroed joints is filled and returned by every
            // GetCurrentBodyData call.
            newBone = new NewBoneData();
            for (int i = 0; i < 25; i++)
            {
                newBone.P.Add(new NewPosShake(0, 0, 0));
            }
            dbManager.Dispose();
            dbManager.Close();
        }

    }
    /// <summary>
    /// Always returns the same newBone instance, so callers that keep a frame must copy it. With
    /// isFirstTimeCompare set, it loads the next segment's start row, moves count on, and points
    /// _currentID at the following row. Otherwise it loads _currentID once T reaches that row's
    /// time, moving one row per call even if T has passed several.
    /// </summary>
    public NewBoneData GetCurrentBodyData(int T, bool isFirstTimeCompare)
    {
        if (isFirstTimeCompare)
        {
            string[] ins = dataStrs[SqlIdList[count]].Split('|');

            for (int i = 0; i < 25; i++)
            {

                this.ins[i] = StrArray2IntArray(ins[i].Split(','));
                newBone.P[i].P.x = this.ins[i][0];
                newBone.P[i].P.y = this.ins[i][1];
                newBone.P[i].S = this.ins[i][2];
            }
            newBone.T = dataTimes[SqlIdList[count]];

            _currentID = SqlIdList[count];
            count++;
            _currentID++;
            _currentTime = dataTimes[_currentID];
        }

        else if (T >= _currentTime && 2 * interval + _currentID < _sqlCount)
        {
            string[] ins = dataStrs[_currentID].Split('|');

            for (int i = 0; i < 25; i++)
            {

                this.ins[i] = StrArray2IntArray(ins[i].Split(','));
                newBone.P[i].P.x = this.ins[i][0];
                newBone.P[i].P.y = this.ins[i][1];
                newBone.P[i].S = this.ins[i][2];
            }

            newBone.T = _currentTime;

            _currentID++;
            _currentTime = dataTimes[_currentID];
        }
        return newBone;
    }
    /// <summary>
    /// Averages S over rows currentData.ID + k*interval for k from -2 to 2. With interval 3 and ID
    /// 10 these are rows 4, 7, 10, 13 and 16 of OpenPoseBodyDatasSQL.
    /// </summary>
    public NewBoneData GetBoneDatas(NewBoneData currentData)
    {

        var boneData = new NewBoneData();
        // P is copied from currentData with S reset, so the caller's joints are left untouched.
        foreach (var joint in currentData.P)
        {
            var copy = new NewPosShake(0, 0, 0);
            copy.P = new newBoneVector2(joint.P.x, joint.P.y);
            boneData.P.Add(copy);
        }
        List<NewBoneData> mean = new List<NewBoneData>();
        mean.Clear();
        for (int i = 0; i < 5; i++)
        {
            NewBoneData current = null;

            current = OpenPoseBodyDatasSQL[i * interval + currentData.ID - 2 * interval];
            string[] ins = current.pIntsStr.Split('|');
            int[][] insInt = new int[25][];
            mean.Add(current);
            // Joints are parsed into a row's P only the first time, which caches them on the list
            // entry.
            if (current.P.Count == 0)
            {
                for (int j = 0; j < 25; j++)
                {
                    insInt[j] = StrArray2IntArray((ins[j].Split(',')));
                    current.P.Add(new NewPosShake(insInt[j][0], insInt[j][1], insInt[j][2]));
                }
            }
        }
        Debug.Log("计算对应的5帧  T" + currentData.T);
        foreach (var current in mean)           //5
        {
            for (int i = 0; i < current.P.Count; i++)    //25 
            {
                boneData.P[i].S += current.P[i].S;
            }
        }
        for (int i = 0; i < boneData.P.Count; i++)
        {
            Debug.Log("boneData.P[i].S " + boneData.P[i].S);
            // Integer division truncates: S values 1,1,1,1,2 sum to 6 and average to 1.
            boneData.P[i].S /= 5;
        }
        // Moves GetCurrentBodyData's next row forward by one as well.
        _currentID++;
        return boneData;
    }

    public int[] StrArray2IntArray(string[] strs)
    {
        int[] strInts = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // int.Parse throws on any non-integer field.
            strInts[i] = int.Parse(strs[i]);
        }
        return strInts;
    }
    /// <summary>
    /// Drops at most one oldest row per call, once T passes the time of row 2*interval. Later
    /// indices in OpenPoseBodyDatasSQL shift down while dataTimes, dataStrs and _sqlCount keep
    /// their original positions.
    /// </summary>
    public void UpdateList(int T)
    {
        if (T > OpenPoseBodyDatasSQL[2* interval ].T)
        {
            OpenPoseBodyDatasSQL.RemoveAt(0);

        }
    }
}

// One graded part of a training video, loaded from the package's frame file (GameSegment.frame).
// Rule: while the video time is inside [startTime, endTime) the MotionDetector adds one similarity
// value (0..1) per recorded motion sample to totalSimilar and counts it in totalCnt. When the
// segment is left, its average a = totalSimilar / totalCnt is graded against the thresholds,
// each raised by 0.05 * (int)GameConfig.motionCheck (Low -0.05, Normal 0, High +0.05):
// a >= excellent -> Excellent, a >= good -> Good, a >= normal -> Normal, else Improve.
using System.Collections;

[System.Serializable]
public class MotionSegment
{
    /// <summary>
    /// The order must match Tip.TipInfo, since Gaming casts one to the other.
    /// </summary>
    public enum Result
    {
        Improve = 0,
        Normal = 1,
        Good = 2,
        Excellent = 3,
        NoMotionCheck
    }

    public float startTime = 0f;
    public float endTime = 0f;
    // Grade thresholds on the 0..1 similarity scale.
    public float excellent = 0.8f;
    public float good = 0.6f;
    public float normal = 0.4f;
    // Mean motion, in percent of an area's pixels, at or below which the teacher or the player
    // counts as standing still.
    public float lowThreshold = 5f;
    // Segments of one group are replayed together when training resumes.
    public int group = 0;

    [System.NonSerialized]
    public float totalSimilar = 0f;
    [System.NonSerialized]
    public int totalCnt = 0;
    [System.NonSerialized]
    public int currSimilarPercent = 0;
    [System.NonSerialized]
    public bool valueChanaged = false;
    [System.NonSerialized]
    public Result result = Result.Improve;

    /// <summary>
    /// The text is a JSON array of objects as written by ToJSON. Missing keys keep the defaults; a
    /// missing group puts the segment in a group of its own (its index).
    /// </summary>
    public static MotionSegment[] LoadFromJSON(string text)
    {
        ArrayList list = JSON.JsonDecode(text) as ArrayList;
        if (list == null)
        {
            return new MotionSegment[0];
        }

        MotionSegment[] ret = new MotionSegment[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            MyUtility.HashTableWrapper hash = new MyUtility.HashTableWrapper(list[i] as Hashtable);
            MotionSegment seg = new MotionSegment();
            seg.startTime = hash.GetValue<float>("startTime", seg.startTime);
            seg.endTime = hash.GetValue<float>("endTime", seg.endTime);
            seg.excellent = hash.GetValue<float>("excellent", seg.excellent);
            seg.good = hash.GetValue<float>("good", seg.good);
            seg.normal = hash.GetValue<float>("normal", seg.normal);
            seg.lowThreshold = hash.GetValue<float>("lowThreshold", seg.lowThreshold);
            seg.group = (int)hash.GetValue<float>("group", (float)i);
            ret[i] = seg;
        }
        return ret;
    }

    public object ToJSON()
    {
        return new Hashtable()
        {
            {"startTime", startTime},
            {"endTime", endTime},
            {"excellent", excellent},
            {"good", good},
            {"normal", normal},
            {"lowThreshold", lowThreshold},
            {"group", group}
        };
    }
}

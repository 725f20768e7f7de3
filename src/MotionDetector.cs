// Compares the player's motion seen by the camera with the teacher's recorded motion.
// Record (GameSegment.recordBytes): byte 0 = columns and byte 1 = rows of a grid of shake areas laid
// over the shown slice of the camera's 640x480 area space, byte 2 = samples per second; then one
// sample after another, each columns*rows bytes row by row from the top, one byte being the percent
// (0..100) of that area's pixels that moved.
// Rule, once per recorded sample while a segment runs: an area's live motion is
// 100 * avgShake / (area width * height), capped at 100; videoMovement and cameraMovement are the
// means over the areas. With both above the segment's lowThreshold, H, V and W are the cosine
// similarities (in percent) of the column sums, the row sums and the per-area values; with both at
// or below it all three are 100 (both still), otherwise 0. similar = (H + V + W) / 3. The segment
// adds similar / 100 (MotionSegment grades it when it ends) and totalSimilar is the mean of all
// samples so far, in percent. Teacher moving while the player is still (or the reverse) for more
// than 2 s raises onNeedMotion (onNeedStop) with true, and with false when it ends.
using System;
using UnityEngine;

public class MotionDetector : MonoBehaviour
{
    const float AreaWidth = 640f;
    const float AreaHeight = 480f;
    const int HeaderSize = 3;
    const float PromptDelay = 2f;

    public bool openCameraSuccess = false;
    // Shows recTex over the teacher video, a debug aid.
    public bool showRecordFrameTex = false;
    public Texture2D recTex;
    public Texture2D movementTexture;
    // Shown and measured horizontal slice of the camera image, in 0..1 of its width.
    public float fixedX = 0f;
    public float fixedW = 1f;

    public float similar = 0f;
    public float totalSimilar = 0f;
    public float lastHSimilar = 0f;
    public float lastVSimilar = 0f;
    public float lastWSimilar = 0f;
    public float videoMovement = 0f;
    public float cameraMovement = 0f;

    public MotionSegment currRecFrame = null;
    public MotionSegment[] segments = new MotionSegment[0];

    public event Action<MotionDetector> onFrameChange;
    public event Action<MotionDetector, bool> onNeedMotion;
    public event Action<MotionDetector, bool> onNeedStop;

    private TortaLinCamera webCamera;
    private TortaLinCamera.ShakeArea[] areas = new TortaLinCamera.ShakeArea[0];
    private byte[] record;
    private int cols, rows, fps, sampleCount;
    private int lastSample = -1;
    private float lastTime = 0f;
    private bool detecting = false;
    private float needMotionTime, needStopTime;
    private bool needMotion, needStop;

    public Texture cameraTexture
    {
        get { return webCamera != null ? webCamera.cameraTexture : null; }
    }

    /// <summary>
    /// Opens the camera, the shared TortaLinManager one when none is given. aspect is the
    /// width/height of the part of the camera image that is shown and measured. Textures passed as
    /// null are made here.
    /// </summary>
    public void Init(int cameraIndex, TortaLinCamera camera, float aspect, Texture2D recordTexture, Texture2D moveTexture)
    {
        webCamera = camera != null ? camera : TortaLinManager.instance.webCamera;
        fixedW = Mathf.Clamp01(aspect / (AreaWidth / AreaHeight));
        fixedX = (1f - fixedW) / 2f;
        recTex = recordTexture != null ? recordTexture : new Texture2D(64, 48, TextureFormat.ARGB32, false);
        movementTexture = moveTexture != null ? moveTexture : new Texture2D(64, 48, TextureFormat.ARGB32, false);
        webCamera.currentState = TortaLinCamera.State.NC_OPEN;
        openCameraSuccess = webCamera.currentState == TortaLinCamera.State.NC_OPEN && cameraIndex < webCamera.count;
    }

    public void Fini()
    {
        EndDetect();
        CloseCamera();
        webCamera = null;
    }

    public void CloseCamera()
    {
        if (webCamera != null)
        {
            webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
        }
        openCameraSuccess = false;
    }

    /// <summary>
    /// A missing or malformed record gives no samples, so every segment stays at Improve.
    /// </summary>
    public void StartDetect(byte[] recordBytes, MotionSegment[] frames)
    {
        EndDetect();
        record = recordBytes;
        segments = frames != null ? frames : new MotionSegment[0];
        cols = rows = fps = sampleCount = 0;
        if (record != null && record.Length > HeaderSize && record[0] > 0 && record[1] > 0 && record[2] > 0)
        {
            cols = record[0];
            rows = record[1];
            fps = record[2];
            sampleCount = (record.Length - HeaderSize) / (cols * rows);
        }

        areas = new TortaLinCamera.ShakeArea[cols * rows];
        for (int i = 0; i < areas.Length; ++i)
        {
            float w = fixedW * AreaWidth / cols;
            float h = AreaHeight / rows;
            areas[i] = new TortaLinCamera.ShakeArea();
            areas[i].position = new Rect(fixedX * AreaWidth + (i % cols) * w, (i / cols) * h, w, h);
            webCamera.shakeAreas.Add(areas[i]);
        }
        Rewind(0f);
        detecting = true;
    }

    public void EndDetect()
    {
        detecting = false;
        if (webCamera != null)
        {
            foreach (TortaLinCamera.ShakeArea a in areas)
            {
                webCamera.shakeAreas.Remove(a);
            }
        }
        areas = new TortaLinCamera.ShakeArea[0];
        currRecFrame = null;
    }

    public bool IsDetecting()
    {
        return detecting;
    }

    /// <summary>
    /// t is the video time in seconds. Leaving a segment grades it and raises onFrameChange while
    /// currRecFrame is still that segment. A jump back of more than 0.5 s (a replay) clears the
    /// segments that had not ended by then.
    /// </summary>
    public void UpdateMotion(float t, float dt)
    {
        if (!detecting)
            return;
        if (t + 0.5f < lastTime)
        {
            Rewind(t);
        }
        lastTime = t;

        MotionSegment seg = null;
        foreach (MotionSegment s in segments)
        {
            if (t >= s.startTime && t < s.endTime)
            {
                seg = s;
                break;
            }
        }

        if (currRecFrame != null && seg != currRecFrame)
        {
            Grade(currRecFrame);
            Prompt(ref needMotion, false, onNeedMotion);
            Prompt(ref needStop, false, onNeedStop);
            if (onFrameChange != null)
            {
                onFrameChange(this);
            }
        }
        currRecFrame = seg;
        if (seg == null)
            return;

        int sample = (int)(t * fps);
        if (sample != lastSample && sample < sampleCount)
        {
            lastSample = sample;
            Compare(seg, sample);
        }

        bool teacherMoves = videoMovement > seg.lowThreshold;
        bool playerMoves = cameraMovement > seg.lowThreshold;
        needMotionTime = (teacherMoves && !playerMoves) ? needMotionTime + dt : 0f;
        needStopTime = (!teacherMoves && playerMoves) ? needStopTime + dt : 0f;
        Prompt(ref needMotion, needMotionTime > PromptDelay, onNeedMotion);
        Prompt(ref needStop, needStopTime > PromptDelay, onNeedStop);
    }

    /// <summary>
    /// Start, in seconds, of the earliest segment in seg's group; 0 for null.
    /// </summary>
    public float GetSegmentGroupStart(MotionSegment seg)
    {
        if (seg == null)
            return 0f;
        float start = seg.startTime;
        foreach (MotionSegment s in segments)
        {
            if (s.group == seg.group && s.startTime < start)
            {
                start = s.startTime;
            }
        }
        return start;
    }

    private void Compare(MotionSegment seg, int sample)
    {
        int n = areas.Length;
        float[] rec = new float[n];
        float[] live = new float[n];
        int offset = HeaderSize + sample * n;
        videoMovement = 0f;
        cameraMovement = 0f;
        for (int i = 0; i < n; ++i)
        {
            Rect p = areas[i].position;
            rec[i] = Mathf.Min(100f, record[offset + i]);
            live[i] = Mathf.Min(100f, 100f * areas[i].avgShake / (p.width * p.height));
            videoMovement += rec[i] / n;
            cameraMovement += live[i] / n;
        }

        bool teacherMoves = videoMovement > seg.lowThreshold;
        bool playerMoves = cameraMovement > seg.lowThreshold;
        if (teacherMoves && playerMoves)
        {
            lastHSimilar = 100f * Cosine(rec, live, 1, cols);
            lastVSimilar = 100f * Cosine(rec, live, cols, rows);
            lastWSimilar = 100f * Cosine(rec, live, 1, n);
        }
        else
        {
            lastHSimilar = lastVSimilar = lastWSimilar = (teacherMoves == playerMoves) ? 100f : 0f;
        }
        similar = (lastHSimilar + lastVSimilar + lastWSimilar) / 3f;

        seg.totalSimilar += similar / 100f;
        seg.totalCnt++;
        seg.currSimilarPercent = (int)(100f * seg.totalSimilar / seg.totalCnt);
        seg.valueChanaged = true;
        UpdateTotal();

        Draw(recTex, rec);
        Draw(movementTexture, live);
    }

    /// <summary>
    /// Cosine similarity, 0..1, of a and b after summing area i into part (i / divisor) % modulo.
    /// </summary>
    private static float Cosine(float[] a, float[] b, int divisor, int modulo)
    {
        float[] pa = new float[modulo];
        float[] pb = new float[modulo];
        for (int i = 0; i < a.Length; ++i)
        {
            int k = (i / divisor) % modulo;
            pa[k] += a[i];
            pb[k] += b[i];
        }
        float dot = 0f, na = 0f, nb = 0f;
        for (int k = 0; k < modulo; ++k)
        {
            dot += pa[k] * pb[k];
            na += pa[k] * pa[k];
            nb += pb[k] * pb[k];
        }
        return (na > 0f && nb > 0f) ? dot / Mathf.Sqrt(na * nb) : 0f;
    }

    private static void Grade(MotionSegment seg)
    {
        float a = seg.totalCnt > 0 ? seg.totalSimilar / seg.totalCnt : 0f;
        float raise = GameConfig.motionCheck == GameConfig.MotionCheck.None ? 0f : 0.05f * (int)GameConfig.motionCheck;
        if (a >= seg.excellent + raise)
            seg.result = MotionSegment.Result.Excellent;
        else if (a >= seg.good + raise)
            seg.result = MotionSegment.Result.Good;
        else if (a >= seg.normal + raise)
            seg.result = MotionSegment.Result.Normal;
        else
            seg.result = MotionSegment.Result.Improve;
    }

    private void Rewind(float t)
    {
        foreach (MotionSegment seg in segments)
        {
            if (seg.endTime > t)
            {
                seg.totalSimilar = 0f;
                seg.totalCnt = 0;
                seg.currSimilarPercent = 0;
                seg.result = MotionSegment.Result.Improve;
            }
        }
        currRecFrame = null;
        lastSample = -1;
        lastTime = t;
        similar = 0f;
        needMotionTime = needStopTime = 0f;
        Prompt(ref needMotion, false, onNeedMotion);
        Prompt(ref needStop, false, onNeedStop);
        UpdateTotal();
    }

    private void UpdateTotal()
    {
        float sum = 0f;
        int cnt = 0;
        foreach (MotionSegment seg in segments)
        {
            sum += seg.totalSimilar;
            cnt += seg.totalCnt;
        }
        totalSimilar = cnt > 0 ? 100f * sum / cnt : 0f;
    }

    private void Prompt(ref bool state, bool on, Action<MotionDetector, bool> handler)
    {
        if (state == on)
            return;
        state = on;
        if (handler != null)
        {
            handler(this, on);
        }
    }

    /// <summary>
    /// Paints one value per area as white whose alpha is the value over the largest one, area row 0
    /// at the top of the texture.
    /// </summary>
    private void Draw(Texture2D tex, float[] values)
    {
        float max = 0f;
        foreach (float v in values)
        {
            max = Mathf.Max(max, v);
        }
        Color32[] pixels = new Color32[tex.width * tex.height];
        for (int y = 0; y < tex.height; ++y)
        {
            for (int x = 0; x < tex.width; ++x)
            {
                int i = (rows - 1 - y * rows / tex.height) * cols + x * cols / tex.width;
                byte alpha = (byte)(max > 0f ? 255f * values[i] / max : 0f);
                pixels[y * tex.width + x] = new Color32(255, 255, 255, alpha);
            }
        }
        tex.SetPixels32(pixels);
        tex.Apply();
    }
}

/*
 * Drives the result screen after a game. On entry it closes the camera, shows the date, and
 * computes a score and rank from motion similarity through countFinalRank. It watermarks the
 * captured photos and lists the best score of each recent day for this game from the user's
 * records. When the commit button is pressed, DoCommit builds a signed GameResult with the chosen
 * photos and hands it to ResultCommiter. countFinalRank is called in three places, and each call
 * reads the detector and config again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// State for the result step of the logical flow; OnEnter and OnExit bracket the time the result UI
/// is shown.
/// </summary>
public class Result : LogicalFlowAction
{
    public GameUI gameUI;
    public GameStart gameStart;
    public MotionDetector detector;
    public Text info;
    public UnityEngine.UI.RawImage infoTex;
    public Camera infoCam;
    public RawImage infoResult;
    public Texture2D[] resultTex;

    /// <summary>
    /// CanvasScaler above the result UI, cached in OnEnter so OnExit can restore its match mode.
    /// </summary>
    UnityEngine.UI.CanvasScaler UICanvasRoot;

    /// <summary>
    /// Guards the commit button so its click handler is attached once per Result object, not once
    /// per entry.
    /// </summary>
    bool commitListenerAdded = false;

    /// <summary>
    /// Parallel to results and ranks, index for index: getRank picks the last index whose threshold
    /// the score strictly exceeds.
    /// </summary>
    int[] scores = { 0, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000 };
    MotionSegment.Result[] results = {
MotionSegment.Result.Improve, MotionSegment.Result.Improve, MotionSegment.Result.Improve,
MotionSegment.Result.Normal, MotionSegment.Result.Normal, MotionSegment.Result.Normal,
 MotionSegment.Result.Good, MotionSegment.Result.Good, MotionSegment.Result.Good,
 MotionSegment.Result.Excellent,
};
    /// <summary>
    /// A score of 10000 stops at "A+"; "S" needs more than 10000, which only a ceiling of 11000
    /// allows.
    /// </summary>
    string[] ranks = {
"C-", "C", "C+",
"B-", "B", "B+",
"A-", "A", "A+",
"S"
    };

    /// <summary>
    /// Static, so other code can make the next entry skip the result screen and move straight on.
    /// </summary>
    public static bool skipCommit = false;

    public static Result Instance = null;

	// Use this for initialization
	void Awake ()
    {
        // Static handle to the most recently awakened Result.
        Instance = this;
    }

    /// <summary>
    /// Entering the result state closes the camera, then either skips straight on, returns to Main
    /// for the tutorial, or fills the result screen. The commit listener is added only once,
    /// so a repeated entry does not add another handler for the same button.
    /// </summary>
    public override void OnEnter()
    {
        // The camera is closed before any branch, so skipping and the tutorial path release it
        // too.
        base.OnEnter();

        detector.CloseCamera();
        if(skipCommit)
        {
            GoNext();
            return;
        }
        if (!commitListenerAdded)
        {
            commitListenerAdded = true;
            // The handler first starts the upload coroutine and then lets the result UI react to
            // the button.
            gameUI.resultUI.commit.onClick.AddListener(() => 
            {
                DoFinish();
                gameUI.resultUI.CommitButton();
            });
        }

        if (GameMode.gameMode == GameMode.GameModeType.Tutorial)
        {
            // The tutorial leaves here, so no result UI, photos or history are prepared for it.
            Loading.LoadLevel("Main");
            return;
        }

        // 结果界面，显示当前时间
        gameUI.resultUI.CurrentTime.text = "日期    " + System.DateTime.Now.Year + "年" + System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日"
            + "\n时间   " + System.DateTime.Now.ToString("HH:mm");

        gameUI.mainGameUI.gameObject.SetActive(false);
        gameUI.resultUI.gameObject.SetActive(true);
        bool needMotion = gameStart.IsGamePaid() && GameConfig.motionCheck != GameConfig.MotionCheck.None;

        //draw result            
        if (needMotion)
        {
            // processPhoto runs as a coroutine, so the photos finish over later frames while the
            // rest of OnEnter runs now.
            StartCoroutine(processPhoto());
        }
        else
        {
            StartCoroutine(processPhoto());
        }

        MotionSegment.Result finalRank2 = MotionSegment.Result.Normal;
        string realRank = "C-";

        int gameScore = 0;
        int cntTimes = 0;

        int max = 0;

        // gameScore is the clamped score and max is the ceiling for the current motion check; with
        // no check, or an unpaid game, these are 0 and 11000.
        finalRank2 = countFinalRank(out gameScore, out realRank, out max);

        // Scales the score to a 0–65 value that is shown as the count; for example 8000 of 10000
        // gives floor(0.8 × 65) = 52.
        cntTimes = Mathf.FloorToInt(((float)gameScore) / ((float)max) * 65);

        // Index -1 is the current game's row, separate from history slots 0–2; the duration is
        // shown in whole seconds.
        gameUI.resultUI.SetHistory(-1, true, string.Empty, realRank,
              (int)gameUI.mainGameUI.frontVideo.Info.GetDurationMs() / 1000, finalRank2, cntTimes, gameScore);

        SetHistoryResult(gameStart.package.code);

        UICanvasRoot = gameUI.resultUI.transform.parent.GetComponent<UnityEngine.UI.CanvasScaler>();
        // Width is matched while the result screen is up; OnExit sets it back to height.
        UICanvasRoot.matchWidthOrHeight = 0;
    }

    public override void OnExit()
    {
        base.OnExit();

        // Null when the state is left before OnEnter reached the point where the scaler is cached.
        if (UICanvasRoot != null)
            UICanvasRoot.matchWidthOrHeight = 1;
        if (gameUI && gameUI.mainGameUI && gameUI.resultUI)
        {
            gameUI.mainGameUI.gameObject.SetActive(false);
            gameUI.resultUI.gameObject.SetActive(false);
        }
    }

    public void DoFinish() {
        StartCoroutine(DoCommit());
    }

    IEnumerator processWebPhoto()
    {
        yield return null;
    }

    IEnumerator processPhoto()
    {
        // Two photos are used when GIF capture is on, otherwise three; ScreenShot keeps the same
        // count.
        int cout = 0;
        if (GameConfig.usegif && GameConfig.enableUseGif)
        {
            cout = 2;
        }
        else
        {
            cout = 3;
        }

        // Fills the gap with live camera frames, each in its own group, so ScreenShot does not
        // reject them as repeats, with a 0.1 s pause between them.
        for (int i = cout - ScreenShot.instance.capturePhotos.Count; i > 0; i--)
        {
            ScreenShot.instance.TakeScreenShot(detector.cameraTexture, 1.0f, 0, i, MotionSegment.Result.Improve);
            yield return new WaitForSeconds(0.1f);
        }
        for (int i = 0; i < cout; ++i)
        {
            RenderTexture tex_ = ScreenShot.instance.capturePhotos[i].texture;
            // Each photo is watermarked fully before the next one starts, because they share
            // infoCam and the info widgets.
            yield return StartCoroutine(waterMarkPhoto(tex_, i));
        }
    }

    IEnumerator waterMarkPhoto(RenderTexture tex, int i)
    {
        yield return new WaitForEndOfFrame();
        // A new screen-sized target that receives the composited photo; it replaces the capture's
        // texture.
        RenderTexture ret = new RenderTexture(Screen.width, Screen.height, 16);
        if (!ret.IsCreated())
        {
            ret.Create();
        }
        ret.DiscardContents();
        infoTex.color = new Color(255, 255, 255, 255);
        infoTex.texture = tex;

        string rank = string.Empty;
        MotionSegment.Result finalRank2 = MotionSegment.Result.Improve;
        int cntTimes = 0;
        int maxTimes = 0;

        // This call's first out value is the score; only the rank string reaches the watermark
        // text.
        finalRank2 = countFinalRank(out cntTimes, out rank, out maxTimes);

        string txt;
        string name = gameStart.package.name;
        // Server-adjusted current time, shown as the certification date.
        DateTime dt = DateTime.Now.Add(BrarezaSetting.timeOffset).ToLocalTime();
        txt = String.Format("运动吧认证：{0}  {1:d}年{2:d}月{3:d}日  成绩：{4}", name,
                        dt.Year, dt.Month, dt.Day, rank);
        info.text = txt;

        infoResult.color = new Color(255, 255, 255, 255);
        // Random.Range with int bounds excludes the upper bound, so this picks resultTex[2] or
        // resultTex[3].
        int romRange = UnityEngine.Random.Range(2, 4);
        infoResult.texture = resultTex[romRange];

        infoCam.targetTexture = ret;

        // Two end-of-frame waits let the new texture and text reach the UI before infoCam renders
        // them.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        infoCam.Render();

        infoCam.targetTexture = null;

        // The capture now holds the watermarked image, so DoCommit uploads that version.
        ScreenShot.instance.capturePhotos[i].texture = ret;

        // The photo is preselected for upload only when uploading is enabled.
        SetPhotoButton(gameUI.resultUI.photoButtons[i], ret, GameConfig.enableUpload);
    }

    private void SetPhotoButton(ResultPhotoButton btn, Texture tex, bool sel)
    {
        btn.photo.texture = tex;
        float scale = btn.photo.texture.height * (Screen.width / (float)Screen.height);
        btn.select.isOn = sel;
        btn.texture = tex;
        // The GIF upload toggle follows the same setting as the photo.
        gameUI.resultUI.gifUpload.isOn = sel;
    }

    IEnumerator DoCommit()
    {
        string tokens = BrarezaSetting.currUser.token;
        string gameName = "A2";
        string evtID = string.Empty;
        int gameTime = 3;
        gameName = gameStart.package.code;
        // Minutes, rounded; for example 150000 ms gives 2.5, which Math.Round sends to the even 2.
        gameTime = (int)System.Math.Round(gameUI.mainGameUI.frontVideo.Info.GetDurationMs() / 60000f, 0);

        yield return Resources.UnloadUnusedAssets();


        // 2017-05-29 10:46:42 AM
        DateTime dt = DateTime.Now.Add(BrarezaSetting.timeOffset).ToLocalTime();
        string prefix = "AM";
        int hour = dt.Hour;
        // Converts to a 12-hour clock: 0 becomes 12 AM, 12 stays 12 PM, and 13 becomes 1 PM, so
        // 13:05:09 gives "01:05:09 PM".
        if (hour == 0)
        {
            hour = 12;
            prefix = "AM";
        }
        else if (hour == 12)
        {
            prefix = "PM";
        }
        else if (hour > 12)
        {
            hour = hour - 12;
            prefix = "PM";
        }
        string now = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}",
            dt.Year, dt.Month, dt.Day, hour,
            dt.Minute, dt.Second, prefix);

        int gameScore = 0;

        int max = 0;

        string rank = string.Empty;

        countFinalRank(out gameScore, out rank, out max);

        int cntTimes = Mathf.FloorToInt(((float)gameScore) / ((float)max) * 65);

        string uuid = BrarezaSetting.GetUUID();

        // The sign covers score, time, count, key, timestamp, game code and token, so these must
        // not change after signing.
        GameResult r = new GameResult()
        {
            user = BrarezaSetting.currUser.username,
            playDateTime = now,
            gameName = gameName,
            gameTime = gameTime,
            gameScore = gameScore,
            calorie = cntTimes,
            key = uuid,
            isWatchVideo = false,
            token = tokens,
            eventID = evtID,
            sign = ResultCommiter.signParam(gameScore.ToString(), gameTime.ToString(),
                    cntTimes.ToString(), uuid, now, gameName, tokens),
        };
        if (GameConfig.usegif && GameConfig.enableUseGif && gameUI.resultUI.gifUpload.isOn)
        {
            // The GIF is read from a fixed file in persistent data and is added first, so it comes
            // before any photo.
            var readBytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/GifCapture.gif");
            string result = System.Convert.ToBase64String(readBytes);
            r.photoString.Add(result);
            Debug.Log("UploadGif");
        }
        Texture2D bTex = null;

        // Every selected photo is scaled to 320×240 before encoding, whatever its source size.
        RenderTexture tmpTex = new RenderTexture(320, 240, 16, RenderTextureFormat.ARGB32);

        foreach (var p in gameUI.resultUI.photoButtons)
        {
            if (p.select.isOn)
            {
                tmpTex.DiscardContents();

                // ReadPixels copies from the active render target, so tmpTex must be active before
                // the read.
                Graphics.SetRenderTarget(tmpTex);

                Graphics.Blit(p.texture, tmpTex);

                // One readback texture is reused for all photos and destroyed after the loop.
                if (bTex == null)
                {
                    bTex = new Texture2D(tmpTex.width, tmpTex.height, TextureFormat.RGB24, false);
                }
                bTex.ReadPixels(new Rect(0, 0, tmpTex.width, tmpTex.height), 0, 0);
                bTex.Apply();

                Graphics.SetRenderTarget(null);

                var st = bTex.EncodeToPNG();
                // Each selected photo keeps its encoded string, but at most three entries,
                // counting the GIF, go into the upload.
                p.encodeStr = System.Convert.ToBase64String(st);
                if (r.photoString.Count < 3)
                    r.photoString.Add(p.encodeStr);
            }
        }
        Destroy(bTex);
        Destroy(tmpTex);
        Debug.Log("r.photoString" + r.photoString.Count);

        yield return new WaitForEndOfFrame();
        // The result is handed off to ResultCommiter, which does the sending.
        ResultCommiter.instance.AddResult(r);
    }

    private void SetHistoryResult(string name)
    {
        string gameName = name;

        DateTime dtToday = DateTime.Now;
        string today = string.Format("{0:D4}-{1:D2}-{2:D2}", dtToday.Year, dtToday.Month, dtToday.Day);

        var highScoreInDay = new Dictionary<string, int>();
        FindHighScoreInDay(BrarezaSetting.currUser.gameRecords, highScoreInDay, today, gameName);

        // Keys sort as text; with fixed-width year-first dates such as "2014.03.10", descending
        // text order is newest first.
        var skey = new List<string>(highScoreInDay.Keys);
        skey.Sort();
        skey.Reverse();

        SetRecordInDay(highScoreInDay, skey);
    }

    static void FindHighScoreInDay(System.Collections.ArrayList records,
        Dictionary<string, int> highScoreInDay, string today, string gameName)
    {
        // Keeps the highest score for each calendar day among records whose game code matches
        // gameName; the day key is the first 10 characters of created_at.
        foreach (Hashtable record in records)
        {
            var game = record["game"] as Hashtable;
            var rGameName = game["code"] as string;

            if (rGameName != gameName)
                continue;

            //2014.03.10 17:54:09
            string rCreateMonth = record["created_at"].ToString().Substring(0, 10);
            int rScore = int.Parse(record["score"].ToString());

            if (highScoreInDay.ContainsKey(rCreateMonth))
            {
                if ((int)rScore > highScoreInDay[rCreateMonth])
                    highScoreInDay[rCreateMonth] = (int)rScore;
            }
            else
                highScoreInDay[rCreateMonth] = (int)rScore;
        }
    }

    private string convertDate(DateTime date)
    {
        string today = String.Format("{0:D4}.{1:D2}.{2:D2}", date.Year, date.Month, date.Day);
        return today;
    }

    private string convertDate(String d)
    {
        DateTime date = DateTime.Parse(d);
        return convertDate(date);
    }

    void clearHistory()
    {
        for (int i = 0; i < 3; ++i)
        {
            gameUI.resultUI.SetHistory(i, false, string.Empty, string.Empty, 0, MotionSegment.Result.Improve, 0, 0);
        }
    }

    bool isSameDay(DateTime d1, DateTime d2)
    {
        return (d1.Year == d2.Year && d1.Month == d2.Month && d1.Day == d2.Day);
    }

    void SetRecordInDay(Dictionary<string, int> highScoreInDay, List<string> sortKey)
    {
        // Empties all three history slots first, so fewer than three days leaves the rest blank.
        clearHistory();
        DateTime dtToday = DateTime.Now;
        int idx = 0;
        MotionSegment.Result r = MotionSegment.Result.Improve;
        string rank = string.Empty;

        foreach (string day in sortKey)
        {
            int score = highScoreInDay[day];
            DateTime date = DateTime.Parse(day);
            rank = getRank(score, out r);
            // Newest day goes to slot 2, older days to 1 and 0; only the date and rank are shown.
            gameUI.resultUI.SetHistory(2 - idx, true, convertDate(date), rank,
                 0, MotionSegment.Result.Improve, 0, 0);
            if (++idx == 3)
                break;
        }
    }

    private string getRank(int score, out MotionSegment.Result r)
    {
        // A score of 0 or less beats no threshold and keeps "C-" / Improve; 7200 beats up to index
        // 3 and gives "B-" / Normal.
        string rank = "C-";
        r = MotionSegment.Result.Improve;
        for (int i = 0; i < scores.Length; ++i)
        {
            if (score > scores[i])
            {
                rank = ranks[i];
                r = results[i];
            }
        }
        return rank;
    }

    MotionSegment.Result countFinalRank(out int score, out string rank, out int max)
    {
        score = 0;
        rank = "C-";
        max = 11000;
        if (GameConfig.motionCheck == GameConfig.MotionCheck.None || !gameStart.IsGamePaid())
            return MotionSegment.Result.NoMotionCheck;

        float f = 0.0f;
        int[] max2 = { 0, 9000, 10000, 11000 };
        // The ceiling is picked from max2 by the enum value of motionCheck plus 2.
        max = max2[(int)GameConfig.motionCheck + 2];
        if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
        {
            // High mode uses one overall similarity, given as a percentage and turned into a 0–1
            // factor.
            f = Gaming.instance.VEShakeCompareObj.GetSim() / 100.0f;
        }
        else
        {
            for (int i = 0; i < detector.segments.Length; ++i)
            {
                float sim = 0.0f;
                if (detector.segments[i].totalCnt != 0)
                {
                    // A segment with no samples adds 0 but still counts in the average below,
                    // which lowers f.
                    sim = detector.segments[i].totalSimilar / detector.segments[i].totalCnt;
                }
                f += sim;
            }
            f /= detector.segments.Length;
        }
        // For example, f = 0.8 with max 10000 gives 8000, which getRank turns into "B" / Normal.
        score = Mathf.FloorToInt(f * max);
        score = Mathf.Clamp(score, 0, max);
        MotionSegment.Result r = MotionSegment.Result.Normal;
        rank = getRank(score, out r);
        return r;
    }
}

/*
 * Runs the training, tutorial and help playback screen as states of a flow machine. Each frame,
 * Gaming reads the active video's time, advances the motion detector with it, and turns detector
 * and VEShakeCompare similarity into percent labels, bar fills and timed screenshots. Detector
 * callbacks for a new segment, a needed motion or a needed stop grade the segment, show tips, play
 * voice clips and capture images, with enabeTip rate-limiting some of them. Pause halts whichever
 * videos are playing, shows a delayed dialog, and on leaving either resumes them or queues a
 * zero-score result and loads the main scene. Position initialises the camera detector on entry
 * and shuts it down on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

public class Gaming : LogicalFlowAction
{
    /// <summary>
    /// When false, onNeedMotion and onNeedStop return at once; onNewFrame and onNeedMotion clear it
    /// and restoreEnableTip sets it back 2.5 seconds later, so a shown tip is not immediately
    /// replaced.
    /// </summary>
    private bool enabeTip = true;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Pause.doSimpleCommit reads gametime through it.
    /// </summary>
    public static Gaming instance;
    public GameUI gameUI;
    public GameStart gameStart;

    public MotionDetector detector;
    public Record record;
    public VEShakeCompare VEShakeCompareObj;
    public int currTakeShotIndex;
    private int lastTime;
    /// <summary>
    /// Playback position in seconds of the video for the current mode, refreshed in OnUpdate and
    /// fed to detector.UpdateMotion and the segment progress bar.
    /// </summary>
    public float gametime;
    /// <summary>
    /// Front-video times in seconds that trigger TakeShot; a frame anywhere in [t, t + 0.1) starts
    /// a capture, so two frames inside that window start two captures.
    /// </summary>
    public float[] takeShotTime = new float[] {10, 14, 20};

    /// <summary>
    /// Debug builds only: the E key ends the session through OnStop.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                OnStop();
            }
        }
    }

    void Awake()
    {
        instance = this;
        // The three handlers added here are removed in OnDestroy, so the detector stops calling
        // into this object once it is gone.
        detector.onFrameChange += onNewFrame;
        detector.onNeedMotion += onNeedMotion;
        detector.onNeedStop += onNeedStop;
        // Cached for FixedUpdate, which pulls recorded body data from it by video time.
        newBoneDataManagerObj = NewBoneDataManager.Instance;
    }

    void OnDestroy()
    {
        detector.onFrameChange -= onNewFrame;
        detector.onNeedMotion -= onNeedMotion;
        detector.onNeedStop -= onNeedStop;
        instance = null;
    }

    void Start()
    {
    }

    public override void OnUpdate()
    {
        // Fits the debug comparison box to the camera mask, using 720 px as the reference height:
        // a 540 px mask gives scale 0.75, and a 1280 px wide box is then shifted to x = -480, half
        // its scaled width.
        if (VEShakeCompareObj.IsTest)
        {
            float boxHeight = gameUI.mainGameUI.currentTrainLayout.camMask.GetComponent<RectTransform>().rect.height;
            float scale = boxHeight/720;
            VEShakeCompareObj.AllParent.localScale = new Vector3(scale, scale, 1);
            VEShakeCompareObj.AllParent.anchoredPosition = new Vector2(-(VEShakeCompareObj.AllParent.sizeDelta.x/2)*scale,VEShakeCompareObj.AllParent.anchoredPosition.y);
        }

        // GoGame only raises this flag; the switch happens 0.1 s later through doGoGame, and the
        // rest of this frame's work is skipped.
        if (needGoGame)
        {
            needGoGame = false;
            Invoke("doGoGame", 0.1f);
            return;
        }

        // If the mode is none of the three below, remainTime stays 0 and gametime keeps its last
        // value.
        float remainTime = 0;

        if (GameMode.gameMode == GameMode.GameModeType.Tutorial)
        {
            // Milliseconds to seconds: a 180000 ms video at 45000 ms leaves 135 s.
            remainTime = (gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs() - gameUI.mainGameUI.tutorialVideo.Control.GetCurrentTimeMs()) / 1000f;
            gametime = gameUI.mainGameUI.tutorialVideo.Control.GetCurrentTimeMs() / 1000f;
        }
        else if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            remainTime = (gameUI.mainGameUI.frontVideo.Info.GetDurationMs() - gameUI.mainGameUI.frontVideo.Control.GetCurrentTimeMs()) / 1000f;
            gametime = gameUI.mainGameUI.frontVideo.Control.GetCurrentTimeMs() / 1000f;
        }
        else if (GameMode.gameMode == GameMode.GameModeType.Help)
        {
            remainTime = (gameUI.mainGameUI.helpVideo.Info.GetDurationMs() - gameUI.mainGameUI.helpVideo.Control.GetCurrentTimeMs()) / 1000f;
            gametime = gameUI.mainGameUI.helpVideo.Control.GetCurrentTimeMs() / 1000f;

        }

        var g = gametime;
        if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            // Shows the similarity indicator that belongs to the chosen check level: index 0 for
            // High, 1 for Normal, 2 for Low.
            if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
            {
                gameUI.mainGameUI.currentTrainLayout.SimilarRightGameObject[0].SetActive(true);
            }
            if (GameConfig.motionCheck == GameConfig.MotionCheck.Normal)
            {
                gameUI.mainGameUI.currentTrainLayout.SimilarRightGameObject[1].SetActive(true);
            }
            if (GameConfig.motionCheck == GameConfig.MotionCheck.Low)
            {
                gameUI.mainGameUI.currentTrainLayout.SimilarRightGameObject[2].SetActive(true);
            }
            detector.UpdateMotion(g, Time.smoothDeltaTime);
            // High shows VEShakeCompare's similarity, the other levels show detector.totalSimilar
            // truncated to an int; both show 00% when checking is off or the game is unpaid. D2
            // pads the value, so 7 becomes "07%".
            if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
            {
                gameUI.mainGameUI.currentTrainLayout.similar.text =
                string.Format("{0:D2}%",
                (GameConfig.motionCheck != GameConfig.MotionCheck.None && gameStart.IsGamePaid()) ? VEShakeCompareObj.GetSim() : 0);
            }
            else
            {
                gameUI.mainGameUI.currentTrainLayout.similar.text =
                string.Format("{0:D2}%",
                (GameConfig.motionCheck != GameConfig.MotionCheck.None && gameStart.IsGamePaid()) ? (int)(detector.totalSimilar) : 0);
            }
            // 135 s remaining is shown as "02:15".
            gameUI.mainGameUI.currentTrainLayout.time.text =
                string.Format("{0:D2}:{1:D2}", (int)(remainTime / 60), (int)(remainTime % 60));
            if (detector.currRecFrame != null && gameStart.IsGamePaid())
            {
                // Progress through the current segment: with start 10, end 14 and g 12 the rate is
                // 0.5, and the clamp holds it at 0 before the start and 1 after the end.
                float rate = (g - detector.currRecFrame.startTime) / (detector.currRecFrame.endTime - detector.currRecFrame.startTime);
                rate = Mathf.Clamp01(rate);
                gameUI.mainGameUI.currentTrainLayout.segmentTime.fillAmount = rate;
                // detector.similar is on a 0–100 scale; dividing it puts it on the same scale as
                // the segment's thresholds.
                float absRate = detector.similar / 100;

                // currentR is a field, so when this branch does not run it keeps the stepped value
                // from the previous frame.
                if (GameConfig.motionCheck == GameConfig.MotionCheck.High && !VEShakeCompareObj.isSkipLight)
                {
                    currentR = VEShakeCompareObj.currentScore / 100;
                }

                float rightAbsRaio = 0;
                float midAbsRatio = 0;
                // Maps similarity onto fixed fills for the Normal (right) and Low (mid) bars. For
                // example, with excellent 0.8, 0.86 fills both bars, 0.82 gives 0.78/0.7, and
                // anything at or below normal gives 0.12/0.22.
                if (absRate > detector.currRecFrame.excellent + 0.05f)
                {
                    rightAbsRaio = 1;
                    midAbsRatio = 1;
                }
                else if (absRate > detector.currRecFrame.excellent)
                {
                    rightAbsRaio = 0.78f;
                    midAbsRatio = 0.7f;
                }
                else if (absRate > detector.currRecFrame.good)
                {
                    rightAbsRaio = 0.55f;
                    midAbsRatio = 0.45f;
                }
                else if (absRate > detector.currRecFrame.normal)
                {
                    rightAbsRaio = 0.28f;
                    midAbsRatio = 0.45f;
                }
                else
                {
                    if (absRate <= 0)
                    {
                        absRate = 0;
                    }
                    rightAbsRaio = 0.12f;
                    midAbsRatio = 0.22f;
                }

                // Rounds the High bar down to steps of 1, 0.8, 0.6, 0.4, 0.22 and 0.11. For
                // example, 0.67 becomes 0.6, and anything under 0.2, zero included, becomes 0.11.
                if (currentR == 1)
                {
                    currentR = 1;
                }
                else if (currentR >= 0.8f)
                {
                    currentR = 0.8f;
                }
                else if (currentR >= 0.6f)
                {
                    currentR = 0.6f;
                }
                else if (currentR >= 0.4f)
                {
                    currentR = 0.4f;
                }
                else if (currentR >= 0.2f)
                {
                    currentR = 0.22f;
                }
                else
                {
                    currentR = 0.11f;
                }

                if (GameConfig.motionCheck == GameConfig.MotionCheck.None || !gameStart.IsGamePaid())
                {
                    absRate = 0;
                }

                // Only the bar for the active check level is written; the others keep their fill.
                if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
                {
                    gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[0].fillAmount = currentR;
                }

                if (GameConfig.motionCheck == GameConfig.MotionCheck.Normal)
                {
                    gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[1].fillAmount = rightAbsRaio;
                }

                if (GameConfig.motionCheck == GameConfig.MotionCheck.Low)
                {
                    gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[2].fillAmount = midAbsRatio;
                }
            }
            else
            {
                // With no current segment, or an unpaid game, every progress and similarity bar is
                // emptied.
                gameUI.mainGameUI.currentTrainLayout.segmentTime.fillAmount = 0;
                gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[0].fillAmount = 0;
                gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[1].fillAmount = 0;
                gameUI.mainGameUI.currentTrainLayout.realTimeSimilarRight[2].fillAmount = 0;
            }

            // Formats a debug line from the segment and detector values when the segment reports a
            // change. The change flag is reset only when debug motion is on and the platform is
            // not mobile.
            if (detector.currRecFrame != null && detector.currRecFrame.valueChanaged)
            {
                string str = string.Format("timeText:{0}   T:{1:D3}%   C:{2:D3}%   H:{3:D3}%   V:{4:D3}   W:{5:D3}    VC:{6:D3}   CC:{7:D3}   LT:{8:D3}",
                    TimeSpan.FromSeconds(g), detector.currRecFrame.currSimilarPercent, (int)detector.similar, (int)detector.lastHSimilar, (int)detector.lastVSimilar, (int)detector.lastWSimilar, (int)detector.videoMovement, (int)detector.cameraMovement, (int)detector.currRecFrame.lowThreshold);
                if (BrarezaSetting._debugMotion && !Application.isMobilePlatform)
                {
                    detector.currRecFrame.valueChanaged = false;
                }
            }
        }

        // Escape or Return closes the help panel back to training if it is visible; otherwise it
        // pauses, unless the machine is already in the Pause state.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
        {
            if (gameUI.mainGameUI.help.activeInHierarchy)
            {
                GoGame();
            }
            else
            {
                if (fsmTarget.ActiveStateName != "Pause")
                {
                    Pause();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            // The C key captures three screenshots at once, for groups 0, 1 and 2.
            for (int z = 0; z < 3; ++z)
            {
                this.StartCoroutine(DoTakeShot(z));
            }
        }

        TakeShot();
    }

    /// <summary>
    /// Runs on the fixed step and uses front-video time in milliseconds, whatever the mode, so it
    /// can be compared with segment bounds given in seconds × 1000.
    /// </summary>
    private void FixedUpdate()
    {
        float currTime = gameUI.mainGameUI.frontVideo.Control.GetCurrentTimeMs();
        // The first time playback is inside a segment, checkTime latches to 1 and flags the next
        // comparison as the first. Since only this line sets checkTime, the block runs at most
        // once per object.
        if (detector.currRecFrame != null && checkTime != 1 &&
            currTime > detector.currRecFrame.startTime * 1000 &&
            currTime < detector.currRecFrame.endTime * 1000)
        {
            checkTime = 1;
            isFirstTimeComapre = true;
        }



        // In High mode, while inside the segment, the recorded body data for the current
        // millisecond is compared against the player. The first-call flag goes to the data lookup
        // once and is then cleared.
        if (detector.currRecFrame != null &&
            GameConfig.motionCheck == GameConfig.MotionCheck.High &&
            currTime > detector.currRecFrame.startTime * 1000 &&
            currTime < detector.currRecFrame.endTime * 1000)
        {
            currentBodyData = newBoneDataManagerObj.GetCurrentBodyData((int)currTime, isFirstTimeComapre);
            VEShakeCompareObj.ShakeCompere(currentBodyData);
            if (isFirstTimeComapre == true)
            {
                isFirstTimeComapre = false;
            }
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so this starts a cleanup roughly
        // every 10 seconds of game time.
        gcTimer += Time.deltaTime;
        if (gcTimer >= 10)
        {
            StartCoroutine(GCClear());
            gcTimer = 0;
        }
    }

    private float gcTimer = 0;

    /// <summary>
    /// All of the work comes before the first yield, so the unload and both collections run in the
    /// frame that starts the coroutine.
    /// </summary>
    IEnumerator GCClear()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect(GC.MaxGeneration);
        GC.Collect();
        yield return null;
    }
    #region 视频过程抓取视频部分
    /// <summary>
    /// Set by GoGame and consumed by the next OnUpdate.
    /// </summary>
    private bool needGoGame = false;

    /// <summary>
    /// Without GIF recording, the three shots fire at takeShotTime[0..2] with indices 0–2. With GIF
    /// recording, takeShotTime[0] starts the recorder once and shots fire at takeShotTime[1] and
    /// [2] with indices 0 and 1, for example index 0 at 14 s and index 1 at 20 s.
    /// </summary>
    void TakeShot()
    {
        float currTime = gameUI.mainGameUI.frontVideo.Control.GetCurrentTimeMs() / 1000f;
        if (!GameConfig.usegif || !GameConfig.enableUseGif)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (currTime >= takeShotTime[i] && currTime < takeShotTime[i] + 0.1f)
                {
                    this.StartCoroutine(DoTakeShot(i));
                }
            }
        }
        else
        {
            if (currTime >= takeShotTime[0] && IsGif == false)
            {
                record.Start();
                Debug.Log("start Record Gif");
                IsGif = true;
            }

            for (int i = 0; i < 2; ++i)
            {
                if (currTime >= takeShotTime[i + 1] && currTime < takeShotTime[i + 1] + 0.1f)
                {
                    this.StartCoroutine(DoTakeShot(i));
                }
            }
        }
    }

    /// <summary>
    /// Captures the camera texture with similarity 0 and a Good result. The one-second wait comes
    /// after the capture, so it delays nothing.
    /// </summary>
    IEnumerator DoTakeShot(int i)
    {
        ScreenShot.instance.TakeScreenShot(detector.cameraTexture, 1.0f, 0, i, MotionSegment.Result.Good);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Latches after the recorder starts, so TakeShot calls record.Start only once per object.
    /// </summary>
    private bool IsGif = false;
    #endregion

    #region 动作对比部分

    /// <summary>
    /// The camera mask is shown only when tips are not Off, the game is paid and the camera opened.
    /// The debug comparison box needs both the High level and enableHighShowBox.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
        {
            VEShakeCompareObj.ChangeCubeSize();
        }
        if (GameConfig.tipMode != GameConfig.TipMode.Off)
        {
           gameUI.mainGameUI.currentTrainLayout.camMask.enabled = gameStart.IsGamePaid() && detector.openCameraSuccess;
        }
        else
        {
            gameUI.mainGameUI.currentTrainLayout.camMask.enabled = false;
        }
        VEShakeCompareObj.IsTest = GameConfig.enableHighShowBox;
        if (GameConfig.motionCheck != GameConfig.MotionCheck.High)
        {
            VEShakeCompareObj.IsTest = false;
        }

        gameUI.mainGameUI.LoadingObj.SetActive(false);
    }

    #region 动作触发
    /// <summary>
    /// Called by the detector when a segment completes. It remembers the segment so doGoGame can
    /// resume from its group, and hides the camera mask on Excellent or Good when tips are On.
    /// </summary>
    void onNewFrame(MotionDetector detector)
    {
        if (detector.currRecFrame != null)
        {
            Debug.Log("新的Frame");
            isFirstTimeComapre = true;
            if (BrarezaSetting._debugMotion)
            {
                Debug.Log(detector.currRecFrame.result);
            }
            lastSegment = detector.currRecFrame;
            if (GameConfig.tipMode == GameConfig.TipMode.On && detector.openCameraSuccess)
            {
                gameUI.mainGameUI.currentTrainLayout.camMask.enabled = !(detector.currRecFrame.result == MotionSegment.Result.Excellent || detector.currRecFrame.result == MotionSegment.Result.Good);
            }

            enabeTip = false;

            float currFinalGrade = VEShakeCompareObj.GetCurrentGrade() / 100f;//除以100  Gaming里检测到动作则取得分
            Debug.Log("精准模式关键帧成绩 "+ currFinalGrade);
            // In High mode the detector's result is replaced by a grade from VEShakeCompare. Each
            // threshold is raised by 0.05 times the numeric value of the motionCheck enum, so a
            // higher value demands a higher grade for the same result.
            if (GameConfig.motionCheck == GameConfig.MotionCheck.High)
            {
                float raise = 0;
                if (GameConfig.motionCheck != GameConfig.MotionCheck.None)
                {
                    raise = 0.05f * (int) GameConfig.motionCheck;
                }

                if (currFinalGrade >= detector.currRecFrame.excellent + raise)
                {
                    detector.currRecFrame.result = MotionSegment.Result.Excellent;
                }
                else if (currFinalGrade >= detector.currRecFrame.good + raise)
                {
                    detector.currRecFrame.result = MotionSegment.Result.Good;
                }
                else if (currFinalGrade >= detector.currRecFrame.normal + raise)
                {
                    detector.currRecFrame.result = MotionSegment.Result.Normal;
                }
                else
                {
                    detector.currRecFrame.result = MotionSegment.Result.Improve;
                }
                // The cast relies on Tip.TipInfo's first values lining up numerically with
                // MotionSegment.Result.
                gameUI.mainGameUI.currentTrainLayout.tip.Show((Tip.TipInfo)((int)detector.currRecFrame.result));
            }
            else
            {
                gameUI.mainGameUI.currentTrainLayout.tip.Show((Tip.TipInfo)((int)detector.currRecFrame.result));
            }
           
            Invoke("restoreEnableTip", 2.5f);
            // Per-segment screenshots are taken only when the package defines no photo time
            // groups.
            if (gameStart.package.photoTimeGroup.Count == 0)
            {
                ScreenShot.instance.TakeScreenShot(
                    detector.cameraTexture,
                    1.0f,
                    detector.currRecFrame.currSimilarPercent,
                    detector.currRecFrame.group,
                    detector.currRecFrame.result);
            }
            if (GameConfig.enableVoice)
            {
                if (detector.currRecFrame.result == MotionSegment.Result.Excellent)
                {
                    GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Excellent);
                }
                else if (detector.currRecFrame.result == MotionSegment.Result.Good)
                {
                    GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Good);
                }
                else if (detector.currRecFrame.result == MotionSegment.Result.Normal)
                {
                    GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Normal);
                }
                else if (detector.currRecFrame.result == MotionSegment.Result.Improve)
                {
                    GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Fail);
                }
            }

            // Clears the accumulated grade so the next segment is scored from scratch.
            VEShakeCompareObj.ClearCurrentGrade();
        }
    }
    #endregion

    private void restoreEnableTip()
    {
        enabeTip = true;
    }

    /// <summary>
    /// Also passed as the front video's finish callback in doGoGame, so reaching the video's end
    /// stops everything and advances the flow.
    /// </summary>
    public void OnStop()
    {
        gameStart.StopAll();
        GoNext();
    }

    public void Pause()
    {
        fsmTarget.SendEvent("Pause");
    }

    public void Resume()
    {
        // Returns the machine to the state it was in before Pause.
        fsmTarget.Fsm.GotoPreviousState();
    }

    /// <summary>
    /// Tips are suppressed during the 2.5 s cooldown, when checking is off, or when the game is
    /// unpaid. start true shows the tip and starts a cooldown; false closes it.
    /// </summary>
    void onNeedMotion(MotionDetector detector, bool start)
    {
        
        if ((!enabeTip) || (GameConfig.motionCheck == GameConfig.MotionCheck.None) || (!gameStart.IsGamePaid()))
        {
            return;
        }
        if (start)
        {
            if (GameConfig.tipMode == GameConfig.TipMode.On)
            {
                gameUI.mainGameUI.currentTrainLayout.camMask.enabled = gameStart.IsGamePaid() && detector.openCameraSuccess;
            }
            gameUI.mainGameUI.currentTrainLayout.tip.Show(Tip.TipInfo.NeedMotion);
            GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Motion);
            enabeTip = false;
            Invoke("restoreEnableTip", 2.5f);
        }
        else
        {
            gameUI.mainGameUI.currentTrainLayout.tip.Close();
        }
    }
    /// <summary>
    /// Same gating as onNeedMotion, but it does not start a cooldown, so stop tips can repeat back
    /// to back.
    /// </summary>
    void onNeedStop(MotionDetector detector, bool start)
    {
        
        if ((!enabeTip) || (GameConfig.motionCheck == GameConfig.MotionCheck.None) || (!gameStart.IsGamePaid()))
        {
            return;
        }
        if (start)
        {
            if (GameConfig.tipMode == GameConfig.TipMode.On)
            {
                gameUI.mainGameUI.currentTrainLayout.camMask.enabled = gameStart.IsGamePaid() && detector.openCameraSuccess;
            }
            gameUI.mainGameUI.currentTrainLayout.tip.Show(Tip.TipInfo.NeedStop);
            GameAudiomanager.Instacne.PlayClip(GameAudiomanager.TipVoiceType.Stop);
        }
        else
        {
            gameUI.mainGameUI.currentTrainLayout.tip.Close();
        }
    }

    public void GoHelp()
    {
        // Deferred by 0.1 s through Invoke, which resolves the method by its string name.
        Invoke("doHelp", 0.1f);
    }

    /// <summary>
    /// Waits 0.05 s and then assigns the material only if the texture object still exists.
    /// </summary>
    IEnumerator refreshVideo(UITexture tex1, Material m1)
    {
        Debug.Log(tex1);
        yield return new WaitForSeconds(0.05f);
        if (tex1)
        {
            tex1.material = m1;
        }
    }

    IEnumerator refreshVideo(UITexture tex1, Material m1, UITexture tex2, Material m2)
    {
        Debug.Log(tex1 + "     " + tex2);
        yield return new WaitForSeconds(0.05f);
        if (tex1)
        {
            tex1.material = m1;
        }
        if (tex2)
        {
            tex2.material = m2;
        }
    }

    public void GoGame()
    {
        needGoGame = true;
    }

    /// <summary>
    /// Each onFinish is cleared before stopping, so the help and tutorial finish callbacks cannot
    /// fire during the switch.
    /// </summary>
    private void doGoGame()
    {
        gameUI.mainGameUI.helpVideo.onFinish = null;
        gameUI.mainGameUI.helpVideo.Pause();

        gameUI.mainGameUI.tutorialVideo.onFinish = null;
        gameUI.mainGameUI.tutorialVideo.Stop();

        gameUI.mainGameUI.currentTutorialUI.gameObject.SetActive(false);
        gameUI.mainGameUI.help.SetActive(false);


        // If detection is not running, the whole game restarts in Train mode instead of resuming.
        if (detector.IsDetecting() == false)
        {
            GameMode.gameMode = GameMode.GameModeType.Train;
            gameStart.Restart();
            return;
        }
        gameUI.mainGameUI.currentTrainLayout.gameObject.SetActive(true);
        GameMode.gameMode = GameMode.GameModeType.Train;
        // Training resumes from the start of the group that contains the last completed segment.
        // After GoTrain, lastSegment is null.
        float s = detector.GetSegmentGroupStart(lastSegment);
        Debug.Log("s=" + s);
        if (gameStart.package.training.front.Length > 0)
        {
            gameUI.mainGameUI.frontVideo.playVideo(gameStart.package.training.front, s, 0, false, OnStop);
        }

        // The side video plays only in three-screen mode and never gets a finish callback, so the
        // front video alone drives OnStop.
        if (GameConfig.screenMode == GameConfig.ScreenMode.Three)
        {
            if (gameStart.package.training.side.Length > 0)
            {
                gameUI.mainGameUI.sideVideo.playVideo(gameStart.package.training.side, s, 0, false, null);
            }
        }
    }

    public void GoTrain()
    {
        // Clearing the segment makes doGoGame resume from GetSegmentGroupStart(null) rather than
        // from the last segment.
        lastSegment = null;
        GoGame();
    }

    /// <summary>
    /// Recomputes the overlays before resuming: noBuy when unpaid, noCam when paid but no webcam
    /// exists or it failed to open, and the live camera only when paid with a working camera.
    /// </summary>
    private void UpdateAndResume()
    {
        bool isPaid = gameStart.IsGamePaid();
        bool isNoCam = (WebCamTexture.devices.Length == 0 || !detector.openCameraSuccess);

        gameUI.mainGameUI.currentTrainLayout.noBuy.SetActive(!isPaid);
        gameUI.mainGameUI.currentTrainLayout.noCam.SetActive(isPaid && isNoCam);
        gameUI.mainGameUI.currentTrainLayout.userCam.enabled = isPaid && (!isNoCam);

        gameUI.mainGameUI.gameObject.SetActive(true);
        var currUI = gameUI.mainGameUI.currentTrainLayout;
        gameUI.mainGameUI.currentTutorialUI.gameObject.SetActive(GameMode.gameMode == GameMode.GameModeType.Tutorial);
        gameUI.mainGameUI.currentTutorialUI.title.SetActive(GameMode.gameMode == GameMode.GameModeType.Tutorial);
        currUI.gameObject.SetActive(GameMode.gameMode == GameMode.GameModeType.Train);
        currUI.title.SetActive(GameMode.gameMode == GameMode.GameModeType.Train);

        if (GameMode.gameMode == GameMode.GameModeType.Tutorial)
        {
        }
        else if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            currUI.userCam.texture = detector.cameraTexture;
            // Crops the camera feed horizontally to the detector's fixedX/fixedW window while
            // keeping its full height.
            currUI.userCam.uvRect = new Rect(detector.fixedX, 0, detector.fixedW, 1);
            currUI.videoMask.texture = detector.recTex;
            currUI.videoMask.gameObject.SetActive(detector.showRecordFrameTex);
            currUI.videoMask.enabled = (detector.showRecordFrameTex) && detector.openCameraSuccess;
            currUI.camMask.texture = detector.movementTexture;
            currUI.camMask.gameObject.SetActive(isPaid && true);
            currUI.camMask.enabled = GameConfig.tipMode == GameConfig.TipMode.On && detector.openCameraSuccess;
        }

        // Must come last so the previous state resumes with the panels already set.
        Resume();
    }
    #endregion

    public void DeleteGame()
    {
        // Uninstalls the game identified by Loading.gameMD5 before telling the flow to leave
        // through the Delete event.
        GameManager.UninstallGame(Loading.gameMD5);
        fsmTarget.SendEvent("Delete");
    }

    NewBoneData currentBodyData;
    bool isFirstTimeComapre = false;
    /// <summary>
    /// Latched to 1 by FixedUpdate on entering a segment.
    /// </summary>
    int checkTime;
    /// <summary>
    /// Stepped similarity for the High bar in 0–1, carried across frames.
    /// </summary>
    float currentR;
    NewBoneDataManager newBoneDataManagerObj;
    /// <summary>
    /// Last completed segment, set in onNewFrame and used by doGoGame to choose the resume point.
    /// </summary>
    MotionSegment lastSegment = null;
}

public class PauseConfig // 在ios设备上弹出对话框会黑屏，只能通过这个来禁用弹出暂停对话框
{
    /// <summary>
    /// Pause.OnExit sets this back to true, so a false value suppresses only one pause dialog.
    /// </summary>
    public static bool showPause = true;
}

/// <summary>
/// Pause state: stops the active videos on entry, restarts them on exit, and offers resume or exit
/// buttons.
/// </summary>
public class Pause : LogicalFlowAction
{
    public GameStart gameStart;
    private GameObject selObj;

    public Button leftBtn;
    public Button rightBtn;

    public Text leftText;
    public Text rightText;
    public GameObject pause;
    public Text label;

    public override void OnEnter()
    {
        MainGameUI ui = gameStart.gameUI.mainGameUI;
        // Each video is paused only if it is active, actually playing and has a path, so a video
        // that never started is left alone.
        if (ui.frontVideo.gameObject.activeInHierarchy && ui.frontVideo.Control.IsPlaying() && gameStart.frontVideoPath.Length > 0)
        {
            ui.frontVideo.Pause();
        }
        if (GameConfig.screenMode == GameConfig.ScreenMode.Three && ui.sideVideo.gameObject.activeInHierarchy && ui.sideVideo.Control.IsPlaying() && gameStart.sideVideoPath.Length > 0)
        {
            ui.sideVideo.Pause();
        }

        if (ui.tutorialVideo && ui.tutorialVideo.gameObject.activeInHierarchy && ui.tutorialVideo.Control.IsPlaying() && gameStart.tutorialVideoPath.Length > 0)
        {
            ui.tutorialVideo.Pause();
        }

        if (label)
        {
            label.text = GameMode.gameMode == GameMode.GameModeType.Train ? "课程锻炼暂停中" : "观看视频暂停中";
        }

        AppStatus.instance.Show("暂停中");
        // The dialog appears after one second; until then, only the status text shows.
        Invoke("ShowPauseUI", 1f);

        base.OnEnter();

        // Without a front training video, the right button cannot be used.
        if (string.IsNullOrEmpty(gameStart.package.training.front))
        {
            rightBtn.interactable = false;
        }
    }

    /// <summary>
    /// Selection is pushed only when the dialog really shows. With keyboard input, child 3 and then
    /// child 0 are selected, so focus ends on child 0.
    /// </summary>
    private void ShowPauseUI()
    {
        AppStatus.instance.Hide();
        if (pause && PauseConfig.showPause)
        {
            UICamera.PushSelection(gameObject);
            pause.SetActive(true);
            if (GameConfig.enableKeboard)
            {
                pause.transform.GetChild(0).GetChild(3).GetComponent<Button>().Select();
                pause.transform.GetChild(0).GetChild(0).GetComponent<Button>().Select();
            }
        }
        if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            // Listeners are cleared before rebinding because this method runs on every pause;
            // without that, each click would call Resume or Exit once per earlier pause.
            leftBtn.onClick.RemoveAllListeners();
            rightBtn.onClick.RemoveAllListeners();
            leftBtn.onClick.AddListener(Resume);
            leftText.text = "继续锻炼";
            rightBtn.onClick.AddListener(Exit);
            rightText.text = "退出锻炼";
        }
    }

    public override void OnExit()
    {
        PauseConfig.showPause = true;
        if (pause)
        {
            pause.SetActive(false);
            UICamera.PopSelection();
        }
        // Restarts any active video with a path that is not playing, which also covers videos
        // stopped for other reasons during the pause.
        MainGameUI ui = gameStart.gameUI.mainGameUI;
        if (ui.tutorialVideo && ui.tutorialVideo.gameObject.activeInHierarchy && !ui.tutorialVideo.Control.IsPlaying() && gameStart.tutorialVideoPath.Length > 0)
        {
            ui.tutorialVideo.Play();
        }
        if (ui.frontVideo && ui.frontVideo.gameObject.activeInHierarchy && !ui.frontVideo.Control.IsPlaying() && gameStart.frontVideoPath.Length > 0)
        {
            ui.frontVideo.Play();
        }
        if (ui.sideVideo && GameConfig.screenMode == GameConfig.ScreenMode.Three && ui.sideVideo.gameObject.activeInHierarchy && !ui.sideVideo.Control.IsPlaying() && gameStart.sideVideoPath.Length > 0)
        {
            ui.sideVideo.Play();
        }
        base.OnExit();
    }

    public void DoPause()
    {
        fsmTarget.SendEvent("Pause");
    }

    public void Resume()
    {
        fsmTarget.Fsm.GotoPreviousState();
    }

    public void Config()
    {
        ConfigDialog.instance.Show();
    }

    /// <summary>
    /// When goNext is set, it only stops and advances. Otherwise a Train session also stops,
    /// advances and queues a result, and every mode then loads the Main scene.
    /// </summary>
    public void Exit()
    {
        if (goNext)
        {
            gameStart.StopAll();
            GoNext();
        }
        else
        {
            if (GameMode.gameMode == GameMode.GameModeType.Train)
            {
                gameStart.StopAll();
                GoNext();
                StartCoroutine(doSimpleCommit());
            }
            Loading.LoadLevel("Main");
        }

       
    }

    /// <summary>
    /// Builds a zero-score, zero-calorie result. The game time is whole minutes of
    /// Gaming.instance.gametime, so 125.7 s gives 2.
    /// </summary>
    private IEnumerator doSimpleCommit()
    {
        string tokens = BrarezaSetting.currUser.token;
        string gameName = "A2";
        string eventid = string.Empty;

        int gameTime = ((int)Gaming.instance.gametime) / 60;

        DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
        gameName = g.code;

       

        DateTime pDateTime = DateTime.Now;
        string now;

        string pValue1 = "AM";

        // Converts to a 12-hour clock: hour 0 becomes 12 AM, 12 stays 12 PM, and 15 becomes 03 PM.
        int pHour = pDateTime.Hour;

        if (pHour == 0)
        {
            pHour = 12;
            pValue1 = "AM";
        }
        else if (pHour == 12)
        {
            pValue1 = "PM";
        }
        else if (pHour > 12)
        {
            pHour -= 12;
            pValue1 = "PM";
        }

        now = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}", pDateTime.Year, pDateTime.Month, pDateTime.Day, pHour, pDateTime.Minute, pDateTime.Second, pValue1);

        string remark = string.Format("认真的观看了{0}教学视频，马上又要跃跃欲试去拿个高分啦",gameName);


        string uuid = BrarezaSetting.GetUUID();
        GameResult result = new GameResult()
        {
            user = BrarezaSetting.currUser.username,
            playDateTime = now,
            gameName = gameName,
            gameTime = gameTime,
            gameScore = 0,
            calorie = 0,
            key = uuid,
            isWatchVideo = false,
            token = tokens,
            eventID = eventid,
            sign = ResultCommiter.signParam("0", gameTime.ToString(), "0", uuid, now, gameName, tokens)
        };
        // Waits one end-of-frame before queueing the result with ResultCommiter.
        yield return new WaitForEndOfFrame();
        ResultCommiter.instance.AddResult(result);
        
    }

    public void Dotrain()
    {
        // The mode is set before the load, so the Game scene starts in training.
        GameMode.gameMode = GameMode.GameModeType.Train;
        Loading.LoadLevel("Game");
    }

    public static bool goNext = false;// 多语言时增加离开页面判断
}

public class Position : LogicalFlowAction
{
    public string frontVideoPath;
    public string sideVideoPath;
    public AudioClip audioClip;
    public Texture2D gameName;
    public Gaming gaming;
    public GameUI gameUI;
    public MotionDetector detector;

    public GamePackage package;
    public bool isStart;
    public bool isHorizon;
    public float okTime;

    public override void OnEnter()
    {
        base.OnEnter();
        // Initialises the detector with the selected camera index and a 4:3 ratio argument each
        // time this state is entered.
        detector.Init(GameConfig.currCameraIndex, null, 4f / 3f, null, null);
    }

    void Awake()
    {
    }

    void OnDestroy()
    {
        // Detection is ended only for Train sessions, but Fini always runs when this object is
        // destroyed.
        if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            detector.EndDetect();
        }
        detector.Fini();
    }
    void doStart()
    {
    }

    void doPositionHorizon()
    {
    }

    void enableStart()
    {
        // Marks the state as ready to start.
        isStart = true;
    }

    void doPositionVertical()
    {
    }

    public override void OnUpdate()
    {
    }
}

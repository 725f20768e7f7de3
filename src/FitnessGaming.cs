/*
 * Runs the timed play phase as a flow step and acts as the singleton that FitnessGameLogical
 * forwards score, level, time, progress and screenshot calls to. OnEnter shows the main UI and,
 * after 8 s, starts background screenshots until ScreenShot holds three. OnUpdate advances
 * currTime, shows the time counting up or down, handles hotkeys, and ends the game at gameTime
 * except on the Exercise level. GameEnd closes the camera and sends the FSM event Result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYVATO;
using System;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class FitnessGaming : LogicalFlowAction
{
    public GameObject mainUI;
    public bool showMainUI = true;

    public float gameTime = 0;
    public float currTime = 0;

    public Refactoring.uiControl.TimingType timeType = Refactoring.uiControl.TimingType.countdown;

    public GameObject GifCamera;

    public static FitnessGaming instance = null;

    /// <summary>
    /// When set, Escape no longer requests a pause during play.
    /// </summary>
    public static bool disableESC = false;

    private bool isGifBack = false;

    public LevelUp levelUp;
    public ScoreUI scoreUI;
    public TimeUI timeUI;
    public LevelUI levelUI;

    public Slider progress;
    IEnumerator TweenColorIE;

    public GameObject topUI;

    [DllImport("user32.dll", EntryPoint = "keybd_event")]
    public static extern void Keybd_event(byte bvk, byte bScan, int dwFlags, int dwExtraInfo);

    // 截圖元件
    public List<FitnessCapturePhoto> photos = new List<FitnessCapturePhoto>();
    /// <summary>
    /// A captured texture and a used flag; TakeScreenShot fills both.
    /// </summary>
    [Serializable]
    public class FitnessCapturePhoto
    {
        public Texture texture;
        public bool used;
        public void Release()
        {
            Destroy(texture);
            texture = null;
        }
    }

    FitnessGaming()
    {
        instance = this;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // 啟動UI
        if (mainUI)
        {
            mainUI.SetActive(showMainUI);
        }

        // Background screenshots start 8 s after the step is entered.
        Invoke("BackScreenShot",8f);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    void BackScreenShot()
    {
        StartCoroutine(DoBackScreenShot());
    }

    IEnumerator DoBackScreenShot()
    {
        // Stops once capturePhotos holds 3. Otherwise it shoots and waits 10 to 29 whole seconds,
        // since the int overload of Random.Range excludes its maximum.
        while (true)
        {
            if(ScreenShot.instance.capturePhotos.Count < 3)
            {
                MyScreenShot();
            }
            else
            {
                break;
            }
            int r = UnityEngine.Random.Range(10, 30);
            yield return new WaitForSeconds(r);
        }
    }

    void OnDestroy()
    {
        instance = null;
        // Destroying this component also closes the webcam.
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
    }

    public override void OnUpdate()
    {
        // 按下 Lobby，進入菜單模式
        if (!disableESC && Input.GetKeyDown(KeyCode.Escape))
        {
            // 判斷是不是 UI下在 Main 遊戲按鈕
            if (UICamera.IsCurrentDialog(null))
            {
                // Escape pauses only when no NGUI dialog is current.
                FitnessGameLogical.instance.Pause();
            }
        }

        // 結束遊戲的快捷鍵
        if (Input.GetKeyDown(KeyCode.E))
        {
            GameEnd();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            MyScreenShot();
        }

        // In debug builds, keys 7, 8 and 9 speed time up to 10, 50 and 100 times, and 0 restores
        // normal speed.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                Time.timeScale = 10;
            }

            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                Time.timeScale = 50;
            }

            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                Time.timeScale = 100;
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                Time.timeScale = 1;
            }
        }

        // Example, counting down with gameTime 90: at currTime 25.3, displayTime is (int)64.7 =
        // 64, shown as 1 min 4 s. Counting up, the same moment shows 0 min 25 s.
        currTime += Time.deltaTime;

        int displayTime = (int)currTime;

        if (timeType == Refactoring.uiControl.TimingType.countdown)
        {
            displayTime = (int)(gameTime - currTime);
        }

        int mi = displayTime / 60;
        int se = displayTime % 60;
        timeUI.SetTime(mi,se);
        if (currTime >= 10 && currTime < 10.1f && !isGifBack)
        {
            isGifBack = true;
        }

        // On the Exercise level the timer keeps running past gameTime without ending the game
        // here.
        if (currTime >= gameTime)
        {
            if (Loading.nextLevel == "Exercise")
            {
                return;
            }
            GameEnd();
        }
    }

    public void GameEnd()
    {
        // 相機關閉
        Debug.Log("GameEnd");
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
        // 設定FSM狀態
        FitnessGameLogical.instance.SendFSMEvent("Result");
    }


    public void ShowLevelUp(int level)
    {
        SetLevel(level);
        levelUp.ShowLevelUp(level);
    }

    public void SetScore(int score, bool tween)
    {
        scoreUI.ShowScore(score, tween);
    }

    public void SetGameTime(float time, Refactoring.uiControl.TimingType type)
    {
        gameTime = time;
        timeType = type;
    }

    #region Lobby

    public void SetLevel(int level)
    {
        levelUI.SetLevel(level);
    }

    #endregion

    /// <summary>
    /// Stops any running flash before starting a new one, so two fades never overlap. The fill
    /// turns red over 0.5 s and then back to white over 0.5 s.
    /// </summary>
    public void TweenRedBackground()
    {
        if (TweenColorIE != null)
            StopCoroutine(TweenColorIE);
        TweenColorIE = TweenColor();
        StartCoroutine(TweenColorIE);
    }

    IEnumerator TweenColor()
    {
        progress.fillRect.transform.GetComponent<Image>().CrossFadeColor(Color.red, 0.5f, false, false);
        yield return new WaitForSeconds(0.5f);
        progress.fillRect.transform.GetComponent<Image>().CrossFadeColor(Color.white, 0.5f, false, false);
        TweenColorIE = null;
    }

    public void ClearProgressBar()
    {
        progress.value = 0;
    }

    public void TweenProgressBar(float f)
    {
        TweenProgressBar(f, 1);
    }

    public void TweenProgressBar(float f, float t)
    {
        progress.value = f;
    }

    public void ShowTopUI()
    {
        topUI.SetActive(true);
    }

    // gif 攝影用
    int photoNum = 0;
    /// <summary>
    /// The first capture becomes a GIF recording when more than 30 s remain, GIFs are enabled and
    /// GifCamera has a Record component; photoNum then blocks further recordings. If the first
    /// three conditions hold but Record is missing, nothing is captured. Every other case takes a
    /// still screenshot.
    /// </summary>
    public void MyScreenShot()
    {
        if (photoNum == 0 && gameTime - currTime > 30f && GameConfig.enableUseGif)
        {
            if (GifCamera.GetComponent<Record>())
            {
                GifCamera.GetComponent<Record>().Start();
                photoNum++;
            }
        }
        else
        {
            StartCoroutine(DoScreenShot());
        }
    }

    // 進行截圖動作
    private int photoCount = 0;
    IEnumerator DoScreenShot()
    {
        ScreenShot.instance.TakeScreenShot(1f);

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Reuses p when given, otherwise creates a photo. It stores a reference to Camera.main's
    /// active texture and marks the photo used.
    /// </summary>
    public FitnessCapturePhoto TakeScreenShot(FitnessCapturePhoto p)
    {
        FitnessCapturePhoto ss = p;
        if (ss == null)
        {
            ss = new FitnessCapturePhoto();
        }
        int index = 0;
        index = photoCount % 3;
        photoCount++;
        ss.texture = Camera.main.activeTexture;
        ss.used = true;
 
        return ss;
    }

    /// <summary>
    /// Reads a screen region into a new RGB24 texture after waiting one frame. Outside Exercise the
    /// region is a full-height 4:3 strip centred horizontally; at 1920x1080 it is 1439.64 wide at x
    /// 240.18. In Exercise it is a full-width 16:9 band centred vertically. The texture is stored
    /// at photos[i] only if that index exists.
    /// </summary>
    IEnumerator CaptureByRect(int i)
    {
        float rectWidth;
        float rectX;
        float rectHight;
        float rectHigh;

        if(Loading.nextLevel != "Exercise")
        {
            rectWidth = Screen.height * 1.333f;
            rectX = (Screen.width - rectWidth) / 2;
            rectHigh = Screen.height;
            rectHight = 0;
        }
        else
        {
            rectX = 0;
            rectWidth = Screen.width;
            rectHigh =  Screen.width * 0.5625f;
            rectHight = (Screen.height - rectHigh) / 2;
        }

        Rect mRect = new Rect(rectX, rectHight, rectWidth, rectHigh);

        yield return null;
        
        float heightFloat = 0;
        float widthFloat;
        if (Loading.nextLevel == "Exercise")
        {
            widthFloat = Screen.width;
            heightFloat = widthFloat * 0.5625f;
        }
        else
        {
            widthFloat = Screen.height * 1.333f;
            heightFloat = Screen.height;
        }

        Texture2D mTexture = new Texture2D((int)widthFloat, (int)heightFloat, TextureFormat.RGB24, false);
        mTexture.ReadPixels(mRect, 0, 0);
        mTexture.Apply();

        if (photos.Count > i)
            photos[i].texture = mTexture;
    }
}

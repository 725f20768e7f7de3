/*
 * Singleton controller for a fitness game scene. It holds the PlayMakerFSM that drives the flow
 * and forwards in-game calls to FitnessGaming and AdjustRight. On enable it allows pausing only
 * after one second and fills the watermark caption and profile image. Start begins play at once
 * for the Exercise level. goNext resets level and score, waits a second, calls receiveUIEvent if
 * present, and sends Next. Pause and Resume pair up through isDoPauseNow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using CYVATO;
using UnityEngine.UI;

public class FitnessGameLogical : MonoBehaviour
{

    public PlayMakerFSM fsm;

    public Dictionary<string, Hashtable> gameResult = new Dictionary<string, Hashtable>();

    public static FitnessGameLogical instance;
    public UISprite[] points;

    public Refactoring.uiControl.ScoreType scoreType;
    public Refactoring.uiControl.LevelType levelType;
    public Refactoring.uiControl.LevelMode levelMode;
    public Refactoring.uiControl.TimingType timingType;
    public Refactoring.uiControl.AddMode addMode;

    public bool useRenderTexture = false;
    public RenderTexture renderTex = null;

    /// <summary>
    /// False for the first second after OnEnable and after OnDisable; Pause does nothing while it
    /// is false.
    /// </summary>
    public bool canPause;

    /// <summary>
    /// True from Pause until Resume. It blocks a second Pause event, and the adjust steps' OnExit
    /// reads it.
    /// </summary>
    public bool isDoPauseNow;

    // profile
    public Text GifWaterText;
    public Camera gifCamera;
    public RawImage profildImage;

    /// <summary>
    /// Set in the constructor, so instance refers to the latest constructed component; OnDestroy
    /// sets it back to null.
    /// </summary>
    FitnessGameLogical()
    {
        instance = this;
    }


    // 設定下一個state，轉換狀態時用。
    public void SendFSMEvent(string evt)
    {
        fsm.SendEvent(evt);
    }

    //  Common Parameter
    // 控制關卡
    private int gameLevel = 0;
    public int gameCalorie = 0;
    public int gameScore = 0;

    public AdjustRight adjustRight;

    public bool test;

    public GameObject CommonGUI;

    public string GetPrveFSMState()
    {
        // Also the state Resume returns to.
        return fsm.Fsm.PreviousActiveState.Name;
    }

    void enablePause()
    {
        canPause = true;
    }

    void OnEnable()
    {
        canPause = false;
        useRenderTexture = false;
        fsm = GetComponent<PlayMakerFSM>();
        Invoke("enablePause", 1f);
        GifWater();

        if (BrarezaSetting.currUser.data.headImage)
        {
            profildImage.texture = BrarezaSetting.currUser.data.headImage;
        }
    }

    void Start()
    {
        // For the Exercise level play starts at once, without waiting for StartGame.
        if (Loading.nextLevel == "Exercise")
        {
            goNext();
        }
    }

    void OnDisable()
    {
        canPause = false;
    }

    public static string exerciseMode = string.Empty;

    public receiveUIEvent receiveUIEventObject
    {
        get
        {
            // Looks the object up by name on every access. It returns null while this component is
            // inactive or when no object named receiveUIEvent exists.
            if (isActiveAndEnabled)
            {
                // 遊戲內的前端，交換資料用。
                GameObject receiveUIEventGameObject = GameObject.Find("receiveUIEvent");
                if (!receiveUIEventGameObject)
                {
                    return null;
                }
                return receiveUIEventGameObject.GetComponent<receiveUIEvent>();
            }
            return null;
        }
    }

    void Update()
    {
        // In debug builds and the editor, R jumps to the result state and T advances the FSM.
        if (Debug.isDebugBuild || Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SendFSMEvent("GoResult");
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                SendFSMEvent("Next");
            }
        }

        if(test)
        {
            InitGame();
            test = false;
        }
    }

    private void InitUI()
    {
    }

    public void GetGameResult()
    {
        string todayText = string.Format("{0:D4}-{1:D2}-{2:D2}", 111, 222, 333);
        Dictionary<string, int> highScoreInDay = new Dictionary<string, int>();
        FindHighScoreInDay(null, highScoreInDay, todayText, Loading.myGameCode);
        List<string> dateList = new List<string>(highScoreInDay.Keys);
        dateList.Sort();
        dateList.Reverse();
    }

    /// <summary>
    /// Maps each date (the first 10 characters of created_at) to that day's best score for one game
    /// code. today is added with 0, and records dated today are skipped, so its entry stays 0.
    /// Example: scores 300 and 500 on one earlier day leave 500. A null list leaves only today. A
    /// missing game entry or a score that int.Parse rejects throws.
    /// </summary>
    static void FindHighScoreInDay(ArrayList records, Dictionary<string, int> highScoreInDay, string today, string gameName)
    {
        // 當天有玩的話，也顯示 highScoreInDay[today] = 0
        highScoreInDay[today] = 0;
        if (records == null)
        {
            return;
        }
        foreach (Hashtable record in records)
        {
            Hashtable game = record["game"] as Hashtable;
            string name = game["code"] as string;
            if (name != gameName)
            {
                continue;
            }
            var createDate = record["created_at"].ToString().Substring(0, 10);
            int score = int.Parse(record["score"].ToString());
            if (createDate == today)
            { // 當天有玩過就不算歷史資料
                continue;
            }
            if (highScoreInDay.ContainsKey(createDate))
            {
                if (score > highScoreInDay[createDate])
                {
                    highScoreInDay[createDate] = score;
                }
            }
            else
            {
                highScoreInDay[createDate] = score;
            }
        }
    }


    /// <summary>
    /// Maps a score to a letter sprite and an optional mark. 10000 or more is score-Sb with no
    /// mark. A covers 8500–9999, B covers 7000–8499, and C covers the rest. Within each band the
    /// top 500 gets +, the middle 500 gets no mark, and the lowest 500 gets –; C– also covers
    /// everything below 6000. Example: 9200 is A, 7100 is B–.
    /// </summary>
    private void setScoreRanking(UISprite abc, UISprite mark, int score)
	{
        if (score >= 10000)
        {
            abc.spriteName = "score-Sb";
            mark.enabled = false;
        }
        else if (score >= 9500)
        {
            abc.spriteName = "score-A";
            mark.enabled = true;
            mark.spriteName = "score-+";
        }
        else if (score >= 9000)
        {
            abc.spriteName = "score-A";
            mark.enabled = false;
        }
        else if (score >= 8500)
        {
            abc.spriteName = "score-A";
			mark.enabled = true;
			mark.spriteName = "score--";
		}
		else if(score >= 8000)
		{
			abc.spriteName = "score-B";
			mark.enabled = true;
			mark.spriteName = "score-+";
		}
		else if(score >= 7500)
		{
			abc.spriteName = "score-B";
			mark.enabled = false;
		}			
		else if(score >= 7000)
		{
			abc.spriteName = "score-B";
			mark.enabled = true;
			mark.spriteName = "score--";
		}
		else if(score >= 6500)
		{
			abc.spriteName = "score-C";
			mark.enabled = true;
			mark.spriteName = "score-+";
		}
		else if(score >= 6000)
		{
			abc.spriteName = "score-C";
			mark.enabled = false;
		}
		else
		{
			abc.spriteName = "score-C";
			mark.enabled = true;
			mark.spriteName = "score--";
		}
	}

    public void InitGame()
    {
	}

	void OnDestroy()
	{
		// The render target is reset before the texture is destroyed. It also destroys the
		// TortaLinManager object found by name.
		if (useRenderTexture && renderTex) {
			Graphics.SetRenderTarget(null);
			Destroy(renderTex);
			renderTex = null;
		}
        GameObject mg = GameObject.Find("TortaLinManager");
        Destroy(mg);
		instance = null;
	}

	/// <summary>
	/// Waits until the end of the current frame before running the action; a null action just ends
	/// the coroutine.
	/// </summary>
	IEnumerator doInitCamera(Action action)
	{
		yield return new WaitForEndOfFrame ();
		if (action != null)
			action ();
	}

	public void InitCamera(Action action)
	{
		StartCoroutine (doInitCamera (action));
	}

	/// <summary>
	/// Chain: end of frame, then goNext, then one second's wait, then call_game, then the Next
	/// event.
	/// </summary>
	public void StartGame()
	{
		InitCamera (goNext);
	}
		
	void goNext()
	{
		gameLevel = 0;
		gameScore = 0;
		StartCoroutine (CallGame());
	}

	IEnumerator CallGame(){
		yield return new WaitForSeconds(1);
		if(receiveUIEventObject)
        {
            receiveUIEventObject.call_game();
		}
        SendFSMEvent("Next");
	}

    #region 遊戲內的方法，配合 NGUI Button

    public void TimeStart()
    {
    }


    public void Pause()
    {
        if (canPause && !isDoPauseNow)
        {
            isDoPauseNow = true;
            fsm.SendEvent("Pause");
        }
    }

    public void Resume()
    {
        if (isDoPauseNow)
        {
            isDoPauseNow = false;
            // Returns the FSM to the state that was active before Pause.
            fsm.Fsm.GotoPreviousState();
        }
    }

    /// <summary>
    /// Also resets the level display to 1.
    /// </summary>
    public void SetGameTime(float time, Refactoring.uiControl.TimingType timeType)
    {
        FitnessGaming.instance.SetGameTime(time, timeType);
        FitnessGaming.instance.SetLevel(1);
    }

    /// <summary>
    /// goNext resets gameLevel to 0, so the first call shows level 1.
    /// </summary>
    public void ShowLevelUp()
    {
        gameLevel++;
        FitnessGaming.instance.ShowLevelUp(gameLevel);
    }

    public void ScreenShot()
    {
        FitnessGaming.instance.MyScreenShot();
    }

    public void changeFillAmountWithSpeed(float amount, float speed)
    {
        FitnessGaming.instance.TweenProgressBar(amount, speed);
    }
    /// <summary>
    /// Score changes through this overload tween the display; SetScore shows the score without a
    /// tween.
    /// </summary>
    public void changeColorAndScore(int score)
    {
        gameScore = score;
        FitnessGaming.instance.SetScore(gameScore, true);
    }

    public void changeFillAmount(float ff)
    {
        FitnessGaming.instance.TweenProgressBar(ff);
    }
    public void changeFillAmount(float f, float t)
    {
        FitnessGaming.instance.TweenProgressBar(f, t);
    }

    public void changeColor()
    {
        FitnessGaming.instance.TweenRedBackground();
    }

    public void changeColorAndScore(float toRedTime, float redWaitBlueTime, float toBlueTime, int score)
    {
        changeColorAndScore(score);
        gameScore = score;
    }

    public void changeColor(float toRedTime, float redWaitBlueTime, float toBlueTime)
    {
        changeColor();
    }

    public void ClearFillAmount()
    {
        FitnessGaming.instance.ClearProgressBar();
    }

    public void SetScore(int score)
    {
        gameScore = score;
        FitnessGaming.instance.SetScore(gameScore, false);
    }
    
    /// <summary>
    /// Only closes the camera and sets the lobby as the start state; it loads no scene itself.
    /// </summary>
    public void QuitGame()
    {
        // 相機關閉
        TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
        // 回到遊戲大廳
        FitnessMain.startStateEvent = "LobbyMain";
    }
    #endregion

    #region For Adjust
    public void updateRight()
    {
        adjustRight.updateRight();
    }

    public  void disappearRight()
    {
        adjustRight.disappearRight();
    }

    public void endDisappearRight()
    {
        adjustRight.endDisappearRight();
    }
    #endregion
    #region profile exception
    /// <summary>
    /// Builds the watermark caption from the game's display name and today's date shifted by
    /// BrarezaSetting.timeOffset. GetGameInfo must return a game for loadGameCode, because its name
    /// is read directly.
    /// </summary>
    void GifWater()
    {
        DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
        string gameName = g.name;
        DateTime getNowUploadDate = DateTime.Now.Add(BrarezaSetting.timeOffset).ToLocalTime();
        string watrtText = string.Format("运动吧认证：{0}  {1:d}年{2:d}月{3:d}日", gameName, getNowUploadDate.Year, getNowUploadDate.Month, getNowUploadDate.Day);
        GifWaterText.text = watrtText;
        Debug.Log("Height:" + Screen.height + "Width:" + Screen.width);
}
    #endregion
}

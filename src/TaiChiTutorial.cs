/*
 * Runs the tutorial or training stage of a game according to GameMode. In tutorial mode it shows
 * the tutorial UI and plays its video, with pause and resume support. Training or OnGoNext
 * destroys the tutorial UI and calls the inherited GoNext. Leaving for the lobby commits a
 * zero-score "watched video" result through ResultCommiter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TaiChiTutorial : LogicalFlowAction
{
    public GameObject  tutorialUI;
    public MainGameUI   mainUI;
    private string      tutorialVideoPath;
    private string      forntVideoPath;
    public GameObject   pauseUI; 
    public Button       pauseStartGame;
    public Text         gameNameText;
    public RectTransform pauseBg;
	// Use this for initialization
	void Start () {
        // Caps rendering at 20 frames per second for this scene.
        Application.targetFrameRate = 20;
        tutorialVideoPath   = GameStart.currPackage.tutorial.front;
        forntVideoPath      = GameStart.currPackage.training.front;
        DownloadableGame game = GameManager.GetGameInfo(Loading.loadGameCode);
        gameNameText.text   = game.name;

        // With no training video, the start-game button is hidden and disabled, and the pause
        // background shrinks to 860x244.
        if (string.IsNullOrEmpty(forntVideoPath))
        {
            pauseStartGame.interactable = false;
            pauseStartGame.gameObject.SetActive(false);
            pauseBg.sizeDelta = new Vector2(860, 244);
        }

        if (GameMode.gameMode == GameMode.GameModeType.Tutorial)
        {
            playTutorial();
            ActionAnalyses.instance.UploadData(Loading.myGameCode, 1, string.Empty);
        }
        else if (GameMode.gameMode == GameMode.GameModeType.Train)
        {
            Destroy(tutorialUI);
            GoNext();
            ActionAnalyses.instance.UploadData(Loading.myGameCode, 2, string.Empty);
        }    
    }

	void playTutorial()
	{
		tutorialUI.SetActive(true);
        // An empty tutorial path shows the UI without playing any video; the pause handlers below
        // check the same condition.
        if (tutorialVideoPath.Length > 0)
        {
            mainUI.tutorialVideo.playVideo(tutorialVideoPath, 0f, 0f, true);
        }
        
	}

    public void OnPauseShow()
    {
        pauseUI.SetActive(true);
        if (GameConfig.enableKeboard)
        {
            // The first child's first child must hold a Button; resuming selects the fourth
            // child's Button instead.
            pauseUI.transform.GetChild(0).GetChild(0).GetComponent<Button>().Select();
        }
        if (tutorialVideoPath.Length > 0)
        {
            mainUI.tutorialVideo.Pause();
        }
    }

    public void OnPauseHide()
    {
        pauseUI.SetActive(false);
        if (tutorialVideoPath.Length > 0)
        {
            mainUI.tutorialVideo.Play();
        }
        if (GameConfig.enableKeboard)
        {
            pauseUI.transform.GetChild(0).GetChild(3).GetComponent<Button>().Select ();
        }
    }

    public void OnBackLobby()
    {

        // The commit runs only if this component is active and enabled, and the level load is
        // requested in either case.
        if (isActiveAndEnabled)
        {
            StartCoroutine(doSimpleCommit());
        }

        Loading.LoadLevel("Main");
    }

    public void OnGoNext()
    {
        GameMode.gameMode = GameMode.GameModeType.Train;
        Destroy(tutorialUI);
        GoNext();
        pauseUI.SetActive(false);
    }

    IEnumerator doSimpleCommit() 
    {
        string tokens = BrarezaSetting.currUser.token;
        string gameName = "A2";
        string evtID = string.Empty;
        // The cast happens before the division, so 150000 ms becomes 150000 and then 2 whole
        // minutes.
        int gameTime = (int)mainUI.tutorialVideo.Control.GetCurrentTimeMs() / 60000;
        DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
        gameName = g.code;
        string gamecode = g.code;

        System.DateTime n = System.DateTime.Now;
        string prefix = "AM";
        // Converts to a 12-hour clock: hour 0 gives 12 AM, 12 gives 12 PM, and 15 gives 3 PM.
        int h = n.Hour;
        if (h == 0)
        {
            h = 12;
            prefix = "AM";
        }
        else if (h == 12)
        {
            prefix = "PM";
        }
        else if (h > 12)
        {
            h -= 12;
            prefix = "PM";
        }
        string now = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}", n.Year, n.Month, n.Day, h, n.Minute, n.Second, prefix);

        string timeStr = string.Format("{0:d}分{1:d}秒", gameTime / 60, gameTime % 60);
        string remark = string.Format("认真的观看了{0}教学视频，马上又要跃跃欲试去拿个高分啦", gameName);
        string uuid = BrarezaSetting.GetUUID();

        // The sign is computed over the same values placed in the result: zero score, zero
        // calorie, the minutes, UUID, time string, game code and token.
        var r = new GameResult
        {
            user = BrarezaSetting.currUser.username,
            playDateTime = now,
            gameName = gameName,
            gameTime = gameTime,
            gameScore = 0,
            calorie = 0,
            key = uuid,
            isWatchVideo = true,
            token = tokens,
            eventID = evtID,
            sign = ResultCommiter.signParam("0", gameTime.ToString(), "0", uuid, now, gameName, tokens)
        };
        yield return new WaitForEndOfFrame();
        ResultCommiter.instance.AddResult(r);
    }
}

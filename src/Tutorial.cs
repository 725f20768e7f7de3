/*
 * Flow action for the tutorial-video step before a game. In tutorial mode it shows the video UI
 * with the game's name and reports analytics; otherwise it goes straight on. The start button
 * leads to Quit, or to an update prompt when the game needs a newer client. Confirm and back keys
 * pause the video and open a pause menu. Returning to the lobby sends a zero-score, watched-video
 * result record with the minutes viewed.
 */
using UnityEngine;
using System.Collections;
using System;

public class Tutorial : LogicalFlowAction {

	public CYVATO.soundControl soundControl;
	public GameObject TutorialUI;
	public UnityEngine.UI.Text gameNameText;
	public CanvasGroup ExerciseMask;

	bool isQuiting = false;
	public GameObject PauseUI;
	public RenderHeads.Media.AVProVideo.MediaPlayer tutorialVideo;
	public UnityEngine.UI.Button StartGame;

	public static Tutorial instance = null;
	/// <summary>
	/// Unity creates the component through this constructor, which sets the static instance.
	/// </summary>
	private Tutorial(){
		instance = this;
	}

	public override void OnEnter(){
		Application.targetFrameRate = 20;
		if (ExerciseMask) {
			ExerciseMask.alpha = 0;
		}
		base.OnEnter();
		// Analytics code 1 marks entering the tutorial; Quit sends 2.
		if (GameMode.gameMode == GameMode.GameModeType.Tutorial) {
			ActionAnalyses.instance.UploadData (Loading.myGameCode, 1);
			Show ();
			DownloadableGame g = GameManager.GetGameInfo (Loading.loadGameCode);
			gameNameText.text = g.name;
		} else {
			Hide ();
		}
		// The game starts directly only if its required version is no newer than the installed
		// client.
		if (Loading.gameLocalVersion <= BrarezaSetting.CurrentVesion) {
			StartGame.onClick.AddListener (Quit);
		} else {
			StartGame.onClick.AddListener (CheckUpdateClient);
		}
	}
	
	public void Show(){
		isQuiting = false;
		TutorialUI.SetActive (true);
	}
	
	public void Hide(){
		Quit ();
	}

	public void Quit(){
		// Leaving sets Train mode, so a later OnEnter takes the Hide path unless the mode is set
		// back to Tutorial.
		GameMode.gameMode = GameMode.GameModeType.Train;
		GoNext();
		Debug.Log ("StateName="+fsmTarget.ActiveStateName);
		// The tutorial UI is destroyed, not just hidden.
		Destroy (TutorialUI);
		ActionAnalyses.instance.UploadData (Loading.myGameCode, 2);
	}

	void Update(){
		// Key handling runs only when a sound control is assigned.
		if (!soundControl)
			return;
		// Enter, Escape and joystick buttons 0 and 1 all open the pause menu.
		bool e = (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.JoystickButton1) );

		if (e) {
			PauseShow ();
		}
	}
	
	public void PauseHide()
	{
		PauseUI.gameObject.SetActive (false);
		if (GameConfig.enableKeboard) {
			// With keyboard navigation, the fourth child button gets focus here, while PauseShow
			// focuses the first.
			PauseUI.transform.GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Button>().Select();
		}
		tutorialVideo.Control.Play();
	}
	
	public void PauseShow()
	{
		PauseUI.gameObject.SetActive(true);
		if (GameConfig.enableKeboard) {
			PauseUI.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Button>().Select();

		}
		tutorialVideo.Control.Pause();
	}

	void CheckUpdateClient(){
		PauseUI.gameObject.SetActive (false);
		MessageBox.instance.ShowOkCancel("运行本游戏需要客户端新版本\n是否下载新版客户端", "好的", "暂不下载", DoUpdateClient, new MessageBox.ClickHandler(delegate(){
			// Declining the update brings the pause menu back.
			PauseUI.gameObject.SetActive (true);
		}) );
	}
	void DoUpdateClient(){
		UpdateClient.Instance.DownloadNewVersion ();
	}

	public void BackToLobby(){
		// The record is sent only while the component is active, because a coroutine cannot start
		// on an inactive one.
		if (this.isActiveAndEnabled)
			StartCoroutine (doSimpleCommit ());
		
		Loading.LoadLevel ("Main");
	}
	IEnumerator doSimpleCommit(){
	
		string tokens = BrarezaSetting.currUser.token;
		string gameName = "A2";
		string evtID = string.Empty;
		// The playback position in whole minutes: 150000 ms gives 2.
		int gameTime = (int)tutorialVideo.Control.GetCurrentTimeMs() / 1000 / 60;

		DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
		gameName = g.code;
		DateTime n = DateTime.Now;
		string prefix = "AM";
		int h = n.Hour;
		if (h == 0) {
			h = 12;
			prefix = "AM";
		} else if (h == 12) {
			prefix = "PM";
		} else if (h > 12) {
			h = h - 12;
			prefix = "PM";
		}
		string now = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} {6}", n.Year, n.Month, n.Day, h, n.Minute, n.Second, prefix);

		string remark = string.Format ("认真的观看了{0}教学视频，马上又要跃跃欲试去拿个高分啦", gameName);
		string uuid = BrarezaSetting.GetUUID ();
		GameResult r = new GameResult ();
		r.user = BrarezaSetting.currUser.username;
		r.playDateTime = now;
		r.gameName = gameName;
		r.gameTime = gameTime;
		r.gameScore = 0;
		r.calorie = 0;
		r.key = uuid;
		// Marked as a watched video, with zero score and calories.
		r.isWatchVideo = true;
		r.token = tokens;
		r.eventID = evtID;
		r.sign = ResultCommiter.signParam ("0", gameTime.ToString (), "0", uuid, now, gameName, tokens);
		yield return new WaitForEndOfFrame();
		ResultCommiter.instance.AddResult (r);
	}
}

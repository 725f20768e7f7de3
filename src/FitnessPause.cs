/*
 * Runs the in-game pause state of a flow driven by a PlayMaker FSM. Entering it freezes time,
 * shows a return-to-lobby or continue prompt and advances the FSM. Leaving restores time and, when
 * the pause came from the "Gaming" state, hands control back to the game. The static onPause and
 * onResume targets each receive a one-shot message, on enter and on exit. Choosing to quit queues
 * a zero-score result record with the minutes played, then loads the main scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FitnessPause : LogicalFlowAction {
	public static FitnessPause instance;
	public GameObject pauseUI;
	private PlayMakerFSM fsm;
	
	public static GameObject onPause;
	public static string onPauseMessage;
	
	public static GameObject onResume;
	public static string onResumeMessage;
	public UIPanel Levelup;
	private bool isQuiting = false;
	private UIWidget[] widgets;
	/// <summary>
	/// Unity creates the component through this constructor, so the static instance points at the
	/// most recently constructed one until OnDestroy clears it.
	/// </summary>
	private FitnessPause(){
		instance = this;
	}

	private void OnDestroy(){
		instance = null;
	}
	private string prevStateName = string.Empty;
	public override void OnEnter(){
		base.OnEnter();
		// Captured before pausing so OnExit knows whether to resume gameplay.
		prevStateName = FitnessGameLogical.instance.GetPrveFSMState ();
		// The OK button (return to lobby) calls Exit; the cancel button (continue) calls Resume.
		MessageBox.instance.ShowOkCancel("暂停", "返回大厅","继续游戏", this.Exit, this.Resume);
		if(onPause){
			onPause.SendMessage (onPauseMessage, SendMessageOptions.DontRequireReceiver);
			// Cleared after use, so a target set before the pause is notified only once.
			onPause = null;
		}
		// With timeScale 0, scaled time stops, which is why ShowPause records
		// realtimeSinceStartup.
		Time.timeScale = 0;
		fsm = GetComponent<PlayMakerFSM>();
		fsm.SendEvent ("Next");
		Levelup.alpha = 0;
	}
	
	public override void OnExit(){
		base.OnExit();
		Time.timeScale = 1;
		
		if(onResume){
			onResume.SendMessage (onResumeMessage, SendMessageOptions.DontRequireReceiver);
			onResume = null;
		}
		// Only a pause taken from "Gaming" triggers return_to_game on the UI receiver, and only if
		// that receiver exists.
		if (prevStateName == "Gaming" && !isQuiting) {
			if(FitnessGameLogical.instance.receiveUIEventObject )
				FitnessGameLogical.instance.receiveUIEventObject.return_to_game();
		}
	}

	public bool IsPause(){
		return fsmTarget.ActiveStateName == "Pause";
	}

	public void Resume(){
		FitnessGameLogical.instance.Resume();
		Levelup.alpha = 1;
	}
	float startTime;
	public void ShowPause(){
		if(CYVATO.soundControl.instance){
			CYVATO.soundControl.instance.PauseBGM();
		}
		startTime = Time.realtimeSinceStartup;
		Levelup.alpha = 0;
		pauseUI.SetActive (true);
		fsm = GetComponent<PlayMakerFSM>();
		fsm.SendEvent ("Next");
	}

	public void CheckESC(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			LogicalFlowAction.currentCaller.GoNext ();
		}
	}
	public void ClosePause(){
		startTime = Time.realtimeSinceStartup;
	}
	
	public void GoWait(){
		if(CYVATO.soundControl.instance){
			CYVATO.soundControl.instance.ResumeBGM();
		}
		FitnessGameLogical.instance.Resume();
		// Advances whichever flow action is the current caller, not necessarily this one.
		LogicalFlowAction.currentCaller.GoNext ();
	}

	public void Exit(){
		GoNext();
		TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
		StartCoroutine (doSimpleCommit ());
		Loading.LoadLevel ("Main");
	}
	private IEnumerator doSimpleCommit(){
		string tokens = BrarezaSetting.currUser.token;
		string gameName = "A2";
		string evtID = string.Empty;
		// Whole minutes from seconds, truncated: 150 s gives 2.
		int gameTime = (int)FitnessGaming.instance.currTime / 60;

		DownloadableGame g = GameManager.GetGameInfo(Loading.loadGameCode);
		gameName = g.code;
		DateTime n = DateTime.Now;
		string prefix = "AM";
		int h = n.Hour;
		// Converts to a 12-hour clock: hour 0 becomes 12 AM, 12 stays 12 PM, 15 becomes 3 PM.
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
		string uuid = BrarezaSetting.GetUUID ();
		GameResult r = new GameResult ();
		r.user = BrarezaSetting.currUser.username;
		r.playDateTime = now;
		r.gameName = gameName;
		r.gameTime = gameTime;
		r.gameScore = 0;
		r.calorie = 0;
		r.key = uuid;
		r.isWatchVideo = false;
		r.token = tokens;
		r.eventID = evtID;
		// Score and calorie enter the signature as "0", matching the zero values stored in the
		// record.
		r.sign = ResultCommiter.signParam ("0", gameTime.ToString (), "0", uuid, now, gameName, tokens);
		yield return new WaitForEndOfFrame();
		ResultCommiter.instance.AddResult (r);
	}
	
}

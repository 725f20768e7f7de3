/*
 * Runs a game session: help mode, start, queued speech, the level limit and pausing. gamestart
 * resets level, score and the photo flags, starts UI timing, and raises start_flag two seconds
 * later. While start_flag is set, Update plays the next queued clip when the in-game source is
 * idle. It ends the session once level reaches 11. On a UI pause request it freezes time until
 * After_Pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYVATO;
using Refactoring;
public class control_m : MonoBehaviour {

	public GameObject mycamera;
	public GameObject effectcamera;
	public soundControl soundcontrol;
	public Refactoring.uiControl uicontrol;
	public bool start_flag;
	private int level;
	private int score;
	private bool[] photo_flag = new bool[3];
	/// <summary>
	/// Clip indices waiting to be spoken, played one at a time so they never overlap.
	/// </summary>
	public Queue <int>speak = new Queue<int>();
	void takephoto()
	{
		uicontrol.addPhoto ();
	}
	void update_speak()
	{
		if(speak.Count!=0 && !soundcontrol.AtGameAudioSource.isPlaying)
		{
			soundcontrol.playAtGameSound  (speak.Dequeue());
		}

	}
	public void StartHelp()
	{
		soundcontrol.PlayBeforeGameAudio ();
		mycamera.SetActive (false);
		effectcamera.SetActive (false);
	}
	public void Call_Game(){
		soundcontrol.playback2 ();
		gamestart ();
		effectcamera.SetActive (true);

	}
	public void call_adjust(){
		uicontrol.ChangeUIState (Refactoring.uiControl.UIState.adjustleft);
		mycamera.SetActive (true);
	}
	public void After_Pause(){
		Time.timeScale = 1;
		start_flag = true;
	}
	public void call_result(){
		start_flag = false;
	}
	void start_point(){
		start_flag = true;
	}
	void gamestart()
	{
		level = 1;
		score = 0;
		for(int i=0;i<3;i++)
		{
			photo_flag[i] = false;
		}
		uicontrol.timingStart ();
		uicontrol.call_level_point ();
		// For these two seconds Update does nothing, because start_flag is still false.
		Invoke ("start_point",2f);
	}
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (start_flag) {//判断开始
			if (level < 11) {
				update_speak ();
			} else {
				call_result();
				uicontrol.call_result();
				uicontrol.timingPause();
			}

			if (uicontrol.callPause ()) {
				// Time.timeScale 0 also stops the two-second Invoke delay.
				Time.timeScale = 0;
				start_flag = false;
			}
		}

	}
}

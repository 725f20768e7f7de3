/*
 * Drives the tutorial player owned by the main game UI with a progress slider, elapsed and
 * remaining time labels, keyboard seeking and a play/pause button. Start subscribes the event
 * handler only when the player's video file exists and the mode is Tutorial; the handler caches
 * the duration and plays on ready, and rewinds when playback finishes. Update refreshes the UI
 * only while the video plays or is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
using System.IO;
public class jindutiao: MonoBehaviour {

	public GameUI gameUI;
	public Slider us ;
	public Text nowtime;
	public Text remaintime;
	public Sprite[] PlayAndPauseSprites;
	float duration;

	public TaiChiTutorial pauseUI;
	public Button jiaoxuebutton;

	void Start(){
		
		if(!File.Exists(gameUI.mainGameUI.tutorialVideo.m_VideoPath) || GameMode.gameMode != GameMode.GameModeType.Tutorial)
			return;
		gameUI.mainGameUI.tutorialVideo.Events.AddListener(OnVideoEvent);

	}

	public void seek(){
		float pos = us.value;
		if(pos > 0)
		{
			float time = Mathf.Abs(pos * gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs() - gameUI.mainGameUI.tutorialVideo.Control.GetCurrentTimeMs());
			if(time > 100)
			{
				// The distance test uses the live duration, but the target uses the duration
				// cached on ReadyToPlay, which stays 0 until that event arrives.
				gameUI.mainGameUI.tutorialVideo.Control.SeekFast(pos * duration);
			}
		}
	}

	public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode){
		switch(et){

		case MediaPlayerEvent.EventType.ReadyToPlay:
			duration = mp.Info.GetDurationMs();
			mp.Control.Play();
			break;
		case MediaPlayerEvent.EventType.FinishedPlaying:
			mp.Control.Rewind();
			break;
		}
	}

	void Update(){

		if(gameUI.mainGameUI.tutorialVideo.Control.IsPlaying() || gameUI.mainGameUI.tutorialVideo.Control.IsPaused())
		{
			// Example: at 200,000 ms of a 600,000 ms video the slider shows 0.333, elapsed reads
			// "03:20" and remaining reads "06:40".
			float tutorialvideolent = gameUI.mainGameUI.tutorialVideo.Control.GetCurrentTimeMs();
			us.value = tutorialvideolent/gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs();

			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				if(tutorialvideolent > 10 * 1000)
				gameUI.mainGameUI.tutorialVideo.Control.SeekFast(tutorialvideolent - 10 * 1000);
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				if(tutorialvideolent + 30 * 1000 < gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs())
					gameUI.mainGameUI.tutorialVideo.Control.SeekFast(tutorialvideolent + 30 * 1000);
			}
			else if(Input.GetKeyDown(KeyCode.Space)){
				pausejiaoxue();
			}
			else if(Input.GetKeyDown(KeyCode.Escape))
				pauseUI.OnPauseShow();

			int tutorialmin = (int)(tutorialvideolent / (60 * 1000));
			int tutorialsec = (int)(tutorialvideolent / 1000) - tutorialmin * 60;
			nowtime.text = (tutorialmin > 9?"":"0") + tutorialmin + (tutorialsec > 9?":":":0") + tutorialsec;

			int min = (int)((gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs() - tutorialvideolent)/ (60 * 1000));
			int sec = (int)((gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs() - tutorialvideolent)/1000) - min * 60;
			remaintime.text = (min > 9?"":"0") + min + (sec > 9?":":":0") + sec;
		}

		// This check sits outside the playing check, so Escape opens the pause screen even when
		// the video is neither playing nor paused.
		if(Input.GetKeyDown(KeyCode.Escape))
			pauseUI.OnPauseShow();

	}
	/// <summary>
	/// Toggles playback and shows sprite 1 while paused and sprite 0 while playing, so the array
	/// needs at least two entries.
	/// </summary>
	public void pausejiaoxue(){
		if(gameUI.mainGameUI.tutorialVideo.Control.IsPlaying()) {
			gameUI.mainGameUI.tutorialVideo.Pause();
			jiaoxuebutton.image.sprite = PlayAndPauseSprites[1];
		} else {
			gameUI.mainGameUI.tutorialVideo.Play();
			jiaoxuebutton.image.sprite = PlayAndPauseSprites[0];
		}
	}

	void OnDisable(){
		if(gameUI.mainGameUI.tutorialVideo)
		{
			gameUI.mainGameUI.tutorialVideo.Control.CloseVideo();
		}
	}
}

/*
 * Plays a tutorial video from the installed game's folder and drives a progress slider, elapsed
 * and remaining time labels and a play/pause button from it. Start opens the file only when it
 * exists and the game mode is Tutorial, then subscribes the event handler, which starts playback
 * once ready and rewinds at the end. Update reads the current time each frame, feeds the slider
 * and labels, and maps arrow keys, Space and Escape to seeking, pause toggling and the pause
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
using System.IO;


public class Gamejindutiao: MonoBehaviour {

	private MediaPlayer tutorialVideo;
	public Slider us ;
	public Text nowtime;
	public Text remaintime;
	public Sprite[] playAndPauseSprite;

	public Tutorial pauseUI;
	float duration;
	public Button jiaoxuebutton;

	void Start(){
		tutorialVideo = GetComponent<MediaPlayer>();

		string path = Application.persistentDataPath + "/GameInstall/" + Loading.gameMD5 + "/tutorial.mp4";
		if(!File.Exists(path) || GameMode.gameMode != GameMode.GameModeType.Tutorial)
			return;

		tutorialVideo.Events.AddListener(OnMediaPlayerEvent);
		tutorialVideo.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL,path,true);
	}


	void OnMediaPlayerEvent(MediaPlayer mp,MediaPlayerEvent.EventType et,ErrorCode arg2){
		switch(et){

		case MediaPlayerEvent.EventType.ReadyToPlay:
			mp.Control.Play();
			break;
		case MediaPlayerEvent.EventType.FinishedPlaying:
			mp.Control.Rewind();
			break;

		}
	}

	public void seek(){
		float pos = us.value;
		if(pos > 0)
		{
			// Seeks only when the slider's target differs from the current position by more than
			// 100 ms, so a slider value that already matches the playhead causes no seek.
			float time = Mathf.Abs(pos * tutorialVideo.Info.GetDurationMs() - tutorialVideo.Control.GetCurrentTimeMs());
			if(time > 100)
			{
				tutorialVideo.Control.SeekFast(pos * tutorialVideo.Info.GetDurationMs());
			}
		}
	}

	void Update(){
		if(!tutorialVideo.Control.IsPlaying() && !tutorialVideo.Control.IsPaused())
			return;

		float tutorialvideolent = tutorialVideo.Control.GetCurrentTimeMs();
		us.value = tutorialvideolent / tutorialVideo.Info.GetDurationMs();
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			// Left steps back 10 s only when more than 10 s have played; Right steps forward 30 s
			// only when the new position stays before the end.
			if(tutorialvideolent > 10 * 1000)
				tutorialVideo.Control.SeekFast(tutorialvideolent - 10 * 1000);
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			if(tutorialvideolent + 30 * 1000 < tutorialVideo.Info.GetDurationMs())
				tutorialVideo.Control.SeekFast(tutorialvideolent + 30 * 1000);
		}
		else if(Input.GetKeyDown(KeyCode.Space)){
			pausejiaoxue();
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
			pauseUI.PauseShow();

		// Example: 75,000 ms gives 1 min and 15 s, shown as "01:15"; a leading zero is added to
		// values of 9 or less.
		int tutorialmin = (int)(tutorialvideolent / (60 * 1000));
		int tutorialsec = (int)(tutorialvideolent / 1000) - tutorialmin * 60;
		nowtime.text = (tutorialmin > 9?"":"0") + tutorialmin + (tutorialsec > 9?":":":0") + tutorialsec;

		int min = (int)((tutorialVideo.Info.GetDurationMs() - tutorialvideolent)/ (60 * 1000));
		int sec = (int)((tutorialVideo.Info.GetDurationMs() - tutorialvideolent)/1000) - min * 60;
		remaintime.text = (min > 9?"":"0") + min + (sec > 9?":":":0") + sec;

	}

	public void pausejiaoxue(){
		if(tutorialVideo.Control.IsPlaying()) {
			tutorialVideo.Pause();
			jiaoxuebutton.image.sprite = playAndPauseSprite[1];
		} else {
			tutorialVideo.Play();
			jiaoxuebutton.image.sprite = playAndPauseSprite[0];
		}
	}

	void OnDisable(){
		if(tutorialVideo)
		{
			tutorialVideo.CloseVideo();
		}
	}
}

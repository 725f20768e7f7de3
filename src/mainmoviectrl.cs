/*
 * Keeps the main game's front video going: it subscribes when the file exists, starts playback on
 * ready, stops at the end, and reopens the stored path on an error code above zero.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
public class mainmoviectrl : MonoBehaviour {
	public GameUI gameUI;

	string path;
	void Start(){
		if(!File.Exists(gameUI.mainGameUI.frontVideo.m_VideoPath))
			return;

		path = gameUI.mainGameUI.frontVideo.m_VideoPath;
		gameUI.mainGameUI.frontVideo.Events.AddListener(OnVideoEvent);
	}

	public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode){
		switch(et){

		case MediaPlayerEvent.EventType.ReadyToPlay:
			if(!mp.Control.IsPlaying())
				mp.Control.Play();
			break;
		case MediaPlayerEvent.EventType.FinishedPlaying:
			mp.doStop();
			break;
		}
		// Clearing all listeners and then adding this handler back leaves it subscribed once after
		// each reopen and drops any other listener added in code.
		if(errorCode > 0)
		{
			gameUI.mainGameUI.frontVideo.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL,path,true);
			gameUI.mainGameUI.frontVideo.Events.RemoveAllListeners();
			gameUI.mainGameUI.frontVideo.Events.AddListener(OnVideoEvent);
		}
	}
	void OnDestroy(){
		gameUI.mainGameUI.frontVideo.CloseVideo();
	}
}

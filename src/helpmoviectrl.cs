using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
/// <summary>
/// Seeks the main game UI tutorial video from a slider and starts it once it is ready.
/// </summary>
public class helpmoviectrl : MonoBehaviour {
	public GameUI gameUI;
	public Slider us ;
	private float videolength;

	public void seek(){
		float pos = us.value;
		if(pos > 0)
		{
			float time = Mathf.Abs(pos * gameUI.mainGameUI.tutorialVideo.Info.GetDurationMs() - gameUI.mainGameUI.tutorialVideo.Control.GetCurrentTimeMs());
			// Seeks only when the slider is more than 10 s away from the current position; the
			// target uses videolength, taken when the video is ready.
			if(time > 10 * 1000)
			{
				gameUI.mainGameUI.tutorialVideo.Control.SeekFast(pos * videolength);
			}
		}
	}

	public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode){
		if(et != MediaPlayerEvent.EventType.ReadyToPlay)
			return;

		videolength = mp.Info.GetDurationMs();
		mp.Control.Play();
	}

}

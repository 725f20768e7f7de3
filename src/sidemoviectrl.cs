/*
 * Drives the side video of the main game UI, which plays only in three-screen mode. The event
 * handler is registered only if the video file exists at start. Ready plays or closes the video
 * depending on screen mode, and finishing closes it. In three-screen mode any error reopens the
 * same file.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using IO = System.IO;

public class sidemoviectrl : MonoBehaviour
{
    public GameUI gameUI;
    string path;

    void Start()
    {
        // path is set only here, so a reopen after an error uses the file confirmed at start.
        if(IO.File.Exists(gameUI.mainGameUI.sideVideo.m_VideoPath))
        {
            path = gameUI.mainGameUI.sideVideo.m_VideoPath;
            gameUI.mainGameUI.sideVideo.Events.AddListener(OnVideoEvent);   
        }
    }

    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                // Plays only in three-screen mode. In any other case the video is closed.
                if(GameConfig.screenMode == GameConfig.ScreenMode.Three)
                {

                    mp.Control.Play();
                }
                else
                {
                    mp.CloseVideo();
                }

                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                mp.CloseVideo();
                break;
        }

        // Any positive ErrorCode value counts as a failure.
        if((int)errorCode > 0 )
        {
            if (GameConfig.screenMode == GameConfig.ScreenMode.Three)
            {
                gameUI.mainGameUI.sideVideo.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, path, true);
                
                // Clearing all listeners before adding this one keeps a single handler after each
                // reopen.
                gameUI.mainGameUI.sideVideo.Events.RemoveAllListeners();
                gameUI.mainGameUI.sideVideo.Events.AddListener(OnVideoEvent); 
            }
        }
    }

    void OnDestroy()
    {
        gameUI.mainGameUI.sideVideo.CloseVideo();
    }
}

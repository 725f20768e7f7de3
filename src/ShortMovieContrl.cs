/*
 * Loops a short video for the installed game by playing it when ready and rewinding it at the end.
 * It prefers tutorial.mp4 and falls back to main.mp4 in the install folder named by
 * Loading.gameMD5. If neither file exists, nothing is opened and no listener is added.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using IO = System.IO;

public class ShortMovieContrl : MonoBehaviour
{

    MediaPlayer frontMediaPlayer;

    void OnEnable()
    {
        frontMediaPlayer = GetComponent<MediaPlayer>();
       
        string path = string.Empty;
        path = Application.persistentDataPath + "/GameInstall/" + Loading.gameMD5 + "/tutorial.mp4";
        var assetPath = Application.persistentDataPath + "/GameInstall/" + Loading.gameMD5 + "/main.mp4";
        if (IO.File.Exists(path))
        {
            frontMediaPlayer.Events.AddListener(OnVideoEvent);
            // Opening with autoplay true still leaves the ReadyToPlay handler to start playback
            // explicitly.
            frontMediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, path, true);
        }
        else if (IO.File.Exists(assetPath))
        {
            frontMediaPlayer.Events.AddListener(OnVideoEvent);
            frontMediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, assetPath, true);
        }

    }

    public void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                mp.Control.Play();
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                mp.Control.Rewind();
                break;
        }
    }

    void OnDisable()
    {
        // Closing on disable frees the player, and the next enable reopens a file.
        frontMediaPlayer.CloseVideo();
    }
}

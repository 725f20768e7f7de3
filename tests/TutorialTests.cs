using System;
using System.IO;
using System.Linq;
using GameApiServer;
using GamePlayer;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>A course's tutorial: the Game scene's Tutorial step (its own player, Gamejindutiao) and the newer
/// TaiChiTutorial step (the game's tutorial player, jindutiao), each started from the course's page.</summary>
public class TutorialTests : PlayerTest
{
	public override void Dispose() { Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null); base.Dispose(); }

	/// <summary>From the start, the course at index of the tab installed, its page open.</summary>
	UIGameListItem Install(string tab, int index)
	{
		ToLobby();
		DismissNotice();
		Download(Open(tab, index));
		return UI.gameListNormal.items[index];
	}

	/// <summary>The page's 教学 (or 训练) pressed; the step found once ready.</summary>
	static T Begin<T>(UIGameListItem item, bool train, Func<T, bool> ready) where T : Component
	{
		UICamera.selectedObject = (train ? item.trainbtn.transform : item.playbtn.transform.Find("Tutorial")).gameObject;
		Press(KeyCode.Return);
		T step = null;
		Until(() => (step = Object.FindObjectOfType<T>()) != null && ready(step));
		return step;
	}

	/// <summary>The video of the course's tutorial.mp4 plays; Space pauses and plays it, Escape pauses it and opens the pause.</summary>
	static void Keys(MediaPlayer video, GameObject pause)
	{
		Assert.Equal(GameManager.GetGameRootPath(Loading.gameMD5) + "/tutorial.mp4", video.m_VideoPath);
		foreach (bool playing in new[] { false, true }) { Press(KeyCode.Space); Assert.Equal(playing, video.Control.IsPlaying()); }
		Press(KeyCode.Escape);
		Assert.True(pause.activeSelf && video.Control.IsPaused());
	}

	/// <summary>The lobby button posted a watched video with no score, and the lobby is back.</summary>
	void WatchRecordSentAndLobbyBack()
	{
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path == "/learners/records")) != null);
		var record = posted.Json["record"];
		Assert.True((bool)record["watch_video"] && (int)record["score"] == 0 && (string)record["game"] == "yoga");
		LobbyBack();
	}

	void LobbyBack(params KeyCode[] keys) { Press(keys); Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded); DismissNotice(); }

	[Fact]
	public void TheTutorialPlaysWithItsKeysItsLobbyButtonSendsAWatchRecordAndStartGameTrains()
	{
		string frames = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		File.WriteAllText(Path.Combine(frames, "0.pgm"), "P2 2 2 255\n10 10 10 10\n");
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, frames);
		Tutorial tutorial = Begin<Tutorial>(Install("推荐", 0), false, t => t.tutorialVideo.Control.IsPlaying());
		MediaPlayer video = tutorial.tutorialVideo;
		Keys(video, tutorial.PauseUI);
		// The pause's Continue (Down from StartGame) plays on; its Lobby (Down again) leaves.
		Press(KeyCode.DownArrow, KeyCode.Return);
		Assert.True(!tutorial.PauseUI.activeSelf && video.Control.IsPlaying());
		Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
		WatchRecordSentAndLobbyBack();

		tutorial = Begin<Tutorial>(Open("推荐", 0), false, t => t.TutorialUI.activeSelf);
		Press(KeyCode.Return);
		Until(() => Gaming.instance != null && Gaming.instance.fsmTarget.ActiveStateName == "Gaming");
		Assert.True(GameMode.gameMode == GameMode.GameModeType.Train && Gaming.instance.gameUI.mainGameUI.frontVideo.Control.IsPlaying() && tutorial.TutorialUI == null);
	}

	[Fact]
	public void TheTutorialsKeysSeekWithinTheVideoAndShowItsTimes()
	{
		// 太极入门: a tutorial of 40 s. Paused, the keys still seek.
		Tutorial tutorial = Begin<Tutorial>(Install("训练", 1), false, t => t.tutorialVideo.Control.IsPlaying());
		MediaPlayer video = tutorial.tutorialVideo;
		Gamejindutiao bar = video.GetComponent<Gamejindutiao>();
		Press(KeyCode.Space);
		float t0 = video.Control.GetCurrentTimeMs();
		// Left goes back 10 s only after 10 s; Right goes on 30 s only while that stays before the end.
		foreach (var key in new[] { (KeyCode.LeftArrow, 0f), (KeyCode.RightArrow, 30000f), (KeyCode.RightArrow, 30000f), (KeyCode.LeftArrow, 20000f) })
		{
			Press(key.Item1);
			Assert.Equal(t0 + key.Item2, video.Control.GetCurrentTimeMs());
		}
		Assert.Equal("00:20 00:19", bar.nowtime.text + " " + bar.remaintime.text);
		// The slider seeks to its place; at 0, or within 100 ms of the position, it does not.
		foreach (float place in new[] { 0.25f, 0f, 10050f / 40000f })
		{
			bar.us.value = place;
			bar.seek();
			Assert.Equal(10000f, video.Control.GetCurrentTimeMs());
		}
	}

	/// <summary>The course's page, with "Game" in its newer form (the player's --taichi).</summary>
	TaiChiTutorial Newer(UIGameListItem item, bool train, Func<TaiChiTutorial, bool> ready)
	{
		GamePlayer.Program.Options(RuntimePlatform.LinuxPlayer, true);
		return Begin(item ?? Open("推荐", 0), train, ready);
	}

	[Fact]
	public void TheNewerTutorialPlaysOnTheGamesPlayerGoesOnToTrainingOrBackToTheLobbyAndTrainingSkipsIt()
	{
		TaiChiTutorial step = Newer(Install("推荐", 0), true, s => s.fsmTarget.ActiveStateName == "GameStart" && s.tutorialUI == null);
		LobbyBack(KeyCode.Escape);

		step = Newer(null, false, s => s.mainUI.tutorialVideo.Control.IsPlaying());
		MediaPlayer video = step.mainUI.tutorialVideo;
		Keys(video, step.pauseUI);
		// The pause's StartGame (Down from Continue): training, the tutorial's page and video closed.
		Press(KeyCode.DownArrow, KeyCode.Return);
		Until(() => step.fsmTarget.ActiveStateName == "GameStart");
		Assert.True(GameMode.gameMode == GameMode.GameModeType.Train && step.tutorialUI == null && !video.Control.IsPlaying() && !video.Control.IsPaused());
		LobbyBack(KeyCode.Escape);

		// The pause's Lobby (Down twice).
		step = Newer(null, false, s => s.mainUI.tutorialVideo.Control.IsPlaying());
		Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		WatchRecordSentAndLobbyBack();
	}
}

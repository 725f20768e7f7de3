/*
 * Runs the free yoga course on generated camera frames and checks the game scene. It covers the
 * playing video and each segment graded by comparing the player's motion with the course record,
 * with its tip, voice and photo. It also covers the pause box's resume, exit, settings and delete
 * paths. Train takes the player from launch to the Gaming state, and Waving runs before it so the
 * camera setting is in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using GameApiServer;
using Xunit;

/// <summary>The training game: the course's videos, the motion compared with its record, tips, voice, photos, pause.</summary>
public class TrainingTests : PlayerTest
{
	public override void Dispose()
	{
		// Clears the frames folder so the next test's camera does not read these frames.
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	/// <summary>Frames of 16x12 grey pixels, the whole picture flickering for the first count frames, then still.</summary>
	void Waving(int count)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f <= count; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D5") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Repeat(f < count && f % 2 == 1 ? "250 " : "10 ", 192)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
	}

	/// <summary>From the start, 晨间瑜伽 (free; its record: both halves moving for 20 s, then still; segments 0-10, 10-20, 20-27 s) installed and trained.</summary>
	Gaming Train()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		Download(yoga);
		// Selecting the train button directly lets one Return start the course.
		UICamera.selectedObject = yoga.trainbtn.gameObject;
		Press(KeyCode.Return);
		// Waits until the game's state machine is playing, not just until the scene exists.
		Until(() => Gaming.instance != null && Gaming.instance.fsmTarget.ActiveStateName == "Gaming");
		return Gaming.instance;
	}

	[Fact]
	public void ACourseIsTrainedOnTheFramesEachSegmentGradedWithItsTipVoiceAndPhoto()
	{
		// The player waves for 12.5 s, then stands still.
		Waving(750);
		Gaming gaming = Train();
		MainGameUI ui = gaming.gameUI.mainGameUI;
		GameUILayout layout = ui.currentTrainLayout;
		Assert.True(ui.frontVideo.Control.IsPlaying());
		Assert.Equal(GameConfig.MotionCheck.Normal, GameConfig.motionCheck);
		AudioSource voice = GameAudiomanager.Instacne.AudioSource;
		Until(() => layout.tip.fsm.activeSelf, 800);
		// The first tip is Excellent, with 95-100% similarity, while both the player and the
		// record move.
		Assert.Same(layout.tip.tex[(int)Tip.TipInfo.Excellent], layout.tip.texture.texture);
		Assert.InRange(int.Parse(layout.similar.text.TrimEnd('%')), 95, 100);
		Assert.Equal("00:19", layout.time.text);

		Until(() => gaming.fsmTarget.ActiveStateName == "Result", 1300);
		MotionSegment[] segments = gaming.detector.segments;
		// Traced from the record: in 0-10 s both move, so Excellent; in 10-20 s the record moves
		// but the player stopped at 12.5 s, so Improve; in 20-27 s both are still, so Excellent.
		// One photo is captured per segment.
		Assert.Equal(new[] { MotionSegment.Result.Excellent, MotionSegment.Result.Improve, MotionSegment.Result.Excellent }, segments.Select(s => s.result));
		Assert.Equal(3, ScreenShot.instance.capturePhotos.Count);
		Assert.Contains("Log: 播放声音类型 Motion", log);
		Assert.Contains("Log: 播放声音类型 Fail", log);
	}

	[Fact]
	public void PauseStopsTheVideosResumeGoesOnAndExitCommitsAnEmptyRecordAndReturns()
	{
		// Ten flickering frames are enough here; this test is about pausing.
		Waving(10);
		Gaming gaming = Train();
		MainGameUI ui = gaming.gameUI.mainGameUI;
		Pause pause = UnityEngine.Object.FindObjectOfType<Pause>();
		EngineHost.RunFor(2f);
		Press(KeyCode.Escape);
		Assert.Equal("Pause", gaming.fsmTarget.ActiveStateName);
		Assert.False(ui.frontVideo.Control.IsPlaying());
		Until(() => pause.pause.activeSelf);
		Assert.Equal("课程锻炼暂停中", pause.label.text);
		Assert.Equal("继续锻炼", pause.leftText.text);
		float at = ui.frontVideo.Control.GetCurrentTimeMs();
		Press(KeyCode.Return);
		Assert.Equal("Gaming", gaming.fsmTarget.ActiveStateName);
		Assert.True(ui.frontVideo.Control.IsPlaying());
		// Resume goes on from the paused position, within 300 ms.
		Assert.InRange(ui.frontVideo.Control.GetCurrentTimeMs() - at, 0f, 300f);

		// Return while playing opens the pause box again; Right, then Return, picks exit.
		Press(KeyCode.Return);
		Until(() => pause.pause.activeSelf);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
		// The course has no pose data: High (精准) was lowered to Normal for it, and is back once it is left.
		Assert.Equal(GameConfig.MotionCheck.High, GameConfig.motionCheck);
		PostedItem record = null;
		Until(() => (record = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		// Leaving early posts a record with score 0 for the course.
		Assert.Equal(0, (int)record.Json["record"]["score"]);
		Assert.Equal("yoga", (string)record.Json["record"]["game"]);
	}

	[Fact]
	public void ThePauseDialogOpensTheSettingsAndDeletesTheCourse()
	{
		Waving(10);
		Gaming gaming = Train();
		Pause pause = UnityEngine.Object.FindObjectOfType<Pause>();
		// The course's install folder, read while it is the only installed game.
		string folder = GameManager.GetGameRootPath(GameManager.installGames.Keys.Single());
		Press(KeyCode.Escape);
		Until(() => pause.pause.activeSelf);
		// Right twice, then Return, opens the settings from the pause box; Escape closes them.
		Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.True(ConfigDialog.instance.gameObject.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(ConfigDialog.instance.gameObject.activeSelf);

		// Right, then Return, deletes the course. Once the lobby is back, its entry, its folder
		// and its id in GameInstall.data are gone.
		Press(KeyCode.RightArrow, KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
		Assert.Empty(GameManager.installGames);
		Assert.False(Directory.Exists(folder));
		Assert.DoesNotContain("L1001", File.ReadAllText(Application.persistentDataPath + "/GameInstall/GameInstall.data"));
	}
}

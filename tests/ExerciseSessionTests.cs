using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameApiServer;
using UnityEngine;
using Xunit;

/// <summary>The coach exercise session (A1, 活力健身操, the arm routine) on camera frames.</summary>
public class ExerciseSessionTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Loading.mGametime = 6;
		base.Dispose();
	}

	/// <summary>Binary grey frames of 16x12, the whole picture flickering for the first frames, then still.</summary>
	void Frames(int waving)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f <= waving; f++)
			File.WriteAllBytes(Path.Combine(dir, f.ToString("D5") + ".pgm"), System.Text.Encoding.ASCII.GetBytes("P5 16 12 255\n").Concat(Enumerable.Repeat((byte)(f % 2 == 1 ? 250 : 10), 192)).ToArray());
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
	}

	[Fact]
	public void TheCoachLeadsTheRoutineJudgesThePlayerAndItsResultIsPosted()
	{
		// Waving through the calibration and about 40 s of the session, then still.
		Frames(3300);
		ToLobby();
		DismissNotice();
		Download(Open("健身", 0));
		Press(KeyCode.Return);
		// The body picker: the next body part (arms) gives its first function's code, and its time row the 30 s.
		Until(() => GameObject.Find("ChooseUI") != null, 6000);
		Assert.Equal("arm", FitnessGameLogical.exerciseMode);
		Press(KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
		ChooseBody picker = UnityEngine.Object.FindObjectOfType<ChooseBody>();
		Assert.Equal(new[] { "手臂", "燃烧", "30" }, new[] { picker.bodyText.text, picker.functionText.text, picker.timeText.text });
		Assert.Equal(30, picker.time);
		Assert.Equal("AB", FitnessGameLogical.exerciseMode);
		Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Until(() => GameObject.Find("female") != null, 6000);
		// The calibration's end started the session: the coach and the greeting of the hour.
		AudioSource voice = GameObject.Find("soundctrl").GetComponent<AudioSource>();
		Assert.Equal("soundctrl-time" + (DateTime.Now.Hour < 12 ? 0 : DateTime.Now.Hour < 18 ? 1 : 2), voice.clip.name);
		// One minute instead of the course's five, to keep the test short.
		Loading.mGametime = 1;
		UISprite status = GameObject.Find("shakestatus").GetComponent<UISprite>();
		var judged = new List<string>();
		Func<bool> praised = () => { if (judged.LastOrDefault() != status.spriteName) judged.Add(status.spriteName); return judged.Any(s => s == "st-pretty" || s == "st-perfect"); };
		// Moving, the player is praised.
		Until(praised, 3000);
		// Escape pauses the session and its music; 继续游戏 resumes both.
		AudioSource music = GameObject.Find("Exercise_UI").GetComponent<AudioSource>();
		// (Time stands still while paused: a key and a few frames.)
		Input.Press(KeyCode.Escape);
		EngineHost.RunFrames(5);
		Assert.Equal("Pause", FitnessGameLogical.instance.fsm.ActiveStateName);
		Assert.False(music.isPlaying);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("Gaming", FitnessGameLogical.instance.fsm.ActiveStateName);
		Assert.True(music.isPlaying);
		Until(() => { praised(); return FitnessResult.commitFinishTarget != null; }, 12000);
		// Still, told to move.
		Assert.Equal("st-move", judged.Last());
		int score = FitnessGameLogical.instance.gameScore;
		Assert.InRange(score, 2000, 9000);
		Assert.InRange(FitnessGameLogical.instance.gameCalorie, 1, 100);

		// The result commits the score, then the session's GoNextGame finds no next game and the lobby returns.
		Until(() => FitnessResult.Instance.FitnessResultUi.photos.All(p => p.texture != null));
		Press(KeyCode.Return);
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		Assert.Equal(score, (int)(double)posted.Json["record"]["score"]);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
	}

	[Fact]
	public void ACourseWithoutABodyTypeGoesStraightFromThePickerToTheCalibration()
	{
		Frames(0);
		ToLobby();
		DismissNotice();
		Download(Open("健身", 0));
		// The course names no fitnessType.
		GameManager.GetGameInfo("L1005").param = "time=5";
		Press(KeyCode.Return);
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.fsm != null && FitnessGameLogical.instance.fsm.ActiveStateName == "AdjustLeft", 6000);
		EngineHost.RunFor(0.5f);
		Assert.Null(GameObject.Find("ChooseUI"));
		// Start does not skip the calibration.
		Press(KeyCode.Return);
		Assert.Equal("AdjustLeft", FitnessGameLogical.instance.fsm.ActiveStateName);
	}
}

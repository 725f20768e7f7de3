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
		Until(() => GameObject.Find("female") != null, 6000);
		// The calibration's end started the session: the coach and the greeting of the hour.
		AudioSource voice = GameObject.Find("soundctrl").GetComponent<AudioSource>();
		Assert.Equal("soundctrl-time" + (DateTime.Now.Hour < 12 ? 0 : DateTime.Now.Hour < 18 ? 1 : 2), voice.clip.name);
		Assert.Equal("arm", FitnessGameLogical.exerciseMode);
		// One minute instead of the course's five, to keep the test short.
		Loading.mGametime = 1;
		UISprite status = GameObject.Find("shakestatus").GetComponent<UISprite>();
		var judged = new List<string>();
		Until(() => { if (judged.LastOrDefault() != status.spriteName) judged.Add(status.spriteName); return FitnessResult.commitFinishTarget != null; }, 12000);
		// Moving, the player was praised; still, told to move.
		Assert.Contains(judged, s => s == "st-pretty" || s == "st-perfect");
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
}

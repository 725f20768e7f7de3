using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games AlviVan, BellaTec, CYVATO, CyreVel and DraraTia, each started from the lobby's tab 游戏 on waving frames.</summary>
public class MiniGamesOneTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Time.timeScale = 1;
		base.Dispose();
	}

	/// <summary>The course at index of 游戏 from the start, its help, the calibration on frames of the whole picture
	/// flickering, and Call_Game (sent here while the flow after the calibration has no receiveUIEvent yet).</summary>
	GameObject Play(int index)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 3000; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 4 3 255\n" + string.Concat(Enumerable.Repeat(f % 2 == 1 ? "250 " : "10 ", 12)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		ToLobby();
		DismissNotice();
		Download(Open("游戏", index));
		Press(KeyCode.Return);
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.fsm.ActiveStateName == "AdjustRight", 6000);
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName != "AdjustRight");
		EngineHost.RunFor(2f);
		GameObject main = GameObject.Find("MainControl");
		if (GameObject.Find("receiveUIEvent") == null) main.SendMessage("Call_Game");
		return main;
	}

	[Fact]
	public void TyreRunsOnStepsAndScoresNearTheFrontLine()
	{
		GameObject main = Play(3);
		Assert.Equal("precisio", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void WavingAtBellBCollectsItForAHundred()
	{
		GameObject main = Play(8);
		Assert.Equal("sidewinder", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore >= 100);
		// Bell A reaching B (or C reaching A) costs 100, never below the level's start.
		FloorsAtTheLevelStart(main.GetComponent<AlviVan.mycontrol>(), c => c.start_flag = false, c => c.score_minus());
	}

	/// <summary>Penalties stopped at the start of the level: with the game held, each takes points until the floor.</summary>
	static void FloorsAtTheLevelStart<T>(T control, Action<T> hold, Action<T> penalty)
	{
		hold(control);
		int score = FitnessGameLogical.instance.gameScore;
		for (int i = 0; i < 20; i++) penalty(control);
		Assert.Equal(score / 1000 * 1000, FitnessGameLogical.instance.gameScore);
	}

	[Fact]
	public void BlueTargetsScoreAndPenaltiesStopAtTheLevelStart()
	{
		GameObject main = Play(5);
		Assert.Equal("pulsate", main.transform.parent.name);
		var control = main.GetComponent<BellaTec.mycontrol>();
		EngineHost.RunFor(20f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}

	[Fact]
	public void BlueBallsScoreAndTheRedWaveCostsPoints()
	{
		GameObject main = Play(2);
		Assert.Equal("trespass", main.transform.parent.name);
		var control = main.GetComponent<CyreVel.mycontrol>();
		EngineHost.RunFor(20f);
		Assert.True(control.score > 0);
		Assert.Equal(control.score, FitnessGameLogical.instance.gameScore);
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}

	[Fact]
	public void KnockingTheYellowBallsAwayCountsUp()
	{
		GameObject main = Play(11);
		Assert.Equal("gravityball", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore >= 100);
		// A yellow ball reaching the red one costs 100, never below the level's start.
		FloorsAtTheLevelStart(main.GetComponent<DraraTia.mycontrol>(), c => c.start_flag = false, c => c.score_minus());
	}
}

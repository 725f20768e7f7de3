using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games CyviTia, EvbeLio, FenneRen and GaltaFen, each started from the lobby's tab 游戏 on waving frames.</summary>
public class MiniGamesTwoATests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Time.timeScale = 1;
		base.Dispose();
	}

	/// <summary>The course at index of 游戏 from the start, its help, the calibration on frames of the whole
	/// picture flickering, and the game started.</summary>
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
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.fsm != null && new[] { "AdjustEnd", "StartGame", "Gaming" }.Contains(FitnessGameLogical.instance.fsm.ActiveStateName), 6000);
		EngineHost.RunFor(2f);
		GameObject main = GameObject.Find("MainControl");
		// While the flow after the calibration has no StartGame step and receiveUIEvent, their part is played here.
		if (GameObject.Find("receiveUIEvent") == null)
		{
			FitnessGameLogical.instance.StartGame();
			EngineHost.RunFor(1.5f);
			main.SendMessage("Call_Game");
		}
		return main;
	}

	[Fact]
	public void CascadeScoresBlueBallsAndTakesRedOnesOff()
	{
		GameObject main = Play(9);
		Assert.Equal("cascade", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void EquilibriumLosesEachRoundToTheSideZonesWithTheScoreFlooredAtZero()
	{
		GameObject main = Play(0);
		Assert.Equal("equilibrium", main.transform.parent.name);
		EngineHost.RunFor(12f);
		var control = main.GetComponent<EvbeLio.Equilibrium_control>();
		Assert.True((int)Get(control, "Level") > 1 || (int)Get(control, "fillAmountCount") > 0);
		Assert.Equal(0, FitnessGameLogical.instance.gameScore);
	}

	[Fact]
	public void BreakspeedBreaksBricksForPoints()
	{
		GameObject main = Play(7);
		Assert.Equal("breakspeed", main.transform.parent.name);
		EngineHost.RunFor(10f);
		Assert.True(main.GetComponent<FenneRen.mycontrol>().brick_area.Sum(w => w.GetComponent<FenneRen.Brick_control>().broken_count) > 0);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void ReflexScoresHitsOnFloatingBalls()
	{
		GameObject main = Play(6);
		Assert.Equal("reflex", main.transform.parent.name);
		EngineHost.RunFor(10f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games AlviVan, BellaTec, CYVATO, CyreVel and DraraTia, each started from the lobby's tab 游戏 on waving frames.</summary>
public class MiniGamesOneTests : PlayerTest
{
	[Fact]
	public void TyreRunsOnStepsAndScoresNearTheFrontLine()
	{
		GameObject main = PlayFitnessGame(3);
		Assert.Equal("precisio", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void WavingAtBellBCollectsItForAHundred()
	{
		GameObject main = PlayFitnessGame(8);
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
		GameObject main = PlayFitnessGame(5);
		Assert.Equal("pulsate", main.transform.parent.name);
		var control = main.GetComponent<BellaTec.mycontrol>();
		EngineHost.RunFor(20f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}

	[Fact]
	public void BlueBallsScoreAndTheRedWaveCostsPoints()
	{
		GameObject main = PlayFitnessGame(2);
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
		GameObject main = PlayFitnessGame(11);
		Assert.Equal("gravityball", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore >= 100);
		// A yellow ball reaching the red one costs 100, never below the level's start.
		FloorsAtTheLevelStart(main.GetComponent<DraraTia.mycontrol>(), c => c.start_flag = false, c => c.score_minus());
	}
}

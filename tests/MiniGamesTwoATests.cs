using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games CyviTia, EvbeLio, FenneRen and GaltaFen, each started from the lobby's tab 游戏 on waving frames.</summary>
public class MiniGamesTwoATests : PlayerTest
{
	[Fact]
	public void CascadeScoresBlueBallsAndTakesRedOnesOff()
	{
		GameObject main = PlayFitnessGame(9);
		Assert.Equal("cascade", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void EquilibriumLosesEachRoundToTheSideZonesWithTheScoreFlooredAtZero()
	{
		GameObject main = PlayFitnessGame(0);
		Assert.Equal("equilibrium", main.transform.parent.name);
		EngineHost.RunFor(12f);
		var control = main.GetComponent<EvbeLio.Equilibrium_control>();
		Assert.True((int)Get(control, "Level") > 1 || (int)Get(control, "fillAmountCount") > 0);
		Assert.Equal(0, FitnessGameLogical.instance.gameScore);
	}

	[Fact]
	public void BreakspeedBreaksBricksForPoints()
	{
		GameObject main = PlayFitnessGame(7);
		Assert.Equal("breakspeed", main.transform.parent.name);
		EngineHost.RunFor(10f);
		Assert.True(main.GetComponent<FenneRen.mycontrol>().brick_area.Sum(w => w.GetComponent<FenneRen.Brick_control>().broken_count) > 0);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}

	[Fact]
	public void ReflexScoresHitsOnFloatingBalls()
	{
		GameObject main = PlayFitnessGame(6);
		Assert.Equal("reflex", main.transform.parent.name);
		EngineHost.RunFor(10f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
	}
}

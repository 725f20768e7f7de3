using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The mini-games CyviTia, EvbeLio, FenneRen and GaltaFen, each started from the lobby's tab 游戏 on waving frames.</summary>
public class MiniGamesTwoATests : PlayerTest
{
	static void Key(KeyCode k) { Input.Press(k); EngineHost.RunFrames(5); }
	static void Set(object o, string field, object v) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v); }
	static int Score { get { return FitnessGameLogical.instance.gameScore; } }

	/// <summary>Escape pauses the game (time stands still and it stops), 继续游戏 resumes it through After_Pause.</summary>
	internal static void PausesAndResumes(Func<bool> running)
	{
		Key(KeyCode.Escape);
		Assert.True(FitnessGameLogical.instance.fsm.ActiveStateName == "Pause" && Time.timeScale == 0 && !running());
		Key(KeyCode.RightArrow);
		Key(KeyCode.Return);
		Assert.True(FitnessGameLogical.instance.fsm.ActiveStateName == "Gaming" && Time.timeScale == 1 && running());
	}

	/// <summary>The camera closed: the shake areas keep what the test sets (all still).</summary>
	internal static void Hold()
	{
		TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
		foreach (var sa in TortaLinManager.instance.webCamera.shakeAreas) sa.shake = sa.avgShake = 0;
	}

	[Fact]
	public void CascadeScoresBlueBallsAndTakesRedOnesOff()
	{
		GameObject main = PlayFitnessGame(9);
		Assert.Equal("cascade", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
		var control = main.GetComponent<CyviTia.mycontrol>();
		PausesAndResumes(() => control.start_flag);
		// Red balls cost 38 each, never below the level's start.
		control.start_flag = false;
		int score = Score;
		for (int i = 0; i < 30; i++) control.score_minus();
		Assert.Equal(score / 1000 * 1000, Score);
		// The wave of mode 21 (420-440 s), once the last wave is out, sends the two blue and two red balls it queues.
		EngineHost.RunFor(3f);
		float blue = CyviTia.mycontrol.totalBall, red = CyviTia.mycontrol.totalRedBall;
		control.mode = 21;
		main.SendMessage("createball");
		EngineHost.RunFor(3f);
		Assert.True(CyviTia.mycontrol.totalBall == blue + 2 && CyviTia.mycontrol.totalRedBall == red + 2);
		Assert.Equal(0, Logged("Exception"));
	}

	[Fact]
	public void EquilibriumRoundsAreWonInTheFiguresZonesLostInTheSideZonesFlipFromLevelFourAndEndAtLevelEleven()
	{
		GameObject main = PlayFitnessGame(0);
		Assert.Equal("equilibrium", main.transform.parent.name);
		EngineHost.RunFor(8f);
		var control = main.GetComponent<EvbeLio.Equilibrium_control>();
		Assert.True((int)Get(control, "Level") > 1 || (int)Get(control, "fillAmountCount") > 0);
		Assert.Equal(0, FitnessGameLogical.instance.gameScore);
		PausesAndResumes(() => Get(control, "gamestate").ToString() == "gametime");

		// Every figure in its trigger zone at once wins the round (+275); a side zone loses the next (-50).
		Hold();
		var zones = TortaLinManager.instance.webCamera.shakeAreas;
		Func<bool> armed = () => (int)Get(control, "PropChangeAlphaFlag") == 0;
		Until(armed);
		for (int i = 0; i < 3; i++) zones[i].shake = 3;
		EngineHost.RunFrames(3);
		for (int i = 0; i < 3; i++) zones[i].shake = 0;
		Assert.Equal(275, Score);
		Until(armed);
		for (int i = 3; i < 9; i++) zones[i].shake = 6;
		EngineHost.RunFrames(2);
		Assert.Equal(225, Score);
		// (the side zones go on moving: each round after is lost)
		// From level 4 the camera plane flips (at the latest every second round).
		Set(control, "Level", 4);
		Transform plane = GameObject.Find("WebCamera").transform;
		Until(() => plane.localScale.x < 0 || plane.localScale.z < 0);
		// The tenth level's last round ends the game.
		Set(control, "Level", 10);
		Set(control, "fillAmountCount", 3);
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName == "Result");
		Assert.Equal(11, (int)Get(control, "Level"));
		// Every effect it plays (the round's start plays the fifth) is in the scene.
		Assert.Equal(0, Logged("Exception") + Logged("out of range"));
	}

	[Fact]
	public void BreakspeedBrokenWallsEndTheLevelAndRegrownBricksTakePointsBack()
	{
		GameObject main = PlayFitnessGame(7);
		Assert.Equal("breakspeed", main.transform.parent.name);
		var control = main.GetComponent<FenneRen.mycontrol>();
		Func<int> broken = () => control.brick_area.Sum(w => w.GetComponent<FenneRen.Brick_control>().broken_count);
		// The four walls broken (each calls area_minus) lead to the next level.
		Until(() => control.level == 2, 1200);
		Until(() => broken() > 0 && Score % 1000 > 100);
		PausesAndResumes(() => control.start_flag);
		// No more hits: the bricks grow back, taking their points back.
		int score = Score, count = broken();
		Hold();
		EngineHost.RunFor(2f);
		Assert.True(broken() < count && Score < score && Score >= 1000);
		Assert.Equal(0, Logged("Exception"));
	}

	[Fact]
	public void ReflexHitsScoreAndSendTheBallOffHitsInFlightCostAndTenLevelsEndIt()
	{
		GameObject main = PlayFitnessGame(6);
		Assert.Equal("reflex", main.transform.parent.name);
		EngineHost.RunFor(10f);
		Assert.True(FitnessGameLogical.instance.gameScore > 0);
		var control = main.GetComponent<GaltaFen.mycontrol>();
		PausesAndResumes(() => control.start_flag);
		// A ball hit flies off along a path (it may come back to its slot); hit in flight it costs its points back and needs one hit more.
		Hold();
		GaltaFen.ball b = null;
		Until(() => (b = main.GetComponentsInChildren<GaltaFen.ball>().FirstOrDefault(x => x.status == "y_f" && x.hit_time - (int)Get(x, "hit") > 1)) != null);
		int score = Score, hits = b.hit_time;
		var sa = (TortaLinCamera.ShakeArea)Get(b, "sa");
		sa.shake = 3;
		EngineHost.RunFrames(1);
		sa.shake = 0;
		Assert.Equal(score + b.score_per_hit, Score);
		Until(() => b.status == "r_x");
		EngineHost.RunFor(0.6f);
		sa.avgShake = 6;
		EngineHost.RunFrames(1);
		Assert.True(Score == score && b.hit_time == hits + 1);
		// The tenth level's balls gone, the game ends.
		control.level = 10;
		GaltaFen.mycontrol.ball_count = 0;
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName == "Result");
		Assert.Equal(11, control.level);
		Assert.Equal(0, Logged("Exception"));
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games MelviTra (hitcon), TorraLor and ValnoLia, each from the player's start on frames.</summary>
public class MiniGamesTwoBTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Time.timeScale = 1f;
		TorraLor.ball_config.ball_pos.Clear();
		TorraLor.ball_config.hand_pos.Clear();
		base.Dispose();
	}

	/// <summary>The course of the tab 游戏 at index started, until its game runs (after the intro and the calibration).</summary>
	void StartGame(int index)
	{
		ToLobby();
		DismissNotice();
		Download(Open("游戏", index));
		Press(KeyCode.Return);
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.fsm.ActiveStateName == "Gaming", 6000);
	}

	/// <summary>Ends the game by its timer and commits the result.</summary>
	void ToResult()
	{
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName == "Result", 6000);
		Press(KeyCode.Return);
		Until(() => server.Posted.Any(p => p.Path.EndsWith("/learners/records")));
		Assert.Equal(0, Logged("Exception"));
	}

	[Fact]
	public void HitconBagsPunchedScoreAndABagLeftSwingingCosts()
	{
		// Ten seconds of waving, then one still, over and over.
		Frames(Enumerable.Repeat((600, true), 8).SelectMany(w => new[] { w, (60, false) }).ToArray());
		StartGame(10);
		var game = GameObject.Find("MainControl").GetComponent<MelviTra.mycontrol>();
		Until(() => game.level == 2, 3000);
		Assert.Equal(1000, FitnessGameLogical.instance.gameScore);
		Until(() => FitnessGameLogical.instance.gameScore > 1000);
		// Still: the bag reaches the end of its swing, once a second it costs four hits.
		int high = 0;
		Until(() => { high = Math.Max(high, FitnessGameLogical.instance.gameScore); return FitnessGameLogical.instance.gameScore < high; });
		Assert.Equal(high - 200, FitnessGameLogical.instance.gameScore);
		MiniGamesTwoATests.PausesAndResumes(() => game.start_flag);
		ToResult();
	}

	[Fact]
	public void WildfireChainsHitInOrderScoreOutOfOrderCostAndHandCuesNeedTenFramesApart()
	{
		Frames((4000, true));
		StartGame(1);
		// The whole picture flickers: each chain is hit ball by ball as they light, +47 a chain.
		Until(() => FitnessGameLogical.instance.gameScore >= 141);
		Assert.Equal(141, FitnessGameLogical.instance.gameScore);
		GameObject main = GameObject.Find("MainControl");
		var control = main.GetComponent<TorraLor.mycontrol>();
		MiniGamesTwoATests.PausesAndResumes(() => control.start_flag);
		// Held still: a chain's last ball hit first costs 47 and turns the balls it skipped red.
		MiniGamesTwoATests.Hold();
		int score = FitnessGameLogical.instance.gameScore;
		TorraLor.ballgroup g = null;
		Until(() => (g = UnityEngine.Object.FindObjectsOfType<TorraLor.ballgroup>().FirstOrDefault(x => x.capability > 1 && x.balls.Count == x.capability && x.balls.All(b => b != null && b.GetComponent<TorraLor.ballcontrol>().enshake))) != null);
		var last = (TortaLinCamera.ShakeArea)Get(g.balls.Last().GetComponent<TorraLor.ballcontrol>(), "sa");
		last.shake = 3;
		EngineHost.RunFrames(1);
		last.shake = 0;
		Assert.Equal(score - 47, FitnessGameLogical.instance.gameScore);
		Assert.All(g.balls.Take(g.capability - 1), b => Assert.Equal("red", Get(b.GetComponent<TorraLor.ballcontrol>(), "status")));
		// A hand cue scores 47 once both hands move apart for more than ten frames in a row.
		var before = UnityEngine.Object.FindObjectsOfType<TorraLor.handcontrol>();
		main.SendMessage("createhand", 0);
		var hand = UnityEngine.Object.FindObjectsOfType<TorraLor.handcontrol>().Except(before).Single();
		EngineHost.RunFor(0.6f);
		var left = (TortaLinCamera.ShakeArea)Get(hand, "sa1");
		var right = (TortaLinCamera.ShakeArea)Get(hand, "sa2");
		Action apart = () => { left.shake = right.shake = 3; left.direction = Vector2.left; right.direction = Vector2.right; };
		apart();
		EngineHost.RunFrames(10);
		right.shake = 0;
		right.direction = Vector2.zero;
		EngineHost.RunFrames(1);
		apart();
		EngineHost.RunFrames(10);
		Assert.Equal(score - 47, FitnessGameLogical.instance.gameScore);
		EngineHost.RunFrames(1);
		Assert.Equal(score, FitnessGameLogical.instance.gameScore);
		ToResult();
	}
}

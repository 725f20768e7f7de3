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

	/// <summary>16x12 grey frames: the whole picture flickering where waving is true.</summary>
	void Frames(params (int count, bool waving)[] parts)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		int f = 0;
		foreach (var part in parts)
			for (int i = 0; i < part.count; i++, f++)
				File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Repeat(part.waving && f % 2 == 1 ? "250 " : "10 ", 192)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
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
		ToResult();
	}

	[Fact]
	public void WildfireChainsHitInOrderScore()
	{
		Frames((4000, true));
		StartGame(1);
		// The whole picture flickers: each chain is hit ball by ball as they light, +47 a chain.
		Until(() => FitnessGameLogical.instance.gameScore >= 141);
		Assert.Equal(141, FitnessGameLogical.instance.gameScore);
		ToResult();
	}
}

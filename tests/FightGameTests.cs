using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GamePlayer;
using UnityEngine;
using Xunit;

/// <summary>The fight game (S8, "boxing"): punch the opponent's lit targets, guard the shown zones.</summary>
public class FightGameTests : PlayerTest
{
	string frames;
	static readonly FieldInfo nextFrame = typeof(NativeCamera.Camera).GetField("next", BindingFlags.NonPublic | BindingFlags.Static);

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	/// <summary>A live camera: still 16x12 frames, of which the player draws the one the camera reads next.</summary>
	void Camera()
	{
		frames = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 3000; f++) Draw(f, new int[0]);
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, frames);
	}

	/// <summary>Frame f: on odd frames the picture's pixels flicker (-1 all of them); mirrored, camera column c is picture column 15 - c.</summary>
	void Draw(int f, IEnumerable<int> pixels)
	{
		var grey = Enumerable.Repeat(10, 192).ToArray();
		if (f % 2 == 1) foreach (int p in pixels) { if (p < 0) grey = Enumerable.Repeat(250, 192).ToArray(); else grey[p] = 250; }
		File.WriteAllText(Path.Combine(frames, f.ToString("D5") + ".pgm"), "P2 16 12 255\n" + string.Join(" ", grey));
	}

	static int Pixel(Vector2 block) { return (int)block.y * 3 * 16 + 15 - (int)block.x * 3; }

	/// <summary>The player: waves through the calibration, then punches each lit target and moves in each shown guard zone.</summary>
	bool Play(master m, bool fights = true)
	{
		string state = FitnessGameLogical.instance.fsm.ActiveStateName;
		var moves = new List<int>();
		if (state == "AdjustLeft" || state == "AdjustRight") moves.Add(-1);
		else if (fights && m.sa != null)
			for (int i = 0; i < 12; i++)
				if (i < 4 ? m.fight_hint_p[i].transform.childCount > 0 : m.player_hp[i - 4].GetComponentsInChildren<Transform>(true).Any(t => t.name.StartsWith("guard_hint")))
					moves.Add(Pixel(i < 4 ? BoxingGame.TargetBlocks[i] : BoxingGame.GuardBlocks[i - 4]));
		Draw((int)nextFrame.GetValue(null), moves);
		return true;
	}

	mycontrol Start(bool fights)
	{
		Camera();
		ToLobby();
		DismissNotice();
		Download(Open("健身", 2));
		Press(KeyCode.Return);
		mycontrol control = null;
		Until(() => (control = UnityEngine.Object.FindObjectOfType<mycontrol>()) != null && UnityEngine.Object.FindObjectOfType<Loading>() == null);
		master m = control.master.GetComponent<master>();
		// The help, the calibration, then the flow's Call_Game.
		Until(() => Play(m, fights) && control.start_flag, 6000);
		// The intro clip, then the level starts with both sides at 200.
		Until(() => Play(m, fights) && m.status != "blank", 300);
		Assert.Equal(200, control.life_master);
		Assert.Equal(1, control.level);
		Assert.Equal(m.sa, TortaLinManager.instance.webCamera.shakeAreas);
		return control;
	}

	[Fact]
	public void PunchingTheLitTargetsAndGuardingKnocksTheOpponentOutWithTheDamageAsScore()
	{
		mycontrol control = Start(true);
		master m = control.master.GetComponent<master>();
		int life = 200;
		Func<bool> fight = () =>
		{
			Play(m);
			if (control.life_master != life) Assert.Equal((life = control.life_master) / 200f, control.life[1].fillAmount);
			return control.fail != 0;
		};
		// 5 a hit, 10 for each fifth in a row (no guard was lost, a double target is two hits); the
		// combo label from the second.
		Until(() => fight() || control.hitcount >= 5);
		int hits = control.hitcount;
		Assert.Equal(200 - 5 * hits - 5 * (hits / 5), life);
		Assert.Equal(Enumerable.Range(2, hits - 1), control.uiroot.GetComponentsInChildren<hit_set>(true).Select(h => h.n));
		Assert.Equal(200, control.life_player);
		Assert.Equal(200 - life, FitnessGameLogical.instance.gameScore);

		// Near the end: the last punches knock the opponent out, and the game ends with its score.
		control.life_master = life = 15;
		int score = control.score;
		Until(fight);
		Assert.Equal(-1, control.fail);
		Assert.Equal(0, control.life[1].fillAmount);
		Assert.False(control.start_flag);
		Assert.InRange(control.score - score, 15, 20);
		Assert.Equal(control.score, FitnessGameLogical.instance.gameScore);
		Until(() => m.status == "gameover");
	}

	[Fact]
	public void TheGuardsLostCostHealthByLevelAPhotoUnder80AndTheTimeEndsTheGame()
	{
		mycontrol control = Start(false);
		master m = control.master.GetComponent<master>();
		// Standing still: each guard round costs 5 at level 1. The rounds are drawn from a fixed seed, so one comes in time.
		UnityEngine.Random.InitState(1);
		Until(() => Play(m, false) && control.life_player < 200, 1200);
		Assert.Equal(195, control.life_player);
		Assert.Equal(control.life_player / 200f, control.life[0].fillAmount);

		var photos = (bool[])Get(control, "photo_flag");
		foreach (var c in new[] { (2, false, 8), (2, true, 16), (3, false, 10), (3, true, 20) })
		{
			control.level = c.Item1;
			control.life_player = 100;
			control.player_debuff(c.Item2);
			Assert.Equal(100 - c.Item3, control.life_player);
		}
		Assert.False(photos[2]);
		control.player_debuff(true);
		Assert.True(photos[2] && !photos[0]);

		FitnessGaming.instance.currTime = FitnessGaming.instance.gameTime - 1;
		Until(() => Play(m, false) && !control.start_flag, 300);
		Assert.Equal(0, control.fail);
	}

	[Fact]
	public void AnAttackRoundThatRunsOutWhileThePlayerStandsStillTakesItsTargetHintsAway()
	{
		mycontrol control = Start(false);
		master m = control.master.GetComponent<master>();
		// Level 1 has no counter rounds; standing still, each attack round ends when its time runs out.
		for (int round = 0; round < 3; round++)
		{
			Until(() => Play(m, false) && m.status == "attack_check", 1200);
			Assert.NotEqual(0, m.fight_hint_p.Sum(p => p.transform.childCount));
			Until(() => Play(m, false) && m.status == "wait", 300);
			Assert.All(m.fight_hint_p, p => Assert.Equal(0, p.transform.childCount));
		}
	}
}

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
		var tyre = main.GetComponent<CYVATO.control>();
		PausesAndGoesOn(main, () => Get(tyre, "gameState").ToString() == "gametime");
		// The path under way becomes the last (17): at its end the game ends itself to the result.
		Set(tyre, "PathIndex", 17);
		EndsItselfToTheResult();
	}

	/// <summary>Escape pauses the game (nothing under its root moves, its score stands); 继续游戏 sends After_Pause and it goes on.</summary>
	static void PausesAndGoesOn(GameObject main, Func<bool> running)
	{
		FitnessGameLogical logic = FitnessGameLogical.instance;
		Func<Vector3[]> places = () => main.transform.parent.GetComponentsInChildren<Transform>().Select(t => t.position).ToArray();
		Key(KeyCode.Escape);
		Assert.Equal("Pause", logic.fsm.ActiveStateName);
		int score = logic.gameScore;
		Vector3[] at = places();
		EngineHost.RunFrames(120);
		Assert.Equal(at, places());
		Assert.Equal(score, logic.gameScore);
		Key(KeyCode.RightArrow); // 继续游戏
		Key(KeyCode.Return);
		Assert.Equal("Gaming", logic.fsm.ActiveStateName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(running());
		// Something moves again within a few seconds (a bell may be waiting for its next move).
		Vector3[] resumed = places();
		Until(() => !resumed.SequenceEqual(places()), 300);
	}

	/// <summary>The game ends itself before its time is out: the result shows its score.</summary>
	static void EndsItselfToTheResult()
	{
		FitnessGameLogical logic = FitnessGameLogical.instance;
		Until(() => logic.fsm.ActiveStateName == "Result", 2400);
		Assert.True(FitnessGaming.instance.currTime < FitnessGaming.instance.gameTime);
		// The result adds a point a second of time left.
		int bonus = Mathf.FloorToInt(Loading.mGametime * 60 - FitnessGaming.instance.currTime);
		Assert.Equal((logic.gameScore + bonus).ToString(), FitnessResult.Instance.FitnessResultUi.scoreLabel.text);
	}

	/// <summary>A key and a few frames (time stands still while paused).</summary>
	static void Key(KeyCode k) { Input.Press(k); EngineHost.RunFrames(5); }

	static void Set(object o, string field, object value) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }

	/// <summary>The player stands still from now on: the frames not played yet are all alike.</summary>
	void StandStill()
	{
		foreach (string f in Directory.GetFiles(Path.Combine(dataRoot, "frames")))
			File.WriteAllText(f, "P2 4 3 255\n" + string.Concat(Enumerable.Repeat("10 ", 12)));
	}

	[Fact]
	public void WavingAtBellBCollectsItForAHundred()
	{
		GameObject main = PlayFitnessGame(8);
		Assert.Equal("sidewinder", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore >= 100);
		var control = main.GetComponent<AlviVan.mycontrol>();
		PausesAndGoesOn(main, () => control.start_flag);
		// The player stands still: bell A reaches B, which costs 100, never below the level's start.
		StandStill();
		int score = 0;
		object a = Get(control, "balla");
		Until(() => { bool caught = !ReferenceEquals(a, Get(control, "balla")); if (!caught) score = FitnessGameLogical.instance.gameScore; return caught; });
		Assert.Equal(Math.Max(score - 100, score / 1000 * 1000), FitnessGameLogical.instance.gameScore);
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
		// The last bell of level 10 is collected just after a level-up (its bells due in 3 s): at level 11 the
		// game ends itself, with its bells, and the bells due come no more.
		control.start_flag = true;
		foreach (int level in new[] { 3, 10 })
		{
			Set(control, "level", level);
			Set(control, "hitsum", 9);
			control.recreate_b();
		}
		EndsItselfToTheResult();
		Assert.Equal(10000, FitnessGameLogical.instance.gameScore);
		Assert.True((GameObject)Get(control, "balla") == null);
		EngineHost.RunFor(4f);
		Assert.Equal(0, Logged("Exception"));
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
		PausesAndGoesOn(main, () => control.start_flag);
		// Group targets burst only once the whole group is touched: six in a column, three in half a row.
		StandStill();
		BurstsWhenTheGroupIsTouched(control, 1, j => Enumerable.Range(j * 6, 6).ToArray());
		BurstsWhenTheGroupIsTouched(control, 2, j => new[] { 18 + j, 24 + j, 30 + j });
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}

	static void BurstsWhenTheGroupIsTouched(BellaTec.mycontrol control, int mode, Func<int, int[]> group)
	{
		var taken = UnityEngine.Object.FindObjectsOfType<BellaTec.Ball_control>().Select(b => b.pos);
		int[] cells = Enumerable.Range(0, 6).Select(group).First(g => !g.Intersect(taken).Any());
		control.all_ball.AddRange(cells);
		foreach (int p in cells)
			typeof(BellaTec.mycontrol).GetMethod("createblue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { p, mode });
		EngineHost.Frame();
		var targets = UnityEngine.Object.FindObjectsOfType<BellaTec.Ball_control>().Where(b => b.mode == mode && cells.Contains(b.pos)).ToList();
		Assert.Equal(cells.Length, targets.Count);
		foreach (int p in cells.Skip(1)) control.touch_ball[p] = 1;
		EngineHost.RunFor(1f);
		Assert.All(targets, b => Assert.False((bool)Get(b, "dis")));
		control.touch_ball[cells[0]] = 1;
		EngineHost.RunFor(0.1f);
		Assert.All(targets, b => Assert.True((bool)Get(b, "dis")));
	}

	[Fact]
	public void BlueAndRedPairsSkipATopCellWithNoFreeNeighbour()
	{
		var control = PlayFitnessGame(5).GetComponent<BellaTec.mycontrol>();
		Set(control, "mode", 3);
		MethodInfo createball = typeof(BellaTec.mycontrol).GetMethod("createball", BindingFlags.Instance | BindingFlags.NonPublic);
		// Of the top rows only 0, 4 and 5 are free; 1 and 6 are taken, so 0 has no free neighbour and the pair is 4 and 5.
		for (int seed = 0; seed < 8; seed++)
		{
			UnityEngine.Random.InitState(seed);
			((Queue<int>)Get(control, "next_ball")).Clear();
			control.all_ball.Clear();
			control.all_ball.AddRange(Enumerable.Range(0, 18).Except(new[] { 0, 4, 5 }));
			Assert.True(System.Threading.Tasks.Task.Run(() => createball.Invoke(control, null)).Wait(5000), "seed " + seed);
			Assert.Contains(4, control.all_ball);
			Assert.Contains(5, control.all_ball);
		}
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
		PausesAndGoesOn(main, () => control.start_flag);
		// A red ball touched all along its path (path 1, 9.6 s) costs once in each half of it.
		GameObject red = control.redball[2];
		red.SetActive(true);
		var ball = red.GetComponent<CyreVel.Redball_control>();
		ball.mode(1, 1, 0);
		ball.start_move();
		var bombs = new HashSet<GameObject>();
		float end = Time.time + ball.path_time - 0.1f;
		EngineHost.RunUntil(() => { bombs.UnionWith(red.GetComponentsInChildren<CYVATO.DeleteParticle>().Select(d => d.gameObject)); return Time.time >= end; }, 1000);
		Assert.Equal(2, bombs.Count);
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}

	[Fact]
	public void KnockingTheYellowBallsAwayCountsUp()
	{
		GameObject main = PlayFitnessGame(11);
		Assert.Equal("gravityball", main.transform.parent.name);
		EngineHost.RunFor(15f);
		Assert.True(FitnessGameLogical.instance.gameScore >= 100);
		var control = main.GetComponent<DraraTia.mycontrol>();
		PausesAndGoesOn(main, () => control.start_flag);
		// A cheer (voices 9-12) is queued every fourth hit (the voice busy, they wait); the balls go back
		// to their pool of six, so more than six hits come.
		AudioSource voice = control.soundcontrol.AtGameAudioSource;
		voice.clip = control.soundcontrol.AtGameSound[0];
		voice.loop = true;
		voice.Play();
		control.hit_more = 0;
		control.speak.Clear();
		EngineHost.RunFor(20f);
		Assert.True(control.hit_more >= 8);
		Assert.Equal(control.hit_more / 4, control.speak.Count);
		Assert.All(control.speak, v => Assert.InRange(v, 9, 12));
		// A yellow ball reaching the red one costs 100, never below the level's start.
		FloorsAtTheLevelStart(control, c => c.start_flag = false, c => c.score_minus());
	}
}

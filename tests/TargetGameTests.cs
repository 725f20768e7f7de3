using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameApiServer;
using UnityEngine;
using Xunit;

/// <summary>The target game (course T1, "General"): props from the course's config.json, hit by motion in their areas.</summary>
public class TargetGameTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	/// <summary>16x12 grey frames: the picture flickers (where moving holds for a cell, or all of it for the first
	/// frames given), after still frames.</summary>
	void Frames(int still, Func<int, int, bool> moving, int all = 0)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < still + 2000; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Range(0, 192).Select(i => f >= still && f % 2 == 1 && (f < still + all || moving(i % 16, i / 16)) ? "250 " : "10 ")));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
	}

	mainctrl StartTargetGame()
	{
		ToLobby();
		DismissNotice();
		Download(Open("健身", 1));
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Loading>() == null && UnityEngine.Object.FindObjectOfType<mainctrl>() != null);
		return UnityEngine.Object.FindObjectOfType<mainctrl>();
	}

	[Fact]
	public void HitsScoreThroughTwoLevelsToTheResult()
	{
		Frames(60, (x, y) => true);
		mainctrl game = StartTargetGame();
		// StartHelp opened the course's bundle and plays the help, then asks for the calibration.
		CYVATO.soundControl sound = CYVATO.soundControl.instance;
		Assert.Equal("help", sound.BeforeGameAudioSource.clip.name);
		Assert.True(sound.BeforeGameAudioSource.isPlaying);
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName == "AdjustLeft");
		// After the calibration, Call_Game reads config.json: the fighter for the whole game, then
		// the first level's targets, each on a shake area of its own.
		Until(() => game.transform.Find("0") != null, 1500);
		Assert.Equal("gamestaticprop", game.transform.GetChild(0).name);
		Assert.Equal(120, FitnessGaming.instance.gameTime);
		List<TortaLinCamera.ShakeArea> areas = TortaLinManager.instance.webCamera.shakeAreas;
		// The third, a decoy carried by the fighter's head (at 320, 240 on the picture, the head 1.5 above).
		Until(() => areas[2].position.width > 0);
		Assert.Equal(new[] { new Rect(110, 110, 20, 20), new Rect(510, 110, 20, 20), new Rect(310, 158, 20, 20) }, areas.Select(a => a.position));
		var scores = new List<int> { 0 };
		Until(() => { int sc = FitnessGameLogical.instance.gameScore; if (scores.Last() != sc) scores.Add(sc); return FitnessGameLogical.instance.fsm.ActiveStateName == "Result"; }, 8000);
		// Level 1: +5 from its start condition (over 60 s left), 10 a target, 20 for the ordered
		// pair; past 40, level 2: its simultaneous pair, 10 each, to 80 and the result.
		Assert.Equal(new[] { 0, 5, 25, 45, 55, 65, 75, 85 }, scores);
		Press(KeyCode.Return);
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		Assert.InRange((int)(double)posted.Json["record"]["score"], 85, 300);
		// The level-up from the first level's second group to the second level (one group) threw nothing.
		Assert.Equal(0, Logged("at mainctrl."));
	}

	[Fact]
	public void OutOfOrderHitsEndTheGroupWithoutBonusAndTheScoreFollowsItsRules()
	{
		// The top pair moves, and of the ordered pair below only the second (right) target.
		Frames(60, (x, y) => y == 2 || y == 3 || (y == 8 || y == 9) && (x == 2 || x == 3));
		mainctrl game = StartTargetGame();
		Until(() => FitnessGameLogical.instance.gameScore == 25, 4000);
		EngineHost.RunFor(10);
		Assert.Equal(25, FitnessGameLogical.instance.gameScore);
		PropControl target = game.transform.Find("1").GetComponent<PropControl>();

		// A loss stops at the level's floor (0 in the first level).
		game.changescore(-100);
		Assert.Equal(0, FitnessGameLogical.instance.gameScore);
		// Conditions on the time left (99.5 s, shown as 99) and the score.
		FitnessGaming.instance.currTime = 20.5f;
		Func<int, ArrayList> score = n => new ArrayList { (float)n };
		game.checkcondition(new List<mainctrl.Condition>
		{
			new mainctrl.Condition { timeoperation = "=", timevalue = 99, thenvalue = { new ActionProperty { property = "Score", value = score(7) } } },
			new mainctrl.Condition { timeoperation = "<", timevalue = 50, thenvalue = { new ActionProperty { property = "Score", value = score(100) } }, elsevalue = { new ActionProperty { property = "Score", value = score(1) } } },
			new mainctrl.Condition { scoreoperation = ">", scorevalue = 5, thenvalue = { new ActionProperty { property = "Score", value = score(2) } } },
		});
		Assert.Equal(10, FitnessGameLogical.instance.gameScore);
		// A hit action's "PropLifeTime" (read as "SetPropLifeTime") sets the target's life.
		target.doAction(new ActionProperty { id = target.prop.id, property = "SetPropLifeTime", value = score(20000) });
		Assert.Equal(20000, target.prop.LifeTime);
	}

	[Fact]
	public void ALevelUpAtAMembersEndTakesThatLevelsProps()
	{
		// The whole picture for the calibration, then only the right-hand targets: the level-up comes as a
		// member ends (memberendevent), and the first level's props go, the decoy on the fighter's head too.
		Frames(0, (x, y) => (x == 12 || x == 13) && (y == 2 || y == 3 || y == 8 || y == 9), 300);
		mainctrl game = StartTargetGame();
		Until(() => (int)Get(game, "currentlevel") == 1, 2500);
		EngineHost.RunFor(3);
		Assert.Equal(0, Logged("Exception"));
	}

	[Fact]
	public void TargetGameEffectPropsPlayTheirClipsAndSoundsAndReportBack()
	{
		// Waving only where the calibration looks (row 4), away from the targets: nothing is hit.
		Frames(60, (x, y) => y == 4 && (x == 3 || x == 4 || x == 11 || x == 12));
		mainctrl game = StartTargetGame();
		Until(() => game.transform.Find("gamestaticprop") != null, 1500);
		var props = game.GetComponentsInChildren<PropControl>().Where(p => p.name == "gamestaticprop").ToDictionary(p => p.GetComponent<PropEffect>().GetType().Name);
		Func<PropControl, int> left = p => ((IList)Get(p, "PropEffectBuffer")).Count;
		// Each config.json names its prop with two effects, a second apart: what the first shows, its
		// sound through mainctrl, and the effects left once it reported (checkanime plays the next).
		var effects = new (string prop, string shows, bool sound, int left)[]
		{
			("Coin2", "hit", true, 0), ("Coin3", "hit", true, 0), ("Coin4", "hit", true, 0), ("Coin5", "hit", true, 0),
			("Coin6", "hit", true, 0), ("Coin7", "hit", true, 0), ("SportBall", "hit", true, 0),
			("stone", "Idle", false, 1),  // endless (999999): it never reports
			("yinglihuang", null, false, 1),  // plays nothing and never reports
			("yinlidahuang", "eff_hit1", true, 0), ("dishu", "Hit", true, 0), ("GDjinggong1", "fight_hint", false, 0),
			("laoyinghong", "抖动", true, 0), ("lianjilan", "循环中被正确击打", true, 0), ("dingweihong", "hit", true, 0),
			("dingweilan", "hit", true, 0), ("cheat", "m1", false, 0),
		};
		AudioSource sound = game.soundcontrol.EffectAudioSource;
		foreach (var e in effects)
		{
			GameObject go = props[e.prop].gameObject;
			Until(() => left(props[e.prop]) == 1, 120);
			EngineHost.Frame();
			Assert.True(e.shows == null || go.GetComponentsInChildren<Animation>().Any(a => a[e.shows] != null && a[e.shows].time > 0)
				|| go.transform.Find(e.shows) != null && go.transform.Find(e.shows).gameObject.activeSelf
				|| go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().sharedMaterial.name == e.shows, e.prop);
			Assert.True(e.sound == sound.isPlaying, e.prop);
		}
		EngineHost.RunFor(2);
		Assert.Equal(effects.Select(e => e.left), effects.Select(e => left(props[e.prop])));
		Assert.True(props["stone"].GetComponent<Animation>()["Idle"].time > 10);
		Assert.Equal("m0", props["cheat"].GetComponent<Renderer>().sharedMaterial.name);
	}

	/// <summary>The player's --scene testloading: the local test reads the game from StreamingAssets and calibrates
	/// (no course: the purchase panel); Escape leaves for the lobby.</summary>
	[Fact]
	public void TheLocalTestReadsTheGameFromStreamingAssetsAndEscapeLeavesForTheLobby()
	{
		Assert.True(GamePlayer.CameraTestScenes.Open("testloading"));
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.isActiveAndEnabled && FitnessGameLogical.instance.fsm.ActiveStateName == "AdjustLeft");
		Assert.NotNull(Get(UnityEngine.Object.FindObjectOfType<mainctrl>(), "ab"));
		Press(KeyCode.Escape);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null);
		Assert.DoesNotContain(log, l => l.StartsWith("Error"));
		// (what testloading sets for the run goes, as the process would end)
		AdjustLeft.disableMainUIElements = AdjustLeft.useMainUIElementsInGame = false;
		GameMode.gameMode = default(GameMode.GameModeType);
	}
}

/// <summary>The target game's prop effects, on the course bundle's props under MainControl.</summary>
public class PropEffectTests : SceneTest
{
	[Fact]
	public void EffectsPlayTheirClipsAndSoundsReportBackAndTheFightersJointsCarryTargets()
	{
		GamePlayer.GeneralScene.Register();
		File.WriteAllText(Path.Combine(dataRoot, "resource"), "bundle");
		GameObject control = GamePlayer.GeneralScene.Build();
		mainctrl game = control.GetComponent<mainctrl>();
		AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(dataRoot, "resource"));
		Func<string, string, Prop, GameObject> make = (asset, name, prop) =>
		{
			var go = (GameObject)UnityEngine.Object.Instantiate(bundle.LoadAsset(asset));
			go.name = name;
			go.transform.parent = control.transform;
			go.GetComponent<PropControl>().Create(prop, control);
			return go;
		};
		Func<string, int, Propeffectdef> effect = (name, times) => new Propeffectdef { effectname = name, times = times };
		GameObject fighter = make("fighter", "gamestaticprop", new Prop { id = 9, isstatic = true, PropActive = true, PropEffectBuffer = { effect("2", 2), effect("13", 1) } });
		GameObject target = make("target", "levelstaticprop", new Prop { id = 1, isstatic = true, PropActive = true, Jointid = 9, Jointname = "head", PropEffectBuffer = { effect("start", 1), effect("idle", 999999) } });
		EngineHost.RunFrames(2);
		// The fighter strikes the head twice (its punch through mainctrl), then on its report plays "13".
		gedoushi g = fighter.GetComponent<gedoushi>();
		Assert.Same(g.fight_hint_p[0].transform, target.transform.parent);
		Assert.Same(g.fight_hint_p[0].transform, g.hiteffect.transform.parent);
		Assert.True(game.soundcontrol.EffectAudioSource.isPlaying);
		Animation figure = g.animeGameObject.GetComponent<Animation>();
		Assert.True(figure["2"].time > 0);
		EngineHost.RunFor(0.7f);
		Assert.True(figure["2"].time > 0);
		EngineHost.RunFor(0.5f);
		Assert.True(figure["13"].time > 0);
		// The target's "start" reports back, then its "idle" plays on without end.
		Animation clips = target.GetComponent<Animation>();
		Assert.True(clips["idle"].time > 0);
		EngineHost.RunFor(3);
		Assert.True(clips.isPlaying && clips["idle"].time > 0);
	}
}

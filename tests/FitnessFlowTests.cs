using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameApiServer;
using UnityEngine;
using Xunit;

/// <summary>The fitness flow after the calibration: playing, pause, result, on the course R3 of the tab 游戏.</summary>
public class FitnessFlowTests : PlayerTest
{
	/// <summary>Stands in for the game's controller on MainControl: it notes the messages the flow sends it.</summary>
	public class GameStandIn : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		void Call_Game() { got.Add("Call_Game"); }
		void After_Pause() { got.Add("After_Pause"); }
		void call_result() { got.Add("call_result"); }
	}

	GameStandIn game;
	// The course R3 (equilibrium, 1 minute) is played with no game of its own: the test stands in for it.
	readonly Action<GameObject> equilibrium;

	public FitnessFlowTests()
	{
		GamePlayer.FitnessGameScene.Games.TryGetValue("equilibrium", out equilibrium);
		GamePlayer.FitnessGameScene.Games.Remove("equilibrium");
	}

	public override void Dispose()
	{
		if (equilibrium != null) GamePlayer.FitnessGameScene.Games["equilibrium"] = equilibrium;
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Debug.isDebugBuild = true;
		base.Dispose();
	}

	/// <summary>From the start: R3 installed and started on waving frames, calibrated, until the game is called.
	/// inMES: a release build of the client in MES use.</summary>
	FitnessGameLogical StartCourse(bool inMES = false)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 600; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Repeat(f % 2 == 1 ? "250 " : "10 ", 192)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		ToLobby();
		DismissNotice();
		Debug.isDebugBuild = !inMES;
		FitnessMain.useInMES = inMES;
		Download(Open("游戏", 0));
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Loading>() == null && FitnessGameLogical.instance != null);
		game = GameObject.Find("MainControl").AddComponent<GameStandIn>();
		// What the game's call_adjust does.
		Refactoring.uiControl.instance.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
		FitnessGameLogical logic = FitnessGameLogical.instance;
		Until(() => logic.fsm.ActiveStateName == "Gaming", 6000);
		Assert.Equal(new[] { "Call_Game" }, game.got);
		return logic;
	}

	[Fact]
	public void APlayedCourseCountsDownShowsTheGamesReportsAndCommitsItsResult()
	{
		FitnessGameLogical logic = StartCourse();
		FitnessGaming gaming = FitnessGaming.instance;
		Assert.Equal(60f, gaming.gameTime);
		Assert.Matches("^FPS:6[01]$", GameObject.Find("FPS").GetComponent<UILabel>().text);
		// What the game reports as it runs: a score, the level bar, a level up, a red flash.
		Refactoring.uiControl.instance.changeScore(5000);
		Refactoring.uiControl.instance.changeFillAmount(0.5f);
		Refactoring.uiControl.instance.call_level_point();
		Refactoring.uiControl.instance.changeColor();
		EngineHost.RunFor(0.2f);
		Assert.Equal(0.5f, gaming.progress.value);
		Assert.True(gaming.levelUp.gameObject.activeSelf);
		Assert.True(gaming.levelUp.GetComponent<Animation>().isPlaying);
		Assert.Equal("1", gaming.levelUI.levelLabel.text);
		EngineHost.RunFor(10);
		Assert.False(gaming.levelUp.gameObject.activeSelf);
		Assert.StartsWith("00:4", gaming.timeUI.timeLabel.text);
		Assert.Single(ScreenShot.instance.capturePhotos);
		Press(KeyCode.C);
		Assert.Equal(2, ScreenShot.instance.capturePhotos.Count);

		// The time runs out: the camera closes and the result shows the score, calories of R3's table and rank.
		Until(() => logic.fsm.ActiveStateName == "Result", 4000);
		Assert.Equal(TortaLinCamera.State.NC_CLOSE, TortaLinManager.instance.webCamera.currentState);
		Assert.Equal(new[] { "Call_Game", "call_result" }, game.got);
		FitnessResultUI ui = FitnessResult.Instance.FitnessResultUi;
		Assert.Equal("5000", ui.scoreLabel.text);
		Assert.Equal("8", ui.calorieLabel.text);
		Assert.Equal("C", ui.rankItems[0].level.sprite.name);
		Until(() => ui.photos.All(p => p.texture != null));
		Assert.StartsWith("运动吧认证：平衡", FitnessResult.Instance.waterText.text);
		Press(KeyCode.Return);
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		Assert.Equal(5000, (int)(double)posted.Json["record"]["score"]);
		Assert.Equal(3, posted.Json["record"]["photos"].AsArray().Count);
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
	}

	/// <summary>In a game (wildfire), Return on the game's Setting button opens the sound switches; Return on each
	/// turns its sound off and on again, and Escape goes back to the game.</summary>
	[Fact]
	public void TheSoundSwitchesTurnEffectsVoiceAndMusicOffAndOnByKeys()
	{
		PlayFitnessGame(1);
		CYVATO.soundControl sound = CYVATO.soundControl.instance;
		AudioSource[] sources = { sound.EffectAudioSource, sound.AtGameAudioSource, sound.GetComponent<AudioSource>() };
		Assert.Equal("Setting", UICamera.selectedObject.name);
		Press(KeyCode.Return);
		foreach (AudioSource source in sources)
		{
			Press(KeyCode.Return);
			Assert.Equal(sources.Select(a => a == source ? 0f : 1f), sources.Select(a => a.volume));
			Press(KeyCode.Return);
			Assert.All(sources, a => Assert.Equal(1f, a.volume));
			Press(KeyCode.DownArrow);
		}
		Press(KeyCode.Escape);
		Assert.Equal("Setting", UICamera.selectedObject.name);
		Assert.Equal("Gaming", FitnessGameLogical.instance.fsm.ActiveStateName);
	}

	/// <summary>A key and a few frames (time stands still while paused).</summary>
	static void Key(KeyCode k)
	{
		Input.Press(k);
		EngineHost.RunFrames(5);
	}

	[Fact]
	public void EscapePausesTheGameContinueResumesItAndExitCommitsAZeroScore()
	{
		FitnessGameLogical logic = StartCourse(true);
		Assert.Null(GameObject.Find("FPS"));
		EngineHost.RunFor(1);
		Key(KeyCode.Escape);
		Assert.Equal("Pause", logic.fsm.ActiveStateName);
		Assert.True(Shows("暂停"));
		Assert.True(Refactoring.uiControl.instance.callPause());
		float paused = FitnessGaming.instance.currTime;
		EngineHost.RunFrames(120);
		Assert.Equal(paused, FitnessGaming.instance.currTime);

		// 继续游戏: the game goes on and is told so.
		Key(KeyCode.RightArrow);
		Key(KeyCode.Return);
		Assert.Equal("Gaming", logic.fsm.ActiveStateName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { "Call_Game", "After_Pause" }, game.got);

		// 返回大厅: a record of score 0, and the lobby.
		Key(KeyCode.Escape);
		Key(KeyCode.Return);
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		Assert.Equal(0, (int)(double)posted.Json["record"]["score"]);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
	}
}

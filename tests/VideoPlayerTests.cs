using System;
using System.IO;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game's video players (front, side, tutorial slider, the purchase panel's loop, the lobby's ad) and its UI pieces.</summary>
public class VideoPlayerTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		GameConfig.screenMode = GameConfig.ScreenMode.Two;
		base.Dispose();
	}

	/// <summary>From the loaded lobby, 晨间瑜伽 (free, 30 s videos) installed, its page open.</summary>
	UIGameListItem Yoga()
	{
		Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded);
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		if (yoga.dlbtn.activeSelf) Download(yoga);
		return yoga;
	}

	/// <summary>Return on one of the course page's buttons; then the frames until the Game scene's part has come.</summary>
	static T Start<T>(UIButton button, Func<T, bool> ready) where T : Component
	{
		UICamera.selectedObject = button.gameObject;
		Press(KeyCode.Return);
		T part = null;
		Until(() => (part = Object.FindObjectOfType<T>()) != null && ready(part));
		return part;
	}

	static MainGameUI Train(UIGameListItem yoga, GameConfig.ScreenMode screens)
	{
		GameConfig.screenMode = screens;
		return Start<Gaming>(yoga.trainbtn, g => g.fsmTarget.ActiveStateName == "Gaming").gameUI.mainGameUI;
	}

	static bool Closed(MediaPlayer video) { return !video.Control.IsPlaying() && video.Info.GetDurationMs() == 0; }

	[Fact]
	public void TheFrontVideoPlaysTheSideOnlyOnThreeScreensAndABrokenFileIsOpenedAgain()
	{
		string frames = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		File.WriteAllText(Path.Combine(frames, "0.pgm"), "P2 4 3 255\n" + string.Concat(Enumerable.Repeat("10 ", 12)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, frames);
		ToLobby();
		UIGameListItem yoga = Yoga();
		string main = GameManager.GetGameRootPath(GameManager.installGames.Keys.Single()) + "/main.mp4";
		byte[] good = File.ReadAllBytes(main);
		File.WriteAllText(main, "not a movie");
		MainGameUI ui = Train(yoga, GameConfig.ScreenMode.Three);
		EngineHost.RunFor(0.5f);
		Assert.False(ui.frontVideo.Control.IsPlaying());
		File.WriteAllBytes(main, good);
		EngineHost.RunFor(0.1f);
		Assert.True(ui.frontVideo.Control.IsPlaying() && ui.sideVideo.Control.IsPlaying());
		Until(() => Gaming.instance.fsmTarget.ActiveStateName == "Result", 2000);
		Assert.True(Closed(ui.frontVideo) && Closed(ui.sideVideo));

		// Two screens: the side video is closed as soon as it is ready. The still player's
		// need-motion tip shows its "fighting" picture (the similarity is low).
		GameManager.installGames.Clear();
		Relaunch();
		ui = Train(Yoga(), GameConfig.ScreenMode.Two);
		EngineHost.RunFor(0.1f);
		Assert.True(ui.frontVideo.Control.IsPlaying() && Closed(ui.sideVideo));
		GameUILayout layout = ui.currentTrainLayout;
		Until(() => layout.tip.fsm.activeSelf, 600);
		Assert.Same(layout.tip.FightingTexture2Ds[(int)Tip.TipInfo.NeedMotion], layout.tip.texture.texture);
	}

	[Fact]
	public void TheHelpSliderSeeksAndThePurchasePanelLoopsTheCoursesVideo()
	{
		ToLobby();
		// No camera: the purchase panel loops the course's tutorial video; without it, the main one.
		PurchaseUI panel = Start<PurchaseUI>(Yoga().trainbtn, p => p.isActiveAndEnabled);
		string folder = GameManager.GetGameRootPath(GameManager.installGames.Keys.Single());
		MediaPlayer loop = panel.transform.Find("Video").GetComponent<MediaPlayer>();
		Until(() => loop.Control.IsPlaying());
		Assert.Equal(folder + "/tutorial.mp4", loop.m_VideoPath);
		EngineHost.RunFor(31f);
		Assert.True(loop.Control.IsPlaying() && loop.Control.GetCurrentTimeMs() < 1500f);

		// The main UI's tutorial video, once opened, plays; the help slider's change seeks to its
		// place, but not within 10 s of the play position.
		helpmoviectrl help = Object.FindObjectOfType<MainGameUI>().help.GetComponent<helpmoviectrl>();
		MediaPlayer tutorial = help.gameUI.mainGameUI.tutorialVideo;
		tutorial.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, folder + "/tutorial.mp4", false);
		EngineHost.RunFor(0.1f);
		Assert.True(tutorial.Control.IsPlaying());
		foreach (float place in new[] { 0.5f, 0.6f })
		{
			help.us.value = place;
			help.seek();
			Assert.Equal(15000f, tutorial.Control.GetCurrentTimeMs());
		}

		File.Delete(folder + "/tutorial.mp4");
		Press(KeyCode.Escape);
		panel = Start<PurchaseUI>(Yoga().trainbtn, p => p.isActiveAndEnabled);
		Assert.Equal(folder + "/main.mp4", panel.transform.Find("Video").GetComponent<MediaPlayer>().m_VideoPath);
	}

	[Fact]
	public void TheAdOpenWhenThePlayerQuitsThrowsNothing()
	{
		ToLobby();
		DismissNotice();
		Open("推荐", 2, false);
		Until(() => ADmoviectrl.instance.lbBG.gameObject.activeSelf);
		EngineHost.Reset();
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void TheFitnessGamesLevelScoreAndTimeShowWhatTheGameHandsThem()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem boxing = Open("健身", 2);
		Download(boxing);
		FitnessGaming gaming = Start<FitnessGaming>(boxing.tutorialbtn, g => g.gameTime > 0);
		Assert.Equal(new[] { "1", "0", "00:00" }, new[] { gaming.levelUI.levelLabel.text, gaming.scoreUI.scoreLabel.text, gaming.timeUI.timeLabel.text });
		// As a game reports: a score at once, then one counted up over the tween's 2 s.
		Refactoring.uiControl.instance.changeScore(12);
		Assert.Equal("12", gaming.scoreUI.scoreLabel.text);
		Refactoring.uiControl.instance.changeColorAndScore(30);
		EngineHost.RunFor(1f);
		Assert.InRange(int.Parse(gaming.scoreUI.scoreLabel.text), 13, 29);
		EngineHost.RunFor(1.1f);
		Assert.Equal("30", gaming.scoreUI.scoreLabel.text);
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings dialog (the lobby's Config button) and the language popup.</summary>
public class SettingsTests : PlayerTest
{
	/// <summary>The settings this test changes go back to their first values, as a new process starts them.</summary>
	static void NewProcessConfig()
	{
		GameConfig.motionCheck = GameConfig.MotionCheck.High;
		GameConfig.enableBGM = GameConfig.enableSE = true;
	}

	public override void Dispose()
	{
		base.Dispose();
		NewProcessConfig();
		Localization.language = "中文";
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		CYVATO.soundControl.RestoreSetting();
	}

	static Button[] Buttons { get { return ConfigDialog.instance.buttonList.GetComponentsInChildren<Button>(); } }
	static Toggle[] Options { get { return ConfigDialog.instance.ToggleWindow.GetComponentsInChildren<Toggle>(); } }
	static string[] Texts(Component[] controls) { return controls.Select(c => c.GetComponentInChildren<Text>().text).ToArray(); }
	static string Setting(int i) { return Buttons[i].transform.Find("SettingText").GetComponent<Text>().text; }

	/// <summary>From the lobby with its notice, to the Config button on the lobby's bar.</summary>
	void OpenConfig()
	{
		DismissNotice();
		Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.True(ConfigDialog.instance.gameObject.activeSelf);
	}

	[Fact]
	public void SettingsAreChosenFromTheOptionsSavedOnLeavingAndReadOnTheNextStart()
	{
		string frames = Path.Combine(dataRoot, "frames");
		Directory.CreateDirectory(frames);
		File.WriteAllText(Path.Combine(frames, "0.pgm"), "P2 4 3 255\n" + string.Join(" ", Enumerable.Repeat("9", 12)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, frames);
		ToLobby();
		OpenConfig();

		// The first option is selected; its list holds the enum's descriptions, the current one on; a choice shows on its button.
		Press(KeyCode.Return);
		// (Enum.GetValues orders them by their bits: the negative ones last)
		Assert.Equal(new[] { "一般", "精准", "无", "粗略" }, Texts(Options));
		Assert.True(Options[1].isOn);
		Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal("粗略", Setting(0));
		// A later change of another option (below it) keeps it.
		Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.UpArrow, KeyCode.Return);
		Assert.Equal("关闭", Setting(4));
		Assert.Equal(GameConfig.MotionCheck.Low, GameConfig.motionCheck);
		Assert.False(GameConfig.enableBGM);

		// Seven presses of H show the hidden options (keyboard mode and 12 to 17).
		Func<int[]> shown = () => Enumerable.Range(0, 18).Where(i => Buttons[i].interactable).ToArray();
		int[] visible = { 0, 1, 2, 4, 5, 6, 8, 9, 10 };
		Assert.Equal(visible, shown());
		Press(Enumerable.Repeat(KeyCode.H, 6).ToArray());
		Assert.Equal(visible, shown());
		Press(KeyCode.H);
		Assert.Equal(visible.Concat(new[] { 3, 12, 13, 14, 15, 16, 17 }).OrderBy(i => i), shown());
		Assert.Equal(1f, Buttons[17].GetComponent<CanvasGroup>().alpha);

		// The cameras are the camera stand-in's; Escape closes the list, then the dialog, saving.
		Press(KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal(new[] { "Camera frames" }, Texts(Options));
		Press(KeyCode.Escape);
		Assert.True(ConfigDialog.instance.gameObject.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(ConfigDialog.instance.gameObject.activeSelf);
		Assert.Equal(-1, PlayerPrefs.GetInt("motionCheck"));
		Assert.Equal(0, PlayerPrefs.GetInt("enableBGM"));

		// The player quits (the dialog saves once more as it goes) and starts with the first values.
		EngineHost.Reset();
		NewProcessConfig();
		Relaunch();
		Until(() => State == "Lobby" && Loaded);
		Assert.Equal(GameConfig.MotionCheck.Low, GameConfig.motionCheck);
		Assert.False(GameConfig.enableBGM);
		// The dialog shows them; seven taps on the version show the hidden options; what was read back is kept by a change.
		OpenConfig();
		Assert.Equal("粗略", Setting(0));
		Assert.Equal(visible, shown());
		Button version = ConfigDialog.instance.version.GetComponent<Button>();
		for (int i = 0; i < 7; i++) version.onClick.Invoke();
		Assert.Contains(17, shown());
		Press(KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.UpArrow, KeyCode.Return);
		Assert.False(GameConfig.enableSE);
		Assert.Equal(GameConfig.MotionCheck.Low, GameConfig.motionCheck);
		Assert.False(GameConfig.enableBGM);
		// An arrow towards a hidden option (11, above 15) leads nowhere, not to an earlier button's target.
		Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow);
		Assert.Same(Buttons[15].gameObject, Selectable.selected);
	}

	[Fact]
	public void TheLanguagePopupSwitchesToEnglishAndBackByKeys()
	{
		ToLobby();
		DismissNotice();
		// Up to the bar, right past Exit, the clock and VIP to the popup; the open list takes the arrows.
		Press(KeyCode.UpArrow, KeyCode.UpArrow);
		Press(Enumerable.Repeat(KeyCode.RightArrow, 7).ToArray());
		Press(KeyCode.Return, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal("Language", UICamera.selectedObject.name);
		Assert.Equal("English", Localization.language);
		Press(KeyCode.Return, KeyCode.UpArrow, KeyCode.Return);
		Assert.Equal("中文", Localization.language);
	}

	[Fact]
	public void TheSettingsFileIsMadeWithItsDefaultsChoosesTheCameraAndIsReadAtTheNextStart()
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		File.WriteAllText(Path.Combine(dir, "0.pgm"), "P2 1 1 255\n10\n");
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		Launch();
		Until(() => State == "Logo");
		string file = Application.streamingAssetsPath + "/Config.txt";
		Assert.Equal("enableSE-1\r\nenableVoice-1\r\nenableBGM-1\r\ndeviceCameraID-0\r\npolicyname-1\r\ntime-0", File.ReadAllText(file));
		Assert.Equal("Camera frames", TortaLinManager.instance.webCamera.deviceName);

		File.WriteAllText(file, "enableSE-1\r\nenableVoice-0\r\nenableBGM-0\r\ndeviceCameraID-0\r\npolicyname-1\r\ntime-0");
		// Its lines hold past the preferences' load (LobbyEntry's first ConfigDialog.instance).
		Relaunch();
		Until(() => State == "TipSlider");
		Assert.Equal(1, Logged("Load GameConfig"));
		Assert.True(CYVATO.soundControl.enableSE);
		Assert.False(CYVATO.soundControl.enableVoice);
		Assert.False(CYVATO.soundControl.enableBGM);
	}
}

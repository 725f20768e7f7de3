using System;
using System.IO;
using System.Linq;
using GameApiServer;
using GamePlayer;
using UnityEngine;
using Xunit;

/// <summary>
/// A run of the player as the example starts it: the server stand-in on a free port (GAME_API_HOST
/// points at it), the first scene as FirstScene builds it, and helpers to drive it by keys.
/// </summary>
public abstract class PlayerTest : SceneTest
{
	protected readonly GameServer server = new GameServer();
	protected PlayMakerFSM flow;

	protected PlayerTest()
	{
		server.Start(0);
		Environment.SetEnvironmentVariable("GAME_API_HOST", server.BaseUrl);
		// What one run of the player leaves in static state goes, as a new process would start.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UICamera.dialogStack.Clear();
		BrarezaSetting.currUser = BrarezaSetting.User.Load();
		GameManager.installGames.Clear();
		GameManager.mygamelist.Clear();
		GameManager.hasbuygame = false;
		FitnessGameLogical.exerciseMode = string.Empty;
		typeof(FitnessMain).GetField("alreadyProcess", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		GamePlayer.Program.Options(RuntimePlatform.LinuxPlayer, false);
	}

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		Time.timeScale = 1;
		base.Dispose();
		server.Stop();
	}

	protected string State { get { return flow.ActiveStateName; } }
	protected static MessageBox Box { get { return MessageBox.instance; } }
	protected static LobbyUI UI { get { return UnityEngine.Object.FindObjectOfType<Lobby>().lobbyUI; } }
	protected int Logged(string text) { return log.Count(l => l.Contains(text)); }
	/// <summary>Whether the message box is up with this message.</summary>
	protected static bool Shows(string message) { return Box.IsShow() && Box.message.text == message; }

	protected void Launch() { flow = FirstScene.Build(); }

	/// <summary>The player quits and starts again on the same data.</summary>
	protected void Relaunch()
	{
		EngineHost.Reset();
		UICamera.dialogStack.Clear();
		Launch();
	}

	protected static void Until(Func<bool> condition, int frames = 3000)
	{
		Assert.True(EngineHost.RunUntil(condition, frames), "the condition did not come about");
	}

	/// <summary>Presses each key in turn, a frame each, and lets the Invokes they start run.</summary>
	protected static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
		{
			Input.Press(k);
			EngineHost.Frame();
		}
		EngineHost.RunFor(0.2f);
	}

	protected bool Loaded { get { return (bool)Get(UnityEngine.Object.FindObjectOfType<Lobby>(), "_isRefreshed"); } }

	/// <summary>From the start to the loaded lobby, leaving the intro pages with Start; the notice is still open.</summary>
	protected void ToLobby()
	{
		Launch();
		Until(() => State == "TipSlider");
		Press(KeyCode.RightArrow, KeyCode.Return);
		Until(() => Loaded);
	}

	/// <summary>Closes the lobby's notice with its Cancel (OK would open the course it names).</summary>
	protected void DismissNotice()
	{
		Until(() => Box.IsShow() && Box.noText.text == "取消");
		Box.OnCancel();
		EngineHost.RunFor(0.5f);
	}

	/// <summary>The course at index of the tab of that name opens its page.</summary>
	protected UIGameListItem Open(string tab, int index, bool page = true)
	{
		UICamera.selectedObject = UI.tagList.items.First(t => t.text == tab).gameObject;
		Press(KeyCode.Return);
		UIGameListItem item = UI.gameListNormal.items[index];
		UICamera.selectedObject = item.gameObject;
		Press(KeyCode.Return);
		if (page) Until(() => item.infopage.activeSelf && item.infopic.mainTexture != null);
		return item;
	}

	/// <summary>The page's download button, its confirmation, and the install to its end.</summary>
	protected static void Download(UIGameListItem item)
	{
		Assert.Same(item.dlbtn, UICamera.selectedObject);
		Press(KeyCode.Return);
		Assert.Equal("是否要下载并安装此更新", Box.message.text);
		Press(KeyCode.Return);
		Until(() => !GameManager.IsInstalling());
	}

	/// <summary>Frames of 16x12 grey pixels, the whole picture flickering where waving is true.</summary>
	protected void Frames(params (int count, bool waving)[] parts)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		int f = 0;
		foreach (var part in parts)
			for (int i = 0; i < part.count; i++, f++)
				File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Repeat(part.waving && f % 2 == 1 ? "250 " : "10 ", 192)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
	}

	/// <summary>The fitness game at index of 游戏 from the start, on frames of the whole picture flickering: its
	/// help, the calibration, then Call_Game; returns its MainControl.</summary>
	protected GameObject PlayFitnessGame(int index)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 3000; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 4 3 255\n" + string.Concat(Enumerable.Repeat(f % 2 == 1 ? "250 " : "10 ", 12)));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		ToLobby();
		DismissNotice();
		Download(Open("游戏", index));
		Press(KeyCode.Return);
		Until(() => FitnessGameLogical.instance != null && FitnessGameLogical.instance.fsm != null && FitnessGameLogical.instance.fsm.ActiveStateName == "Gaming", 6000);
		EngineHost.RunFor(1f);
		return GameObject.Find("MainControl");
	}
}

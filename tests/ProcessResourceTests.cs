using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

/// <summary>The Windows client's first run: ProcessResource downloads the program data, then the lobby opens.</summary>
public class ProcessResourceTests : PlayerTest
{
	[Fact]
	public void FirstRunDownloadsTheProgramDataThenOpensTheLobby()
	{
		// The player's --platform WindowsPlayer: FitnessMain loads the scene on the first run ("alreadydl" is "no").
		GamePlayer.Program.Options(RuntimePlatform.WindowsPlayer, false);
		Launch();
		ProcessResource process = null;
		Until(() => (process = Object.FindObjectOfType<ProcessResource>()) != null);
		// The scene is small, so its frames pass quicker than the downloads: room for many frames.
		Until(() => Object.FindObjectOfType<Lobby>() != null, 100000);

		Assert.Equal(18, server.Requests.Count(r => r.StartsWith("GET /zy/pcresource/") && r.EndsWith(".unity3d")));
		Assert.DoesNotContain(log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
		// The lobby's first-run reset (LobbyEntry) keeps the flag: the next start goes straight to the lobby.
		Until(() => PlayerPrefs.GetInt("needclear", 1) == 0);
		Assert.Equal("yes", PlayerPrefs.GetString("alreadydl"));
		Assert.Equal("现在我们已经完成了准备，精彩的运动健身即将开始，请稍候", process.uiText.text);
	}

	[Fact]
	public void FirstRunWithTheServerDownStillOpensTheLobby()
	{
		GamePlayer.Program.Options(RuntimePlatform.WindowsPlayer, false);
		Launch();
		Until(() => Object.FindObjectOfType<ProcessResource>() != null);
		// The server goes down before the first bundle is fetched: each download fails, its bundle is null.
		server.Stop();
		Until(() => Object.FindObjectOfType<Lobby>() != null, 100000);

		Assert.Equal("yes", PlayerPrefs.GetString("alreadydl"));
	}
}

/*
 * Drives the player client through its lobby course pages by key presses and checks what each step
 * leaves on disk, in the install record and in the loaded scenes. Most tests start with ToLobby
 * and DismissNotice, open a tile by tab and index, then Download it; Play chains Open, Download
 * and Return and waits for a Loading object to come and go. Within a test, state carries over
 * through GameManager.installGames, the GameInstall folder under persistentDataPath and its
 * GameInstall.data record, which Relaunch reads back.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using GamePlayer;
using UnityEngine;
using Xunit;

/// <summary>The course page, its download, install, update and link, and starting a course through Loading.</summary>
public class CourseTests : PlayerTest
{
	/// <summary>
	/// Each installed package gets a subfolder here, named by its installGames key, as the update
	/// test checks when the old folder disappears.
	/// </summary>
	string Installs { get { return Application.persistentDataPath + "/GameInstall"; } }

	[Fact]
	public void ACourseDownloadsInstallsAndStartsInTheGameScene()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		Assert.Equal(640, yoga.infopic.mainTexture.width);
		Assert.Equal("下载课程(0M)", yoga.dlbtn.GetComponentInChildren<UILabel>().text);
		Download(yoga);
		Assert.Equal("安装成功 ", yoga.progressLabel.text);
		Assert.Equal(1f, yoga.percentSprite.value, 3);
		Assert.Same(yoga.tutorialbtn.gameObject, UICamera.selectedObject);
		string folder = GameManager.GetGameRootPath(GameManager.installGames.Keys.Single());
		// The names are sorted ordinally so the comparison does not depend on the order in which
		// the file system lists them.
		Assert.Equal(new[] { "Version.txt", "frame.json", "main.mp4", "package.json", "record.bin", "side.mp4", "tutorial.mp4" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
		// Once installed, the downloaded zip must not remain in tmp.
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath + "/tmp"));
		Assert.Contains("\"gameids\":[\"L1001\"]", File.ReadAllText(Installs + "/GameInstall.data"));

		// Play: the tutorial starts the "Game" scene with the course's package.
		Press(KeyCode.Return);
		Until(() => GameObject.Find("GameRoot") != null);
		Assert.Equal(GameMode.GameModeType.Tutorial, GameMode.gameMode);
		Assert.Equal(folder + "/main.mp4", GameStart.currPackage.training.front);
		Assert.Equal("L1001", PlayerPrefs.GetString("lastgames"));

		// Back to the lobby (as a game ends), then the next start: the record is read back, an
		// unknown folder goes, and the page offers play.
		Loading.LoadLevel("Main");
		Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded);
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		// The ad course plays its video, once, with its close countdown.
		DismissNotice();
		Open("推荐", 2, false);
		ADmoviectrl ad = ADmoviectrl.instance;
		Until(() => ad.lbBG.gameObject.activeSelf);
		// The countdown is timed from when the ad's background shows; its close button is expected
		// 8.9 to 9.2 s later.
		float shown = Time.time;
		// Return on its tile (under the ad) starts nothing again.
		Press(KeyCode.Escape, KeyCode.Return);
		Assert.True(ad.root.activeSelf);
		Until(() => ad.closeBtn.activeSelf, 1000);
		Assert.InRange(Time.time - shown, 8.9f, 9.2f);
		// Its close button takes the selection and closes it.
		Press(KeyCode.Return);
		Assert.False(ad.root.activeSelf);
		Assert.True(UICamera.IsCurrentDialog());
		Directory.CreateDirectory(Installs + "/stray");
		// Emptying the in-memory list makes the checks after Relaunch depend only on what the
		// launch reads from the record and folders.
		GameManager.installGames.Clear();
		Relaunch();
		// A folder that the record does not list is removed during the relaunch, before the lobby
		// is ready.
		Assert.False(Directory.Exists(Installs + "/stray"));
		Until(() => State == "Lobby" && Loaded);
		DismissNotice();
		yoga = Open("推荐", 0);
		Assert.True(yoga.playbtn.activeSelf);
		Assert.False(yoga.dlbtn.activeSelf);
	}

	[Fact]
	public void AnUpdateReplacesThePackageAndAPackageOnDiskIsLinkedWithoutADownload()
	{
		ToLobby();
		// At start this lobby shows a box whose no button reads 取消; Return accepts it, and the
		// wait holds until exactly one course is installed and nothing is installing.
		Until(() => Box.IsShow() && Box.noText.text == "取消");
		Press(KeyCode.Return);
		Until(() => GameManager.installGames.Count == 1 && !GameManager.IsInstalling());
		string old = GameManager.installGames.Keys.Single();
		Press(KeyCode.Escape);

		UIGameListItem duo = Open("健身", 3);
		// The label says the package is already on disk, so Return installs it without a download,
		// and the record then lists L1002 and L1008 together.
		Assert.Equal("课程已下载好，点击安装", duo.dlbtn.GetComponentInChildren<UILabel>().text);
		Press(KeyCode.Return);
		Assert.True(duo.playbtn.activeSelf);
		Assert.Contains("\"gameids\":[\"L1002\",\"L1008\"]", File.ReadAllText(Installs + "/GameInstall.data"));

		// After 1.2.0 is published, the relaunched client treats boxing as outdated; the new
		// Download replaces the old folder, and the single install reads version 120.
		server.PublishVersion("boxing", "1.2.0");
		Relaunch();
		Until(() => State == "Lobby" && Loaded);
		DismissNotice();
		UIGameListItem boxing = Open("训练", 0);
		Download(boxing);
		Assert.False(Directory.Exists(Installs + "/" + old));
		InstalledGame now = GameManager.installGames.Values.Single();
		Assert.Equal(120, now.version);
		Assert.Equal(new ArrayList { "L1002", "L1008" }, now.gameID);
		Assert.True(File.Exists(now.path + "/release.txt"));
	}

	[Fact]
	public void AnInstalledCourseStaysInstalledWhenTheNetworkDropsAfterwards()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		Download(yoga);
		Assert.Equal("安装成功 ", yoga.progressLabel.text);
		// The network drops only after the install; any box shown during the 25 s is accepted, and
		// the course must stay installed and playable.
		Application.internetReachability = NetworkReachability.NotReachable;
		EngineHost.RunFor(25f);
		if (Box.IsShow()) Press(KeyCode.Return);
		Assert.Single(GameManager.installGames);
		Assert.True(yoga.playbtn.activeSelf);
		Assert.False(yoga.dlbtn.activeSelf);
	}

	[Fact]
	public void APackageEntryThatCannotBeWrittenFailsTheInstall()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem yoga = Open("推荐", 0);
		// A folder stands where the package's Version.txt goes.
		Directory.CreateDirectory(Installs + "/" + ((DownloadableGame)Get(yoga, "dlg")).md5 + "/Version.txt");
		Download(yoga);
		Assert.Empty(GameManager.installGames);
		Assert.True(yoga.dlbtn.activeSelf);
		Assert.False(yoga.playbtn.activeSelf);
	}

	/// <summary>Installs the course and plays it; returns when Loading has done its part.</summary>
	void Play(string tab, int index)
	{
		UIGameListItem item = Open(tab, index);
		Download(item);
		Press(KeyCode.Return);
		// Waiting for Loading to appear first keeps the second wait from passing before loading
		// has even begun.
		Until(() => Object.FindObjectOfType<Loading>() != null);
		Until(() => Object.FindObjectOfType<Loading>() == null);
	}

	[Fact]
	public void EachTypeOfCourseLoadsItsScenesAndANewerOneNeedsANewClient()
	{
		ToLobby();
		DismissNotice();
		Play("健身", 0);
		Assert.NotNull(GameObject.Find("Exercise_UI"));
		Assert.Equal(300f, FitnessGaming.instance.gameTime);
		Assert.Equal("arm", FitnessGameLogical.exerciseMode);
		Assert.Equal("finishAdjust", AdjustRight.message);

		Loading.LoadLevel("Main");
		Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded);
		DismissNotice();
		Play("健身", 1);
		Assert.NotNull(GameObject.Find("MainControl"));
		Assert.Equal(120f, FitnessGaming.instance.gameTime);
		Assert.False(FitnessGameLogical.instance.gameObject.activeSelf);

		Loading.LoadLevel("Main");
		Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded);
		DismissNotice();
		Play("健身", 2);
		Assert.Equal("boxing", Loading.gameName);
		Assert.True(GameObject.Find("boxing/MainControl").activeSelf);
		Assert.True(GameObject.Find("soundControl").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(180f, FitnessGaming.instance.gameTime);

		// A course made for a newer client: training asks for the new client.
		Loading.LoadLevel("Main");
		Until(() => Object.FindObjectOfType<Lobby>() != null && Loaded);
		DismissNotice();
		UIGameListItem taiji = Open("训练", 1);
		Download(taiji);
		// The selection is set straight to the train button so that Return trains instead of
		// starting the tutorial.
		UICamera.selectedObject = taiji.trainbtn.gameObject;
		Press(KeyCode.Return);
		Assert.Equal("运行本游戏需要客户端新版本\n是否下载新版客户端", Box.message.text);
	}

	[Fact]
	public void TheTutorialOfACourseForANewerClientOffersTheUpdate()
	{
		ToLobby();
		DismissNotice();
		UIGameListItem taiji = Open("训练", 1);
		Download(taiji);
		Press(KeyCode.Return);
		Tutorial tutorial = null;
		Until(() => (tutorial = Object.FindObjectOfType<Tutorial>()) != null && tutorial.TutorialUI.activeSelf);
		Assert.Equal("太极入门", tutorial.gameNameText.text);
		Press(KeyCode.Return);
		Assert.Equal("运行本游戏需要客户端新版本\n是否下载新版客户端", Box.message.text);
		// No update was published, so there is nothing to download.
		Press(KeyCode.Return);
		Until(() => Shows("下载失败, 请稍候再试"));
		// The failed download must leave the client running.
		Assert.False(EngineHost.quit);
	}

	[Fact]
	public void ACachedZipIsUsedOnlyWhenItsMd5MatchesAndAMissingPackageInstallsNothing()
	{
		ToLobby();
		DismissNotice();
		Directory.CreateDirectory(Application.persistentDataPath + "/tmp");
		using (var http = new HttpClient())
			File.WriteAllBytes(Application.persistentDataPath + "/tmp/yoga.zip", http.GetByteArrayAsync(server.BaseUrl + "/files/packages/yoga.zip").Result);
		File.WriteAllText(Application.persistentDataPath + "/tmp/A1.zip", "an old download");
		// The withdrawn package belongs to the course opened third, whose download must fail.
		server.WithdrawPackage("T1");

		Download(Open("推荐", 0));
		// The count of one is the test's own fetch, so the client reused the cached yoga zip; for
		// A1 the single request is the client's fresh download.
		Assert.Equal(1, server.Requests.Count(r => r.Contains("/files/packages/yoga.zip")));
		Press(KeyCode.Escape);
		Download(Open("健身", 0));
		Assert.Equal(1, server.Requests.Count(r => r.Contains("/files/packages/A1.zip")));
		Assert.Equal(2, GameManager.installGames.Count);
		Press(KeyCode.Escape);

		UIGameListItem general = Open("健身", 1);
		Download(general);
		Assert.Equal("下载失败, 请稍候再试", Box.message.text);
		Press(KeyCode.Return);
		Assert.True(general.dlbtn.activeSelf);
		// The failed download adds nothing: still two installs, and L1006 is absent from the
		// record.
		Assert.Equal(2, GameManager.installGames.Count);
		Assert.DoesNotContain("L1006", File.ReadAllText(Installs + "/GameInstall.data"));
	}

	[Fact]
	public void TheTestStartOfTheTargetGameLoadsItsScenesAsTheEditorOpensIt()
	{
		// The test loading scene is registered before it is loaded by name.
		LoadingScene.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(TestLoadingScene.Name);
		Until(() => GameObject.Find("MainControl") != null);
		EngineHost.RunFor(0.5f);
		Assert.Equal(GameMode.GameModeType.Train, GameMode.gameMode);
		Assert.Equal(120f, FitnessGaming.instance.gameTime);
		Assert.False(FitnessGameLogical.instance.gameObject.activeSelf);
	}
}

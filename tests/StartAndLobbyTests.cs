/*
 * Drives the player from launch through the first scene's states to the lobby and checks each
 * stage against the test server. The stages are the network and notice checks, the forced update
 * download, the first-run clean-up of preferences and saved results, the tip pages, and the
 * lobby's user, tags and course grid. The tests also cover the reload after a purchase, the retry
 * after a silent server, and the lobby's user dialog and buttons. Input is key presses and direct
 * field changes, and each check that depends on later frames waits with Until.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GamePlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start-up steps and the lobby, run through the first scene as the example builds it.</summary>
public class StartAndLobbyTests : PlayerTest
{
	/// <summary>
	/// The notice the test server serves, shown first whenever the lobby loads.
	/// </summary>
	const string Post = "欢迎来到运动大厅，新课程《燃脂拳击》已上线！";

	[Fact]
	public void StartUpChecksTheNetworkThenTheNoticeThenTheVersion()
	{
		string save = Application.persistentDataPath + "/local.save";
		// An empty save exists before the first launch so that its removal can be checked.
		File.WriteAllText(save, "[]");
		// With no network, start-up stops at the network message before asking for the notice.
		Application.internetReachability = NetworkReachability.NotReachable;
		server.SetNotice("服务器维护中");
		Launch();
		Until(() => Shows("网络连接不稳定\n请重新连接网络"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Press(KeyCode.Return);
		Until(() => Shows("服务器维护中"));
		Press(KeyCode.Return);
		// Return on a notice asks the server again; the second request still returns the notice,
		// so the flow stays in Logo.
		Until(() => Shows("服务器维护中") && server.Requests.Count(r => r.Contains("/notices/last")) == 2);
		Assert.Equal("Logo", State);
		server.SetNotice(null);
		// With the notice gone, Return lets start-up go on to the tips.
		Press(KeyCode.Return);
		Until(() => State == "TipSlider");
		// The first launch deletes local.save.
		Assert.False(File.Exists(save));
		// Escape on the intro pages is not the lobby's (once a box was shown, its exit threw).
		Press(KeyCode.Escape);
		Assert.Equal(0, Logged("Exception: "));

		// The next launches: the first-install clean-ups don't run again. A forced update offers
		// only to quit instead; taking it downloads the new client and hands it to the installer.
		File.WriteAllText(save, "[]");
		// For the update this test calls forced, the box's second button offers quitting instead
		// of going on.
		server.SetUpdate(true, true);
		Relaunch();
		Until(() => Shows("发现新版本，是否现在下载？"));
		Assert.Equal("退出", Box.noText.text);
		// Choosing quit ends the app before any download; as a later launch, it leaves the save
		// file in place.
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.True(EngineHost.quit);
		Assert.True(File.Exists(save));
		Relaunch();
		Until(() => Shows("发现新版本，是否现在下载？"));
		Press(KeyCode.Return);
		Until(() => EngineHost.quit);
		// The download reaches 100% before the installer is started, once, through an Android
		// intent.
		Assert.Equal("下载中  100.00%", UpdateClient.Instance.progressNum.text);
		Assert.True(File.Exists(Application.persistentDataPath + "/update/newversion.apk"));
		Assert.Equal(1, Logged(".startActivity(android.content.Intent)"));
	}

	[Fact]
	public void ServicesStartAndOnlyTheFirstRunResetsThePreferences()
	{
		PlayerPrefs.SetString("nickName0", "old");
		// The first launch removes old preferences such as nickName0.
		Launch();
		Until(() => State == "LobbyEntry");
		float entered = Time.time;
		Until(() => State == "TipSlider");
		// The step from LobbyEntry to TipSlider takes half a second, compared after rounding to
		// one decimal place.
		Assert.Equal(0.5f, Time.time - entered, 1);
		Assert.False(PlayerPrefs.HasKey("nickName0"));
		Assert.NotNull(GameObject.Find("NWWW"));
		ADmoviectrl ad = ADmoviectrl.instance;
		ad.Playmovie(server.BaseUrl + "/files/videos/promo/tutorial.mp4");
		Until(() => ad.lbBG.gameObject.activeSelf);
		// The ad's countdown starts at 9 s once its background shows.
		Assert.Equal("剩9秒关闭", ad.timerLabel.text);

		// The next launch keeps the preferences and loads the settings from them, and the result
		// service sends the result kept from the last run.
		File.WriteAllText(Application.persistentDataPath + "/local.save", "[{\"user\":\"u\",\"playDateTime\":\"2026-01-05 10:00:00\",\"gameName\":\"boxing\","
			+ "\"gameTime\":10,\"gameScore\":80,\"calorie\":30,\"key\":\"k1\",\"token\":\"demo-token\",\"remark\":\"\",\"sign\":\"s\",\"watch_video\":false,\"photoString\":[]}]");
		Relaunch();
		// The token in use equals the saved one, so the relaunch read the user back.
		Assert.Equal(BrarezaSetting.currUser.token, BrarezaSetting.User.Load().token);
		// This is set after Relaunch returns. The asserts below expect the settings to pick it up
		// and no first-run reset to clear it.
		PlayerPrefs.SetInt("enableBGM", 0);
		Until(() => server.Posted.Any(p => p.Path == "/learners/records"));
		// The boxing result kept in local.save is the one posted.
		Assert.Equal("boxing", (string)server.Posted.First(p => p.Path == "/learners/records").Json["record"]["game"]);
		Assert.Equal(0, PlayerPrefs.GetInt("enableBGM", 1));
		Assert.False(GameConfig.enableBGM);
	}

	[Fact]
	public void TipsShowOnTheFirstRunOrWhenForcedAndTheKeysPageThroughThem()
	{
		// A 2:1 screen; the expected tips scale of 1.125 equals 2 × 9/16, the screen's aspect over
		// 16:9.
		Screen.SetResolution(1440, 720, true);
		Launch();
		Until(() => State == "TipSlider");
		// The tips wait for a key: two seconds pass without leaving them.
		EngineHost.RunFor(2f);
		Assert.Equal("TipSlider", State);
		TipSlider tips = UnityEngine.Object.FindObjectOfType<TipSlider>();
		Assert.Equal(1.125f, tips.scaleRoot.transform.localScale.x, 3);
		Assert.Equal("Page0", tips.center.centeredObject.name);
		Press(KeyCode.Return);
		Assert.Equal("Page1", tips.center.centeredObject.name);
		// Page2 is the last page: the second Return stays on it and must not throw.
		Press(KeyCode.Return, KeyCode.Return);
		Assert.Equal("Page2", tips.center.centeredObject.name);
		Assert.Equal(0, Logged("Exception: "));
		Press(KeyCode.LeftArrow, KeyCode.Return);
		Assert.Equal("Page1", tips.center.centeredObject.name);
		// Right twice, then Return, is the key path off the last page into the lobby.
		Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("Lobby", State);

		// A later launch skips the tips and goes straight to the lobby, unless forceShow is set as
		// below.
		Relaunch();
		Until(() => State == "Lobby");
		Relaunch();
		// forceShow is set right after Relaunch, before the flow reaches the tips state.
		UnityEngine.Object.FindObjectOfType<TipSlider>().forceShow = true;
		Until(() => State == "TipSlider");
		EngineHost.RunFor(2f);
		Assert.Equal("TipSlider", State);
	}

	[Fact]
	public void TheLobbyLoadsUserNoticesAndTagsAndAllAgainAfterAPurchase()
	{
		ToLobby();
		LobbyUI ui = UI;
		Assert.Equal("小明", ui.nickname.text);
		Assert.Equal(64, ui.icon.mainTexture.width);
		Assert.Equal(480, ui.banner.mainTexture.width);
		Assert.Equal("累计运动12天，340分钟，相当于绕地球跑0.0005圈", ui.userDialog.msg1.text);
		Assert.Equal(3, BrarezaSetting.currUser.data.ChallengeDate.StatusVaule);
		Assert.Equal(new[] { "我的", "推荐", "训练", "健身", "游戏" }, GameTag.tags.Select(t => t.name));
		Assert.Equal(new[] { "晨间瑜伽", "燃脂拳击", "新品体验" }, GameManager.gamelist["推荐"].Select(g => g.name));
		Assert.Equal(Post, Box.message.text);
		DismissNotice();
		Assert.Equal("推荐", ui.tagList.activeItem.text);

		// Back in the lobby (as from a game): the user as loaded, the notice paged with the challenge's reminder.
		SceneManager.LoadScene(FirstScene.Name);
		EngineHost.Frame();
		Until(() => Loaded);
		Assert.Equal(Post, Box.message.text);
		// Acknowledging the notice pages on to the challenge reminder in the same box.
		Box.OnOK();
		Assert.StartsWith("挑战提醒：\n你有一个正在进行中的挑战,今天是挑战第 1 周，离结束还有 3 周", Box.message.text);
		Assert.Equal("确认", Box.yesText.text);
		DismissNotice();
		Assert.Equal(1, Logged("main first loading"));

		// A course bought (the purchase screen marks it and goes back to the lobby): everything loads again.
		using (var http = new HttpClient())
		{
			// The order id comes from the server's order state for the user's token, as JSON with
			// a value field; marking it paid for boxing records the purchase on the server.
			string reply = http.GetStringAsync(server.BaseUrl + "/learners/orders/state?tokens=" + BrarezaSetting.currUser.token).Result;
			Assert.True(server.MarkOrderPaid((string)((Hashtable)JSON.JsonDecode(reply))["value"], "boxing"));
		}
		// With hasbuygame set, the next lobby load fetches everything again and logs a second
		// "main first loading".
		GameManager.hasbuygame = true;
		SceneManager.LoadScene(FirstScene.Name);
		EngineHost.Frame();
		Until(() => Loaded);
		Assert.Equal(2, Logged("main first loading"));
		// Item 1 of the recommended tab, the boxing course, now shows as paid.
		Assert.True(GameManager.gamelist["推荐"][1].paid);
	}

	[Fact]
	public void ALobbyLoadWithNoAnswerOffersARetryAfter15Seconds()
	{
		// Port 0 lets the OS pick a free port. The listener never accepts, so connections finish
		// in its backlog but never get an answer.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			Launch();
			Until(() => State == "TipSlider");
			// The API host is switched after the tips appear and before the lobby load, which
			// reads it at that point.
			Environment.SetEnvironmentVariable("GAME_API_HOST", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
			float entered = Time.time;
			Press(KeyCode.RightArrow, KeyCode.Return);
			Until(() => Shows("网络连接不稳定\n请重新连接网络后重试"));
			// The retry box appears between 15 and 15.5 s after the load starts.
			Assert.InRange(Time.time - entered, 15f, 15.5f);
			Assert.Equal("退出应用", Box.noText.text);
			// The real server is restored before Return retries, so the retry loads all five tabs.
			Environment.SetEnvironmentVariable("GAME_API_HOST", server.BaseUrl);
			Press(KeyCode.Return);
			Until(() => Loaded);
			Assert.Equal(5, UI.tagList.items.Count);
		}
		finally { silent.Stop(); }
	}

	[Fact]
	public void ATabShowsItsCourseGridWithBadgesAndTheKeysMoveThroughIt()
	{
		BrarezaSetting.currUser.token = "vip-token";
		ToLobby();
		DismissNotice();
		UIGameList grid = UI.gameListNormal;
		UIGameListItem[] items = grid.items.ToArray();
		Assert.Equal(new[] { "晨间瑜伽", "燃脂拳击", "新品体验" }, items.Select(i => i.textLabel.text));
		Assert.Equal(new[] { 0, 2, 3 }, items.Select(i => i.yColumn));
		Assert.Equal(new[] { "****", "***", "**" }, items.Select(i => i.star.text));
		Assert.Equal(746, items[0].mainTexture.width);
		// The badges are checked only after every course picture has loaded.
		Until(() => items.All(i => i.mainTexture.mainTexture != null));
		Assert.Equal("free", items[0].cornerTexture.mainTexture.name);
		Assert.Equal("paid", items[1].cornerTexture.mainTexture.name);
		Assert.False(items[2].cornerTexture.gameObject.activeSelf);

		GameObject tab = UI.tagList.activeItem.gameObject;
		// Focus starts on the active tab; Right enters the grid, and Left from its first item
		// returns to the tab.
		Assert.Same(tab, UICamera.selectedObject);
		Press(KeyCode.RightArrow);
		Assert.Same(items[0].gameObject, UICamera.selectedObject);
		Press(KeyCode.RightArrow);
		Assert.Same(items[1].gameObject, UICamera.selectedObject);
		Press(KeyCode.LeftArrow, KeyCode.LeftArrow);
		Assert.Same(tab, UICamera.selectedObject);

		// Another tab, and back: a course installed before shows the downloaded badge.
		GameManager.installGames["m-yoga"] = new InstalledGame { md5 = "m-yoga", gameID = new ArrayList { "L1001" } };
		Press(KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal(new[] { "燃脂拳击", "太极入门", "精准拉伸" }, grid.items.Select(i => i.textLabel.text));
		Press(KeyCode.UpArrow, KeyCode.Return);
		Assert.Equal("downloaded", grid.items[0].cornerTexture.mainTexture.name);

		// "我的": the info panel in place of the grid, with the recent courses.
		PlayerPrefs.SetString("lastgames", "L1002;L1001");
		Press(KeyCode.UpArrow, KeyCode.Return);
		MyInfoUI info = UI.MyInfoChallengeUI;
		Assert.True(info.gameObject.activeSelf);
		Assert.False(grid.gameObject.activeSelf);
		Assert.Equal(new[] { true, true, false }, info.LastGameObjects.Take(3).Select(g => g.activeSelf));
		Assert.Equal("燃脂拳击", info.LastGameObjects[0].GetComponent<UIGameListItem>().textLabel.text);
	}

	[Fact]
	public void TheUserDialogShowsTheUserAndChangingAccountGoesBackAStep()
	{
		ToLobby();
		DismissNotice();
		Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
		UserDialog dialog = UI.userDialog;
		Assert.True(dialog.IsShow());
		Assert.Equal(64, dialog.icon.mainTexture.width);
		Assert.Equal("其中有效运动280分钟", dialog.msg2.text);
		Assert.Equal("累计消耗5400卡路里，相当于燃烧脂肪0.7公斤", dialog.msg3.text);
		Assert.Equal("12.5", dialog.motionMoneyNum.text);
		Assert.Equal("45/150 分钟", UI.MyInfoChallengeUI.ProgressNumberLabel.text);
		// The fill is the challenge progress, 45 / 150 = 0.3.
		Assert.Equal(0.3f, UI.MyInfoChallengeUI.Activetime.fillAmount, 3);
		Until(() => dialog.bindQR.mainTexture != null);
		// The bind QR image is fetched from the server with a link carrying the user's token.
		Assert.Contains(server.Requests, r => r.Contains("/qrcodes/link.png?link=") && r.Contains(BrarezaSetting.currUser.token));

		Press(KeyCode.Return);
		Assert.Equal("切换账号后现在的账号会丢失\n请确认现在账号已经在社区捆绑手机或者邮箱。", Box.message.text);
		// Confirming the account change goes back through TipSlider and enters the lobby again,
		// the second "lobby entry".
		Press(KeyCode.Return);
		Until(() => Logged("lobby entry") == 2);
		Assert.Equal("TipSlider", flow.Fsm.PreviousActiveState.Name);
		Assert.Equal("Lobby", State);
		Assert.False(dialog.IsShow());
		DismissNotice();
		Assert.True(UICamera.IsCurrentDialog());
	}

	[Fact]
	public void TheLobbyButtonsOpenCommunityShopAndSettingsAndExitAsksFirst()
	{
		ToLobby();
		DismissNotice();
		// Community and shop both open the server's authenticate page with the token; the shop
		// adds its path to the redirect.
		string link = "Log: OpenURL: " + server.BaseUrl + "/learners/tokens/authenticate?tokens=" + BrarezaSetting.currUser.token + "&redirect=";
		Press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.Contains(link, log);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Contains(link + "/shop", log);

		Press(KeyCode.RightArrow, KeyCode.Return);
		ConfigDialog config = ConfigDialog.instance;
		Assert.True(config.gameObject.activeSelf);
		Assert.True(UICamera.IsCurrentDialog(UI.NGUIPanel));
		Assert.Equal("客户端版本：3.2.0", config.version.text);
		Assert.Equal(18, config.buttonList.transform.childCount);
		// A second Return acts in the dialog (its first option's list), not on the lobby's button under it.
		Press(KeyCode.Return);
		// Only the settings dialog is on the stack, so the second Return went to it.
		Assert.Single(UICamera.dialogStack);
		Assert.True(config.ToggleUI.activeSelf);
		Press(KeyCode.Escape, KeyCode.Escape);
		Assert.False(config.gameObject.activeSelf);
		// Leaving the settings leaves tipMode stored.
		Assert.True(PlayerPrefs.HasKey("tipMode"));

		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("您确定要退出吗？", Box.message.text);
		// Right, then Return, picks the box's other button, which closes it without quitting.
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.False(Box.IsShow());
		Assert.False(EngineHost.quit);
		// Escape in the lobby asks the same question.
		Press(KeyCode.Escape);
		Assert.Equal("您确定要退出吗？", Box.message.text);
		Press(KeyCode.Return);
		Assert.True(EngineHost.quit);
	}
}

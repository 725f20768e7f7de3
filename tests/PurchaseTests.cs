using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The purchase panel that the training game opens for a course not bought or with no camera.</summary>
public class PurchaseTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	/// <summary>From the start, 燃脂拳击 (paid, not bought) installed and trained, until its panel shows the QR code.</summary>
	PurchaseUI Train(bool camera)
	{
		if (camera)
		{
			string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
			File.WriteAllText(Path.Combine(dir, "0.pgm"), "P2 4 3 255\n" + string.Concat(Enumerable.Repeat("10 ", 12)));
			Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		}
		ToLobby();
		DismissNotice();
		Download(Open("推荐", 1));
		Press(KeyCode.RightArrow, KeyCode.Return);
		PurchaseUI panel = null;
		Until(() => (panel = UnityEngine.Object.FindObjectOfType<PurchaseUI>()) != null && panel.Qrcode.texture != null);
		return panel;
	}

	int Polls(string by) { return server.Requests.Count(r => r.Contains("/learners/orders/pay_status") && r.Contains(by)); }

	[Fact]
	public void ACourseNotBoughtStaysLockedUntilItsOrderIsPaidThenTheGameStarts()
	{
		PurchaseUI panel = Train(true);
		GameStart start = UnityEngine.Object.FindObjectOfType<GameStart>();
		string state = (string)Get(panel, "state");
		Assert.StartsWith("该课程需要购买才能体验", panel.titleTips.text);
		Assert.False(panel.cameraImg.activeSelf);
		string shop = Uri.EscapeDataString(Uri.EscapeDataString(BrarezaSetting.currHost + "/shop.html?resources=products&way=4&game=L1002&state=" + state));
		Assert.Contains(server.Requests, r => r.Contains("/qrcodes/link.png?link=") && r.Contains(shop));
		// The membership buttons show the products the panel loads.
		Until(() => panel.proPriceText[1].text == "￥298");
		Assert.Equal("月度会员", panel.proNameText[0].text);

		// Unpaid, it polls every 2 s and stays.
		float shown = Time.time;
		Until(() => Polls("state=" + state) >= 3);
		Assert.InRange(Time.time - shown, 4f, 7f);
		Assert.True(panel.gameObject.activeSelf);
		Assert.False(GameManager.hasbuygame);

		server.MarkOrderPaid(state, "boxing");
		Until(() => Shows("购买成功"));
		Assert.True(GameManager.hasbuygame);
		Assert.False(panel.gameObject.activeSelf);
		Press(KeyCode.Return);
		MainGameUI ui = start.gameUI.mainGameUI;
		Assert.True(ui.currentTrainLayout.gameObject.activeSelf);
		Assert.Equal("燃脂拳击", ui.currentTrainLayout.gameName.text);
		Until(() => ui.frontVideo.Control.IsPlaying());
		// Bought, the game scores the player's motion.
		Assert.True(start.IsGamePaid());
		Assert.True(ui.currentTrainLayout.camMask.gameObject.activeSelf);
	}

	[Fact]
	public void AMembershipButtonOrdersItsProductAndThePlatformsResultIsChecked()
	{
		PurchaseUI panel = Train(true);
		Until(() => panel.proPriceText[0].text == "￥30");
		// Month is selected: Return orders it, RightArrow and Return the year.
		Press(KeyCode.Return);
		Until(() => Logged("productName月度会员") == 1);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Until(() => Logged("productName年度会员") == 1);
		string order = (string)Get(panel, "_orderId");
		Assert.Contains(server.Requests, r => r.Contains("/learners/orders/?product=p-year"));
		Assert.Contains("Log: AndroidJavaObject com.unity3d.player.UnityPlayer.currentActivity", log);

		// The platform's answer is only a hint: the order is checked, and stays unpaid.
		panel.SendMessage("OnGetPayResult", "FAIL");
		panel.SendMessage("OnGetPayResult", "SUCCESS");
		Until(() => Polls("orders=" + order) >= 2);
		Assert.False(GameManager.hasbuygame);
		server.MarkOrderPaid(order);
		Until(() => Shows("购买成功"));
	}

	[Fact]
	public void WithNoCameraThePanelOffersOneAndEscapeOrABoughtCameraReturnsToTheLobby()
	{
		PurchaseUI panel = Train(false);
		Assert.StartsWith("检测此设备没有安装摄像头", panel.titleTips.text);
		Assert.True(panel.cameraImg.activeSelf);
		Press(KeyCode.Escape);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
		Assert.Equal(1, Logged("main first loading"));

		DismissNotice();
		Open("推荐", 1);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Until(() => (panel = UnityEngine.Object.FindObjectOfType<PurchaseUI>()) != null && panel.Qrcode.texture != null);
		server.MarkOrderPaid((string)Get(panel, "state"));
		Until(() => Shows("购买摄像头成功"));
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
		// Bought, the lobby loads all again.
		Assert.Equal(2, Logged("main first loading"));
	}

	[Fact]
	public void AMembershipIsOrderedOnThePlatformAndShownOnceItIsPaid()
	{
		ToLobby();
		DismissNotice();
		UICamera.selectedObject = GameObject.Find("Buttons/VIP");
		Press(KeyCode.Return);
		SDKPurchase vip = UnityEngine.Object.FindObjectOfType<SDKPurchase>();
		SDKPurchaseUI ui = vip.sdkPurchaseUI;
		Until(() => ui.proPriceText[1].text == "￥298");
		Assert.Equal("月度会员", ui.proNameText[0].text);
		Press(KeyCode.Return);
		string order = null;
		Until(() => (order = (string)Get(vip, "_orderID")) != null);
		Assert.Contains(server.Requests, r => r.Contains("/learners/orders/?product=p-month"));

		// The platform's SUCCESS starts the check; unpaid, the panel stays.
		vip.SendMessage("OnGetPayResult", "SUCCESS");
		Until(() => Polls("orders=" + order) >= 2);
		Assert.True(vip.gameObject.activeSelf);
		server.MarkOrderPaid(order);
		Until(() => Shows("会员购买成功"));
		Assert.False(vip.gameObject.activeSelf);
		Press(KeyCode.Return);
		Until(() => vip.vipUI.info.text == "小明\n会员等级：1");

		// Opened again, it holds the products once; its close button (below them) leaves the lobby's keys working.
		Press(KeyCode.Return);
		EngineHost.RunFor(1f);
		Assert.Equal(2, ((System.Collections.IList)Get(vip, "_productItems")).Count);
		Press(KeyCode.DownArrow, KeyCode.Return);
		Assert.False(vip.gameObject.activeSelf);
		Press(KeyCode.LeftArrow);
		Assert.Equal("Clock", UICamera.selectedObject.name);
	}
}

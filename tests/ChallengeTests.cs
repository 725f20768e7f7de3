using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The family challenge, opened by its button in the lobby's "我的" panel.</summary>
public class ChallengeTests : PlayerTest
{
	/// <summary>From the lobby's notice: the "我的" tab, right along its top row past "我的课程" to the challenge, and open it.</summary>
	ChallengeUI Open()
	{
		DismissNotice();
		Press(KeyCode.UpArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
		Assert.Equal("Challenge", UICamera.selectedObject.name);
		Press(KeyCode.Return);
		return UnityEngine.Object.FindObjectOfType<ChallengeUI>();
	}

	/// <summary>The demo user's challenge moved on the server, and the player started again.</summary>
	ChallengeUI Reopen(int startOffsetDays, int finished)
	{
		server.SetChallenge("demo-token", startOffsetDays, finished);
		Relaunch();
		Until(() => State == "Lobby" && Loaded);
		return Open();
	}

	static string OrderState(ChallengeUI ui) { return (string)Get(ui.GetComponent<Challenge>(), "state"); }
	static string Link(string path) { return Uri.EscapeDataString(Uri.EscapeDataString(BrarezaSetting.currHost + path)); }
	int Polls(string state) { return server.Requests.Count(r => r.Contains("/learners/orders/pay_status") && r.Contains("state=" + state)); }

	[Fact]
	public void ARunningChallengeShowsItsPageAndPayBackCodePollsItsOrderAndEscapeClosesIt()
	{
		ToLobby();
		ChallengeUI ui = Open();
		GameObject button = UICamera.selectedObject;
		Assert.True(UICamera.IsCurrentDialog(ui.NguiPanel));
		Assert.True(ui.Infoui.activeSelf);
		Assert.False(ui.Buyui.activeSelf);
		Assert.Equal("小明", ui.UserName.text);
		DateTime start = DateTime.Today.AddDays(-3);
		Assert.Equal(string.Format("您有一个正在进行中的挑战\n\n从 {0:yyyy年M月d日}开始至{1:yyyy年M月d日}结束\n\n持续挑战时间 4 周\n\n今天是挑战第 1 周，离结束还有 3 周",
			start, start.AddDays(27)), ui.ChallengeInfo.text);
		Until(() => ui.PayBackQrCode.texture != null);
		Assert.Contains(server.Requests, r => r.Contains("/qrcodes/link.png?link=") && r.Contains(Link("/challenge")));
		// One of three finished: no win tip, and the pay-back code stays hidden.
		Assert.False(ui.WinTip.activeSelf);
		Assert.False(ui.PayBackQrCode.gameObject.activeSelf);

		// Unpaid, the order is polled every 2 s.
		string state = OrderState(ui);
		int polls = Polls(state);
		EngineHost.RunFor(8.1f);
		Assert.InRange(Polls(state) - polls, 3, 4);

		// Escape is the challenge's: it closes, and the lobby does not ask to exit.
		Press(KeyCode.Escape);
		EngineHost.RunFor(0.5f);
		Assert.False(ui.NguiPanel.activeSelf);
		Assert.True(UICamera.IsCurrentDialog());
		Assert.False(Box.IsShow());
		Assert.Same(button, UICamera.selectedObject);
	}

	[Fact]
	public void EachStatusHasItsTextTheWinTipNeedsEnoughFinishedAndNoChallengeShowsTheSignUpCode()
	{
		server.SetChallenge("demo-token", 2, 0);
		ToLobby();
		ChallengeUI ui = Open();
		Assert.StartsWith("您有一个即将开始的挑战", ui.ChallengeInfo.text);
		Assert.Contains("持续挑战时间4 周\n\n做好准备迎接挑战吧！", ui.ChallengeInfo.text);
		ui = Reopen(-22, 2);
		Assert.EndsWith("今天是挑战第 4 周，这是最后一周\n\n过去的3 周,成功完成2 周,未完成1 周", ui.ChallengeInfo.text);
		ui = Reopen(-30, 2);
		Assert.StartsWith("上次挑战失败", ui.ChallengeInfo.text);
		Assert.EndsWith("其中,成功完成2 周,未完成2 周", ui.ChallengeInfo.text);
		Assert.False(ui.WinTip.activeSelf);
		ui = Reopen(-30, 3);
		Assert.StartsWith("上次挑战成功", ui.ChallengeInfo.text);
		Assert.True(ui.WinTip.activeSelf && ui.PayBackQrCode.gameObject.activeSelf);

		// A user with no challenge: the sign-up page, its code for this order's state.
		BrarezaSetting.currUser.token = "vip-token";
		Relaunch();
		Until(() => State == "Lobby" && Loaded);
		ui = Open();
		Assert.True(ui.Buyui.activeSelf && ui.CommonUi.activeSelf);
		Assert.False(ui.Infoui.activeSelf);
		Until(() => ui.Qrcode.texture != null);
		Assert.Contains(server.Requests, r => r.Contains("/qrcodes/link.png?link=") && r.Contains(Link("/redirect.html?&way=5&state=" + OrderState(ui))));
	}
}

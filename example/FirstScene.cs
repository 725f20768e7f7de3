// The first scene of the player, "Main", and the Resources prefabs its steps load: only what a scene
// holds (objects, components, field values and button wiring as the inspector sets them); the
// program's logic is all in src/.
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePlayer
{
	/// <summary>
	/// Builds the lobby scene Main and the factories of the dialog prefabs entirely in code, with
	/// the helpers at the end making every node, widget, button and key link. Build registers the
	/// scene and the prefabs, then makes the cameras and the UI root. It adds the Logo, LobbyEntry,
	/// TipSlider and Lobby steps as states of a PlayMakerFSM on Flow, chained by "Next". The lobby
	/// UI comes from nested builders that share objects by name: later builders look up buttons and
	/// panels made by earlier ones with transform.Find and extend their arrow-key links, so their
	/// call order is fixed. Roots are made inactive and activated only at the end of Build, UI
	/// first and the flow last.
	/// </summary>
	public static class FirstScene
	{
		/// <summary>The scene's name: the lobby is "Main", where the games return to.</summary>
		public const string Name = "Main";

		/// <summary>Registers the scene and the prefabs, then builds the scene; returns its flow.</summary>
		public static PlayMakerFSM Build()
		{
			// Build registers itself as the builder of Main, so every later load of Main runs
			// Build again and repeats all of these registrations.
			EngineHost.RegisterScene(Name, () => Build());
			// Prefab factories, called by resource name when the prefab is requested.
			EngineHost.RegisterResource("MessageBox", MessageBoxPrefab);
			EngineHost.RegisterResource("ConfigDialog", ConfigDialogPrefab);
			EngineHost.RegisterResource("UpdateClient", UpdateClientPrefab);
			EngineHost.RegisterResource("ADCanvas", AdCanvasPrefab);
			LoadingScene.Register();
			ProcessResourceScene.Register();

			// The main camera is active from the start; only the roots made with Root are held
			// inactive.
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();

			// Everything is put together inactive and woken at the end, as a scene load does.
			GameObject uiRoot = Root("UI Root");
			// Scales the UI root so that 720 UI units span 2 world units.
			uiRoot.transform.localScale = Vector3.one * (2f / 720f);
			GameObject uiCamera = Node("Camera", uiRoot);
			// Depth 1 makes the UI camera draw after cameras of lower depth, so the UI is drawn
			// over them.
			uiCamera.AddComponent<Camera>().depth = 1;
			uiCamera.AddComponent<UICamera>();
			GameObject block = Node("NGUIBlock", uiRoot);
			block.tag = "NGUIBlock";
			// The block object carries the NGUIBlock tag and a collider that starts disabled.
			block.AddComponent<BoxCollider>().enabled = false;

			GameObject logoGo = Node("Logo", uiRoot);
			Logo logo = logoGo.AddComponent<Logo>();
			logo.msg = Label(logoGo, "msg", "");
			LobbyEntry entry = Node("LobbyEntry", uiRoot).AddComponent<LobbyEntry>();
			TipSlider tips = BuildTips(uiRoot);
			Lobby lobby = Node("Lobby", uiRoot).AddComponent<Lobby>();
			// The lobby's landscape UI and its current UI are the same LobbyUI object.
			lobby.landScapeUI = lobby.lobbyUI = BuildLobbyUI(uiRoot, lobby);

			// GameManager keeps itself across scenes: the scene holds it only where it is loaded first.
			GameObject manager = Root("GameManager");
			// The root is made either way, but it gets a GameManager only when none exists yet, so
			// on a reload the new GameManager root stays empty.
			if (Object.FindObjectOfType<GameManager>() == null) manager.AddComponent<GameManager>();

			GameObject flow = Root("Flow");
			PlayMakerFSM fsm = flow.AddComponent<PlayMakerFSM>();
			// FitnessMain reads the settings (Config.txt) and starts the flow with "Next".
			fsm.AddState("Start", null);
			flow.AddComponent<FitnessMain>();
			// Each state's component is the step it runs; the transitions below chain them on
			// "Next" in the order Logo, LobbyEntry, TipSlider, Lobby.
			fsm.AddState("Logo", logo);
			fsm.AddState("LobbyEntry", entry);
			fsm.AddState("TipSlider", tips);
			fsm.AddState("Lobby", lobby);
			fsm.AddTransition("Start", "Next", "Logo");
			fsm.AddTransition("Logo", "Next", "LobbyEntry");
			fsm.AddTransition("LobbyEntry", "Next", "TipSlider");
			fsm.AddTransition("TipSlider", "Next", "Lobby");

			// Activation order: the UI first, then the GameManager, then the flow, so FitnessMain
			// wakes when the UI and manager already exist.
			uiRoot.SetActive(true);
			manager.SetActive(true);
			flow.SetActive(true);
			return fsm;
		}

		/// <summary>The intro pages side by side in a centring scroll view, with Prev, Next and Start buttons.</summary>
		static TipSlider BuildTips(GameObject uiRoot)
		{
			GameObject go = Node("TipSlider", uiRoot);
			TipSlider tips = go.AddComponent<TipSlider>();
			tips.forceShow = false;
			tips.scaleRoot = Node("ScaleRoot", go);
			GameObject view = Node("Pages", tips.scaleRoot);
			view.AddComponent<UIScrollView>();
			// This is the panel that came with the UIScrollView; a 1280 by 720 clip region shows
			// exactly one page at a time.
			view.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1280f, 720f);
			GameObject grid = Node("Grid", view);
			string[] pages = { "站在摄像头前，跟着老师一起动起来", "动作越标准，得分越高", "用遥控器的方向键和确认键操作" };
			for (int i = 0; i < pages.Length; i++)
			{
				GameObject page = Node("Page" + i, grid);
				// Pages sit one screen width apart, so page 2 is at x = 2560.
				page.transform.localPosition = new Vector3(1280f * i, 0f, 0f);
				Widget<UITexture>(page, 1280, 720);
				Label(page, "Text", pages[i]);
			}
			tips.center = grid.AddComponent<UICenterOnChild>();

			GameObject bar = Node("Buttons", go);
			GameObject prev = Button(bar, "Prev", "上一页", tips, "PrevPage");
			GameObject next = Button(bar, "Next", "下一页", tips, "NextPage");
			GameObject start = Button(bar, "Start", "开始", tips, "GoNext");
			// Prev, Next and Start form one row, with Next holding the first selection.
			Link(prev, right: next);
			Link(next, left: prev, right: start).startsSelected = true;
			Link(start, left: next);
			return tips;
		}

		static LobbyUI BuildLobbyUI(GameObject uiRoot, Lobby lobby)
		{
			GameObject go = Node("lobbyLandScape", uiRoot, false);
			LobbyUI ui = go.AddComponent<LobbyUI>();
			ui.nickname = Label(go, "Nickname", "");
			ui.banner = Widget<UITexture>(Node("Banner", go), 480, 160);
			ui.vipImg = Widget<UISprite>(Node("Vip", go, false), 40, 40);
			ui.NGUIPanel = Node("NGUIPanel", go, false);
			// The user dialog is built before the icon and the MyInfo heads, which open it through
			// Show.
			ui.userDialog = BuildUserDialog(go, ui, lobby);

			GameObject icon = Node("Icon", go);
			ui.icon = Widget<UITexture>(icon, 64, 64);
			icon.AddComponent<BoxCollider>();
			Wire(icon, ui.userDialog, "Show");
			GameObject bar = Node("Buttons", go);
			GameObject bbs = Button(bar, "BBS", "社区", lobby, "GoBBS");
			GameObject shop = Button(bar, "Shop", "商城", lobby, "GoShop");
			GameObject config = Button(bar, "Config", "设置", lobby, "Config");
			GameObject exit = Button(bar, "Exit", "退出", lobby, "GoExit");
			Link(icon, right: bbs);
			Link(bbs, left: icon, right: shop);
			Link(shop, left: bbs, right: config);
			// BuildVip adds the VIP button to the bar here; BuildMyLessons later finds it as
			// Buttons/VIP.
			BuildVip(go, bar);
			Link(config, left: shop, right: exit);
			Link(exit, left: config);
			// The language popup; the languages are those of the scene's language table.
			Localization.knownLanguages = new[] { "中文", "English" };
			// Language is found later as Buttons/Language and joined into the row to the right of
			// VIP.
			GameObject language = Node("Language", bar);
			language.AddComponent<UIPopupList>();
			language.AddComponent<LanguageSelection>();

			GameObject tags = Node("Tags", go);
			tags.AddComponent<UIScrollView>();
			// Clip region centred at (0, -240), 200 wide and 480 high.
			tags.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, -240f, 200f, 480f);
			ui.tagList = tags.AddComponent<UITagList>();
			ui.tagList.scrollView = tags.GetComponent<UIScrollView>();
			// Tag clicks are sent to the lobby object's ActiveTagTab.
			ui.tagList.eventReceiver = lobby.gameObject;
			ui.tagList.functionName = "ActiveTagTab";
			// The inactive prototype is the template for each tag entry.
			GameObject tag = Node("TagPrototype", tags, false);
			Widget<UITexture>(Node("Picture", tag), 200, 80);
			ui.tagList.itemPrototype = tag.AddComponent<UITagListItem>();
			ui.tagList.itemPrototype.label = Label(tag, "Label", "");
			tag.AddComponent<UIKeyNavigation>();
			tag.AddComponent<BoxCollider>();
			ui.tagHelper = Link(Node("TagHelper", go), up: icon);
			ui.gameListHelper = Node("GameListHelper", go).AddComponent<UIKeyNavigation>();

			GameObject list = Node("GameList", go);
			list.AddComponent<UIScrollView>();
			// Clip region centred at (720, -300), 1440 by 600, with the table laying tiles out
			// four to a row.
			list.GetComponent<UIPanel>().baseClipRegion = new Vector4(720f, -300f, 1440f, 600f);
			ui.gameListNormal = list.AddComponent<UIGameList>();
			GameObject grid = Node("Grid", list);
			ui.gameListNormal.uianchor = grid.AddComponent<UIAnchor>();
			ui.gameListNormal.root = Node("Table", grid).AddComponent<UITable>();
			ui.gameListNormal.root.columns = 4;
			// The prototype tile starts inactive and is wired to its own Click by Tile.
			ui.gameListNormal.itemPrototype = Tile(list, "ItemPrototype", false).GetComponent<UIGameListItem>();

			// Order matters: BuildMyLessons finds Progress in both MyInfo panels and Buttons/Exit,
			// VIP and Language, and BuildChallenge then finds the MyLessons button that
			// BuildMyLessons added.
			ui.MyInfoChallengeUI = BuildMyInfo(go, "MyInfoChallenge", ui.userDialog);
			ui.MyInfoNormalUI = BuildMyInfo(go, "MyInfoNormal", ui.userDialog);
			BuildMyLessons(go, ui);
			BuildChallenge(go, ui);
			return ui;
		}

		/// <summary>
		/// The family challenge: its button right of "我的课程" in the "我的" panel of the published client
		/// (MyInfoChallenge), and its dialog, closed: the sign-up page (QR code), the info page (avatar,
		/// name, text, the win tip and the pay-back QR code, both hidden) and what the pages share.
		/// </summary>
		static void BuildChallenge(GameObject lobbyUI, LobbyUI ui)
		{
			GameObject go = Node("Challenge", lobbyUI);
			Challenge challenge = go.AddComponent<Challenge>();
			ChallengeUI page = challenge.ChallengeUi = go.AddComponent<ChallengeUI>();
			// The panel and all its pages start inactive.
			page.NguiPanel = Node("ChallengePanel", go, false);
			page.CommonUi = Node("Common", page.NguiPanel, false);
			page.Buyui = Node("Buy", page.NguiPanel, false);
			page.Qrcode = Node("Qrcode", page.Buyui).AddComponent<RawImage>();
			page.Infoui = Node("Info", page.NguiPanel, false);
			page.Profile = Node("Profile", page.Infoui).AddComponent<RawImage>();
			page.UserName = UIText(page.Infoui, "UserName");
			page.ChallengeInfo = UIText(page.Infoui, "ChallengeInfo");
			page.WinTip = Node("WinTip", page.Infoui, false);
			page.PayBackQrCode = Node("PayBackQrCode", page.Infoui, false).AddComponent<RawImage>();
			// MyLessons exists only once BuildMyLessons has run.
			GameObject lessons = ui.MyInfoChallengeUI.transform.Find("MyLessons").gameObject;
			GameObject open = Button(ui.MyInfoChallengeUI.gameObject, "Challenge", "家庭挑战", challenge, "OpenChallegeUI");
			// Only onRight is set, so the links MyLessons already has stay in place, and the new
			// button links back to the left.
			lessons.GetComponent<UIKeyNavigation>().onRight = open;
			Link(open, left: lessons);
		}

		/// <summary>
		/// The installed courses ("mylesson") and the same list to delete from ("deletelesson"), opened
		/// by a "我的课程" button right of each "我的" panel's progress; the clock (timer) right of Exit,
		/// whose taps count towards the settings, then the VIP button.
		/// </summary>
		static void BuildMyLessons(GameObject lobbyUI, LobbyUI ui)
		{
			mylesson lessons = Node("MyLesson", lobbyUI).AddComponent<mylesson>();
			// LessonPage returns the list on the page's List child; its parent is the page root,
			// which is what the active* fields hold.
			lessons.myLessonPage = LessonPage(lessons.gameObject, "mylesson", "Click");
			lessons.activeMyLessonPage = lessons.myLessonPage.transform.parent.gameObject;
			// The delete page's tiles are wired to DeleteGame instead of Click.
			lessons.activeDeleteLessonPage = LessonPage(lessons.gameObject, "deletelesson", "DeleteGame").transform.parent.gameObject;
			// No target is given, so the delete button is wired at run time; it holds the first
			// selection.
			lessons.DeleteButton = Button(lessons.activeMyLessonPage.transform.Find("TopPanel").gameObject, "DeleteButton", "删除课程", null, null);
			lessons.deletKeyNavigation = Link(lessons.DeleteButton);
			lessons.deletKeyNavigation.startsSelected = true;
			foreach (MyInfoUI info in new[] { ui.MyInfoChallengeUI, ui.MyInfoNormalUI })
			{
				// Progress is the last cell of the panel's first row, whose right link BuildMyInfo
				// left null; setting only onRight keeps its other links.
				GameObject progress = info.transform.Find("Progress").gameObject;
				GameObject open = Button(info.gameObject, "MyLessons", "我的课程", null, null);
				// The lambda captures lessons and opens the installed-course page through
				// activepage.
				EventDelegate.Add(open.GetComponent<UIButton>().onClick, () => lessons.activepage(lessons.myLessonPage));
				progress.GetComponent<UIKeyNavigation>().onRight = open;
				Link(open, left: progress);
			}

			GameObject clock = Node("Clock", lobbyUI);
			clock.AddComponent<timer>().timerui = Widget<UILabel>(clock, 120, 40);
			clock.AddComponent<BoxCollider>();
			Wire(clock, clock.GetComponent<timer>(), "OnHeadClick");
			GameObject exit = lobbyUI.transform.Find("Buttons/Exit").gameObject;
			// Exit's right link was null, so the row now runs Exit, Clock, VIP, Language.
			exit.GetComponent<UIKeyNavigation>().onRight = clock;
			GameObject vip = lobbyUI.transform.Find("Buttons/VIP").gameObject;
			Link(clock, left: exit, right: vip);
			GameObject language = lobbyUI.transform.Find("Buttons/Language").gameObject;
			Link(vip, left: clock, right: language);
			Link(language, left: vip);
		}

		/// <summary>A page of courses: TopPanel (the title, then the disk figures), the list (grid, table, tile wired to method).</summary>
		static UIGameList LessonPage(GameObject parent, string name, string method)
		{
			GameObject page = Node(name, parent, false);
			GameObject top = Node("TopPanel", page);
			Label(top, "Title", "");
			GameObject text = Node("text", top);
			Label(text, "DiskLabel", "");
			Widget<UISprite>(Node("DiskBar", text), 300, 20);
			GameObject view = Node("List", page);
			view.AddComponent<UIScrollView>();
			// Clip region centred at (640, -360), 1440 by 600.
			view.GetComponent<UIPanel>().baseClipRegion = new Vector4(640f, -360f, 1440f, 600f);
			UIGameList list = view.AddComponent<UIGameList>();
			GameObject grid = Node("Grid", view);
			list.uianchor = grid.AddComponent<UIAnchor>();
			list.root = Node("Table", grid).AddComponent<UITable>();
			list.root.columns = 4;
			GameObject tile = Tile(view, "ItemPrototype", false);
			UIButton button = tile.GetComponent<UIButton>();
			// Tile already wired the tile to Click; clearing onClick first leaves only the given
			// method, so tiles on the delete page call DeleteGame alone.
			button.onClick.Clear();
			Wire(tile, tile.GetComponent<UIGameListItem>(), method);
			list.itemPrototype = tile.GetComponent<UIGameListItem>();
			return list;
		}

		/// <summary>The "我的" panel: four cells a row (0, 4 and 8 begin the rows), the last eight the recent courses.</summary>
		static MyInfoUI BuildMyInfo(GameObject parent, string name, UserDialog dialog)
		{
			GameObject go = Node(name, parent, false);
			MyInfoUI info = go.AddComponent<MyInfoUI>();
			GameObject head = Node("Head", go);
			info.myHeadBigImage = Widget<UITexture>(head, 160, 160);
			Wire(head, dialog, "Show");
			info.Nickname = Label(go, "Nickname", "");
			info.Companyname = Label(go, "Company", "");
			GameObject progress = Node("Progress", go);
			info.ProgressNumberLabel = Label(progress, "Number", "");
			info.Activetime = Widget<UISprite>(Node("Activetime", progress), 300, 20);
			// Cells in row order: head, nickname, company and progress, then eight tiles, twelve
			// in all.
			var cells = new List<GameObject> { head, info.Nickname.gameObject, info.Companyname.gameObject, progress };
			for (int i = 0; i < 8; i++) cells.Add(Tile(go, "LastGame" + i, false));
			// Cells 4 to 11 are the eight recent-course tiles.
			info.LastGameObjects = cells.GetRange(4, 8).ToArray();
			// Neighbours by index in a four-wide grid: cell 5 links up to 1, down to 9, left to 4
			// and right to 6, while cell 3 has no right and cell 9 no down, since 13 is past the
			// last index 11.
			for (int i = 0; i < cells.Count; i++)
				Link(cells[i], up: i >= 4 ? cells[i - 4] : null, down: i + 4 < cells.Count ? cells[i + 4] : null,
					left: i % 4 > 0 ? cells[i - 1] : null, right: i % 4 < 3 ? cells[i + 1] : null);
			return info;
		}

		static UserDialog BuildUserDialog(GameObject parent, LobbyUI ui, Lobby lobby)
		{
			GameObject go = Node("UserDialog", parent, false);
			UserDialog d = go.AddComponent<UserDialog>();
			d.lobbyUI = ui;
			d.lobby = lobby;
			d.icon = Widget<UITexture>(Node("Icon", go), 128, 128);
			d.headpic2 = Widget<UITexture>(Node("Head", go), 64, 64);
			d.nickname = Label(go, "Nickname", "");
			d.vipSprite = Widget<UISprite>(Node("Vip", go, false), 40, 40);
			d.msg1 = Label(go, "Msg1", "");
			d.msg2 = Label(go, "Msg2", "");
			d.msg3 = Label(go, "Msg3", "");
			d.motionMoneyNum = Label(go, "Balance", "");
			d.upLoadLabel = Label(go, "UploadLabel", "");
			GameObject change = Button(go, "ChangeAccount", "切换账号", d, "ChangeAccount");
			GameObject bind = Button(go, "Bind", "绑定账号", d, "showBind");
			GameObject upload = Button(go, "Upload", "上传", d, "OnClickUpdata");
			d.upLoadDataBtn = upload.GetComponent<UIButton>();
			// Change, Bind and Upload form one row, with Change holding the first selection.
			Link(change, right: bind).startsSelected = true;
			Link(bind, left: change, right: upload);
			Link(upload, left: bind);
			// The bind page with its QR code starts hidden, and so does the download node inside
			// it.
			d.bindAccountUI = Node("BindAccount", go, false);
			d.bindQR = Widget<UITexture>(Node("QR", d.bindAccountUI), 200, 200);
			d.download = Node("Download", d.bindAccountUI, false);
			return d;
		}

		/// <summary>
		/// Shared by every tile: all tiles refer to these same four textures.
		/// </summary>
		static readonly Texture2D freeCorner = new Texture2D(32, 32) { name = "free" };
		static readonly Texture2D paidCorner = new Texture2D(32, 32) { name = "paid" };
		static readonly Texture2D downloadedCorner = new Texture2D(32, 32) { name = "downloaded" };
		static readonly Texture2D defaultCover = new Texture2D(353, 206) { name = "default" };

		/// <summary>A course tile (the picture is its own texture) with its corner badge and its detail page.</summary>
		static GameObject Tile(GameObject parent, string name, bool active)
		{
			GameObject go = Node(name, parent, active);
			Widget<UITexture>(go, 353, 206);
			go.AddComponent<BoxCollider>();
			UIGameListItem item = go.AddComponent<UIGameListItem>();
			// Click is wired here first; LessonPage clears it and wires its own method instead.
			Wire(go, item, "Click");
			go.AddComponent<UIKeyNavigation>();
			item.mainTexture = go.GetComponent<UITexture>();
			item.textLabel = Label(go, "Name", "");
			item.cornerTexture = Widget<UITexture>(Node("Corner", go, false), 32, 32);
			item.star = Label(go, "Star", "");
			item.download = Node("Loading", go, false);
			item.paid = paidCorner;
			item.free = freeCorner;
			item.downloaded = downloadedCorner;
			item.defImage = defaultCover;

			// The detail page starts hidden under the tile.
			GameObject page = Node("InfoPage", go, false);
			item.infopage = page;
			Widget<UITexture>(Node("BluriningTexture", Node("GameObject", page)), 1280, 720);
			GameObject pic = Node("Picture", page);
			item.infopic = Widget<UITexture>(pic, 640, 360);
			GameObject exit = Button(pic, "exit", "关闭", item, "close");
			GameObject closeAd = Node("CloseAD", pic, false);
			Label(closeAd, "Label", "");
			Widget<UISprite>(Node("lbBG", closeAd), 54, 40);
			item.dlbtn = Node("DownloadButton", page, false);
			item.dlbtn.AddComponent<BoxCollider>();
			Label(item.dlbtn, "Label", "");
			item.playbtn = Node("PlayButtons", page, false);
			GameObject tutorial = Button(item.playbtn, "Tutorial", "教学", item, "DoPlay");
			// Train has no target, so its click is wired at run time.
			GameObject train = Button(item.playbtn, "Train", "训练", null, null);
			item.tutorialbtn = tutorial.GetComponent<UIButton>();
			item.trainbtn = train.GetComponent<UIButton>();
			item.jindutiao = Node("Progress", page, false);
			item.progressLabel = Label(item.jindutiao, "Label", "");
			item.percentSprite = Node("Bar", item.jindutiao).AddComponent<UIProgressBar>();
			// The page's first button takes the selection when it shows.
			Link(item.dlbtn, up: exit).startsSelected = true;
			Link(tutorial, right: train, up: exit).startsSelected = true;
			Link(train, left: tutorial, up: exit);
			// Exit leads down only to the download button; the play buttons reach exit through
			// their up links.
			Link(exit, down: item.dlbtn);
			return go;
		}

		// ---- Resources prefabs ----

		static Object MessageBoxPrefab()
		{
			GameObject go = new GameObject("MessageBox");
			MessageBox box = go.AddComponent<MessageBox>();
			box.root = go;
			box.title = UIText(go, "Title");
			box.message = UIText(go, "Message");
			// The OK and Yes/No groups start hidden; OK and Yes both call OnOK, and No calls
			// OnCancel.
			box.ok = new GameObject("OK");
			box.ok.transform.SetParent(go.transform);
			box.ok.SetActive(false);
			// UIButtonObject gives the button both a uGUI Button and an NGUI UIButton that is
			// wired to the method.
			GameObject okButton = UIButtonObject(box.ok, "Button", box, "OnOK");
			box.okMsg = UIText(okButton, "Text");
			Link(okButton).startsSelected = true;
			box.yesNo = new GameObject("YesNo");
			box.yesNo.transform.SetParent(go.transform);
			box.yesNo.SetActive(false);
			GameObject yes = UIButtonObject(box.yesNo, "Yes", box, "OnOK");
			GameObject no = UIButtonObject(box.yesNo, "No", box, "OnCancel");
			box.yesBtn = yes.GetComponent<Button>();
			box.noBtn = no.GetComponent<Button>();
			box.yesText = UIText(yes, "Text");
			box.noText = UIText(no, "Text");
			Link(yes, right: no).startsSelected = true;
			Link(no, left: yes);
			return go;
		}

		static Object ConfigDialogPrefab()
		{
			GameObject go = new GameObject("ConfigDialog");
			ConfigDialog dialog = go.AddComponent<ConfigDialog>();
			GameObject version = new GameObject("Version");
			version.transform.SetParent(go.transform);
			// The version text sits 700 units below the dialog's origin.
			version.transform.localPosition = new Vector3(0f, -700f, 0f);
			dialog.version = version.AddComponent<Text>();
			version.AddComponent<Button>();
			GameObject scroll = new GameObject("Scroll");
			scroll.transform.SetParent(go.transform);
			scroll.AddComponent<CanvasGroup>();
			scroll.AddComponent<ScrollRect>();
			GameObject viewport = new GameObject("Viewport");
			viewport.transform.SetParent(scroll.transform);
			GameObject content = new GameObject("Content");
			content.transform.SetParent(viewport.transform);
			dialog.buttonList = new GameObject("ButtonList");
			dialog.buttonList.transform.SetParent(content.transform);

			dialog.ToggleUI = new GameObject("ToggleUI");
			dialog.ToggleUI.transform.SetParent(go.transform);
			// The option window starts hidden; its background and window are 600 wide.
			dialog.ToggleUI.SetActive(false);
			GameObject bg = new GameObject("ToggleBG");
			bg.transform.SetParent(dialog.ToggleUI.transform);
			dialog.toggleBG = bg.AddComponent<Image>();
			bg.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 0f);
			dialog.TitleText = UIText(dialog.ToggleUI, "Title");
			dialog.ToggleWindow = new GameObject("ToggleWindow");
			dialog.ToggleWindow.transform.SetParent(dialog.ToggleUI.transform);
			dialog.ToggleWindow.AddComponent<RectTransform>().sizeDelta = new Vector2(600f, 0f);
			dialog.ToggleWindow.AddComponent<ToggleGroup>();
			dialog.ToggleWindow.AddComponent<VerticalLayoutGroup>();

			// The option toggle and the setting button are prefabs of their own.
			dialog.TogglePrefab = new GameObject("Toggle");
			dialog.TogglePrefab.AddComponent<Toggle>();
			UIText(dialog.TogglePrefab, "Label");
			dialog.buttonPrefab = new GameObject("SettingButton");
			dialog.buttonPrefab.AddComponent<Button>();
			dialog.buttonPrefab.AddComponent<Image>();
			dialog.buttonPrefab.AddComponent<CanvasGroup>();
			dialog.buttonPrefab.AddComponent<EventTrigger>();
			UIText(dialog.buttonPrefab, "NameText");
			UIText(dialog.buttonPrefab, "SettingText");
			return go;
		}

		/// <summary>The membership panel (uGUI) that the bar's VIP button opens, and the membership info shown once bought.</summary>
		static void BuildVip(GameObject lobbyUI, GameObject bar)
		{
			GameObject panel = Node("VIPPurchase", lobbyUI, false);
			SDKPurchaseUI ui = panel.AddComponent<SDKPurchaseUI>();
			ui.proPriceText = new Text[2];
			ui.proNameText = new Text[2];
			ui.productBtn = new Button[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject product = Node("Product" + i, panel);
				// Two products side by side: Product0 at x = -200 and Product1 at x = 200.
				product.transform.localPosition = new Vector3(400f * i - 200f, 0f, 0f);
				ui.productBtn[i] = product.AddComponent<Button>();
				ui.proPriceText[i] = UIText(product, "Price");
				ui.proNameText[i] = UIText(product, "Name");
			}
			// Its way back, below the products: the button hides the panel.
			GameObject close = Node("Close", panel);
			close.transform.localPosition = new Vector3(0f, -300f, 0f);
			close.AddComponent<Button>().onClick.AddListener(() => panel.SetActive(false));
			UIText(close, "Text").text = "关闭";
			// SDKPurchase sits on the panel next to its UI and uses the hidden VIPInfo node as its
			// vipUI.
			SDKPurchase purchase = panel.AddComponent<SDKPurchase>();
			purchase.sdkPurchaseUI = ui;
			GameObject info = Node("VIPInfo", lobbyUI, false);
			purchase.vipUI = info.AddComponent<VIPUI>();
			purchase.vipUI.info = Label(info, "Info", "");
			// A bare NGUI button whose only click action opens the panel, which Close hides again.
			GameObject vip = Button(bar, "VIP", "会员", null, null);
			EventDelegate.Add(vip.GetComponent<UIButton>().onClick, () => panel.SetActive(true));
		}

		static Object UpdateClientPrefab()
		{
			GameObject go = new GameObject("UpdateClient");
			UpdateClient update = go.AddComponent<UpdateClient>();
			update.progressNum = Label(go, "Progress", "");
			return go;
		}

		static Object AdCanvasPrefab()
		{
			GameObject go = new GameObject("ADCanvas");
			ADmoviectrl ad = go.AddComponent<ADmoviectrl>();
			ad.root = go;
			GameObject player = new GameObject("Player");
			player.transform.SetParent(go.transform);
			ad.ggmovieplayer = player.AddComponent<MediaPlayer>();
			ad.timerLabel = UIText(go, "Timer");
			GameObject bg = new GameObject("lbBG");
			bg.transform.SetParent(go.transform);
			// The close button and its background start hidden; the button still takes the first
			// selection once it is shown.
			bg.SetActive(false);
			ad.lbBG = bg.AddComponent<Image>();
			ad.closeBtn = UIButtonObject(go, "Close", ad, "CloseAD");
			ad.closeBtn.SetActive(false);
			Link(ad.closeBtn).startsSelected = true;
			return go;
		}

		// ---- helpers ----

		static GameObject Root(string name)
		{
			var go = new GameObject(name);
			// Inactive, so nothing under it wakes until the caller activates it.
			go.SetActive(false);
			return go;
		}

		static GameObject Node(string name, GameObject parent, bool active = true)
		{
			var go = new GameObject(name);
			// Passing false keeps the child's local position, rotation and scale as if it had been
			// made in place under parent.
			go.transform.SetParent(parent.transform, false);
			// Only when asked is the node deactivated; by default it stays active under its
			// parent.
			if (!active) go.SetActive(false);
			return go;
		}

		static T Widget<T>(GameObject go, int width, int height) where T : UIWidget
		{
			T w = go.AddComponent<T>();
			w.width = width;
			w.height = height;
			return w;
		}

		static UILabel Label(GameObject parent, string name, string text)
		{
			// Every label is 200 by 40.
			UILabel label = Widget<UILabel>(Node(name, parent), 200, 40);
			label.text = text;
			return label;
		}

		/// <summary>An NGUI button whose click calls target's method (none: wired at run time).</summary>
		static GameObject Button(GameObject parent, string name, string text, MonoBehaviour target, string method)
		{
			GameObject go = Node(name, parent);
			Widget<UISprite>(go, 160, 60);
			go.AddComponent<BoxCollider>();
			// Without a target a bare UIButton is added, so run-time code can attach delegates, as
			// the VIP and MyLessons buttons do.
			if (target != null) Wire(go, target, method);
			else go.AddComponent<UIButton>();
			Label(go, "Label", text);
			return go;
		}

		static void Wire(GameObject go, MonoBehaviour target, string method)
		{
			// An existing UIButton is reused, so each call adds one more delegate to the same
			// onClick list.
			UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
			button.onClick.Add(new EventDelegate(target, method));
		}

		/// <summary>Where the arrow keys lead from go.</summary>
		static UIKeyNavigation Link(GameObject go, GameObject up = null, GameObject down = null, GameObject left = null, GameObject right = null)
		{
			UIKeyNavigation nav = go.GetComponent<UIKeyNavigation>() ?? go.AddComponent<UIKeyNavigation>();
			// All four directions are overwritten, so any direction not passed becomes null;
			// callers that must keep existing links set one field directly instead.
			nav.onUp = up; nav.onDown = down; nav.onLeft = left; nav.onRight = right;
			return nav;
		}

		static Text UIText(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			// Unlike Node, SetParent here keeps the world position.
			go.transform.SetParent(parent.transform);
			return go.AddComponent<Text>();
		}

		/// <summary>A uGUI button of a dialog prefab, also reachable by the remote's keys (NGUI) and wired to target's method.</summary>
		static GameObject UIButtonObject(GameObject parent, string name, MonoBehaviour target, string method)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			go.AddComponent<Button>();
			Wire(go, target, method);
			return go;
		}
	}
}

// The scene "Game", the training game of a type 4 course; Loading hands it the course's package
// through GameStart.currPackage. Its flow: Tutorial (shown in tutorial mode), GameStart, which
// opens the purchase panel for a course not bought or with no camera, then Gaming, with Pause on
// Escape or Return (Resume returns, Exit ends the flow; Delete uninstalls the course and loads
// "Main"), then Result. Position, on its
// own flow, opens the camera when the scene starts. uGUI buttons are also NGUI buttons, for the
// remote's keys.
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class GameScene
	{
		public const string Name = "Game";

		/// <summary>"Game" is built in its newer form, TaiChiGame's (the player's --taichi).</summary>
		public static bool Newer;

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => { if (Newer) TaiChiGameScene.Build(); else Build(); });
		}

		public static GameObject Build()
		{
			GameObject root = new GameObject("GameRoot");
			root.SetActive(false);
			GameObject canvas = Node("Canvas", root);
			canvas.AddComponent<CanvasScaler>();

			GameObject main = Node("MainGameUI", canvas);
			MainGameUI ui = main.AddComponent<MainGameUI>();
			GameUI gameUI = main.AddComponent<GameUI>();
			gameUI.mainGameUI = ui;
			ui.traning = Node("Training", main, false);
			ui.help = Node("Help", main, false);
			ui.LoadingObj = Node("Loading", main);
			ui.trainLayouts = new[] { Layout(main, "One"), Layout(main, "Two"), Layout(main, "Three") };
			TutorialUI tutorialUI = Node("TutorialUI", main).AddComponent<TutorialUI>();
			tutorialUI.title = Node("Title", tutorialUI.gameObject);
			tutorialUI.gamename = Text(tutorialUI.gameObject, "GameName");
			ui.tutorialUIs = new[] { tutorialUI };
			ui.tutorialAspects = new[] { 16f / 9f };
			// The training's players wake with it, when the game starts.
			ui.frontVideo = Node("FrontVideo", ui.traning).AddComponent<MediaPlayer>();
			ui.sideVideo = Node("SideVideo", ui.traning).AddComponent<MediaPlayer>();
			ui.tutorialVideo = Node("TutorialVideo", main).AddComponent<MediaPlayer>();
			ui.helpVideo = Node("HelpVideo", main).AddComponent<MediaPlayer>();
			ui.purchaseUI = Purchase(canvas);

			MotionDetector detector = Node("Detector", root).AddComponent<MotionDetector>();
			GameObject audio = Node("GameAudio", root);
			audio.AddComponent<GameAudiomanager>().AudioSource = audio.AddComponent<AudioSource>();
			Node("ScreenShot", root).AddComponent<ScreenShot>();
			VEShakeCompare compare = Node("ShakeCompare", main).AddComponent<VEShakeCompare>();
			foreach (GameUILayout layout in ui.trainLayouts)
			{
				layout.tip.detector = detector;
				layout.tip.VeShakeCompare = compare;
			}
			Precise(root, main, compare);

			// The camera is opened by Position before the game's flow starts.
			GameObject position = Node("Position", root);
			PlayMakerFSM positionFlow = position.AddComponent<PlayMakerFSM>();
			Position pos = position.AddComponent<Position>();
			pos.gameUI = gameUI;
			pos.detector = detector;
			positionFlow.AddState("Position", pos);

			GameObject flow = Node("Flow", root);
			PlayMakerFSM fsm = flow.AddComponent<PlayMakerFSM>();
			Tutorial tutorial = flow.AddComponent<Tutorial>();
			tutorial.TutorialUI = Node("TutorialPage", main, false);
			tutorial.gameNameText = Text(tutorial.TutorialUI, "GameName");
			tutorial.PauseUI = Node("Pause", tutorial.TutorialUI, false);
			tutorial.StartGame = UIButton(tutorial.TutorialUI, "StartGame");
			tutorial.StartGame.gameObject.AddComponent<UIKeyNavigation>().startsSelected = true;
			TutorialPage(root, tutorial);
			GameStart start = flow.AddComponent<GameStart>();
			// As the scene saves them: empty, not null.
			start.frontVideoPath = start.sideVideoPath = start.tutorialVideoPath = string.Empty;
			Gaming gaming = flow.AddComponent<Gaming>();
			start.gaming = pos.gaming = gaming;
			start.gameUI = gaming.gameUI = gameUI;
			start.detector = gaming.detector = detector;
			gaming.gameStart = start;
			gaming.VEShakeCompareObj = compare;
			Pause pause = BuildPause(root, start, gaming);
			fsm.AddState("Tutorial", tutorial);
			fsm.AddState("GameStart", start);
			fsm.AddState("Gaming", gaming);
			fsm.AddState("Pause", pause);
			fsm.AddState("Result", BuildResult(root, canvas, gameUI, start, detector));
			fsm.AddState("End", null);
			// The uninstall that DeleteGame asks for runs on the GameManager, which outlives the scene.
			fsm.AddCallState("Deleted", () =>
			{
				GameManager manager = Object.FindObjectOfType<GameManager>();
				manager.StartCoroutine(GameManager.DoUnintall(manager, shown => GameManager.Save()));
			}, () => Loading.LoadLevel("Main"));
			fsm.AddTransition("Tutorial", "Next", "GameStart");
			fsm.AddTransition("GameStart", "Next", "Gaming");
			fsm.AddTransition("Gaming", "Next", "Result");
			fsm.AddTransition("Gaming", "Pause", "Pause");
			fsm.AddTransition(null, "Delete", "Deleted");
			fsm.AddTransition("Pause", "Next", "End");

			VideoPlayers(gameUI);

			// Last: the flow reads a key before the dialog's buttons do, so the Return that resumes is not
			// taken by the game as a new pause.
			Node("Camera", Node("UI Root", root)).AddComponent<UICamera>();
			root.SetActive(true);
			return root;
		}

		/// <summary>The purchase panel: a canvas of its own, the QR code, its tips and the membership buttons.</summary>
		internal static PurchaseUI Purchase(GameObject canvas)
		{
			GameObject go = Node("PurchaseUI", canvas, false);
			go.AddComponent<CanvasScaler>();
			GameObject common = Node("CommonUI", go);
			GameObject sdk = Node("SDKUI", go);
			Node("Video", go).AddComponent<MediaPlayer>().gameObject.AddComponent<ShortMovieContrl>();
			PurchaseUI purchase = go.AddComponent<PurchaseUI>();
			purchase.Qrcode = Node("Qrcode", common).AddComponent<RawImage>();
			purchase.titleTips = Text(common, "Title");
			purchase.bottomTips = Text(common, "Bottom");
			purchase.cameraImg = Node("Camera", common);
			purchase.proPriceText = new Text[2];
			purchase.proNameText = new Text[2];
			string[] names = { "MonthVIPBtn", "YearVIPBtn" };
			for (int i = 0; i < 2; i++)
			{
				Button b = UIButton(sdk, names[i]);
				b.transform.localPosition = new Vector3(400f * i, 0f, 0f);
				purchase.proPriceText[i] = Text(b.gameObject, "Price");
				purchase.proNameText[i] = Text(b.gameObject, "Name");
			}
			return purchase;
		}

		/// <summary>The result screen (ResultUI: score, rank, time, calories, three photo buttons, the GIF, the
		/// commit button) and the Result step with the camera that draws a photo's watermark.</summary>
		static Result BuildResult(GameObject root, GameObject canvas, GameUI gameUI, GameStart start, MotionDetector detector)
		{
			ResultUI ui = Node("ResultUI", canvas, false).AddComponent<ResultUI>();
			gameUI.resultUI = ui;
			ui.photoButtons = new ResultPhotoButton[3];
			for (int i = 0; i < 3; i++)
			{
				ResultPhotoButton photo = Node("Photo" + i, ui.gameObject).AddComponent<ResultPhotoButton>();
				photo.photo = Node("Picture", photo.gameObject).AddComponent<RawImage>();
				photo.select = Node("Select", photo.gameObject).AddComponent<Toggle>();
				ui.photoButtons[i] = photo;
			}
			ui.gifGameObject = Node("Gif", ui.gameObject);
			ui.gifPlayer = ui.gifGameObject.AddComponent<OldMoatGames.AnimatedGifPlayer>();
			ui.gifUpload = Node("GifUpload", ui.gifGameObject).AddComponent<Toggle>();
			ui.score = Text(ui.gameObject, "Score");
			ui.rankTex = Node("Rank", ui.gameObject).AddComponent<RawImage>();
			ui.rankTexs = new[] { "C-", "C", "C+", "B-", "B", "B+", "A-", "A", "A+", "S" }.Select(r => new Texture2D(64, 64) { name = r }).ToArray();
			ui.date = Text(ui.gameObject, "Date");
			ui.time = Text(ui.gameObject, "Time");
			ui.calorie = Text(ui.gameObject, "Calorie");
			ui.paid = Node("Paid", ui.gameObject, false);
			ui.commit = UIButton(ui.gameObject, "Commit");
			ui.commit.gameObject.AddComponent<UIKeyNavigation>().startsSelected = true;
			ui.commitText = Text(ui.commit.gameObject, "Text");
			ui.CurrentTime = Text(ui.gameObject, "CurrentTime");
			ui.UploadProgressText = Text(ui.gameObject, "UploadProgress");

			Result result = Node("Result", root).AddComponent<Result>();
			result.gameUI = gameUI;
			result.gameStart = start;
			result.detector = detector;
			GameObject infoCam = Node("InfoCamera", root);
			result.infoCam = infoCam.AddComponent<Camera>();
			result.infoCam.enabled = false;
			result.info = Text(infoCam, "Info");
			result.infoTex = Node("Photo", infoCam).AddComponent<RawImage>();
			result.infoResult = Node("Result", infoCam).AddComponent<RawImage>();
			result.resultTex = Enumerable.Range(0, 4).Select(i => new Texture2D(128, 64) { name = "result" + i }).ToArray();
			return result;
		}

		/// <summary>The precise mode's parts: the pose data's reader (NewBoneDataManager, before the flow that looks it up,
		/// with the SimpleSQLManager that opens OpenPoseDataBytes.bytes) and the compare's boxes (prefab, parent, overlay).</summary>
		static void Precise(GameObject root, GameObject main, VEShakeCompare compare)
		{
			GameObject bones = Node("NewBoneDataManager", root);
			bones.AddComponent<NewBoneDataManager>().dbManager = bones.AddComponent<SimpleSQL.SimpleSQLManager>();
			compare.AllParent = Node("ShakeAreas", main).AddComponent<RectTransform>();
			compare.AllParent.sizeDelta = new Vector2(960, 720);
			compare.CubeParent = Node("Cubes", compare.AllParent.gameObject).AddComponent<RectTransform>();
			GameObject cube = new GameObject("ShakeAreaCube");
			cube.SetActive(false);
			ShakeAreaCube prefab = cube.AddComponent<ShakeAreaCube>();
			prefab.MyImage = cube.AddComponent<Image>();
			prefab.MyRectTransform = prefab.MyImage.rectTransform;
			prefab.NumText = Text(cube, "Num");
			prefab.StrengthText = Text(cube, "Strength");
			compare.ShakeAreaCubePrefab = prefab;
		}

		/// <summary>The video players' controllers: the front and side players' on their players (they start
		/// when the training wakes, after the course's videos are opened); the main UI's tutorial video's on
		/// the help panel, with its slider, the video's events wired to it.</summary>
		static void VideoPlayers(GameUI gameUI)
		{
			MainGameUI ui = gameUI.mainGameUI;
			ui.frontVideo.gameObject.AddComponent<mainmoviectrl>().gameUI = gameUI;
			ui.sideVideo.gameObject.AddComponent<sidemoviectrl>().gameUI = gameUI;
			helpmoviectrl help = ui.help.AddComponent<helpmoviectrl>();
			help.gameUI = gameUI;
			help.us = Node("Slider", ui.help).AddComponent<Slider>();
			ui.tutorialVideo.Events.AddListener(help.OnVideoEvent);
		}

		/// <summary>The pause dialog, its buttons Resume/Exit (set by Pause), Config and Delete, and its label.</summary>
		static Pause BuildPause(GameObject root, GameStart start, Gaming gaming)
		{
			GameObject go = Node("Pause", root);
			Pause pause = go.AddComponent<Pause>();
			pause.gameStart = start;
			pause.pause = Node("Dialog", go, false);
			GameObject panel = Node("Panel", pause.pause);
			pause.leftBtn = UIButton(panel, "Left");
			pause.leftBtn.gameObject.AddComponent<UIKeyNavigation>().startsSelected = true;
			pause.rightBtn = UIButton(panel, "Right");
			Button config = UIButton(panel, "Config");
			config.onClick.AddListener(pause.Config);
			Button delete = UIButton(panel, "Delete");
			delete.onClick.AddListener(gaming.DeleteGame);
			Button[] buttons = { pause.leftBtn, pause.rightBtn, config, delete };
			for (int i = 0; i < buttons.Length; i++)
			{
				UIKeyNavigation nav = buttons[i].GetComponent<UIKeyNavigation>() ?? buttons[i].gameObject.AddComponent<UIKeyNavigation>();
				nav.onLeft = i > 0 ? buttons[i - 1].gameObject : null;
				nav.onRight = i < buttons.Length - 1 ? buttons[i + 1].gameObject : null;
			}
			pause.leftText = Text(pause.leftBtn.gameObject, "Text");
			pause.rightText = Text(pause.rightBtn.gameObject, "Text");
			pause.label = Text(pause.pause, "Label");
			return pause;
		}

		/// <summary>A train layout: three panels (up, middle, down), the camera view and its masks, the
		/// title, the similarity with its three bars, the time, the segment's bar and the tip.</summary>
		static GameUILayout Layout(GameObject parent, string name)
		{
			GameUILayout layout = Node(name, parent, false).AddComponent<GameUILayout>();
			foreach (string part in new[] { "Up", "Middle", "Down" })
				Node(part, layout.gameObject).AddComponent<RectTransform>();
			layout.userCam = Node("UserCam", layout.gameObject).AddComponent<RawImage>();
			layout.camMask = Node("CamMask", layout.gameObject).AddComponent<RawImage>();
			layout.videoMask = Node("VideoMask", layout.gameObject).AddComponent<RawImage>();
			layout.title = Node("Title", layout.gameObject);
			layout.gameName = Text(layout.title, "GameName");
			layout.similar = Text(layout.gameObject, "Similar");
			layout.time = Text(layout.gameObject, "Time");
			layout.segmentTime = Node("SegmentTime", layout.gameObject).AddComponent<Image>();
			layout.SimilarRightGameObject = new GameObject[3];
			layout.realTimeSimilarRight = new Image[3];
			for (int i = 0; i < 3; i++)
			{
				layout.SimilarRightGameObject[i] = Node("SimilarBar" + i, layout.gameObject, false);
				layout.realTimeSimilarRight[i] = Node("Fill", layout.SimilarRightGameObject[i]).AddComponent<Image>();
			}
			layout.noBuy = Node("NoBuy", layout.gameObject, false);
			layout.noCam = Node("NoCam", layout.gameObject, false);
			layout.tip = Node("Tip", layout.gameObject).AddComponent<Tip>();
			layout.tip.fsm = Node("Shown", layout.tip.gameObject, false);
			layout.tip.texture = Node("Picture", layout.tip.fsm).AddComponent<RawImage>();
			layout.tip.tex = new Texture2D[6];
			layout.tip.FightingTexture2Ds = new Texture2D[6];
			for (int i = 0; i < 6; i++)
			{
				layout.tip.tex[i] = new Texture2D(128, 64) { name = "tip" + i };
				layout.tip.FightingTexture2Ds[i] = new Texture2D(128, 64) { name = "fighting tip" + i };
			}
			return layout;
		}

		/// <summary>The tutorial page's parts: its own player with Gamejindutiao (it opens the course's tutorial.mp4
		/// when the page shows), the slider, the times and the play/pause button; the pause dialog's Continue and
		/// Lobby (Down from StartGame); the sound control whose presence lets Tutorial read its keys.</summary>
		static void TutorialPage(GameObject root, Tutorial tutorial)
		{
			GameObject page = tutorial.TutorialUI;
			tutorial.tutorialVideo = Node("Video", page).AddComponent<MediaPlayer>();
			Gamejindutiao bar = tutorial.tutorialVideo.gameObject.AddComponent<Gamejindutiao>();
			bar.pauseUI = tutorial;
			bar.us = Node("Slider", page).AddComponent<Slider>();
			bar.nowtime = Text(page, "NowTime");
			bar.remaintime = Text(page, "RemainTime");
			bar.jiaoxuebutton = UIButton(page, "PlayPause");
			bar.jiaoxuebutton.gameObject.AddComponent<Image>();
			bar.jiaoxuebutton.onClick.AddListener(bar.pausejiaoxue);
			bar.playAndPauseSprite = new[] { new Sprite { name = "pause" }, new Sprite { name = "play" } };
			GameObject panel = Node("Panel", tutorial.PauseUI);
			Button resume = UIButton(panel, "Continue");
			resume.onClick.AddListener(tutorial.PauseHide);
			Button lobby = UIButton(panel, "Lobby");
			lobby.onClick.AddListener(tutorial.BackToLobby);
			tutorial.StartGame.GetComponent<UIKeyNavigation>().onDown = resume.gameObject;
			resume.gameObject.AddComponent<UIKeyNavigation>().onDown = lobby.gameObject;
			lobby.gameObject.AddComponent<UIKeyNavigation>().onUp = resume.gameObject;
			GameObject sound = Node("soundControl", root);
			sound.AddComponent<AudioSource>();
			tutorial.soundControl = sound.AddComponent<CYVATO.soundControl>();
		}

		internal static GameObject Node(string name, GameObject parent, bool active = true)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			if (!active) go.SetActive(false);
			return go;
		}

		static Text Text(GameObject parent, string name)
		{
			return Node(name, parent).AddComponent<Text>();
		}

		/// <summary>A uGUI button that the remote's Return (NGUI) clicks too.</summary>
		static Button UIButton(GameObject parent, string name)
		{
			GameObject go = Node(name, parent);
			Button button = go.AddComponent<Button>();
			EventDelegate.Add(go.AddComponent<UIButton>().onClick, () => button.onClick.Invoke());
			return button;
		}
	}
}

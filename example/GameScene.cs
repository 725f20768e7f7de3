// The scene "Game", the training game of a type 4 course; Loading hands it the course's package
// through GameStart.currPackage. Its flow: Tutorial (shown in tutorial mode), then GameStart, which
// opens the purchase panel for a course not bought or with no camera. Position, on its own flow,
// opens the camera when the scene starts. uGUI buttons are also NGUI buttons, for the remote's keys.
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class GameScene
	{
		public const string Name = "Game";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static GameObject Build()
		{
			GameObject root = new GameObject("GameRoot");
			root.SetActive(false);
			Node("Camera", Node("UI Root", root)).AddComponent<UICamera>();
			GameObject canvas = Node("Canvas", root);
			canvas.AddComponent<CanvasScaler>();

			GameObject main = Node("MainGameUI", canvas);
			MainGameUI ui = main.AddComponent<MainGameUI>();
			GameUI gameUI = main.AddComponent<GameUI>();
			gameUI.mainGameUI = ui;
			ui.traning = Node("Training", main);
			ui.help = Node("Help", main);
			ui.LoadingObj = Node("Loading", main);
			ui.trainLayouts = new[] { Layout(main, "One"), Layout(main, "Two"), Layout(main, "Three") };
			TutorialUI tutorialUI = Node("TutorialUI", main).AddComponent<TutorialUI>();
			tutorialUI.title = Node("Title", tutorialUI.gameObject);
			tutorialUI.gamename = Text(tutorialUI.gameObject, "GameName");
			ui.tutorialUIs = new[] { tutorialUI };
			ui.tutorialAspects = new[] { 16f / 9f };
			ui.frontVideo = Node("FrontVideo", main).AddComponent<MediaPlayer>();
			ui.sideVideo = Node("SideVideo", main).AddComponent<MediaPlayer>();
			ui.tutorialVideo = Node("TutorialVideo", main).AddComponent<MediaPlayer>();
			ui.helpVideo = Node("HelpVideo", main).AddComponent<MediaPlayer>();
			ui.purchaseUI = Purchase(canvas);

			MotionDetector detector = Node("Detector", root).AddComponent<MotionDetector>();
			GameObject audio = Node("GameAudio", root);
			audio.AddComponent<GameAudiomanager>().AudioSource = audio.AddComponent<AudioSource>();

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
			tutorial.tutorialVideo = ui.tutorialVideo;
			tutorial.StartGame = UIButton(tutorial.TutorialUI, "StartGame");
			tutorial.StartGame.gameObject.AddComponent<UIKeyNavigation>().startsSelected = true;
			GameStart start = flow.AddComponent<GameStart>();
			Gaming gaming = flow.AddComponent<Gaming>();
			start.gaming = pos.gaming = gaming;
			start.gameUI = gaming.gameUI = gameUI;
			start.detector = gaming.detector = detector;
			gaming.gameStart = start;
			fsm.AddState("Tutorial", tutorial);
			fsm.AddState("GameStart", start);
			fsm.AddTransition("Tutorial", "Next", "GameStart");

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
			Node("Video", go).AddComponent<MediaPlayer>();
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
				purchase.proPriceText[i] = Text(b.gameObject, "Price");
				purchase.proNameText[i] = Text(b.gameObject, "Name");
			}
			return purchase;
		}

		/// <summary>A train layout: three panels (up, middle, down), the camera view and its masks, the title.</summary>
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
			return layout;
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

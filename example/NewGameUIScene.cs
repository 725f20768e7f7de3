// The scene "NewGameUI", loaded beside a fitness or target game: the game's logic and its flow
// (FitnessGameLogical with its PlayMakerFSM: an idle "Start", then the calibration steps AdjustLeft
// and AdjustRight, then "AdjustEnd" calling the logic's endDisappearRight), the calibration's UI
// with the purchase panel, FitnessGaming with the level, score and time labels, and the uiControl
// that the games report to, on the logic's object: it hides it until a game asks for the calibration.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class NewGameUIScene
	{
		public const string Name = "NewGameUI";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static void Build()
		{
			var root = new GameObject("NewGameUI");
			root.SetActive(false);
			Logic(root).gameObject.AddComponent<Refactoring.uiControl>();
			root.SetActive(true);
		}

		/// <summary>The game's logic, its calibration steps and its running step, as the fitness scenes hold them.</summary>
		public static FitnessGameLogical Logic(GameObject root)
		{
			var logic = GameScene.Node("FitnessGameLogical", root);
			PlayMakerFSM fsm = logic.AddComponent<PlayMakerFSM>();
			FitnessGameLogical logical = logic.AddComponent<FitnessGameLogical>();
			logical.profildImage = GameScene.Node("Profile", logic).AddComponent<RawImage>();
			logical.GifWaterText = GameScene.Node("GifWater", logic).AddComponent<Text>();
			FitnessGaming gaming = GameScene.Node("FitnessGaming", root).AddComponent<FitnessGaming>();
			gaming.levelUI = gaming.gameObject.AddComponent<LevelUI>();
			gaming.levelUI.levelLabel = GameScene.Node("Level", gaming.gameObject).AddComponent<Text>();
			gaming.scoreUI = gaming.gameObject.AddComponent<ScoreUI>();
			gaming.scoreUI.scoreLabel = GameScene.Node("Score", gaming.gameObject).AddComponent<Text>();
			gaming.timeUI = gaming.gameObject.AddComponent<TimeUI>();
			gaming.timeUI.timeLabel = GameScene.Node("Time", gaming.gameObject).AddComponent<Text>();
			gaming.topUI = GameScene.Node("TopUI", gaming.gameObject, false);

			// The calibration's UI: the circle that fills with its arrow, the right hand's picture, the
			// person's hands, and the particle shown when a circle is full.
			GameObject canvas = GameScene.Node("Canvas", root);
			canvas.AddComponent<CanvasScaler>();
			GameObject main = GameScene.Node("MainUI", canvas, false);
			GameObject circle = GameScene.Node("Circle", main, false);
			Image fill = GameScene.Node("Fill", circle).AddComponent<Image>();
			Transform arrow = GameScene.Node("Arrow", circle).transform;
			Image right = GameScene.Node("Right", main, false).AddComponent<Image>();
			Image leftHand = GameScene.Node("LeftHand", main).AddComponent<Image>();
			Image rightHand = GameScene.Node("RightHand", main).AddComponent<Image>();
			GameObject particle = GameScene.Node("CircleParticle", root, false);
			UITexture cameraTexture = GameScene.Node("CameraTexture", main).AddComponent<UITexture>();
			logical.CommonGUI = GameScene.Node("CommonGUI", root);

			AdjustLeft left = logic.AddComponent<AdjustLeft>();
			left.circle = circle;
			left.mainUI = main;
			left.CommonGUI = logical.CommonGUI;
			left.peopleAniLeftHand = leftHand;
			left.peopleAniRightHand = rightHand;
			left.levelup = GameScene.Node("LevelUp", main);
			left.right = right.gameObject;
			left.cameraTexture = cameraTexture;
			left.purchaseUI = GameScene.Purchase(canvas);
			left.CircleParticle2 = particle;
			left.circleCircle = fill;
			left.arrow = arrow;
			AdjustRight adjustRight = logic.AddComponent<AdjustRight>();
			adjustRight.circle = circle;
			adjustRight.mainUI = main;
			adjustRight.peopleAniLeftHand = leftHand;
			adjustRight.peopleAniRightHand = rightHand;
			adjustRight.CircleParticle2 = particle;
			adjustRight.cameraTexture = cameraTexture;
			adjustRight.right = right;
			adjustRight.circleCircle = fill;
			adjustRight.arrow = arrow;
			logical.adjustRight = adjustRight;

			Playing(root, canvas, gaming);
			FitnessPause pause = logic.AddComponent<FitnessPause>();
			pause.Levelup = gaming.levelUp.gameObject.AddComponent<UIPanel>();
			FitnessResult result = Result(root, canvas);

			fsm.AddState("Start", null);
			fsm.AddState("AdjustLeft", left);
			fsm.AddState("AdjustRight", adjustRight);
			fsm.AddCallState("AdjustEnd", logical.endDisappearRight);
			// After the calibration: StartGame opens the camera and, a second later, CallGame sends
			// the game "Call_Game" and the flow "Next".
			fsm.AddCallState("StartGame", logical.StartGame);
			fsm.AddState("Gaming", gaming);
			fsm.AddState("Pause", pause);
			fsm.AddState("Result", result);
			fsm.AddTransition("Start", "Next", "AdjustLeft");
			fsm.AddTransition("AdjustLeft", "Next", "AdjustRight");
			fsm.AddTransition("AdjustRight", "Next", "AdjustEnd");
			fsm.AddTransition("AdjustEnd", "FINISHED", "StartGame");
			fsm.AddTransition("StartGame", "Next", "Gaming");
			// The game's UI goes as the result comes.
			fsm.AddCallState("EndGame", () => gaming.mainUI.SetActive(false));
			fsm.AddTransition("Gaming", "Result", "EndGame");
			fsm.AddTransition(null, "GoResult", "EndGame");
			fsm.AddTransition("EndGame", "FINISHED", "Result");
			// Resume goes back to the state paused from (FitnessGameLogical.Resume).
			fsm.AddTransition(null, "Pause", "Pause");

			GameObject fps = GameScene.Node("FPS", root);
			fps.AddComponent<FPS>().label = fps.AddComponent<UILabel>();

			// Last: the flow reads a key before the dialogs' buttons do.
			GameScene.Node("Camera", GameScene.Node("UI Root", root)).AddComponent<UICamera>();
			return logical;
		}

		/// <summary>What the running game shows and takes: the level bar, the level-up panel, the main
		/// camera (with the GIF recorder), the photos, and the game's message receiver.</summary>
		static void Playing(GameObject root, GameObject canvas, FitnessGaming gaming)
		{
			gaming.progress = GameScene.Node("Progress", canvas).AddComponent<Slider>();
			gaming.progress.fillRect = GameScene.Node("Fill", gaming.progress.gameObject).AddComponent<RectTransform>();
			gaming.progress.fillRect.gameObject.AddComponent<Image>();
			GameObject levelUp = GameScene.Node("LevelUpPanel", root, false);
			gaming.levelUp = levelUp.AddComponent<LevelUp>();
			for (int i = 0; i < 4; i++)
				gaming.levelUp.levelNumberSprite[i] = GameScene.Node("Number" + i, levelUp).AddComponent<UISprite>();
			Animation animation = levelUp.AddComponent<Animation>();
			animation.AddClip(new AnimationClip { name = "Levelup_show", length = 0.5f }, "Levelup_show");
			animation.AddClip(new AnimationClip { name = "Levelup_hide", length = 0.5f }, "Levelup_hide");
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.transform.SetParent(root.transform, false);
			camera.AddComponent<Camera>();
			gaming.GifCamera = camera;
			camera.AddComponent<Record>();
			GameScene.Node("ScreenShot", root).AddComponent<ScreenShot>();
			GameScene.Node("receiveUIEvent", root).AddComponent<CYVATO.receiveUIEvent>();
			// The in-game sound switches (effects, voice, music), NGUI buttons one above the other, opened by the
			// game's UI's "Setting" button (selected while the game runs; FitnessGaming shows that UI).
			SettingInGame setting = GameScene.Node("SettingInGame", root, false).AddComponent<SettingInGame>();
			setting.enableColor = Color.white;
			setting.disableColor = Color.gray;
			GameObject sound = CameraTestScenes.Button(setting.gameObject, "Sound", setting, "ToggleSound");
			GameObject voice = CameraTestScenes.Button(setting.gameObject, "Voice", setting, "ToggleVoice");
			GameObject bgm = CameraTestScenes.Button(setting.gameObject, "BGM", setting, "ToggleBGM");
			setting.sound = sound.GetComponent<UISprite>();
			setting.voice = voice.GetComponent<UISprite>();
			setting.bgm = bgm.GetComponent<UISprite>();
			CameraTestScenes.Link(sound, null, voice).startsSelected = true;
			CameraTestScenes.Link(voice, sound, bgm);
			CameraTestScenes.Link(bgm, voice);
			gaming.mainUI = GameScene.Node("GameUI", root, false);
			UIButton open = GameScene.Node("Setting", gaming.mainUI).AddComponent<UIButton>();
			EventDelegate.Add(open.onClick, () => setting.gameObject.SetActive(true));
			open.onClick.Add(new EventDelegate(setting, "OnEnter"));
			open.gameObject.AddComponent<UIKeyNavigation>().startsSelected = true;
		}

		/// <summary>The result screen (score, time, calories, rank, three photos, the GIF, the commit button)
		/// and the Result step with the camera that draws a photo's watermark.</summary>
		static FitnessResult Result(GameObject root, GameObject canvas)
		{
			FitnessResultUI ui = GameScene.Node("FitnessResultUI", canvas, false).AddComponent<FitnessResultUI>();
			ui.photos = new ResultPhotoButton[3];
			for (int i = 0; i < 3; i++)
			{
				ResultPhotoButton photo = GameScene.Node("Photo" + i, ui.gameObject).AddComponent<ResultPhotoButton>();
				photo.photo = GameScene.Node("Picture", photo.gameObject).AddComponent<RawImage>();
				photo.select = GameScene.Node("Select", photo.gameObject).AddComponent<Toggle>();
				ui.photos[i] = photo;
			}
			ui.gifGameObject = GameScene.Node("Gif", ui.gameObject);
			ui.gifPlayer = ui.gifGameObject.AddComponent<OldMoatGames.AnimatedGifPlayer>();
			ui.gifUpload = GameScene.Node("GifUpload", ui.gifGameObject).AddComponent<Toggle>();
			ui.levelSprites = new[] { "A", "B", "C", "S" }.Select(n => new Sprite { name = n }).ToArray();
			ui.PlusSprites = new[] { "+", "-" }.Select(n => new Sprite { name = n }).ToArray();
			ui.rankItems = new[] { new FitnessResultUI.RankItem { level = Image(ui.gameObject, "Rank"), plus = Image(ui.gameObject, "Plus") } };
			ui.scoreLabel = Text(ui.gameObject, "Score");
			ui.timeLabel = Text(ui.gameObject, "Time");
			ui.calorieLabel = Text(ui.gameObject, "Calorie");
			ui.CurrentTime = Text(ui.gameObject, "CurrentTime");
			ui.UploadProgressText = Text(ui.gameObject, "UploadProgress");
			GameObject commit = GameScene.Node("Commit", ui.gameObject);
			ui.commitButton = commit.AddComponent<Button>();
			EventDelegate.Add(commit.AddComponent<UIButton>().onClick, () => ui.commitButton.onClick.Invoke());
			commit.AddComponent<UIKeyNavigation>().startsSelected = true;
			ui.commitButtonLabel = Text(commit, "Text");

			FitnessResult result = GameScene.Node("FitnessResult", root).AddComponent<FitnessResult>();
			result.FitnessResultUi = ui;
			GameObject water = GameScene.Node("WaterMark", root, false);
			result.waterCamera = GameScene.Node("WaterCamera", water).AddComponent<Camera>();
			result.waterCamera.enabled = false;
			result.waterText = Text(water, "WaterText");
			result.waterImage = GameScene.Node("WaterImage", water).AddComponent<RawImage>();
			return result;
		}

		static Text Text(GameObject parent, string name) { return GameScene.Node(name, parent).AddComponent<Text>(); }
		static Image Image(GameObject parent, string name) { return GameScene.Node(name, parent).AddComponent<Image>(); }
	}
}

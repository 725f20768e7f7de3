// The scene "NewGameUI", loaded beside a fitness or target game: the game's logic and its flow
// (FitnessGameLogical with its PlayMakerFSM: an idle "Start", then the calibration steps AdjustLeft
// and AdjustRight, then "AdjustEnd" calling the logic's endDisappearRight), the calibration's UI
// with the purchase panel, FitnessGaming with the level, score and time labels, and the uiControl
// that the games report to, on the logic's object: it hides it until a game asks for the calibration.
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

			fsm.AddState("Start", null);
			fsm.AddState("AdjustLeft", left);
			fsm.AddState("AdjustRight", adjustRight);
			fsm.AddCallState("AdjustEnd", logical.endDisappearRight);
			fsm.AddTransition("Start", "Next", "AdjustLeft");
			fsm.AddTransition("AdjustLeft", "Next", "AdjustRight");
			fsm.AddTransition("AdjustRight", "Next", "AdjustEnd");
			return logical;
		}
	}
}

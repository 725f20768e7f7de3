// The scene "TaiChiGame": the "Game" scene with the newer tutorial step, TaiChiTutorial, in place of
// Tutorial (nothing in the code picks it; the player's --taichi builds "Game" so, and Loading hands it the
// course's package). TaiChiTutorial plays the package's tutorial video on the game's tutorial player
// (jindutiao on its page reads the keys) in Tutorial mode, or moves on at once in Train mode; its
// pause dialog holds Continue, StartGame and Lobby.
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class TaiChiGameScene
	{
		public const string Name = "TaiChiGame";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static GameObject Build()
		{
			GameObject root = GameScene.Build();
			PlayMakerFSM fsm = root.transform.Find("Flow").GetComponent<PlayMakerFSM>();
			Tutorial old = fsm.GetComponent<Tutorial>();
			Object.DestroyImmediate(old.TutorialUI);
			Object.DestroyImmediate(old);

			MainGameUI ui = root.GetComponentInChildren<MainGameUI>();
			TaiChiTutorial step = fsm.gameObject.AddComponent<TaiChiTutorial>();
			step.mainUI = ui;
			GameObject page = step.tutorialUI = GameScene.Node("TaiChiTutorialPage", ui.gameObject, false);
			step.gameNameText = GameScene.Node("GameName", page).AddComponent<Text>();
			step.pauseUI = GameScene.Node("Pause", page, false);
			GameObject panel = GameScene.Node("Panel", step.pauseUI);
			step.pauseBg = panel.AddComponent<RectTransform>();
			Button resume = Button(panel, "Continue", step.OnPauseHide);
			step.pauseStartGame = Button(panel, "StartGame", step.OnGoNext);
			Button lobby = Button(panel, "Lobby", step.OnBackLobby);
			resume.GetComponent<UIKeyNavigation>().startsSelected = true;
			resume.GetComponent<UIKeyNavigation>().onDown = step.pauseStartGame.gameObject;
			step.pauseStartGame.GetComponent<UIKeyNavigation>().onDown = lobby.gameObject;

			jindutiao bar = page.AddComponent<jindutiao>();
			bar.gameUI = ui.GetComponent<GameUI>();
			bar.pauseUI = step;
			bar.us = GameScene.Node("Slider", page).AddComponent<Slider>();
			bar.nowtime = GameScene.Node("NowTime", page).AddComponent<Text>();
			bar.remaintime = GameScene.Node("RemainTime", page).AddComponent<Text>();
			bar.jiaoxuebutton = Button(page, "PlayPause", null);
			bar.jiaoxuebutton.gameObject.AddComponent<Image>();
			bar.jiaoxuebutton.onClick.AddListener(bar.pausejiaoxue);
			bar.PlayAndPauseSprites = new[] { new Sprite { name = "pause" }, new Sprite { name = "play" } };

			fsm.AddState("Tutorial", step);
			fsm.AddTransition("Tutorial", "Next", "GameStart");
			return root;
		}

		/// <summary>A uGUI button that the remote's Return (NGUI) clicks too, with its key navigation.</summary>
		static Button Button(GameObject parent, string name, UnityEngine.Events.UnityAction click)
		{
			GameObject go = GameScene.Node(name, parent);
			Button button = go.AddComponent<Button>();
			if (click != null) button.onClick.AddListener(click);
			EventDelegate.Add(go.AddComponent<UIButton>().onClick, () => button.onClick.Invoke());
			go.AddComponent<UIKeyNavigation>();
			return button;
		}
	}
}

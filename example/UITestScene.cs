// The scene "uitest": the result screen's test scene, which the editor opens by name (nothing in the
// program loads it). It holds CYVATO.uitest and what it looks up by name: "result" (its bar, four
// dots, the grade badges and the quit button), "board" (the score's digits 1-5 and the time's a1-a4),
// "gameUI" with its leaving clip, "levelPointLight" and "levelpoint" with its clips.
using CYVATO;
using UnityEngine;

namespace GamePlayer
{
	public static class UITestScene
	{
		public const string Name = "uitest";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static uitest Build()
		{
			GameObject root = CameraTestScenes.UIRoot();
			GameObject result1 = CameraTestScenes.Node("result1", CameraTestScenes.Node("result", root));
			CameraTestScenes.Node("line", result1).AddComponent<UISprite>();
			for (int i = 1; i <= 4; i++)
				GeneralScene.Clips(Sprite(result1, "point" + i), 0.5f, "datealpha", "datebreath");
			GameObject child = CameraTestScenes.Node("Child", result1);
			Sprite(child, "button");
			foreach (string badge in new[] { "hierarchy", "hierarchy1", "hierarchy2" })
				Sprite(Sprite(child, badge), "Sprite");
			GameObject board = CameraTestScenes.Node("board", root);
			for (int i = 1; i <= 5; i++)
			{
				Sprite(board, i.ToString());
				if (i < 5) Sprite(board, "a" + i);
			}
			GeneralScene.Clips(CameraTestScenes.Node("gameUI", root), 0.5f, "call_result 1");
			CameraTestScenes.Node("levelPointLight", root).AddComponent<UIPanel>();
			GameObject levelpoint = GeneralScene.Clips(CameraTestScenes.Node("levelpoint", root), 0.5f, "levelpoint", "levelpointEnd").gameObject;
			CameraTestScenes.Node("all", levelpoint);
			uitest screen = root.AddComponent<uitest>();
			root.SetActive(true);
			return screen;
		}

		static GameObject Sprite(GameObject parent, string name)
		{
			GameObject go = CameraTestScenes.Node(name, parent);
			go.AddComponent<UISprite>();
			return go;
		}
	}
}

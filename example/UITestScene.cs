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
				Clips(Sprite(result1, "point" + i), "datealpha", "datebreath");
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
			Clips(CameraTestScenes.Node("gameUI", root), "call_result 1");
			CameraTestScenes.Node("levelPointLight", root).AddComponent<UIPanel>();
			GameObject levelpoint = Clips(CameraTestScenes.Node("levelpoint", root), "levelpoint", "levelpointEnd");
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

		/// <summary>Placeholder clips of half a second.</summary>
		static GameObject Clips(GameObject go, params string[] clips)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string clip in clips)
				animation.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
			return go;
		}
	}
}

// The scene "Silhouette": the silhouette camera (MyTortaLinManager) with its render texture and its
// two RawImages, the camera picture it is built from (the shared camera on a mesh, as in
// "CameraMesh"), and the button that starts the build (StartBuild; nothing in code calls it).
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class SilhouetteScene
	{
		public const string Name = "Silhouette";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static MyTortaLinManager Build()
		{
			GameObject root = CameraTestScenes.Root(Name);
			CameraMeshScene.Picture(root);
			MyTortaLinManager manager = CameraTestScenes.Node("MyTortaLinManager", root).AddComponent<MyTortaLinManager>();
			manager.Renders = new[] { new RenderTexture(640, 480, 0) { name = "CameraRender" } };
			GameObject canvas = CameraTestScenes.Node("Canvas", root);
			manager.mask1 = CameraTestScenes.Node("mask1", canvas).AddComponent<RawImage>();
			manager.mask2 = CameraTestScenes.Node("mask2", canvas).AddComponent<RawImage>();

			GameObject ui = CameraTestScenes.UIRoot();
			GameObject start = CameraTestScenes.Button(ui, "StartBuild", manager, "StartBuild");
			CameraTestScenes.Link(start).startsSelected = true;
			root.SetActive(true);
			ui.SetActive(true);
			return manager;
		}
	}
}

// The scene "CameraMesh": the shared motion camera's picture on a mesh, tinted (the OpenCamera
// component on a MeshRenderer object, with its tint set in the inspector).
using UnityEngine;

namespace GamePlayer
{
	public static class CameraMeshScene
	{
		public const string Name = "CameraMesh";
		/// <summary>The inspector's tint.</summary>
		public static readonly Color Tint = new Color(1f, 0.8f, 0.6f, 1f);

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static OpenCamera Build()
		{
			GameObject root = CameraTestScenes.Root(Name);
			OpenCamera picture = Picture(root);
			root.SetActive(true);
			return picture;
		}

		/// <summary>A quad whose MeshRenderer shows the camera picture through OpenCamera.</summary>
		public static OpenCamera Picture(GameObject parent)
		{
			GameObject go = CameraTestScenes.Node("CameraPicture", parent);
			go.AddComponent<MeshRenderer>();
			OpenCamera open = go.AddComponent<OpenCamera>();
			open.c = Tint;
			return open;
		}
	}
}

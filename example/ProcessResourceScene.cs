// The scene "ProcessResource", which FitnessMain loads on the first Windows run: the ProcessResource
// component with its label and progress bar, and the Resources prefab it loads. It ends by loading
// "LobbyMain", the lobby scene under the name the Windows build gives it: the first scene, "Main".
using UnityEngine;

namespace GamePlayer
{
	public static class ProcessResourceScene
	{
		public const string Name = "ProcessResource";

		/// <summary>Registers the scene, the lobby under the name it loads, and the prefab it loads.</summary>
		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
			EngineHost.RegisterScene("LobbyMain", () => FirstScene.Build());
			EngineHost.RegisterResource("ProcessResourceHolder", () => new GameObject("ProcessResourceHolder").AddComponent<ProcessResourceHolder>().gameObject);
		}

		/// <summary>Builds the scene; returns its component.</summary>
		public static ProcessResource Build()
		{
			var root = new GameObject("UI Root");
			root.SetActive(false);
			var go = new GameObject("ProcessResource");
			go.transform.SetParent(root.transform, false);
			ProcessResource process = go.AddComponent<ProcessResource>();
			var text = new GameObject("Text");
			text.transform.SetParent(process.transform, false);
			process.uiText = text.AddComponent<UILabel>();
			var bar = new GameObject("ProgressBar");
			bar.transform.SetParent(process.transform, false);
			bar.SetActive(false);
			process.progressBar = bar.AddComponent<UISlider>();
			root.SetActive(true);
			return process;
		}
	}
}

// The scene "testloading", the test start of the target game that the editor opens by name: one
// object with the testloading component, which loads "NewGameUI" and "general" beside it. "general"
// is the local test's target game: GeneralScene's with mainctrl's islocaltest on, which reads the
// course's files from StreamingAssets, where a local-test build ships them (here the server
// stand-in's package "general", from its data folder beside the player).
using System;
using System.IO;
using UnityEngine;

namespace GamePlayer
{
	public static class TestLoadingScene
	{
		public const string Name = "testloading";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
			EngineHost.RegisterScene("general", () => General());
		}

		public static testloading Build()
		{
			return new GameObject("testloading").AddComponent<testloading>();
		}

		static void General()
		{
			foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "packages", "general")))
				File.Copy(file, Path.Combine(Application.streamingAssetsPath, Path.GetFileName(file)), true);
			GeneralScene.Build().GetComponent<mainctrl>().islocaltest = true;
		}
	}
}

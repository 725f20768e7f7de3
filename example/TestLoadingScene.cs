// The scene "testloading", the test start of the target game that the editor opens by name: one
// object with the testloading component, which loads "NewGameUI" and "general" beside it.
using UnityEngine;

namespace GamePlayer
{
	public static class TestLoadingScene
	{
		public const string Name = "testloading";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static testloading Build()
		{
			return new GameObject("testloading").AddComponent<testloading>();
		}
	}
}

// The scene "Loading", through which the lobby starts a course (Loading.LoadLevel): one object with
// the Loading component. It registers the scenes that Loading.DoLoading loads, each in its own file.
using UnityEngine;

namespace GamePlayer
{
	public static class LoadingScene
	{
		public const string Name = "Loading";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
			GameScene.Register();
			ExerciseScene.Register();
			NewGameUIScene.Register();
			GeneralScene.Register();
			FitnessGameScene.Register();
			TestLoadingScene.Register();
			TaiChiGameScene.Register();
		}

		public static Loading Build()
		{
			return new GameObject("Loading").AddComponent<Loading>();
		}
	}
}

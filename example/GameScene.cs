// The scene "Game", the training game of a type 4 course; Loading hands it the course's package
// through GameStart.currPackage. Its flow is built with the training game.
using UnityEngine;

namespace GamePlayer
{
	public static class GameScene
	{
		public const string Name = "Game";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static GameObject Build()
		{
			return new GameObject("GameRoot");
		}
	}
}

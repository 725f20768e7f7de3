// The scene "General", the target game of a type 7 course ("general" as the test start names it):
// "MainControl", which gets "StartHelp" with the course's folder. Its game is built with it.
using UnityEngine;

namespace GamePlayer
{
	public static class GeneralScene
	{
		public const string Name = "General";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
			EngineHost.RegisterScene("general", () => Build());
		}

		public static GameObject Build()
		{
			return new GameObject("MainControl");
		}
	}
}

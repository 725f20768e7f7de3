// The scene "ExerciseGame" of the ExerciseGame.unity3d bundle (a type 3 course): the game's logic
// and "Exercise_UI", to which the calibration's end is sent. The session itself is built with it.
using UnityEngine;

namespace GamePlayer
{
	public static class ExerciseScene
	{
		public const string Name = "ExerciseGame";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static void Build()
		{
			var root = new GameObject("ExerciseGame");
			root.SetActive(false);
			NewGameUIScene.Logic(root);
			new GameObject("Exercise_UI").transform.SetParent(root.transform, false);
			root.SetActive(true);
		}
	}
}

// The scene "NewGameUI", loaded beside a fitness or target game: the game's logic and its running
// step (FitnessGameLogical with its PlayMakerFSM, FitnessGaming with the level label) and the
// uiControl that the games report to.
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class NewGameUIScene
	{
		public const string Name = "NewGameUI";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static void Build()
		{
			var root = new GameObject("NewGameUI");
			root.SetActive(false);
			Logic(root);
			new GameObject("uiControl").AddComponent<Refactoring.uiControl>().transform.SetParent(root.transform, false);
			root.SetActive(true);
		}

		/// <summary>The game's logic and its running step, as the fitness scenes hold them.</summary>
		public static FitnessGameLogical Logic(GameObject root)
		{
			var logic = new GameObject("FitnessGameLogical");
			logic.transform.SetParent(root.transform, false);
			logic.AddComponent<PlayMakerFSM>();
			FitnessGameLogical logical = logic.AddComponent<FitnessGameLogical>();
			logical.profildImage = new GameObject("Profile").AddComponent<RawImage>();
			logical.profildImage.transform.SetParent(logic.transform, false);
			FitnessGaming gaming = new GameObject("FitnessGaming").AddComponent<FitnessGaming>();
			gaming.transform.SetParent(root.transform, false);
			gaming.levelUI = gaming.gameObject.AddComponent<LevelUI>();
			gaming.levelUI.levelLabel = new GameObject("Level").AddComponent<Text>();
			gaming.levelUI.levelLabel.transform.SetParent(gaming.transform, false);
			return logical;
		}
	}
}

// The scene "FitnessGame" of a fitness course's FitnessGame.unity3d bundle: the game root (the
// parent of "WebCamera", a mesh for the camera's picture), its other parts ("MainControl", "soundControl") inactive until Loading
// turns them on. The root is named after the game of the course's code in Loading.gGameNameTbl.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlayer
{
	public static class FitnessGameScene
	{
		public const string Name = "FitnessGame";

		/// <summary>What each game's bundle holds besides the common parts, by the game's name (the root's):
		/// its controller on MainControl and the objects it looks up. One builder file a game.</summary>
		public static readonly Dictionary<string, Action<GameObject>> Games = new Dictionary<string, Action<GameObject>>
		{
			{ "boxing", BoxingGame.Fill },
			{ "precisio", CYVATOGame.Fill },
			{ "sidewinder", AlviVanGame.Fill },
			{ "pulsate", BellaTecGame.Fill },
			{ "trespass", CyreVelGame.Fill },
			{ "gravityball", DraraTiaGame.Fill },
			{ "hitcon", MelviTraGame.Fill },
			{ "wildfire", TorraLorGame.Fill },
			{ "cascade", CyviTiaGame.Fill },
			{ "breakspeed", FenneRenGame.Fill },
			{ "reflex", GaltaFenGame.Fill },
			{ "equilibrium", EvbeLioGame.Fill },
			{ "ricochet", ValnoLiaGame.Fill },
		};

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static GameObject Build()
		{
			Loading.FitnessGameInfo info = Loading.GetGameInfo(Loading.myGameCode);
			var root = new GameObject(info != null ? info.gameName : Loading.myGameCode);
			foreach (string part in new[] { "WebCamera", "MainControl", "soundControl" })
			{
				var go = new GameObject(part);
				go.transform.SetParent(root.transform, false);
				go.SetActive(part == "WebCamera");
			}
			// The mesh that shows the camera's picture once the calibration opens it.
			root.transform.Find("WebCamera").gameObject.AddComponent<MeshRenderer>().enabled = false;
			GameObject sound = root.transform.Find("soundControl").gameObject;
			sound.AddComponent<AudioSource>();
			sound.AddComponent<CYVATO.soundControl>().sound = new[] { AudioClip.Create("background", 44100 * 60, 1, 44100, false) };
			Action<GameObject> game;
			if (Games.TryGetValue(root.name, out game)) game(root);
			return root;
		}
	}
}

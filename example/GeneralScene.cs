// The scene "General", the target game of a type 7 course ("general" as the test start names it):
// "MainControl" with mainctrl, which gets "StartHelp" with the course's folder and reads its
// "resource" bundle and config.json; the sound control with the help audio and the help's scene
// ("myscene": its video board, camera and the speaking figure); the root "TargetGame" holds MainControl
// and the camera's picture "WebCamera".
// The bundle's assets (props and sounds) are registered here: "target" (Coin1), "fighter" (gedoushi,
// its joints head/shoulder/hand/leg), and the clips "bgm", "level", "good".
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
			foreach (string clip in new[] { "bgm", "level", "good" })
			{
				string name = clip;
				EngineHost.RegisterBundleAsset("resource", name, () => Clip(name, 2f));
			}
			EngineHost.RegisterBundleAsset("resource", "target", Target);
			EngineHost.RegisterBundleAsset("resource", "fighter", Fighter);
		}

		public static GameObject Build()
		{
			// The game's root (hidden by the result): the controller and the camera's picture.
			var root = new GameObject("TargetGame");
			GameObject control = GameScene.Node("MainControl", root);
			mainctrl main = control.AddComponent<mainctrl>();
			main.uicontrol = Refactoring.uiControl.instance;
			GameScene.Node("WebCamera", root).AddComponent<MeshRenderer>().enabled = false;

			// The help: its audio, and what the sound control shows while it plays.
			var sound = new GameObject("soundControl");
			sound.AddComponent<AudioSource>();
			CYVATO.soundControl sc = sound.AddComponent<CYVATO.soundControl>();
			sc.BeforeGameAudioSource = sound.AddComponent<AudioSource>();
			sc.AtGameAudioSource = sound.AddComponent<AudioSource>();
			sc.EffectAudioSource = sound.AddComponent<AudioSource>();
			sc.BeforeGameSound = new[] { Clip("help", 3f) };
			sc.sound = new[] { Clip("background", 60f) };
			main.soundcontrol = sc;
			var myscene = new GameObject("myscene");
			GameObject first = GameScene.Node("firstCamera", myscene);
			GameScene.Node("Main Camera", first).AddComponent<Camera>();
			GameScene.Node("video", GameScene.Node("camera_bord", first)).AddComponent<MeshRenderer>().enabled = false;
			Animation figure = GameScene.Node("female_speed", myscene, false).AddComponent<Animation>();
			figure.AddClip(new AnimationClip { name = "start", length = 1f }, "start");
			figure.AddClip(new AnimationClip { name = "loop", length = 1f, wrapMode = WrapMode.Loop }, "loop");
			return control;
		}

		static AudioClip Clip(string name, float seconds)
		{
			return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
		}

		static Animation Clips(GameObject go, float length, params string[] names)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string name in names)
				animation.AddClip(new AnimationClip { name = name, length = length, wrapMode = name == "idle" ? WrapMode.Loop : WrapMode.Default }, name);
			return animation;
		}

		/// <summary>A target: it appears ("start"), waits ("idle", looping), and bursts when hit ("hit") or wrongly hit.</summary>
		static Object Target()
		{
			var go = new GameObject("target");
			Clips(go, 0.3f, "start", "idle", "hit", "wrongHit");
			go.AddComponent<PropControl>();
			Coin1 coin = go.AddComponent<Coin1>();
			coin.sound = Clip("hit", 0.5f);
			coin.WrongHitSound = Clip("wrong", 0.5f);
			return go;
		}

		/// <summary>The fighter: its figure's clips "1".."13", a hint point per joint and the hit effect.</summary>
		static Object Fighter()
		{
			var go = new GameObject("fighter");
			go.AddComponent<PropControl>();
			gedoushi fighter = go.AddComponent<gedoushi>();
			fighter.animeGameObject = GameScene.Node("figure", go);
			var clips = new string[13];
			for (int i = 0; i < 13; i++) clips[i] = (i + 1).ToString();
			Clips(fighter.animeGameObject, 0.5f, clips);
			string[] joints = { "head", "shoulder", "hand", "leg" };
			fighter.fight_hint_p = new GameObject[joints.Length];
			for (int i = 0; i < joints.Length; i++)
			{
				GameObject bone = GameScene.Node(joints[i], fighter.animeGameObject);
				bone.transform.localPosition = new Vector3(0, 1.5f - i, 0);
				fighter.fight_hint_p[i] = GameScene.Node("fight_hint", bone);
			}
			fighter.hiteffect = GameScene.Node("hiteffect", go, false);
			fighter.sound = new[] { Clip("punch", 0.5f), Clip("kick", 0.5f), Clip("block", 0.5f), Clip("win", 0.5f) };
			return go;
		}
	}
}

// The tyre game (CYVATO.control, "precisio", S3) in its FitnessGame root, and the parts every game
// of this kind shares: the soundControl's clips and sources, and the intro's scene ("myscene") that
// soundControl.PlayBeforeGameAudio looks up when there is no Tutorial.
using UnityEngine;
using Xft;

namespace GamePlayer
{
	public static class CYVATOGame
	{
		/// <summary>Seventeen routes in the ground plane (x -8..10, z 5..-12 on the camera), each 6 units long.</summary>
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			Mesh(main);
			var tyre = main.AddComponent<CYVATO.control>();
			tyre.uicontrol = Refactoring.uiControl.instance;
			tyre.soundcontrol = Sound(root, 11, 1);
			tyre.CameraRenderer = GameScene.Node("background", root).AddComponent<MeshRenderer>();
			tyre.useCamera = GameScene.Node("Camera", root).AddComponent<Camera>();
			tyre.backline = Line(root, "backline");
			tyre.frontline = Line(root, "frontline");
			tyre.myparticle = new ParticleSystem[3];
			for (int i = 0; i < 3; i++) tyre.myparticle[i] = GameScene.Node("particle" + i, root).AddComponent<ParticleSystem>();
			tyre.EffectPool = GameScene.Node("EffectPool", root).AddComponent<XffectCache>();
			foreach (string name in new[] { "cure", "bloody_cyclone" })
				GameScene.Node(name, tyre.EffectPool.gameObject, false).AddComponent<XffectComponent>().LifeTime = 0.5f;
			tyre.tyretexture = new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2) };
			tyre.headtexture = GameScene.Node("head", main);
			Mesh(tyre.headtexture);
			tyre.TyreEndParticle = new[] { Effect(main, "TyreEnd0").transform, Effect(main, "TyreEnd1").transform };
			// Inactive until Loading turns the root's children on, so each route registers under its number.
			GameObject paths = GameScene.Node("paths", root, false);
			for (int i = 1; i <= 17; i++)
			{
				var path = GameScene.Node("path" + i, paths).AddComponent<CYVATO.mypath>();
				path.pathIndex = i;
				path.nodes = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, -3), new Vector3(0, 0, -6) };
			}
		}

		static Transform Line(GameObject root, string name)
		{
			GameObject line = GameScene.Node(name, root);
			line.AddComponent<TrailRenderer>().material = new Material(Shader.Find("Particles/Additive"));
			return line.transform;
		}

		/// <summary>A mesh with its own material (what iTween.ColorTo and the scripts tint).</summary>
		internal static MeshRenderer Mesh(GameObject go)
		{
			var mesh = go.AddComponent<MeshRenderer>();
			mesh.material = new Material(Shader.Find("Unlit/Transparent"));
			return mesh;
		}

		/// <summary>A prefab: an object under the inactive "prefabs" of parent, which the scripts copy.</summary>
		internal static GameObject Prefab(GameObject parent, string name)
		{
			Transform prefabs = parent.transform.Find("prefabs");
			return GameScene.Node(name, prefabs != null ? prefabs.gameObject : GameScene.Node("prefabs", parent, false));
		}

		/// <summary>An effect's prefab: its copies go after a second.</summary>
		internal static GameObject Effect(GameObject parent, string name)
		{
			GameObject effect = Prefab(parent, name);
			effect.AddComponent<CYVATO.DeleteParticle>().stime = 1f;
			return effect;
		}

		internal static AudioClip[] Clips(string name, int count, float seconds)
		{
			var clips = new AudioClip[count];
			for (int i = 0; i < count; i++) clips[i] = AudioClip.Create(name + i, (int)(44100 * seconds), 1, 44100, false);
			return clips;
		}

		/// <summary>The game's soundControl: music, a second of help, the game's voices and effects on their own sources,
		/// and the intro's objects: myscene with firstCamera/camera_bord/video, female_speed and firstCamera's Main Camera.</summary>
		internal static CYVATO.soundControl Sound(GameObject root, int voices, int effects)
		{
			GameObject go = root.transform.Find("soundControl").gameObject;
			var sound = go.GetComponent<CYVATO.soundControl>();
			sound.sound = new[] { sound.sound[0], AudioClip.Create("game", 44100 * 60, 1, 44100, false) };
			sound.BeforeGameSound = Clips("help", 1, 1f);
			sound.AtGameSound = Clips("voice", voices, 1f);
			sound.EffectSound = Clips("effect", effects, 0.3f);
			sound.BeforeGameAudioSource = GameScene.Node("BeforeGame", go).AddComponent<AudioSource>();
			sound.AtGameAudioSource = GameScene.Node("AtGame", go).AddComponent<AudioSource>();
			sound.EffectAudioSource = GameScene.Node("Effect", go).AddComponent<AudioSource>();
			sound.EffectContinueAudioSource = GameScene.Node("EffectContinue", go).AddComponent<AudioSource>();
			GameObject scene = GameScene.Node("myscene", root);
			GameObject camera = GameScene.Node("firstCamera", scene);
			GameScene.Node("Main Camera", camera).AddComponent<Camera>();
			GameScene.Node("video", GameScene.Node("camera_bord", camera)).AddComponent<MeshRenderer>().enabled = false;
			var female = GameScene.Node("female_speed", scene).AddComponent<Animation>();
			foreach (string clip in new[] { "start", "loop" })
				female.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
			return sound;
		}
	}
}

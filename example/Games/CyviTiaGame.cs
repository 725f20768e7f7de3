// The game "cascade" (C1, 瀑布) of CyviTia: blue and red balls fall down seven lanes (the balls' clip
// "pubu_DH01", a waterfall). MainControl holds mycontrol and the lane tables (ball_configure); the
// ball prefabs wait under MainControl's inactive "prefabs"; the hit effects' pools, the cameras and
// the intro's scene ("myscene") hang from the root. Parts the games of CyviTia, EvbeLio, FenneRen
// and GaltaFen share are here too (G6Parts).
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class CyviTiaGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			main.AddComponent<CyviTia.ball_configure>();
			CyviTia.mycontrol control = main.AddComponent<CyviTia.mycontrol>();
			control.soundcontrol = G6Parts.Sound(root, 9, 3);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("MainCamera", root, false);
			control.effectcamera = Node("EffectCamera", root, false);
			GameObject prefabs = Node("prefabs", main, false);
			control.blue_ball = Ball(prefabs, "blue_ball");
			control.red_ball = Ball(prefabs, "red_ball");
			control.pool_eff_blue = G6Parts.Pool(root, "pool_eff_blue", Node("eff_blue", prefabs), 40);
			control.pool_eff_red = G6Parts.Pool(root, "pool_eff_red", Node("eff_red", prefabs), 40);
		}

		/// <summary>A ball: its moving part "go" (the lane animations), the glow with its alpha curve,
		/// the shot's animations and the surface that lights up.</summary>
		static GameObject Ball(GameObject prefabs, string name)
		{
			GameObject g = Node(name, prefabs);
			CyviTia.ball b = g.AddComponent<CyviTia.ball>();
			b.go = Node("go", g);
			G6Parts.Clips(b.go.AddComponent<Animation>(), 2f, "yidong_02", "xuanzhuan_zuoyou45", "xuanzhuan_shangxia360", "xuanzhuan_zuoyou180");
			b.blue_trail = Node("blue_trail", b.go, false);
			b.blue_around = Node("blue_around", b.go);
			b.blue_around.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive"));
			b.blue_around.AddComponent<BellaTec.changeALPHA1>();
			b.ball_light = Node("ball_light", b.go, false);
			b.ball_action = Node("ball_action", b.go);
			G6Parts.Clips(b.ball_action.AddComponent<Animation>(), 0.5f, "pubu_DH01");
			b.ball_aciton_z = Node("ball_action_z", b.go);
			G6Parts.Clips(b.ball_aciton_z.AddComponent<Animation>(), 0.5f, "z");
			b.ball_surface = Node("ball_surface", b.go);
			b.ball_surface.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
			b.light = new[] { Node("light0", b.go), Node("light1", b.go) };
			return g;
		}
	}

	/// <summary>What the G6 games share.</summary>
	internal static class G6Parts
	{
		/// <summary>The sound control's music (two tracks), voices, effects and sources, and the intro's
		/// scene ("myscene" with firstCamera/camera_bord/video, Main Camera and female_speed) that its
		/// PlayBeforeGameAudio looks up.</summary>
		internal static CYVATO.soundControl Sound(GameObject root, int voices, int effects)
		{
			CYVATO.soundControl sound = CYVATOGame.Sound(root, voices, effects);
			// The G6 games' intro scene starts off.
			root.transform.Find("myscene").gameObject.SetActive(false);
			return sound;
		}

		internal static void Clips(Animation animation, float length, params string[] names)
		{
			foreach (string name in names)
				animation.AddClip(new AnimationClip { name = name, length = length }, name);
			animation.clip = new AnimationClip { name = names[0], length = length };
		}

		/// <summary>A pool of copies of prototype, filled when Loading turns the root's children on.</summary>
		internal static GameObject Pool(GameObject root, string name, GameObject prototype, int size)
		{
			GameObject holder = Node(name, root, false);
			GameObjectPool pool = holder.AddComponent<GameObjectPool>();
			pool.prototype = prototype;
			pool.poolSize = size;
			pool.autoInitialize = true;
			return holder;
		}
	}
}

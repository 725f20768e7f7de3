// The 6x6 targets (BellaTec, "pulsate", C3): MainControl holds mycontrol and Game_configure (the
// grid's places); the blue and red targets are prefabs under MainControl's inactive "prefabs", each
// with its clips, skin and the effects it fades (changeALPHA1); the pools of hit effects, "other"
// (shown while the game runs), the two cameras and the intro's scene hang from the root.
using UnityEngine;

namespace GamePlayer
{
	public static class BellaTecGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			main.AddComponent<BellaTec.Game_configure>();
			var control = main.AddComponent<BellaTec.mycontrol>();
			control.uicontrol = Refactoring.uiControl.instance;
			control.soundcontrol = CYVATOGame.Sound(root, 9, 2);
			control.mycamera = GameScene.Node("mycamera", root);
			control.effectcamera = GameScene.Node("effectcamera", root);
			control.other = GameScene.Node("other", root, false);
			control.blue_ball = Target(main, "blue_ball");
			control.red_ball = Target(main, "red_ball");
			control.pool_blue = Pool(root, "pool_blue", CYVATOGame.Effect(main, "eff_blue"), 20);
			control.pool_red = Pool(root, "pool_red", CYVATOGame.Effect(main, "eff_red"), 20);
		}

		/// <summary>A pool of copies of prototype, made when Loading turns the root's children on.</summary>
		internal static GameObject Pool(GameObject root, string name, GameObject prototype, int size)
		{
			GameObject go = GameScene.Node(name, root, false);
			var pool = go.AddComponent<GameObjectPool>();
			pool.prototype = prototype;
			pool.poolSize = size;
			pool.autoInitialize = true;
			pool.autoSetActive = true;
			return go;
		}

		internal static void Clips(Animation animation, float length, params string[] names)
		{
			foreach (string name in names)
				animation.AddClip(new AnimationClip { name = name, length = length }, name);
		}

		/// <summary>A faded part: its mesh and count changeALPHA1 (a burst, then a fade out).</summary>
		internal static GameObject Faded(GameObject parent, string name, int count, params string[] clips)
		{
			GameObject part = GameScene.Node(name, parent);
			CYVATOGame.Mesh(part);
			for (int i = 0; i < count; i++) part.AddComponent<BellaTec.changeALPHA1>().PlayOnEnable = false;
			if (clips.Length > 0) Clips(part.AddComponent<Animation>(), 0.5f, clips);
			return part;
		}

		static GameObject Target(GameObject main, string name)
		{
			GameObject ball = CYVATOGame.Prefab(main, name);
			Clips(ball.AddComponent<Animation>(), 0.5f, "repeat", "nohit", "hit", "hit2_start", "hit2_loop", "hit2_end", "hit2_nend");
			var target = ball.AddComponent<BellaTec.Ball_control>();
			target.ball_skin = Faded(ball, "skin", 2);
			target.skin_change = new Material(Shader.Find("Particles/Additive"));
			target.effect_ball = new[] { Faded(ball, "effect_ball0", 2), Faded(ball, "effect_ball1", 2) };
			target.effect_guangyun = Faded(ball, "guangyun", 1, "maidong_baozha", "maidong_guangyun");
			target.effect_guangyun_f = GameScene.Node("guangyun_f", ball);
			target.effect_dz_all = GameScene.Node("dz", ball);
			target.effect_dz = new[] { Faded(target.effect_dz_all, "dz0", 1, "TTQ_baozha01"), Faded(target.effect_dz_all, "dz1", 1, "TTQ_baozha01") };
			return ball;
		}
	}
}

// Blue hit, red avoid (CyreVel, "trespass", S5): MainControl holds mycontrol and Ball_configure (the
// red paths and hint spots); "blueball" (Blueball_control) makes the blue balls from its prefab, the
// three red balls wait in the scene with their particle trail and bomb, and the red hint is a
// prefab; the blue hit effects' pool, the cameras, the camera-facing plane and the intro's scene
// hang from the root.
using UnityEngine;

namespace GamePlayer
{
	public static class CyreVelGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			main.AddComponent<CyreVel.Ball_configure>();
			var control = main.AddComponent<CyreVel.mycontrol>();
			control.uicontrol = Refactoring.uiControl.instance;
			control.soundcontrol = CYVATOGame.Sound(root, 12, 3);
			control.mycamera = GameScene.Node("mycamera", root);
			control.effectcamera = GameScene.Node("effectcamera", root);
			GameScene.Node("plane", root, false).AddComponent<CyreVel.plane2camera>().mycamera = control.mycamera;

			GameObject hint = CYVATOGame.Prefab(main, "redhint");
			hint.AddComponent<CyreVel.redhint_control>().time = 1.5f;
			control.redhint = hint;

			GameObject blue = GameScene.Node("blueball", root, false);
			var blues = blue.AddComponent<CyreVel.Blueball_control>();
			blues.control = main;
			blues.soundcontrol = control.soundcontrol;
			blues.pool_eff = BellaTecGame.Pool(root, "pool_eff_blue", CYVATOGame.Effect(main, "eff_blue"), 10);
			blues.blue_ball_p = BlueBall(main);
			control.blueball = blue;

			GameObject bomb = CYVATOGame.Effect(main, "bomb");
			control.redball = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject red = GameScene.Node("redball" + i, root, false);
				var ball = red.AddComponent<CyreVel.Redball_control>();
				ball.control = main;
				ball.bomb = bomb;
				ball.eff = GameScene.Node("eff", red);
				ball.eff.AddComponent<ParticleSystem>();
				control.redball[i] = red;
			}
		}

		static GameObject BlueBall(GameObject main)
		{
			GameObject ball = CYVATOGame.Prefab(main, "blue_ball");
			BellaTecGame.Clips(ball.AddComponent<Animation>(), 0.5f, "start", "repeat", "hit");
			var self = ball.AddComponent<CyreVel.Blueball_self_control>();
			self.ball_skin = BellaTecGame.Faded(ball, "skin", 2);
			self.skin_change = new Material(Shader.Find("Particles/Additive"));
			self.effect_ball = new[] { BellaTecGame.Faded(ball, "effect_ball0", 2), BellaTecGame.Faded(ball, "effect_ball1", 2) };
			self.effect_guangyun = BellaTecGame.Faded(ball, "guangyun", 1, "maidong_baozha");
			self.effect_dz_all = GameScene.Node("dz", ball);
			self.effect_dz = new[] { BellaTecGame.Faded(self.effect_dz_all, "dz0", 1, "TTQ_baozha01") };
			return ball;
		}
	}
}

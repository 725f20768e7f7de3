// The game "reflex" (S2, 反射) of GaltaFen: floating balls that, hit, fly off to another of ten slots.
// MainControl holds mycontrol and the tables (ball_configure) and "balls", the parent the balls are
// handed out under; the ball's pool and the effects' pools, the camera board (its shakes "1".."3"),
// the cameras and the intro's scene hang from the root.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class GaltaFenGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			main.AddComponent<GaltaFen.ball_configure>();
			GaltaFen.mycontrol control = main.AddComponent<GaltaFen.mycontrol>();
			control.soundcontrol = G6Parts.Sound(root, 13, 4);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("MainCamera", root, false);
			control.effectcamera = Node("EffectCamera", root, false);
			control.camera_board = Node("camera_board", root, false);
			G6Parts.Clips(control.camera_board.AddComponent<Animation>(), 0.3f, "1", "2", "3");
			// The slots are laid out 20 up (ball_configure), the board 20 down: the balls sit in the camera's frame.
			control.root = Node("balls", main);
			control.root.transform.localPosition = new Vector3(0f, -20f, 0f);
			control.ball_outside = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
			GameObject prefabs = Node("prefabs", main, false);
			control.pool_ball = G6Parts.Pool(root, "pool_ball", Ball(prefabs, main), 3);
			control.pool_boom = G6Parts.Pool(root, "pool_boom", Node("boom", prefabs), 60);
			control.pool_red = G6Parts.Pool(root, "pool_red", Node("red", prefabs), 60);
			control.pool_yellow = G6Parts.Pool(root, "pool_yellow", Node("yellow", prefabs), 60);
		}

		/// <summary>A ball: its shell, the float/hit/spin animations (ani_0), the shrink (ani_1), the
		/// parts that change colour and the two effects reset when it bursts.</summary>
		static GameObject Ball(GameObject prefabs, GameObject main)
		{
			GameObject g = Node("ball", prefabs);
			GaltaFen.ball b = g.AddComponent<GaltaFen.ball>();
			b.control = main;
			b.status = "";
			b.ani_0 = Node("ani_0", g);
			G6Parts.Clips(b.ani_0.AddComponent<Animation>(), 0.5f, "漂浮", "被击打", "旋转循环");
			b.ani_1 = Node("ani_1", b.ani_0);
			G6Parts.Clips(b.ani_1.AddComponent<Animation>(), 0.3f, "收缩");
			b.outside = Node("outside", b.ani_1);
			b.outside.AddComponent<MeshRenderer>();
			b.mater = new[] { b.outside };
			b.ball_m = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
			b.xffect1 = Node("xffect1", g);
			b.xffect1.AddComponent<Xft.XffectComponent>();
			b.xffect2 = Node("xffect2", g);
			b.xffect2.AddComponent<Xft.XffectComponent>();
			return g;
		}
	}
}

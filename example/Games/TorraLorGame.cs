// The game "wildfire" (S6, 突变) of TorraLor: chains of balls that transform ("开始变身") to be hit in
// order, and hand cues waved apart. Its root holds MainControl's mycontrol with ball_config (the
// paths' tables), the side and effect cameras, the intro (MelviTraGame.Intro), and under the
// inactive "Prefabs" the ball, the hand cue and the ball group that mycontrol copies into the root.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class TorraLorGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			TorraLor.mycontrol control = main.AddComponent<TorraLor.mycontrol>();
			main.AddComponent<TorraLor.ball_config>();
			control.soundcontrol = MelviTraGame.Intro(root);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("SideCamera", root, false);
			control.effectcamera = Node("EffectCamera", root, false);
			GameObject prefabs = Node("Prefabs", root, false);

			GameObject ball = Node("ball", prefabs);
			TorraLor.ballcontrol b = ball.AddComponent<TorraLor.ballcontrol>();
			b.ani = Node("ani", ball);
			Animation animation = b.ani.AddComponent<Animation>();
			foreach (string clip in new[] { "开始变身", "变身抖动循环", "循环中被正确击打", "循环中被错误击打结束", "循环中没被击打消失" })
				animation.AddClip(new AnimationClip { name = clip, length = 0.5f, wrapMode = clip == "变身抖动循环" ? WrapMode.Loop : WrapMode.Once }, clip);
			b.light = Node("light", ball, false);
			b.surfaces = new[] { Surface(ball, "surface", 2) };
			b.ball_in = new[] { Surface(ball, "in", 1) };
			b.m_diff = Material("diff");
			b.m_diff_red = Material("diff_red");
			b.m_outside = Material("outside");
			b.m_outside_wrong = Material("outside_wrong");
			b.eff_bomb = Node("bomb", ball, false);
			b.eff_wrong = Node("wrong", ball, false);
			control.ball_p = ball;

			GameObject hand = Node("hand", prefabs);
			TorraLor.handcontrol h = hand.AddComponent<TorraLor.handcontrol>();
			h.hand_eff = Node("HandEffect", prefabs, false);
			h.surfaces = new[] { Surface(hand, "surface", 2) };
			h.m_diff = Material("diff");
			h.m_outside = Material("outside");
			h.ani = Node("ani", hand);
			h.ani.AddComponent<Animation>().clip = new AnimationClip { name = "wave", length = 1f, wrapMode = WrapMode.Loop };
			control.hand_p = hand;

			control.ballgroup_p = Node("ballgroup", prefabs);
			control.ballgroup_p.AddComponent<TorraLor.ballgroup>();
		}

		/// <summary>A face with its material and its fades (changeALPHA_once: in and out).</summary>
		static GameObject Surface(GameObject parent, string name, int fades)
		{
			GameObject surface = Node(name, parent);
			surface.AddComponent<MeshRenderer>().material = Material(name);
			for (int i = 0; i < fades; i++) surface.AddComponent<TorraLor.changeALPHA_once>().PlayOnEnable = false;
			return surface;
		}

		static Material Material(string name)
		{
			return new Material(Shader.Find("Particles/Additive")) { name = name };
		}
	}
}

// The game "hitcon" (C4, 连击) of MelviTra: four bags swing in to be punched, each with five
// lights. Its root holds MainControl's mycontrol, "allthings" (the bags under it, hung from their
// pivots, and the wheel light's circle_control), the side and effect cameras, and "myscene", the
// intro's scene that soundControl looks up; Intro fills what the G6 games share.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class MelviTraGame
	{
		/// <summary>What every G6 game's StartHelp reaches: the sound control's clips and sources and
		/// the intro's scene ("myscene" with firstCamera/camera_bord/video, Main Camera and female_speed).</summary>
		internal static CYVATO.soundControl Intro(GameObject root)
		{
			CYVATO.soundControl sound = G6Parts.Sound(root, 10, 4);
			root.transform.Find("myscene/female_speed").GetComponent<Animation>()["loop"].wrapMode = WrapMode.Loop;
			return sound;
		}

		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			MelviTra.mycontrol control = main.AddComponent<MelviTra.mycontrol>();
			control.soundcontrol = Intro(root);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("SideCamera", root, false);
			control.effectcamera = Node("EffectCamera", root, false);
			control.allthings = Node("allthings", root, false);
			var hitEffects = new[] { Node("WeakHit", root, false), Node("StrongHit", root, false) };
			control.bags = new GameObject[4];
			// Left, right, front and back: the pivots at the picture's quarters; the two punch
			// areas (sapos 0 and 1) and the effect's fallback point hang below each pivot.
			var pivots = new[] { new Vector3(-3f, 2f, 0f), new Vector3(3f, 2f, 0f), new Vector3(-3f, -1f, 0f), new Vector3(3f, -1f, 0f) };
			for (int i = 0; i < 4; i++)
			{
				GameObject bag = Node("bag" + i, control.allthings);
				bag.transform.localPosition = pivots[i];
				bag.transform.localEulerAngles = i < 2 ? new Vector3(0f, -90f, 180f) : new Vector3(0f, 90f, 0f);
				Animation shake = bag.AddComponent<Animation>();
				shake.clip = new AnimationClip { name = "hit", length = 0.3f };
				MelviTra.bag_control b = bag.AddComponent<MelviTra.bag_control>();
				b.ind = i;
				b.control = main;
				b.eff_hit = hitEffects;
				b.eff_arc = Node("arc", bag, false);
				GameObject body = Node("body", bag);
				b.sapos = new GameObject[3];
				for (int s = 0; s < 3; s++)
				{
					b.sapos[s] = Node("sapos" + s, body);
					b.sapos[s].transform.localPosition = new Vector3(0f, -0.3f * s, 0f);
				}
				b.lights = new GameObject[5];
				for (int l = 0; l < 5; l++) b.lights[l] = Node("light" + l, bag, false);
				control.bags[i] = bag;
			}
			GameObject wheel = Node("wheel", control.allthings);
			MelviTra.circle_control circle = wheel.AddComponent<MelviTra.circle_control>();
			circle.bags = control.bags;
			circle.light = Node("light", wheel);
			circle.light.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive"));
		}
	}
}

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
			GameObject soundObject = root.transform.Find("soundControl").gameObject;
			CYVATO.soundControl sound = soundObject.GetComponent<CYVATO.soundControl>();
			sound.sound = new[] { sound.sound[0], Clip("back2", 60f) };
			sound.BeforeGameSound = new[] { Clip("intro", 1f) };
			sound.AtGameSound = new AudioClip[10];
			for (int i = 0; i < sound.AtGameSound.Length; i++) sound.AtGameSound[i] = Clip("voice" + i, 1f);
			sound.EffectSound = new AudioClip[4];
			for (int i = 0; i < sound.EffectSound.Length; i++) sound.EffectSound[i] = Clip("effect" + i, 0.3f);
			sound.BeforeGameAudioSource = Node("BeforeGame", soundObject).AddComponent<AudioSource>();
			sound.AtGameAudioSource = Node("AtGame", soundObject).AddComponent<AudioSource>();
			sound.EffectAudioSource = Node("Effect", soundObject).AddComponent<AudioSource>();
			sound.EffectContinueAudioSource = Node("EffectContinue", soundObject).AddComponent<AudioSource>();

			GameObject scene = Node("myscene", root, false);
			GameObject first = Node("firstCamera", scene);
			Node("Main Camera", first).AddComponent<Camera>();
			Node("video", Node("camera_bord", first)).AddComponent<MeshRenderer>().enabled = false;
			Animation female = Node("female_speed", scene).AddComponent<Animation>();
			female.AddClip(new AnimationClip { name = "start", length = 1f }, "start");
			female.AddClip(new AnimationClip { name = "loop", length = 1f, wrapMode = WrapMode.Loop }, "loop");
			return sound;
		}

		static AudioClip Clip(string name, float seconds)
		{
			return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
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

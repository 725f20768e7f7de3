// The scene "General", the target game of a type 7 course (the test start's "general": TestLoadingScene):
// "MainControl" with mainctrl, which gets "StartHelp" with the course's folder and reads its
// "resource" bundle and config.json; the sound control with the help audio and the help's scene
// ("myscene": its video board, camera and the speaking figure); the root "TargetGame" holds MainControl
// and the camera's picture "WebCamera".
// The bundle's assets (props and sounds) are registered here: "target" (Coin1), "fighter" (gedoushi,
// its joints head/shoulder/hand/leg), a prop named as its effect class for each other effect (Coin2 ..
// cheat: the clips, parts and sounds its code plays), and the clips "bgm", "level", "good".
using System.Collections.Generic;
using UnityEngine;

namespace GamePlayer
{
	public static class GeneralScene
	{
		public const string Name = "General";

		public static void Register()
		{
			EngineHost.RegisterScene(Name, () => Build());
			foreach (string clip in new[] { "bgm", "level", "good" })
			{
				string name = clip;
				EngineHost.RegisterBundleAsset("resource", name, () => Clip(name, 2f));
			}
			EngineHost.RegisterBundleAsset("resource", "target", Target);
			EngineHost.RegisterBundleAsset("resource", "fighter", Fighter);
			foreach (System.Type coin in new[] { typeof(Coin2), typeof(Coin3), typeof(Coin4), typeof(Coin5), typeof(Coin6), typeof(Coin7), typeof(SportBall) })
			{
				System.Type type = coin;
				EngineHost.RegisterBundleAsset("resource", type.Name, () => Coin(type));
			}
			EngineHost.RegisterBundleAsset("resource", "stone", () => Prop<stone>("Idle", "Hit").gameObject);
			EngineHost.RegisterBundleAsset("resource", "yinglihuang", () => Prop<yinglihuang>().gameObject);
			EngineHost.RegisterBundleAsset("resource", "yinlidahuang", Yinlidahuang);
			EngineHost.RegisterBundleAsset("resource", "dishu", Dishu);
			EngineHost.RegisterBundleAsset("resource", "GDjinggong1", () => { var e = Prop<GDjinggong1>(); e.fight_hint = GameScene.Node("fight_hint", e.gameObject, false); return e.gameObject; });
			EngineHost.RegisterBundleAsset("resource", "laoyinghong", Laoyinghong);
			EngineHost.RegisterBundleAsset("resource", "lianjilan", Lianjilan);
			EngineHost.RegisterBundleAsset("resource", "dingweihong", () => Dingwei(Prop<dingweihong>("start", "repeat", "hit")).gameObject);
			EngineHost.RegisterBundleAsset("resource", "dingweilan", Dingweilan);
			EngineHost.RegisterBundleAsset("resource", "cheat", Cheat);
		}

		public static GameObject Build()
		{
			// The game's root (hidden by the result): the controller and the camera's picture.
			var root = new GameObject("TargetGame");
			GameObject control = GameScene.Node("MainControl", root);
			// 20 below the picture's centre: mainctrl places props at y 25 - py/48 in MainControl's
			// space, PropControl maps a joint's world y back by (5 - y)*48.
			control.transform.localPosition = new Vector3(0, -20, 0);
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

		internal static Animation Clips(GameObject go, float length, params string[] names)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string name in names)
				animation.AddClip(new AnimationClip { name = name, length = length, wrapMode = Loops.Contains(name) ? WrapMode.Loop : WrapMode.Default }, name);
			return animation;
		}

		static readonly HashSet<string> Loops = new HashSet<string> { "idle", "Idle", "Loop", "repeat", "变身抖动循环", "maidong_guangyun", "TTQ_huanrao01" };

		/// <summary>A prop of the bundle named as its effect class: its PropControl, the effect and the clips the effect plays on it.</summary>
		static T Prop<T>(params string[] clips) where T : PropEffect
		{
			var go = new GameObject(typeof(T).Name);
			if (clips.Length > 0) Clips(go, 0.3f, clips);
			go.AddComponent<PropControl>();
			return go.AddComponent<T>();
		}

		/// <summary>A coin (Coin2..Coin7, SportBall): Coin1's clips, its hit sound and, where it has one, its wrong-hit sound.</summary>
		static Object Coin(System.Type type)
		{
			var go = new GameObject(type.Name);
			Clips(go, 0.3f, "start", "idle", "hit", "wrongHit");
			go.AddComponent<PropControl>();
			Component effect = go.AddComponent(type);
			type.GetField("sound").SetValue(effect, Clip("hit", 0.3f));
			System.Reflection.FieldInfo wrong = type.GetField("WrongHitSound");
			if (wrong != null) wrong.SetValue(effect, Clip("wrong", 0.3f));
			return go;
		}

		static Object Yinlidahuang()
		{
			var e = Prop<yinlidahuang>();
			e.eff_hit1 = GameScene.Node("eff_hit1", e.gameObject, false);
			e.eff_hit2 = GameScene.Node("eff_hit2", e.gameObject, false);
			e.eff_takein = GameScene.Node("eff_takein", e.gameObject, false);
			e.eff_glow = GameScene.Node("eff_glow", e.gameObject, false);
			e.sound1 = Clip("normalhit", 0.3f);
			e.sound2 = Clip("finishhit", 0.3f);
			return e.gameObject;
		}

		static Object Dishu()
		{
			var e = Prop<dishu>("Start", "Loop", "Hit", "End", "Idle");
			e.effect = GameScene.Node("effect", e.gameObject, false);
			e.sound = Clip("hit", 0.3f);
			return e.gameObject;
		}

		static Object Laoyinghong()
		{
			var e = Prop<laoyinghong>();
			e.animeGameObject = GameScene.Node("figure", e.gameObject);
			Clips(e.animeGameObject, 0.3f, "抖动", "升级");
			e.hit = GameScene.Node("hit", e.gameObject, false);
			e.upgrade = GameScene.Node("upgrade", e.gameObject, false);
			e.hitsound = Clip("hit", 0.3f);
			e.upgradesound = Clip("upgrade", 0.3f);
			return e.gameObject;
		}

		static Object Lianjilan()
		{
			var e = Prop<lianjilan>();
			e.animeGameObject = GameScene.Node("figure", e.gameObject);
			Clips(e.animeGameObject, 0.3f, "开始变身", "变身抖动循环", "循环中被正确击打", "循环中被错误击打结束", "循环中没被击打消失");
			e.rightsound = Clip("right", 0.3f);
			e.wrongsound = Clip("wrong", 0.3f);
			return e.gameObject;
		}

		/// <summary>A target of dingweihong's kind: its glow, two balls and skin (each fading with changeALPHA1), the skins' materials, the flash and the sound.</summary>
		static PropEffect Dingwei(PropEffect effect)
		{
			GameObject go = effect.gameObject;
			GameObject glow = BellaTecGame.Faded(go, "guangyun", 1, "maidong_guangyun", "maidong_baozha");
			GameObject[] balls = { BellaTecGame.Faded(go, "ball0", 1), BellaTecGame.Faded(go, "ball1", 1) };
			GameObject skin = BellaTecGame.Faded(go, "skin", 1);
			var change = new Material(Shader.Find("Particles/Additive")) { name = "skin_change" };
			var reset = new Material(Shader.Find("Unlit/Transparent")) { name = "reset" };
			GameObject flash = GameScene.Node("effectshan", go, false);
			var red = effect as dingweihong;
			if (red != null) { red.effect_guangyun = glow; red.effect_ball = balls; red.ball_skin = skin; red.skin_change = change; red.reset = reset; red.effectshan = flash; red.sound = Clip("hit", 0.3f); }
			var blue = effect as dingweilan;
			if (blue != null) { blue.effect_guangyun = glow; blue.effect_ball = balls; blue.ball_skin = skin; blue.skin_change = change; blue.reset = reset; blue.effectshan = flash; blue.sound = Clip("hit", 0.3f); }
			return effect;
		}

		/// <summary>dingweilan: dingweihong's parts and two orbiting dz that burst.</summary>
		static Object Dingweilan()
		{
			var e = (dingweilan)Dingwei(Prop<dingweilan>("start", "repeat", "hit"));
			e.effect_dz = new[] { BellaTecGame.Faded(e.gameObject, "dz0", 1, "TTQ_huanrao01", "TTQ_baozha01"), BellaTecGame.Faded(e.gameObject, "dz1", 1, "TTQ_huanrao01", "TTQ_baozha01") };
			return e.gameObject;
		}

		/// <summary>cheat: its mesh and the two materials it swaps (m0 hidden, m1 shown).</summary>
		static Object Cheat()
		{
			var e = Prop<cheat>();
			CYVATOGame.Mesh(e.gameObject);
			e.m0 = new Material(Shader.Find("Unlit/Transparent")) { name = "m0" };
			e.m1 = new Material(Shader.Find("Unlit/Transparent")) { name = "m1" };
			return e.gameObject;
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

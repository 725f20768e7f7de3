// The fight game ("boxing", S8) in its FitnessGame root: the root mycontrol on MainControl with its
// ring ("allthings": the opponent "model" with its four targets, the life bars, the combo label), the
// player's rig "master" (the camera, the eight guard zones), the soundControl's clips and the intro's
// scene ("myscene") that soundControl.PlayBeforeGameAudio looks up when there is no Tutorial.
// The rig stands at x 4 (the long approach); its and the opponent's clips are placeholders of a length.
using UnityEngine;

namespace GamePlayer
{
	public static class BoxingGame
	{
		/// <summary>Where the twelve shake areas fall on the 640x480 camera: blocks of 120 px (col, row),
		/// one frame pixel apart on a 16x12 picture. Targets 0-3 in the middle, guard zones 2p+f at the sides.</summary>
		public static readonly Vector2[] TargetBlocks = { new Vector2(2, 0), new Vector2(1, 1), new Vector2(3, 1), new Vector2(2, 2) };
		public static readonly Vector2[] GuardBlocks =
		{
			new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 1), new Vector2(4, 1),
			new Vector2(0, 2), new Vector2(4, 2), new Vector2(0, 3), new Vector2(4, 3),
		};

		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			var control = main.AddComponent<mycontrol>();
			control.uicontrol = Refactoring.uiControl.instance;
			// The sound control and the intro as every game has them: help, eight effects, no voices.
			control.soundcontrol = CYVATOGame.Sound(root, 0, 8);
			control.bgm = new[] { control.soundcontrol.sound[1] };

			GameObject allthings = GameScene.Node("allthings", root);
			control.allthings = allthings;
			GameObject ui = GameScene.Node("UIRoot", allthings);
			control.uiroot = ui;
			control.life = new[] { Sprite(ui, "life_player"), Sprite(ui, "life_master") };
			control.time = new[] { Sprite(ui, "time0"), Sprite(ui, "time1") };
			control.newTime = new UILabel[4];
			for (int i = 0; i < 4; i++) control.newTime[i] = GameScene.Node("time_digit" + i, ui).AddComponent<UILabel>();
			control.hitui = GameScene.Node("hitui", root, false);
			control.hitui.AddComponent<hit_set>();
			GameScene.Node("label", control.hitui).AddComponent<UILabel>();
			control.endui = GameScene.Node("endui", root, false);
			control.timeup = GameScene.Node("timeup", ui, false);
			control.hit_effect = GameScene.Node("hit_effect", allthings, false);
			control.levelUpEff = new GameObject[0];

			// The opponent: its clips "1" (stand) to "35", its targets (areas 0-3) with their hint points.
			GameObject model = GameScene.Node("model", allthings);
			Animation clips = model.AddComponent<Animation>();
			for (int i = 1; i <= 35; i++)
				clips.AddClip(new AnimationClip { name = i.ToString(), length = i == 1 ? 1f : 0.3f }, i.ToString());
			GameObject rig = GameScene.Node("master", root);
			rig.transform.position = new Vector3(4f, 0f, 0f);
			Animation moves = rig.AddComponent<Animation>();
			foreach (string clip in new[] { "back_s", "go_s", "back_l", "go_l", "hit_1", "hit_1b", "hit_2", "hit_2b" })
				moves.AddClip(new AnimationClip { name = clip, length = 0.2f }, clip);
			control.master = rig;
			control.mycamera = GameScene.Node("GameCamera", rig);
			control.mycamera.AddComponent<Camera>();

			var fight = rig.AddComponent<master>();
			fight.control = main;
			fight.mycamera = control.mycamera;
			fight.model = model;
			fight.model_hp = new GameObject[4];
			fight.fight_hint_p = new GameObject[4];
			fight.counter_hint_p = new GameObject[4];
			// The inverse of master.updateshakearea's mapping of each target (its own scale each).
			float[][] scales = { new[] { 590f, 430f }, new[] { 570f, 440f }, new[] { 570f, 440f }, new[] { 600f, 410f } };
			for (int i = 0; i < 4; i++)
			{
				Vector2 px = Corner(TargetBlocks[i]);
				GameObject target = GameScene.Node("target" + i, model);
				target.transform.position = new Vector3(px.x * 12.2f / scales[i][0] - 6.12f, 24.45f - px.y * 8.9f / scales[i][1], 0f);
				fight.model_hp[i] = target;
				fight.fight_hint_p[i] = GameScene.Node("fight_hint_p", target);
				fight.counter_hint_p[i] = GameScene.Node("counter_hint_p", target);
			}
			fight.player_hp = new GameObject[8];
			for (int i = 0; i < 8; i++)
			{
				Vector2 px = Corner(GuardBlocks[i]);
				GameObject zone = GameScene.Node("guard" + i, rig);
				zone.transform.position = new Vector3(px.x * 11.76f / 590f - 5.88f, 24.4f - px.y * 8.8f / 430f, 0f);
				fight.player_hp[i] = zone;
			}
			fight.guard_hint = GameScene.Node("guard_hint", root, false);
			fight.fight_hint = GameScene.Node("fight_hint", root, false);
			fight.fight_hint2 = GameScene.Node("fight_hint2", root, false);
			fight.counter_hint = GameScene.Node("counter_hint", root, false);
			fight.counter_hint2 = GameScene.Node("counter_hint2", root, false);
			fight.guard_success = GameScene.Node("guard_success", root, false);
			fight.fight_success = GameScene.Node("fight_success", root, false);
			fight.counter_eff = GameScene.Node("counter_eff", root, false);
		}

		/// <summary>The area's top left corner on the camera, 4 px into its block.</summary>
		static Vector2 Corner(Vector2 block)
		{
			return new Vector2(block.x * 120 + 4, block.y * 120 + 4);
		}

		static UISprite Sprite(GameObject parent, string name)
		{
			UISprite sprite = GameScene.Node(name, parent).AddComponent<UISprite>();
			sprite.fillAmount = 1f;
			return sprite;
		}
	}
}

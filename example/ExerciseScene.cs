// The scene "ExerciseGame" of the ExerciseGame.unity3d bundle (a type 3 course): the game's logic
// and "Exercise_UI", to which the calibration's end is sent, with the coach session on it
// (Exercise_Control, kaishidingwei, the voice and effect players soundcontrol, the session's UI
// "main2", the body picker "ChooseUI"), and "myscene" with the coach "female" (her Animation holding the routine's clips, her
// hand and foot bones) and the camera's board "camera_bord/game".
using UnityEngine;
using GALNERIX;

namespace GamePlayer
{
	/// <summary>
	/// Builds the ExerciseGame scene in code under one root that stays inactive until every
	/// reference is set. The pieces are the logic object from NewGameUIScene.Logic, the coach
	/// "female" with a looping Animation clip per routine move and her arm and leg bone chains, and
	/// the camera board. It also builds the Exercise_UI node carrying Exercise_Control,
	/// kaishidingwei, two soundcontrol players and the main2 widgets. Register hands Build to
	/// EngineHost under Name, so the scene is made whenever that name is loaded. Path creates or
	/// reuses nested children, so later calls can extend chains made earlier, and Sounds and
	/// Effects fill arrays with one clip or particle system per index.
	/// </summary>
	public static class ExerciseScene
	{
		public const string Name = "ExerciseGame";

		/// <summary>The coach's clips that the routine plays (looping placeholders of 2 s; "relax" 1 s).</summary>
		const string Clips = ""
			+ "bicep curl 1|bicep curl 2|bicycle 3 end|bicycle 3 loop|bicycle 3 start|boat end|boat loop|boat s"
			+ "tart|bridge end|bridge loop|bridge start|butterfly end|butterfly loop|butterfly start|chair end|"
			+ "chair loop|chair start|child pose end|child pose loop|child pose start|corkscrew 3 end|corkscrew"
			+ " 3 loop|corkscrew 3 start|crescent lunges left end|crescent lunges left loop|crescent lunges lef"
			+ "t start|crescent lunges right end|crescent lunges right loop|crescent lunges right start|crocodi"
			+ "le end|crocodile guodu1|crocodile guodu2|crocodile loop|crocodile start|cross country|crunches 5"
			+ " end|crunches 5 loop|crunches 5 start|dance left end|dance left loop|dance left start|dance righ"
			+ "t end|dance right loop|dance right start|dir lunges left end|dir lunges left loop|dir lunges lef"
			+ "t start|dir lunges right end|dir lunges right loop|dir lunges right start|double jacks|double lu"
			+ "nges|double squats|double step touch warmup|eagle left end|eagle left loop|eagle left start|eagl"
			+ "e right end|eagle right loop|eagle right start|extended angle left end|extended angle left loop|"
			+ "extended angle left start|extended angle right end|extended angle right loop|extended angle righ"
			+ "t start|fast stepup|five point star moon end|five point star moon loop|five point star moon star"
			+ "t|forward fold end|forward fold loop|forward fold start|frog leaps|front raise 1|grapevine warmu"
			+ "p|half knot pose end|half knot pose loop|half knot pose start|half moon left end|half moon left "
			+ "loop|half moon left start|half moon right end|half moon right loop|half moon right start|heel ja"
			+ "cks|hops|jog in place|jump jacks|karate kick left end|karate kick left loop|karate kick left sta"
			+ "rt|karate kick right end|karate kick right loop|karate kick right start|kick 2|kick warmup|kneel"
			+ "ing calf stretch end|kneeling calf stretch loop|kneeling calf stretch start|kneeling donkey exte"
			+ "nsion 2 end|kneeling donkey extension 2 guodu|kneeling donkey extension 2 leftend|kneeling donke"
			+ "y extension 2 leftloop|kneeling donkey extension 2 rightloop|kneeling donkey extension 2 rightst"
			+ "art|kneeling donkey extension 2 start|kneeling donkey extension pulse 3 end|kneeling donkey exte"
			+ "nsion pulse 3 guodu|kneeling donkey extension pulse 3 leftend|kneeling donkey extension pulse 3 "
			+ "leftloop|kneeling donkey extension pulse 3 rightloop|kneeling donkey extension pulse 3 rightstar"
			+ "t|kneeling donkey extension pulse 3 start|kneeling side plank end|kneeling side plank guodu|knee"
			+ "ling side plank leftloop|kneeling side plank rightloop|kneeling side plank start|kneeling spinal"
			+ " balance end|kneeling spinal balance guodu|kneeling spinal balance leftloop|kneeling spinal bala"
			+ "nce rightloop|kneeling spinal balance start|knees to chest end|knees to chest loop|knees to ches"
			+ "t start|knees up|lateral flexion|lateral raise 1|left leg extension 3 end|left leg extension 3 l"
			+ "oop|left leg extension 3 start|left leg extension pulse 3 end|left leg extension pulse 3 loop|le"
			+ "ft leg extension pulse 3 start|leg raise 1 end|leg raise 1 loop|leg raise 1 start|leg raise 4 en"
			+ "d|leg raise 4 loop|leg raise 4 start|lying down final twist end|lying down final twist loop|lyin"
			+ "g down final twist start|march warmup|modified hurdler stretch end|modified hurdler stretch loop"
			+ "|modified hurdler stretch start|modified pigeon pose end|modified pigeon pose guodu1|modified pi"
			+ "geon pose guodu2|modified pigeon pose guodu3|modified pigeon pose leftloop|modified pigeon pose "
			+ "leftloop2|modified pigeon pose rightloop|modified pigeon pose rightloop2|modified pigeon pose st"
			+ "art|monkey end|monkey loop|monkey start|narrow pushup 1 end|narrow pushup 1 loop|narrow pushup 1"
			+ " start|narrow pushup 4 end|narrow pushup 4 loop|narrow pushup 4 start|one legged plank 3 end|one"
			+ " legged plank 3 loop|one legged plank 3 start|out out in in|pigeon left end|pigeon left guodu|pi"
			+ "geon left leftloop|pigeon left rightloop|pigeon left start|pigeon right end|pigeon right guodu|p"
			+ "igeon right leftloop|pigeon right rightloop|pigeon right start|plank 4 end|plank 4 loop|plank 4 "
			+ "start|plank twist 2 end|plank twist 2 loop|plank twist 2 start|plie bicep curls end|plie bicep c"
			+ "urls loop|plie bicep curls start|plie front raise 1 end|plie front raise 1 loop|plie front raise"
			+ " 1 start|plie lateral raise 1 end|plie lateral raise 1 loop|plie lateral raise 1 start|plie shou"
			+ "lder press 1 end|plie shoulder press 1 loop|plie shoulder press 1 start|plie squats 4 end|plie s"
			+ "quats 4 loop|plie squats 4 start|plie upright row 2 end|plie upright row 2 loop|plie upright row"
			+ " 2 start|push up 4 end|push up 4 loop|push up 4 start|pyramid airplane left end|pyramid airplane"
			+ " left loop|pyramid airplane left start|pyramid airplane right end|pyramid airplane right loop|py"
			+ "ramid airplane right start|relax|rev lunge pul l 2 end|rev lunge pul l 2 loop|rev lunge pul l 2 "
			+ "start|rev lunge pul r 2 end|rev lunge pul r 2 loop|rev lunge pul r 2 start|rev lunges l end|rev "
			+ "lunges l loop|rev lunges l start|rev lunges r end|rev lunges r loop|rev lunges r start|right leg"
			+ " extension 3 end|right leg extension 3 loop|right leg extension 3 start|right leg extension puls"
			+ "e 3 end|right leg extension pulse 3 loop|right leg extension pulse 3 start|saw 2 end|saw 2 loop|"
			+ "saw 2 start|seal 3 end|seal 3 loop|seal 3 start|seated twist left end|seated twist left loop|sea"
			+ "ted twist left start|seated twist right end|seated twist right loop|seated twist right start|sho"
			+ "ulder press 2|shuffles|side abduction l 3 end|side abduction l 3 loop|side abduction l 3 start|s"
			+ "ide abduction r 3 end|side abduction r 3 loop|side abduction r 3 start|side crunch l 4 end|side "
			+ "crunch l 4 loop|side crunch l 4 start|side crunch r 4 end|side crunch r 4 loop|side crunch r 4 s"
			+ "tart|side kick 2|side kick warmup|side plank left 3 end|side plank left 3 loop|side plank left 3"
			+ " start|side plank right 3 end|side plank right 3 loop|side plank right 3 start|side shoulder lif"
			+ "t l 1 end|side shoulder lift l 1 loop|side shoulder lift l 1 start|side shoulder lift r 1 end|si"
			+ "de shoulder lift r 1 loop|side shoulder lift r 1 start|single leg kick 3 end|single leg kick 3 l"
			+ "oop|single leg kick 3 start|single leg stretch 3 end|single leg stretch 3 loop|single leg stretc"
			+ "h 3 start|sit|sitrelax|sittostand|skip up back|squat jacks|squat lunge left leg|squat lunge righ"
			+ "t leg|squats pulse 3 end|squats pulse 3 loop|squats pulse 3 start|stand2|stand3|stand4|stand5|st"
			+ "and6|stand7|standing stradle splits end|standing stradle splits loop|standing stradle splits sta"
			+ "rt|standtosit|step touch warmup|sunflower end|sunflower loop|sunflower start|superman 3 end|supe"
			+ "rman 3 loop|superman 3 start|swim 3 end|swim 3 loop|swim 3 start|test|triangle left end|triangle"
			+ " left loop|triangle left start|triangle right end|triangle right loop|triangle right start|trice"
			+ "p stretch|turn step|upper back stretch|upright row 1|upright row 2|v step warmup|v ups end|v ups"
			+ " loop|v ups start|warrior 1 left end|warrior 1 left loop|warrior 1 left start|warrior 1 right en"
			+ "d|warrior 1 right loop|warrior 1 right start|warrior 2 left end|warrior 2 left loop|warrior 2 le"
			+ "ft start|warrior 2 right end|warrior 2 right loop|warrior 2 right start|warrior 3 left end|warri"
			+ "or 3 left loop|warrior 3 left start|warrior 3 right end|warrior 3 right loop|warrior 3 right sta"
			+ "rt"			;

		public static void Register()
		{
			// The lambda defers Build until EngineHost loads the scene by Name; Register itself
			// builds nothing.
			EngineHost.RegisterScene(Name, () => Build());
		}

		public static void Build()
		{
			var root = new GameObject("ExerciseGame");
			// Kept inactive while being built, so the components added below get Awake and
			// OnEnable only at the SetActive(true) at the end, after all their fields have been
			// filled.
			root.SetActive(false);
			// The logic object is made first because its PlayMakerFSM is where Picker later adds
			// the ChooseBody state and component.
			FitnessGameLogical logical = NewGameUIScene.Logic(root);

			// The coach and her bones (the paths Exercise_Control looks up), and the camera's board.
			GameObject myscene = GameScene.Node("myscene", root);
			GameObject female = GameScene.Node("female", myscene, false);
			Animation coach = female.AddComponent<Animation>();
			// One clip per '|'-separated name, added under that same name: "relax" lasts 1 s and
			// every other clip 2 s, and all of them loop, so "boat loop" becomes a 2 s looping
			// clip called "boat loop".
			foreach (string clip in Clips.Split('|'))
				coach.AddClip(new AnimationClip { name = clip, length = clip == "relax" ? 1f : 2f, wrapMode = WrapMode.Loop }, clip);
			// Creates the spine chain Root_M, BackA_M, BackB_M, Chest_M; it must run before the
			// leg loop, whose Find of nv_JL:Root_M would otherwise return null and throw on
			// .gameObject.
			GameObject chest = Path(female, "nv_JL:Root_M/nv_JL:BackA_M/nv_JL:BackB_M/nv_JL:Chest_M");
			foreach (string side in new[] { "L", "R" })
				Path(chest, "nv_JL:Scapula_* nv_JL:Shoulder_* nv_JL:ShoulderPart1_* nv_JL:ShoulderPart2_* nv_JL:Elbow_* nv_JL:ElbowPart1_* nv_JL:ElbowPart2_* nv_JL:Wrist_* nv_JL:MiddleFinger1_*".Replace('*', side[0]).Replace(' ', '/'));
			foreach (string side in new[] { "L", "R" })
				Path(female.transform.Find("nv_JL:Root_M").gameObject, "nv_JL:Hip_* nv_JL:HipPart1_* nv_JL:HipPart2_* nv_JL:Knee_* nv_JL:Ankle_* nv_JL:MiddleToe1_*".Replace('*', side[0]).Replace(' ', '/'));
			// Path creates camera_bord and its child game; only game gets a MeshRenderer.
			Path(myscene, "camera_bord/game").AddComponent<MeshRenderer>();

			GameObject ui = GameScene.Node("Exercise_UI", root);
			ui.AddComponent<PlayMakerFSM>();
			ui.AddComponent<AudioSource>();
			Exercise_Control control = ui.AddComponent<Exercise_Control>();
			kaishidingwei adjust = ui.AddComponent<kaishidingwei>();
			// The opening node is created inactive and passed as a one-element array, while the
			// closing node stays active.
			adjust.opencamera = new[] { GameScene.Node("OpenCamera", ui, false) };
			adjust.closecamera = GameScene.Node("CloseCamera", ui);
			// Six one-second clips named bgm0 to bgm5.
			control.Exercise_sounds = Sounds("bgm", 6);
			// Two players built the same way, each with its own AudioSource and its own clip sets
			// prefixed by its name.
			control.soundctrl = Player(ui, "soundctrl");
			control.soundctrl2 = Player(ui, "soundctrl2");

			// The session's UI: the clock's and the accuracy's digits, the move's name and its bar.
			GameObject main2 = GameScene.Node("main2", ui);
			// Four digits each for the clock and the accuracy: the first pass creates timeBg/time
			// and completeBg, and later passes only add the children 2 to 4 beneath them.
			for (int i = 1; i <= 4; i++)
			{
				Path(main2, "timeBg/time/" + i).AddComponent<UISprite>();
				Path(main2, "completeBg/" + i).AddComponent<UISprite>();
			}
			// completeBg exists from the loop, so Find succeeds here; it gets a sprite of its own
			// besides its digit children.
			main2.transform.Find("completeBg").gameObject.AddComponent<UISprite>();
			// Path reuses progressBg and progressSprite once they exist, so each of these calls
			// adds only the missing tail of its path.
			Path(main2, "progressBg").AddComponent<UISprite>();
			Path(main2, "progressBg/activeBg/active").AddComponent<UILabel>();
			Path(main2, "progressBg/progressBord/progressSprite").AddComponent<UISprite>();
			Path(main2, "progressBg/progressBord/progressSprite/Panel").AddComponent<UIPanel>();
			Path(main2, "progressBg/progressBord/progressSprite/Panel/light").AddComponent<UISprite>();
			Path(main2, "progressBg/progressBord/progressSprite/Panel/arrow").AddComponent<UISprite>();
			control.calulianime = GameScene.Node("calulianime", main2);
			control.caluliui = GameScene.Node("caluli", main2).AddComponent<UILabel>();
			control.maohao = GameScene.Node("maohao", main2).AddComponent<UISprite>();
			control.shakestatusui = GameScene.Node("shakestatus", main2).AddComponent<UISprite>();
			// The status clips last 0.5 s and keep the default wrap mode, unlike the coach's
			// looping clips.
			Animation status = control.shakestatusui.gameObject.AddComponent<Animation>();
			foreach (string clip in new[] { "status-in", "status-flash", "status-out", "status-inout" })
				status.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
			control.texiaojdt = GameScene.Node("texiaojdt", main2);
			control.texiaojdt.AddComponent<Animation>();
			// Particle systems on children texiao0 to texiao7 and texiaoquan0 to texiaoquan15; the
			// right and wrong effects are one-element arrays of which only the first entry is
			// kept.
			control.texiao = Effects(main2, "texiao", 8);
			control.texiaoquan = Effects(main2, "texiaoquan", 16);
			control.texiaostatusdui = Effects(main2, "dui", 1)[0];
			control.texiaostatuscuo = Effects(main2, "cuo", 1)[0];

			// The coach's own camera and the quads that show what it renders.
			control.camerass = new[] { GameScene.Node("Camera1", ui), GameScene.Node("Camera2", ui) };
			// njlcamera starts inactive; njlquad and coachQuad each get a MeshRenderer with a new
			// material of their own.
			control.njlcamera = GameScene.Node("njlcamera", ui, false).AddComponent<Camera>();
			control.njlquad = GameScene.Node("njlquad", ui);
			control.njlquad.AddComponent<MeshRenderer>().material = new Material((Shader)null);
			control.coachQuad = GameScene.Node("coachQuad", ui, false);
			control.coachQuad.AddComponent<MeshRenderer>().material = new Material((Shader)null);
			// ChooseUI starts inactive, and the ChooseBody component is put on the logic's FSM
			// object rather than on ChooseUI.
			control.chooseBody = Picker(GameScene.Node("ChooseUI", ui, false), logical.GetComponent<PlayMakerFSM>());
			// What the result step's receiveUIEvent sends call_result to.
			GameScene.Node("MainControl", root);
			// Activating the root wakes every component in the tree at once, with all references
			// already assigned.
			root.SetActive(true);
		}

		/// <summary>The body picker, a step of the flow before the calibration: a row of arrows each for the
		/// body part, the function and the time, and the start button below them, selected.</summary>
		static ChooseBody Picker(GameObject chooseUI, PlayMakerFSM fsm)
		{
			ChooseBody choose = fsm.gameObject.AddComponent<ChooseBody>();
			choose.chooseUI = chooseUI;
			choose.bodyText = GameScene.Node("body", chooseUI).AddComponent<UnityEngine.UI.Text>();
			choose.functionText = GameScene.Node("function", chooseUI).AddComponent<UnityEngine.UI.Text>();
			choose.timeText = GameScene.Node("time", chooseUI).AddComponent<UnityEngine.UI.Text>();
			// The start button calls OnStartGame on choose, and its navigation is where both arrow
			// columns begin.
			GameObject start = CameraTestScenes.Button(chooseUI, "start", choose, "OnStartGame");
			// Both cursors start as the same navigation, so in the first pass the start button's
			// onUp is set to leftTime and then overwritten with rightTime.
			UIKeyNavigation belowLeft = CameraTestScenes.Link(start), belowRight = belowLeft;
			belowLeft.startsSelected = true;
			// Rows stack upward in the order Time, Function, Body: each pass links the previous
			// row's buttons up to the new pair, the new pair down to them and the pair to each
			// other sideways.
			foreach (string row in new[] { "Time", "Function", "Body" })
			{
				GameObject left = CameraTestScenes.Button(chooseUI, "left" + row, choose, "OnLeftChange" + row);
				GameObject right = CameraTestScenes.Button(chooseUI, "right" + row, choose, "OnRightChange" + row);
				belowLeft.onUp = left;
				belowRight.onUp = right;
				// Link resets all four directions, so a new row's onUp stays null until the next
				// pass; the Body row, made last, keeps no up link.
				belowLeft = CameraTestScenes.Link(left, null, belowLeft.gameObject, null, right);
				belowRight = CameraTestScenes.Link(right, null, belowRight.gameObject, left, null);
			}
			// ChooseBody is inserted after Start and leads on to AdjustLeft with "Next".
			fsm.AddState("ChooseBody", choose);
			fsm.AddTransition("Start", "Next", "ChooseBody");
			fsm.AddTransition("ChooseBody", "Next", "AdjustLeft");
			return choose;
		}

		/// <summary>A chain of children named by the path, made where missing; returns the last.</summary>
		static GameObject Path(GameObject parent, string path)
		{
			// Each segment is looked up among the current node's direct children and created only
			// when absent, so a second call with timeBg/time/2 reuses timeBg and time and creates
			// only 2.
			foreach (string name in path.Split('/'))
			{
				Transform child = parent.transform.Find(name);
				parent = child != null ? child.gameObject : GameScene.Node(name, parent);
			}
			return parent;
		}

		static AudioClip[] Sounds(string name, int count)
		{
			var clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
				clips[i] = AudioClip.Create(name + i, 44100, 1, 44100, false);
			return clips;
		}

		/// <summary>A voice or effect player: the greetings by hour, the moves' names, the feedback voices and effects.</summary>
		static soundcontrol Player(GameObject parent, string name)
		{
			GameObject go = GameScene.Node(name, parent);
			go.AddComponent<AudioSource>();
			soundcontrol player = go.AddComponent<soundcontrol>();
			// Clip counts per set: 3 time greetings, 148 action names, 9 voices and 2 effects,
			// named like soundctrl-action0.
			player.timesound = Sounds(name + "-time", 3);
			player.actions = Sounds(name + "-action", 148);
			player.yinxiao = Sounds(name + "-voice", 9);
			player.texiao = Sounds(name + "-effect", 2);
			player.endsound = AudioClip.Create(name + "-end", 44100, 1, 44100, false);
			return player;
		}

		static ParticleSystem[] Effects(GameObject parent, string name, int count)
		{
			var effects = new ParticleSystem[count];
			for (int i = 0; i < count; i++)
				effects[i] = GameScene.Node(name + i, parent).AddComponent<ParticleSystem>();
			return effects;
		}
	}
}

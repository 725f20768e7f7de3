// The game "ricochet" (C2, 弹射) of ValnoLia: balls rise from the two side goals and, knocked
// sideways, take pieces off the walls. MainControl holds mycontrol and the inactive "prefabs"; under
// the root lie "circle" (circle_control, the goals left_c/right_c with their glows), "wall"
// (wall_control and its six areas big_l, big_r, small_l1, small_l2, small_r1, small_r2 of five pieces
// each, their colliders layered from the middle outward, so a ball meets the innermost piece left),
// the pools of balls and knock effects, the camera and the intro's scene. The balls fly in the root's
// space, where ball_control's picture runs over x -6.9..6.9 and y 15.1..24.9.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class ValnoLiaGame
	{
		static readonly string[] Areas = { "big_l", "big_r", "small_l1", "small_l2", "small_r1", "small_r2" };
		// Each area's side and height: big walls fill a side, small_x1 its upper and small_x2 its lower half.
		static readonly float[] Side = { -1f, 1f, -1f, -1f, 1f, 1f }, Low = { 15f, 15f, 20f, 15f, 20f, 15f }, High = { 25f, 25f, 25f, 20f, 25f, 20f };

		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			ValnoLia.mycontrol control = main.AddComponent<ValnoLia.mycontrol>();
			control.soundcontrol = G6Parts.Sound(root, 9, 4);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("MainCamera", root, false);
			control.mycamera.AddComponent<Camera>();
			GameObject prefabs = Node("prefabs", main, false);

			control.circle = Node("circle", root, false);
			ValnoLia.circle_control circle = control.circle.AddComponent<ValnoLia.circle_control>();
			circle.left_c = Goal(control.circle, "left_c", -3.32f);
			circle.right_c = Goal(control.circle, "right_c", 3.32f);
			circle.pool_ball = G6Parts.Pool(root, "pool_ball", Ball(prefabs), 4);
			circle.pool_ball.GetComponent<GameObjectPool>().autoSetActive = true;
			circle.pool_eff2 = G6Parts.Pool(root, "pool_eff2", Node("eff2", prefabs), 40);

			control.wall = Node("wall", root, false);
			ValnoLia.wall_control wall = control.wall.AddComponent<ValnoLia.wall_control>();
			wall.control = main;
			wall.circle = control.circle;
			wall.hit_eff = Node("hit_eff", prefabs);
			wall.rehit_eff = Node("rehit_eff", prefabs);
			wall.wall_l_m = new Material(Shader.Find("Diffuse"));
			wall.wall_s_m = new Material(Shader.Find("Diffuse"));
			wall.wall_t = new[] { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
			wall.walls = new GameObject[6];
			wall.wholehit_eff = new GameObject[6];
			wall.wall_every = new GameObject[30];
			var pieces = new GameObject[6][];
			for (int a = 0; a < 6; a++)
			{
				wall.walls[a] = Node(Areas[a], control.wall);
				G6Parts.Clips(wall.walls[a].AddComponent<Animation>(), 0.3f, "shake");
				wall.wholehit_eff[a] = Node("whole_" + Areas[a], prefabs);
				pieces[a] = new GameObject[5];
				for (int k = 0; k < 5; k++)
				{
					var at = new Vector3(Side[a] * (5.2f + 0.4f * k), (Low[a] + High[a]) / 2f, 2.3f);
					pieces[a][k] = Node("piece" + k, wall.walls[a]);
					pieces[a][k].transform.localPosition = at;
					pieces[a][k].AddComponent<BoxCollider>().size = new Vector3(0.4f, High[a] - Low[a], 4f);
					wall.wall_every[a * 5 + k] = Node("spot" + k, wall.walls[a]);
					wall.wall_every[a * 5 + k].transform.localPosition = at;
				}
			}
			wall.wall_0 = pieces[0]; wall.wall_1 = pieces[1]; wall.wall_2 = pieces[2];
			wall.wall_3 = pieces[3]; wall.wall_4 = pieces[4]; wall.wall_5 = pieces[5];
		}

		/// <summary>A side goal below the picture: its open/close clips and a glow fading by changeALPHA.</summary>
		static GameObject Goal(GameObject circle, string name, float x)
		{
			GameObject goal = Node(name, circle);
			goal.transform.localPosition = new Vector3(x, 13.6f, 2.3f);
			G6Parts.Clips(goal.AddComponent<Animation>(), 0.5f, "收回", "张开");
			GameObject glow = Node("glow", goal);
			glow.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive"));
			glow.AddComponent<ValnoLia.changeALPHA>().offsetX = AnimationCurve.Linear(0f, 1f, 1f, 0f);
			return goal;
		}

		/// <summary>A ball: ball_control, its body and its box (0.8 wide).</summary>
		static GameObject Ball(GameObject prefabs)
		{
			GameObject g = Node("ball", prefabs);
			g.AddComponent<ValnoLia.ball_control>();
			g.AddComponent<Rigidbody>();
			g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
			return g;
		}
	}
}

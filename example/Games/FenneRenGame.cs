// The game "breakspeed" (S1, 砖头) of FenneRen: four brick walls. MainControl holds mycontrol and
// "walls" (four Brick_control, index 1..4, each with its 60 bricks and the wall's own animation
// "<index>-d"); the hit effects' seven pools, the cameras and the intro's scene hang from the root.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class FenneRenGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			FenneRen.mycontrol control = main.AddComponent<FenneRen.mycontrol>();
			control.soundcontrol = G6Parts.Sound(root, 9, 2);
			control.uicontrol = Refactoring.uiControl.instance;
			control.mycamera = Node("MainCamera", root, false);
			control.effectcamera = Node("EffectCamera", root, false);
			GameObject prefabs = Node("prefabs", main, false);
			var eff = new GameObject[7];
			for (int i = 0; i < eff.Length; i++) eff[i] = G6Parts.Pool(root, "brick_eff" + i, Node("eff" + i, prefabs), 60);
			GameObject redHint = Node("red_hint", prefabs);
			GameObject walls = Node("walls", main);
			control.brick_area = new GameObject[4];
			for (int w = 0; w < 4; w++)
			{
				GameObject wall = Node("wall" + (w + 1), walls);
				G6Parts.Clips(wall.AddComponent<Animation>(), 0.3f, (w + 1) + "-d");
				FenneRen.Brick_control b = wall.AddComponent<FenneRen.Brick_control>();
				b.index = w + 1;
				b.control = main;
				b.soundcontrol = control.soundcontrol;
				b.eff = eff;
				b.red_hint = redHint;
				b.brick = new GameObject[60];
				for (int i = 0; i < 60; i++)
				{
					b.brick[i] = Node("brick" + i, wall, false);
					b.brick[i].transform.localPosition = new Vector3(i / 6 * 0.5f, -(i % 6) * 0.4f, 0f);
					G6Parts.Clips(b.brick[i].AddComponent<Animation>(), 0.2f, "zhuan_01", "zhuan_02", "zhuan_03", "zhuan_04", "zhuan_05", "zhuan_06",
						"zhuan_07", "zhuan_08", "zhuan_09", "zhuan_10", "zhuan_11", "zhuan_12");
				}
				control.brick_area[w] = wall;
			}
		}
	}
}

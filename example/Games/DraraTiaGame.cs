// Yellow balls chase the red one (DraraTia, "gravityball", S7): MainControl holds mycontrol; the red
// ball (redball) sits in the scene; the yellow balls come from their pool (pool_yellow, its prefab
// with its two Xffect parts under MainControl's inactive "prefabs"), their hit effects from three
// pools; the cameras and the intro's scene hang from the root.
using System.Collections.Generic;
using UnityEngine;

namespace GamePlayer
{
	public static class DraraTiaGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			var control = main.AddComponent<DraraTia.mycontrol>();
			control.uicontrol = Refactoring.uiControl.instance;
			control.soundcontrol = CYVATOGame.Sound(root, 13, 5);
			control.mycamera = GameScene.Node("mycamera", root);
			control.effectcamera = GameScene.Node("effectcamera", root);
			control.redball = GameScene.Node("redball", root, false);
			control.redball.transform.localPosition = new Vector3(0, 20, 0);
			control.redball.AddComponent<DraraTia.redball>().control = main;

			GameObject yellow = CYVATOGame.Prefab(main, "yellowball");
			var ball = yellow.AddComponent<DraraTia.yellowball>();
			ball.xffect1 = GameScene.Node("xffect1", yellow);
			ball.xffect1.AddComponent<Xft.XffectComponent>();
			ball.xffect2 = GameScene.Node("xffect2", yellow);
			ball.xffect2.AddComponent<Xft.XffectComponent>();
			ball.hit_eff = new List<GameObject>
			{
				BellaTecGame.Pool(root, "pool_hit0", CYVATOGame.Effect(main, "hit0"), 20),
				BellaTecGame.Pool(root, "pool_hit1", CYVATOGame.Effect(main, "hit1"), 20),
				BellaTecGame.Pool(root, "pool_hit2", CYVATOGame.Effect(main, "hit2"), 20),
			};
			control.pool_yellow = BellaTecGame.Pool(root, "pool_yellow", yellow, 6);
		}
	}
}

// The bell chase (AlviVan, "sidewinder", S4): MainControl holds mycontrol; the bells A, B and C and
// their effects are prefabs under MainControl's inactive "prefabs"; the game's two cameras and the
// intro's scene hang from the root.
using UnityEngine;

namespace GamePlayer
{
	public static class AlviVanGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			var control = main.AddComponent<AlviVan.mycontrol>();
			control.uicontrol = Refactoring.uiControl.instance;
			control.soundcontrol = CYVATOGame.Sound(root, 9, 4);
			control.mycamera = GameScene.Node("mycamera", root);
			control.effectcamera = GameScene.Node("effectcamera", root);

			GameObject a = CYVATOGame.Prefab(main, "balla");
			var balla = a.AddComponent<AlviVan.balla_control>();
			balla.eff_takein = CYVATOGame.Effect(main, "eff_takein");
			balla.eff_takeinsmall = CYVATOGame.Effect(main, "eff_takeinsmall");
			balla.mx = GameScene.Node("mx", a);
			control.balla_p = a;

			GameObject b = CYVATOGame.Prefab(main, "ballb");
			var ballb = b.AddComponent<AlviVan.ballb_control>();
			ballb.eff_hit1 = CYVATOGame.Effect(main, "eff_hit1");
			ballb.eff_hit2 = CYVATOGame.Effect(main, "eff_hit2");
			ballb.eff_takein = balla.eff_takein;
			ballb.eff_glow = CYVATOGame.Effect(main, "eff_glow");
			control.ballb_p = b;

			GameObject c = CYVATOGame.Prefab(main, "ballc");
			c.AddComponent<AlviVan.ballc_control>().eff_hit = CYVATOGame.Effect(main, "eff_hit");
			c.AddComponent<TrailRenderer>().enabled = false;
			control.ballc_p = c;
		}
	}
}

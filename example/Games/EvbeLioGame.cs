// The game "equilibrium" (R3, 平衡) of EvbeLio: up to three balance figures. MainControl holds
// Equilibrium_control, the figure's prefab ("Prop" under its inactive "prefabs": "pingheng 1" with
// the joints and pieces the control finds by path) and the effects' cache (gather, line, bomb,
// startPar); the root's WebCamera is the plane that flips.
using UnityEngine;
using static GamePlayer.GameScene;

namespace GamePlayer
{
	public static class EvbeLioGame
	{
		public static void Fill(GameObject root)
		{
			GameObject main = root.transform.Find("MainControl").gameObject;
			EvbeLio.Equilibrium_control control = main.AddComponent<EvbeLio.Equilibrium_control>();
			control.SoundControl = G6Parts.Sound(root, 7, 5);
			control.UIControl = Refactoring.uiControl.instance;
			control.mttm = new Material(Shader.Find("Transparent/Cutout/Soft Edge Unlit"));
			control.mtfg = new Material(Shader.Find("Self-Illumin/Diffuse"));
			control.PropXffect = Node("PropXffect", main).AddComponent<Xft.XffectCache>();
			foreach (string name in new[] { "gather", "line", "bomb", "startPar" })
				Node(name, control.PropXffect.gameObject, false).AddComponent<Xft.XffectComponent>().LifeTime = 0.5f;
			control.PropPrefab = Prop(Node("prefabs", main, false));
		}

		static Transform Prop(GameObject prefabs)
		{
			GameObject prop = Node("Prop", prefabs);
			Node("position", prop);
			GameObject figure = Node("pingheng 1", prop);
			G6Parts.Clips(figure.AddComponent<Animation>(), 0.5f, "separate", "separateloop", "win", "leftlose", "rightlose");
			Piece(figure, "polySurface20");
			Piece(figure, "polySurface37");
			Node("txstart", figure).AddComponent<ParticleSystem>();
			GameObject joint1 = Node("joint1", figure);
			foreach (var side in new[] { new[] { "joint2", "polySurface24", "polySurface25", "joint20", "joint8", "polySurface21", "joint9", "polySurface22", "joint10", "polySurface23" },
				new[] { "joint4", "polySurface32", "polySurface33", "joint21", "joint17", "polySurface34", "joint18", "polySurface35", "joint19", "polySurface36" } })
			{
				GameObject joint = Node(side[0], joint1);
				Piece(joint, "pian");
				Piece(joint, side[1]);
				Piece(joint, side[2]);
				Node("txshan", joint).AddComponent<ParticleSystem>();
				GameObject a = Node(side[4], Node(side[3], joint));
				Piece(a, side[5]);
				GameObject b = Node(side[6], a);
				Piece(b, side[7]);
				Piece(Node(side[8], b), side[9]);
			}
			return prop.transform;
		}

		static void Piece(GameObject parent, string name)
		{
			Node(name, parent).AddComponent<MeshRenderer>().material = new Material(Shader.Find("Self-Illumin/Diffuse"));
		}
	}
}

/*
 * Swaps the mesh material, m1 for "visible" and m0 for "invisible". After 0.1 seconds it calls
 * PropControl.checkanime to advance the buffer; other names trigger no callback.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class cheat : PropEffect
{
	public Material m0;
	public Material m1;

	public override void playanime (Propeffectdef l)
	{
		if (l.effectname.Equals ("visible")) {
			this.GetComponent<MeshRenderer> ().material = m1;
			Invoke ("checkanime", 0.1f);
		}else if (l.effectname.Equals ("invisible")) {
			this.GetComponent<MeshRenderer> ().material = m0;
			Invoke ("checkanime", 0.1f);
		}
	}

	void checkanime ()
	{
		GetComponent<PropControl> ().checkanime ();
	}
}

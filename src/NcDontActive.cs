/*
 * Deactivates its own GameObject on Awake and again whenever it is enabled.
 */
using UnityEngine;

public class NcDontActive: NcEffectBehaviour {

	public	NcDontActive()
	{
	}

	void Awake()
	{
		gameObject.active = false;
	}
	
	void OnEnable() {
		gameObject.active = false;
	}
}

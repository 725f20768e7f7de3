/*
 * Hides its GameObject releasetime seconds after every enable, via Invoke.
 */
using UnityEngine;

public class disableeffect : MonoBehaviour {
	public float releasetime = 2; 
	void OnEnable () {
		Invoke("disable",releasetime);
	}

	private void disable(){
		gameObject.SetActive(false);
	}
}

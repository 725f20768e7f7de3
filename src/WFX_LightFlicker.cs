/*
 * Toggles the attached light on and off, with at least time seconds between toggles.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	public float time = 0.05f;
	private float timer;

	// Use this for initialization
	void Start(){
		timer = time;
		StartCoroutine ("Flicker");
	}

	IEnumerator Flicker(){
		while (true) {
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			do{
				// The countdown runs per frame, so each state lasts at least one frame even when
				// time is zero.
				timer -= Time.deltaTime;
				yield return null;
			}while(timer>0);
			timer = time;
		
		}
	}

}

/*
 * Calls NativeCamera.AndroidFullScreen once at startup; Update does nothing.
 */
using UnityEngine;

public class TestAndroidFullScreen : MonoBehaviour {

	void Start () {
		NativeCamera.AndroidFullScreen();
	}

	void Update () {
		
	}
}

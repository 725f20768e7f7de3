/*
 * A component with empty Start and Update methods.
 */
using UnityEngine;

public class SkipCameraAdjust : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
}

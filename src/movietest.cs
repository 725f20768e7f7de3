using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class movietest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}

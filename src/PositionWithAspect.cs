/*
 * Moves the object to the local position whose listed aspect ratio matches the screen's within
 * 0.01; by default this happens only on the first frame.
 */
using UnityEngine;

[System.Serializable()]
public class AspectPosition{
	public Vector2 aspect;
	public Vector3 position;
}

public class PositionWithAspect : MonoBehaviour {
	public AspectPosition[] aspects;

	public bool runOnce = true;

	// Use this for initialization
	void Start () {
		Update ();
	}

	void apply () {
		float currAspect = (float)Screen.width / (float)Screen.height;
		foreach (AspectPosition a in aspects) {
			float asp = a.aspect.x / a.aspect.y;
			float off = Mathf.Abs (asp - currAspect);
			// If several entries match, the last one wins; a 16:9 entry matches a 1.778 screen.
			if(off<=0.01f){
				gameObject.transform.localPosition = a.position;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		apply ();
		// With runOnce set, the component disables itself after one application.
		enabled = !runOnce;
	}
}

/*
 * Sets this object's local scale from the AspectScale entry whose ratio matches the screen. By
 * default it applies once, in Start.
 */
using UnityEngine;

[System.Serializable]
public class AspectScale {
	public Vector2 aspect;
	public Vector3 scale;
}

public class ScaleWithAspect : MonoBehaviour {

	public AspectScale[] aspects;
	public bool runOnce = true;

	// Use this for initialization
	void Start () {
		Update();
	}

	/// <summary>
	/// A match needs the ratios within 0.01, and a later match overwrites an earlier one. For
	/// example, 16:9 gives 1.778, which matches a 1920×1080 screen. With no match, the scale is
	/// left unchanged.
	/// </summary>
	void apply() {
		float screenAspect = (float)Screen.width/(float)Screen.height;
		
		foreach(AspectScale aspect in aspects) {
			float aa = aspect.aspect.x/aspect.aspect.y;
			float diff = Mathf.Abs(aa-screenAspect);
			
			if(diff<=0.01f) {
				gameObject.transform.localScale = aspect.scale;
			} 
			
		}
	}
	// Update is called once per frame
	void Update () {
		apply();
		// With runOnce set, the component disables itself after the first apply. Otherwise it
		// re-applies every frame.
		enabled = !runOnce;
	}
}

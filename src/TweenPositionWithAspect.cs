/*
 * Sets the from and to positions of this object's TweenPosition according to which aspect entry
 * matches the screen ratio, once by default.
 */
using UnityEngine;

[System.Serializable]
public class AspectTweenPosition {
	public Vector2 aspect;
	public Vector3 from;
	public Vector3 to;
}

public class TweenPositionWithAspect : MonoBehaviour {

	public AspectTweenPosition[] aspects;
	public bool runOnce = true;
	
	// Use this for initialization
	void Start () {
		Update();
	}

	/// <summary>
	/// A match needs the ratios within 0.01, and the last matching entry wins. With no match, the
	/// TweenPosition keeps its own values.
	/// </summary>
	void apply() {
		float screenAspect = (float)Screen.width/(float)Screen.height;

		
		foreach(AspectTweenPosition a in aspects) {
			float aa = a.aspect.x/a.aspect.y;
			float diff = Mathf.Abs(aa-screenAspect);
			
			if(diff<=0.01f) {
				TweenPosition tp = GetComponent<TweenPosition>();
				tp.from = a.from;
				tp.to = a.to;
			} 
			
		}
	}

	// Update is called once per frame
	void Update () {
		apply();
		enabled = !runOnce;
	}
}

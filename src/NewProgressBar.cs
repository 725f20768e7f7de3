/*
 * NGUI progress bar whose fill and scrolling mask widths follow a 0–1 value, either at once or by
 * tween. A red overlay can flash and fade back, reporting completion through a callback. Inspector
 * test flags trigger these in Update.
 */
using UnityEngine;

public class NewProgressBar : MonoBehaviour {
	[System.Serializable()]
	public class PrograssBarData{
		public UISprite progressBar;
		public UITexture progressBarMask;
	}
	
	public bool testTween;
	public float value;
	public float scrollSpeed  = 1;
	public float tweenTime = 0.5f;
	public Color tweenColor = Color.white;
	
	public bool testTweenClear;
	public bool testTweenRed;
	
	
	// Update is called once per frame
	void Update () {
		if(testTween){
			SetValue(value);
			testTween = false;
		}
		if(testTweenRed){
			TweenRedBackground(testEnd);
			testTweenRed = false;
		}

		Rect r2 = process.progressBarMask.uvRect;
		r2.x += Time.deltaTime * scrollSpeed;
		// UV width equals the widget-to-texture width ratio, so the mask texture tiles at one
		// texel per pixel while its offset scrolls.
		r2.width = process.progressBarMask.width / (float)process.progressBarMask.mainTexture.width;
		process.progressBarMask.uvRect = r2;

	}

	void testEnd(){
		Debug.Log ("testEnd");
	}
	void Start () {
		
		SetValue(0);

	}

	public float colorToRedTime = 0.2f;
	public float colorWaitTime = 1;
	public float colorToBlueTime = 1;
	
	NewProgressBar.OnFinish _onFinish;
	public delegate void OnFinish();
	public void TweenRedBackground(NewProgressBar.OnFinish onFinish){
		_onFinish = onFinish;
		// A new flash cancels a pending fade-back from an earlier one and replaces its callback.
		CancelInvoke ("TweenbackBackground");
		for(int i=0; i<red.Length; i++){
			TweenAlpha t = TweenAlpha.Begin (red [i].gameObject, colorToRedTime, 1, 0);
		}

		// With the defaults, red is full at 0.2 s, the fade-back starts at 1.2 s and the callback
		// runs at 2.2 s.
		Invoke ("TweenbackBackground", colorToRedTime+colorWaitTime);
	}
	void TweenbackBackground(){
		for(int i=0; i<red.Length; i++){
			TweenAlpha t = TweenAlpha.Begin (red [i].gameObject, colorToBlueTime, 0, 0);
		}
		Invoke ("TweenbackEnd", colorToBlueTime);
	}

	void TweenbackEnd(){
		if (_onFinish != null) {
			_onFinish();
		}
		// Cleared after the call so each flash reports once.
		_onFinish = null;
	}

	public void SetTweenTime(float toRedTime,float redWaitBlueTime,float toBlueTime){
		colorToRedTime = toRedTime;
		colorWaitTime = redWaitBlueTime;
		colorToBlueTime = toBlueTime;
	}
	public bool tweenTo;
	public PrograssBarData process;
	public UISprite[] red;
	public void SetValue(float v){
		value = Mathf.Clamp01(v);
		// Maps 0–1 to 60–580 pixels after clamping: 0.5 gives 60 + 0.5*520 = 320.
		int width = (int)(60 + value * (580 - 60));
		int h = width;
		if (!tweenTo) {
			process.progressBar.width = h;
			process.progressBarMask.width = h;
		} else {
			// The colour ping-pongs towards tweenColor while both widths tween to the new size.
			TweenColor tc = TweenColor.Begin(process.progressBar.gameObject, tweenTime, tweenColor);
			tc.style = UITweener.Style.PingPong;
			TweenWidth tw = TweenWidth.Begin(process.progressBar, tweenTime, h);
			TweenWidth tw3 = TweenWidth.Begin (process.progressBarMask, tweenTime, h);
		}
	}
	
	public void ClearProgressBar(){
		SetValue (0);
	}
	
	void onUpdateClip(float factor, bool isFinished, TweenValue self){
		float v = Mathf.Lerp(self.from, self.to, factor);
	}
}

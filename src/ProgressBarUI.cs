/*
 * Animates the in-game progress bar and a red warning flash. TweenRedBackground fades the red
 * overlay in and tints the bar red, holds it, then fades back to blue. Each step is timed by the
 * three tweenBG durations and can end by calling a callback. TweenProgressBar resizes the bar and
 * its arrow clip mask together to a fraction of the full width. The test flags let the Inspector
 * fire either animation from Update.
 */
using UnityEngine;
using System.Collections;

public class ProgressBarUI : MonoBehaviour {

	[System.Serializable]
	public class  TweenBackgroundData {
		public UISprite redBackground;
		public Xft.XffectCache xffect;
		public Xft.XffectComponent gitch;
		/// <summary>
		/// The three durations run one after another. With the defaults, a flash lasts 0.2 + 1.0 +
		/// 1.0 = 2.2 seconds.
		/// </summary>
		public float  colorToRedTime = 0.2f;
		public float colorWaitTime = 1.0f;
		public float colorToBlueTime = 1.0f;
		public bool tweenRedBackground = false;
		public IEnumerator  currTweenCorou = null;
		
	}
	
	[System.Serializable]
	public class PrograssBarData {
		public UISprite progressBar;
		public UISprite prograssBarMask;
		public UIPanel prograssBarArrowMask;
		
		/// <summary>
		/// This holds the width tween routine and is set back to null once that routine has run one
		/// frame.
		/// </summary>
		public IEnumerator  currTweenClearCorou = null;
		public float clearProgressBarTime = 0.5f;
	}

	public delegate void OnFinish();

	public bool testTween = false;
	public bool testTweenClear = false;

	public TweenBackgroundData tweenBG;
	public PrograssBarData process;
	public float scrollSpeed = 1.0f;


	// Update is called once per frame
	void Update () {
		if(testTween) {
			TweenRedBackground(null);
			testTween = false;
		}
		
		if(testTweenClear) {
			ClearProgressBar();
			testTweenClear = false;
		}
	}


	public void SetTweenTime(float toRedTime, float redWaitBlueTime, float toBlueTime) {
		tweenBG.colorToRedTime = toRedTime;
		tweenBG.colorWaitTime = redWaitBlueTime;
		tweenBG.colorToBlueTime = toBlueTime;
	}

	public void TweenRedBackground(OnFinish onFinish) {
		// StopCoroutine by name halts only coroutines started by that name, while the one here is
		// started from an IEnumerator, so an earlier flash is halted through its stored IEnumerator.
		if(tweenBG.currTweenCorou != null) StopCoroutine(tweenBG.currTweenCorou);
		tweenBG.tweenRedBackground = true;
		tweenBG.currTweenCorou = doTween(onFinish);
		StartCoroutine(tweenBG.currTweenCorou);
		
	}
	
	IEnumerator doTween(OnFinish onFinish) {
		
		if(tweenBG.tweenRedBackground) {
			// The shake effect is skipped on Android. There only the overlay and bar colour
			// change.
			if(Application.platform!=RuntimePlatform.Android) {
				tweenBG.xffect.gameObject.SetActive(true);
				tweenBG.gitch = tweenBG.xffect.GetEffect("shake");
				if(tweenBG.gitch) {
					tweenBG.gitch.Active();
				}
			}
			tweenBG.redBackground.enabled = true;
			TweenAlpha.Begin(tweenBG.redBackground.gameObject, tweenBG.colorToRedTime, 1, 0);
			TweenColor.Begin(process.progressBar.gameObject, tweenBG.colorToRedTime, new Color32(0xF4,0x5B,0x51,0xFF));
		}
		
		yield return new WaitForSeconds(tweenBG.colorToRedTime);
		
		yield  return  new  WaitForSeconds(tweenBG.colorWaitTime);
		
		
		if(tweenBG.tweenRedBackground) {
			TweenAlpha.Begin(tweenBG.redBackground.gameObject, tweenBG.colorToBlueTime, 0, 0);
			TweenColor.Begin(process.progressBar.gameObject, tweenBG.colorToBlueTime, new Color32(0x42,0x89,0xFF,0xFF));		
		}
		
		yield  return  new  WaitForSeconds(tweenBG.colorToBlueTime);
		
		if(tweenBG.tweenRedBackground) {
			tweenBG.redBackground.enabled = false;
		}
		// onFinish runs only after the whole fade back to blue. A flash halted by a newer
		// TweenRedBackground call never calls its own callback.
		if(onFinish!=null) {
			onFinish();
		}
		// Clearing this lets the next TweenRedBackground skip stopping a routine that has already
		// finished.
		tweenBG.currTweenCorou = null;
	}

	
	public void ClearProgressBar() {
		TweenProgressBar(process.clearProgressBarTime, 0.0f);
	}

	public void TweenProgressBar(float tweenTime, float factor) {
		StopCoroutine("doTweenProgress");
		process.currTweenClearCorou = doTweenProgress(tweenTime, factor);
		StartCoroutine(process.currTweenClearCorou);
	}
	
	IEnumerator doTweenProgress(float tweenTime, float factor) {
		// This maps factor 0..1 linearly onto a width of 60..558 pixels. For example, 0.5 gives 60
		// + 0.5 × 498 = 309.
		int pw = (int)(60.0f+ factor*(558.0f-60.0f));
		TweenWidth.Begin(process.progressBar, tweenTime, pw);
		// The arrow mask's clip width tweens from its current width to the same target, so the
		// arrow follows the bar's end.
		TweenValue.Begin(process.prograssBarArrowMask.gameObject, tweenTime, process.prograssBarArrowMask.baseClipRegion.z, pw, onUpdateClip);
		yield return new WaitForEndOfFrame();
		
		// The width and clip tweens keep running by themselves, so this routine waits only one
		// frame before it clears its handle.
		process.currTweenClearCorou = null;
	}
	
	void onUpdateClip(float factor, bool isFinished, TweenValue self) {
		float val =  Mathf.Lerp(self.from, self.to, factor);
		// The clip centre is set to half the width so that the left edge stays at x = 0. For
		// example, a width of 309 is centred at 154.5, and the height is fixed at 29.
		process.prograssBarArrowMask.baseClipRegion = new Vector4(val*0.5f, 0, val, 29);
	}

}

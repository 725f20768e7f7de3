// Stand-in for NGUI: the tweens, as the game's scripts use them. They run in the frame loop and set their target's value each frame.
using UnityEngine;

/// <summary>Moves a factor from 0 to 1 over duration seconds (after delay) while enabled, and hands it to the
/// tween's Sample. Once stops and turns the tween off at the end; Loop starts over; PingPong goes back and forth.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	/// <summary>Runs on unscaled time, so a paused game (timeScale 0) does not stop it.</summary>
	public bool ignoreTimeScale = true;

	[System.NonSerialized] float mFactor;
	[System.NonSerialized] float mDirection = 1f;
	[System.NonSerialized] float mDelayLeft;

	/// <summary>Sets the target's value for the factor (0 = from, 1 = to).</summary>
	protected abstract void Sample(float factor, bool isFinished);

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}
		else if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}
		Sample(mFactor, finished);
		if (finished) enabled = false;
	}

	/// <summary>Goes back to the start of the current direction and sets the target's starting value.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection > 0f ? 0f : 1f;
		mDelayLeft = delay;
		Sample(mFactor, false);
	}

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	/// <summary>Gets or adds the tween on the object and starts it from the beginning, once, over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.style = Style.Once;
		tween.duration = duration;
		tween.delay = delay;
		tween.mDirection = 1f;
		tween.mFactor = 0f;
		tween.mDelayLeft = delay;
		tween.enabled = true;
		return tween;
	}

	/// <summary>A tween of no length reaches its end at once.</summary>
	protected void EndNowIfInstant()
	{
		if (duration > 0f || delay > 0f) return;
		mFactor = 1f;
		Sample(1f, true);
		enabled = false;
	}
}

/// <summary>Tweens the alpha of the widget on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration, delay);
		UIWidget w = go.GetComponent<UIWidget>();
		tween.from = w != null ? w.alpha : 1f;
		tween.to = alpha;
		tween.EndNowIfInstant();
		return tween;
	}
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration, 0f);
		UIWidget w = go.GetComponent<UIWidget>();
		tween.from = w != null ? w.color : Color.white;
		tween.to = color;
		tween.EndNowIfInstant();
		return tween;
	}
}

/// <summary>Tweens the width of the widget on its object.</summary>
public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void Sample(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth tween = Begin<TweenWidth>(widget.gameObject, duration, 0f);
		tween.from = widget.width;
		tween.to = width;
		tween.EndNowIfInstant();
		return tween;
	}
}

/// <summary>Tweens nothing itself: each frame it hands the factor to its callback, which reads from and to.</summary>
public class TweenValue : UITweener
{
	public delegate void OnUpdate(float factor, bool isFinished, TweenValue self);

	public float from;
	public float to;
	public OnUpdate onUpdate;

	protected override void Sample(float factor, bool isFinished)
	{
		if (onUpdate != null) onUpdate(factor, isFinished, this);
	}

	public static TweenValue Begin(GameObject go, float duration, float from, float to, OnUpdate onUpdate)
	{
		TweenValue tween = Begin<TweenValue>(go, duration, 0f);
		tween.from = from;
		tween.to = to;
		tween.onUpdate = onUpdate;
		tween.EndNowIfInstant();
		return tween;
	}
}

/// <summary>Tweens the object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

// Stand-in for NGUI: buttons, toggles, bars, the popup list, event delegates, event listeners and key navigation.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A button. A disabled one takes no click from UICamera; a click runs onClick (as the scene wired it).</summary>
public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }

	void OnClick() { EventDelegate.Execute(onClick); }
}

/// <summary>A check box: a click flips its value.</summary>
public class UIToggle : MonoBehaviour
{
	public bool value;
	void OnClick() { value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

/// <summary>A list of choices; choosing one (setting value) calls onChange with current set to this list.
/// A click (Return) opens the list; while it is open the arrows move through it (not the key navigation),
/// Return picks the highlighted item and Escape closes it without picking.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	static UIPopupList mOpen;
	int mHighlight;
	public static bool isOpen { get { return mOpen != null; } }
	/// <summary>The item the open list highlights (null when closed).</summary>
	public string highlighted { get { return mOpen == this ? items[mHighlight] : null; } }
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelected;

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	public void Clear() { items.Clear(); }

	void OnClick()
	{
		if (mOpen == this) { mOpen = null; value = items[mHighlight]; }
		else if (items.Count > 0) { mOpen = this; mHighlight = Mathf.Max(0, items.IndexOf(mSelected)); }
	}

	void Update()
	{
		if (mOpen != this) return;
		if (Input.GetKeyDown(KeyCode.UpArrow)) mHighlight = Mathf.Max(0, mHighlight - 1);
		if (Input.GetKeyDown(KeyCode.DownArrow)) mHighlight = Mathf.Min(items.Count - 1, mHighlight + 1);
		if (Input.GetKeyDown(KeyCode.Escape)) mOpen = null;
	}

	void OnDisable() { if (mOpen == this) mOpen = null; }
}

/// <summary>One callback in a list of callbacks: a delegate, or (as a scene saves it) a target and the name of
/// its public method, called with the parameters' default values.</summary>
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();
	readonly Callback mCallback;
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	EventDelegate() { }
	EventDelegate(Callback callback) { mCallback = callback; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	void Call()
	{
		if (mCallback != null) { mCallback(); return; }
		if (mTarget == null) return;
		System.Reflection.MethodInfo m = mTarget.GetType().GetMethod(mMethodName);
		if (m == null) { Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName); return; }
		System.Reflection.ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
		try { m.Invoke(mTarget, args); }
		catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	/// <summary>Adds the callback to the list, once.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
		var added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Call();
	}
}

/// <summary>Passes the messages UICamera sends to an object on to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

/// <summary>Where the arrow keys lead from this object; startsSelected takes the selection when it is enabled.</summary>
public class UIKeyNavigation : MonoBehaviour
{
	public GameObject onUp, onDown, onLeft, onRight;
	public bool startsSelected;

	void OnEnable() { if (startsSelected) UICamera.SelectOnOpen(gameObject); }
}

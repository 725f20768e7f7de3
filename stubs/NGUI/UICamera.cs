// Stand-in for NGUI: UICamera with this project's dialog stack, the selected object and the arrow-key navigation.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	/// <summary>An open dialog and the object that was selected when it opened.</summary>
	public struct Dialog
	{
		public GameObject root;
		public GameObject lastSelected;
	}

	public static ControlScheme currentScheme = ControlScheme.Mouse;
	/// <summary>The open dialogs, the top one last opened. Only the top one is the current dialog.</summary>
	public static readonly Stack<Dialog> dialogStack = new Stack<Dialog>();
	static GameObject mSelected;

	/// <summary>The focused object; a newly selected one gets OnHover(true).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			if (value != null) value.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>A dialog opens: it goes on top, remembering the selection, and its starting object takes the selection.</summary>
	public static void PushSelection(GameObject dialog)
	{
		dialogStack.Push(new Dialog { root = dialog, lastSelected = mSelected });
		if (dialog == null) return;
		foreach (UIKeyNavigation nav in dialog.GetComponentsInChildren<UIKeyNavigation>())
			if (nav.enabled && nav.startsSelected) { SelectOnOpen(nav.gameObject); break; }
	}

	/// <summary>The top dialog closes: the selection goes back to what it was when that dialog opened.</summary>
	public static void PopSelection()
	{
		if (dialogStack.Count == 0) { Debug.LogWarning("UICamera.PopSelection: no dialog is open"); return; }
		GameObject last = dialogStack.Pop().lastSelected;
		selectedObject = last != null && last.activeInHierarchy ? last : null;
	}

	/// <summary>Whether the object is the top dialog; null asks whether no dialog is open.</summary>
	public static bool IsCurrentDialog(GameObject dialog)
	{
		GameObject top = dialogStack.Count > 0 ? dialogStack.Peek().root : null;
		return top == dialog;
	}
	public static bool IsCurrentDialog() { return IsCurrentDialog(null); }

	static bool InCurrentDialog(GameObject go)
	{
		if (dialogStack.Count == 0) return true;
		GameObject top = dialogStack.Peek().root;
		// A dialog whose scene was unloaded holds the selection no more.
		if ((object)top != null && top == null) return true;
		return top != null && go.transform.IsChildOf(top.transform);
	}

	/// <summary>An object that starts selected takes the selection if it lies in the current dialog and the
	/// selection is empty, inactive or outside that dialog.</summary>
	internal static void SelectOnOpen(GameObject go)
	{
		if (!go.activeInHierarchy || !InCurrentDialog(go)) return;
		if (mSelected == null || !mSelected.activeInHierarchy || !InCurrentDialog(mSelected))
		{
			currentScheme = ControlScheme.Controller;
			selectedObject = go;
		}
	}

	static UICamera() { StandaloneInputModule.takesKeys = UGUITakesKeys; }

	/// <summary>Whether a key goes to the uGUI selection rather than to NGUI's: NGUI's key navigation does not reach it (a control
	/// of both, as a message box's button, is NGUI's), and it lies in the current dialog or NGUI's selection does not (a uGUI
	/// dialog, such as the settings, pushes a panel with nothing to select).</summary>
	static bool UGUITakesKeys(GameObject go) { return go.GetComponent<UIKeyNavigation>() == null && (InCurrentDialog(go) || !Live(mSelected)); }

	/// <summary>Active and in the current dialog: Return clicks only such an object, the arrows lead only to one.</summary>
	static bool Live(GameObject go) { return go != null && go.activeInHierarchy && InCurrentDialog(go); }

	void Update()
	{
		// A key acts once: on the uGUI selection if it took the key, else on NGUI's.
		if (StandaloneInputModule.keyUsed || mSelected == null || !mSelected.activeInHierarchy) return;
		if (Input.GetKeyDown(KeyCode.UpArrow)) Navigate(0);
		if (Input.GetKeyDown(KeyCode.DownArrow)) Navigate(1);
		if (Input.GetKeyDown(KeyCode.LeftArrow)) Navigate(2);
		if (Input.GetKeyDown(KeyCode.RightArrow)) Navigate(3);
		if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && InCurrentDialog(mSelected))
		{
			currentScheme = ControlScheme.Controller;
			UIButton button = mSelected.GetComponent<UIButton>();
			if (button == null || button.isEnabled) mSelected.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Navigate(int direction)
	{
		currentScheme = ControlScheme.Controller;
		UIKeyNavigation nav = mSelected != null ? mSelected.GetComponent<UIKeyNavigation>() : null;
		// An open popup list takes the arrows itself.
		if (nav == null || !nav.enabled || UIPopupList.isOpen) return;
		GameObject target = direction == 0 ? nav.onUp : direction == 1 ? nav.onDown : direction == 2 ? nav.onLeft : nav.onRight;
		if (Live(target)) selectedObject = target;
	}
}

// Stand-in for the Unity engine: the UI (UnityEngine.UI, UnityEngine.EventSystems, RectTransform,
// CanvasGroup, Sprite, the event system's keys). Controls hold their values and call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	/// <summary>A Transform with a size; rect is the size around the pivot (anchors kept together).</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get { return new Vector2(localPos.x, localPos.y); } set { localPos = new Vector3(value.x, value.y, localPos.z); } }
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	/// <summary>An image of the UI (engine data); only its name is held.</summary>
	public sealed class Sprite : Object { }
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16 }

	public abstract class UIBehaviour : MonoBehaviour { }

	/// <summary>
	/// The event system's standalone input module, run by the frame loop before the Updates: the arrow keys move the
	/// selection (Selectable.selected) along its navigation, Return or KeypadEnter submits it (a Button clicks, a Toggle
	/// flips). Only an active, interactable selection takes a key, and only where takesKeys lets it (the game's other UI,
	/// NGUI's UICamera, keeps the keys it handles); keyUsed tells that UI that this frame's key was taken.
	/// </summary>
	public static class StandaloneInputModule
	{
		public static Func<GameObject, bool> takesKeys = go => true;
		public static bool keyUsed { get; private set; }

		internal static void Process()
		{
			keyUsed = false;
			UI.Selectable s = UI.Selectable.selected != null ? UI.Selectable.selected.GetComponent<UI.Selectable>() : null;
			if (s == null || !s.IsLive() || !takesKeys(s.gameObject)) return;
			int dir = Input.GetKeyDown(KeyCode.UpArrow) ? 0 : Input.GetKeyDown(KeyCode.DownArrow) ? 1 : Input.GetKeyDown(KeyCode.LeftArrow) ? 2 : Input.GetKeyDown(KeyCode.RightArrow) ? 3 : -1;
			bool submit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
			keyUsed = dir >= 0 || submit;
			if (dir >= 0) { UI.Selectable next = s.FindSelectable(dir); if (next != null) next.Select(); }
			else if (submit && s is UI.Button) ((UI.Button)s).onClick.Invoke();
			else if (submit && s is UI.Toggle) ((UI.Toggle)s).isOn = !((UI.Toggle)s).isOn;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(GameObject selected) { selectedObject = selected; }
		public GameObject selectedObject { get; set; }
	}

	/// <summary>Calls the entries whose eventID matches the event sent to its object.</summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		internal static void Send(GameObject target, EventTriggerType type, BaseEventData data)
		{
			if (target == null || !target.activeInHierarchy) return;
			foreach (EventTrigger t in target.GetComponents<EventTrigger>())
				if (t.isActiveAndEnabled)
					foreach (Entry e in t.triggers.ToArray()) if (e.eventID == type) e.callback.Invoke(data);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		/// <summary>The tint a cross-fade moves to; the value is taken at once since nothing is drawn.</summary>
		[NonSerialized] public Color crossFadeColor = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			crossFadeColor = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, crossFadeColor.a);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public float lineSpacing = 1f;
		public bool resizeTextForBestFit;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode;
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
	}

	/// <summary>A control that can be selected; selecting sends Deselect/Select to the objects' EventTriggers.</summary>
	public class Selectable : UIBehaviour
	{
		/// <summary>The object selected last, as the event system holds it (its currentSelectedGameObject).</summary>
		public static GameObject selected { get; internal set; }
		public bool interactable = true;
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		public Graphic targetGraphic;
		/// <summary>The target graphic as an Image; unset, the object's own graphic (as the editor sets it).</summary>
		public Image image { get { return (targetGraphic != null ? targetGraphic : GetComponent<Graphic>()) as Image; } set { targetGraphic = value; } }

		/// <summary>Interactable, and so are the CanvasGroups above it.</summary>
		public bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.interactable) return false;
			}
			return interactable;
		}
		internal bool IsLive() { return isActiveAndEnabled && IsInteractable(); }

		/// <summary>Where a move (up, down, left, right) leads: Explicit, its target; otherwise the live selectable nearest
		/// that way (the most in line and the closest, by position); live only.</summary>
		internal Selectable FindSelectable(int dir)
		{
			if (navigation.mode == Navigation.Mode.Explicit)
			{
				Selectable t = dir == 0 ? navigation.selectOnUp : dir == 1 ? navigation.selectOnDown : dir == 2 ? navigation.selectOnLeft : navigation.selectOnRight;
				return t != null && t.IsLive() ? t : null;
			}
			if (navigation.mode == Navigation.Mode.None) return null;
			Vector3 way = dir == 0 ? Vector3.up : dir == 1 ? Vector3.down : dir == 2 ? Vector3.left : Vector3.right;
			return FindObjectsOfType<Selectable>().Where(o => o != this && o.IsLive() && o.navigation.mode != Navigation.Mode.None)
				.Select(o => new { o, d = o.transform.position - transform.position })
				.Where(c => Vector3.Dot(way, c.d) > 0).OrderByDescending(c => Vector3.Dot(way, c.d) / c.d.sqrMagnitude).Select(c => c.o).FirstOrDefault();
		}

		public virtual void Select()
		{
			if (selected == gameObject) return;
			GameObject old = selected;
			selected = gameObject;
			if (old != null) EventTrigger.Send(old, EventTriggerType.Deselect, new BaseEventData(selected));
			EventTrigger.Send(gameObject, EventTriggerType.Select, new BaseEventData(selected));
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>Its toggles are the enabled ones, on active objects, whose group it is.</summary>
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal Toggle[] Toggles { get { return FindObjectsOfType<Toggle>().Where(t => t.group == this).ToArray(); } }
	}

	/// <summary>Setting isOn calls onValueChanged when it changes; in a group, turning one on turns the others off.</summary>
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		public ToggleGroup group
		{
			get { return toggleGroup; }
			set { toggleGroup = value; if (on) TurnOthersOff(); }
		}

		public bool isOn
		{
			get { return on; }
			set
			{
				if (!value && toggleGroup != null && !toggleGroup.allowSwitchOff && !toggleGroup.Toggles.Any(t => t != this && t.on)) value = true;
				if (on == value) return;
				on = value;
				if (on) TurnOthersOff();
				onValueChanged.Invoke(on);
			}
		}

		void TurnOthersOff()
		{
			if (toggleGroup == null) return;
			foreach (Toggle t in toggleGroup.Toggles) if (t != this && t.on) { t.on = false; t.onValueChanged.Invoke(false); }
		}
	}

	public class Slider : Selectable
	{
		public RectTransform fillRect;
		public float minValue;
		public float maxValue = 1f;
		float current;
		/// <summary>Kept within minValue..maxValue.</summary>
		public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class ScrollRect : UIBehaviour { }

	/// <summary>Lays its active children out from the top down, one each spacing, in the canvas's layout pass before rendering.</summary>
	public class VerticalLayoutGroup : UIBehaviour
	{
		public float spacing = 110f;
		internal void Layout()
		{
			int i = 0;
			foreach (Transform c in transform) if (c.gameObject.activeSelf) c.localPosition = new Vector3(0f, -spacing * i++, 0f);
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}
}

// Stand-in for NGUI: the layout components (table, anchor, scroll view, centre-on-child). They move transforms and draw nothing.
using UnityEngine;

/// <summary>Lays its active children out in rows of `columns` cells (0: one row), each cell as big as the
/// largest widget of its column and row, from the top left, centre pivots.</summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding;
	public bool repositionNow;

	void LateUpdate() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		var cells = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) cells.Add(child);
		int cols = columns > 0 ? columns : Mathf.Max(1, cells.Count);
		int rows = (cells.Count + cols - 1) / cols;
		var colWidth = new float[cols];
		var rowHeight = new float[rows];
		for (int i = 0; i < cells.Count; i++)
		{
			UIWidget w = cells[i].GetComponent<UIWidget>();
			if (w == null) continue;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], w.width);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], w.height);
		}
		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < cells.Count; c++)
			{
				Transform t = cells[r * cols + c];
				t.localPosition = new Vector3(x + padding.x + colWidth[c] * 0.5f, y - padding.y - rowHeight[r] * 0.5f, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y -= rowHeight[r] + padding.y * 2f;
		}
	}
}

/// <summary>Puts the object on a side of its container widget (or of the screen, around the parent's origin),
/// plus pixelOffset; with runOnlyOnce it then turns itself off until enabled again.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public UIWidget container;
	public Side side = Side.Center;
	public Vector2 pixelOffset;
	public bool runOnlyOnce = true;

	void Update()
	{
		float sx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -0.5f : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 0.5f : 0f;
		float sy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -0.5f : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 0.5f : 0f;
		if (container != null)
		{
			Vector3 local = new Vector3(sx * container.width + pixelOffset.x, sy * container.height + pixelOffset.y, 0f);
			transform.position = container.transform.TransformPoint(local);
		}
		else transform.localPosition = new Vector3(sx * Screen.width + pixelOffset.x, sy * Screen.height + pixelOffset.y, transform.localPosition.z);
		if (runOnlyOnce) enabled = false;
	}
}

/// <summary>Scrolls its content (its children) inside the clip region of its panel.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the content; the panel's clip moves back so the view stays where it is.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
	}

	/// <summary>Brings the content's top left corner to the view's top left corner.</summary>
	public void ResetPosition()
	{
		Rect content, view;
		if (Bounds(out content, out view)) MoveRelative(new Vector3(view.xMin - content.xMin, view.yMax - content.yMax, 0f));
	}

	/// <summary>Moves the content so the view shows no space beside it (content smaller than the view keeps to its top left).</summary>
	public void RestrictWithinBounds(bool instant)
	{
		Rect content, view;
		if (!Bounds(out content, out view)) return;
		float dx = content.width <= view.width ? view.xMin - content.xMin
			: view.xMin < content.xMin ? view.xMin - content.xMin : view.xMax > content.xMax ? view.xMax - content.xMax : 0f;
		float dy = content.height <= view.height ? view.yMax - content.yMax
			: view.yMax > content.yMax ? view.yMax - content.yMax : view.yMin < content.yMin ? view.yMin - content.yMin : 0f;
		if (dx != 0f || dy != 0f) MoveRelative(new Vector3(dx, dy, 0f));
	}

	internal Vector2 ViewCenter { get { return GetComponent<UIPanel>().ViewRect.center; } }

	/// <summary>The active widgets' rectangle and the view, both in this object's space.</summary>
	bool Bounds(out Rect content, out Rect view)
	{
		view = GetComponent<UIPanel>().ViewRect;
		content = new Rect();
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Rect r = w.RectIn(transform);
			if (!any) content = r;
			else
			{
				content.xMin = Mathf.Min(content.xMin, r.xMin); content.yMin = Mathf.Min(content.yMin, r.yMin);
				content.xMax = Mathf.Max(content.xMax, r.xMax); content.yMax = Mathf.Max(content.yMax, r.yMax);
			}
			any = true;
		}
		return any;
	}
}

/// <summary>Keeps one child centred in the scroll view above it.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	void OnEnable() { Recenter(); }
	void Start() { if (centeredObject == null) Recenter(); }

	/// <summary>Centres on the active child nearest the view's centre.</summary>
	void Recenter()
	{
		UIScrollView view = FindView();
		Transform best = null;
		float bestDistance = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float d = view == null ? 0f : ((Vector2)view.transform.InverseTransformPoint(child.position) - view.ViewCenter).sqrMagnitude;
			if (d < bestDistance) { best = child; bestDistance = d; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView view = FindView();
		if (view != null)
		{
			Vector2 at = view.transform.InverseTransformPoint(target.position);
			Vector2 delta = view.ViewCenter - at;
			view.MoveRelative(new Vector3(delta.x, delta.y, 0f));
		}
		centeredObject = target.gameObject;
	}

	UIScrollView FindView()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIScrollView view = t.GetComponent<UIScrollView>();
			if (view != null) return view;
		}
		return null;
	}
}

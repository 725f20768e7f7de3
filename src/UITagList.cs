using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's strip of course tabs, one above the other, made from a prototype tab. One tab is the
/// active one; activating a tab sends functionName to eventReceiver (the lobby), which then shows
/// that tab's courses.
/// </summary>
public class UITagList : MonoBehaviour
{
	public UITagListItem itemPrototype;
	public UIScrollView scrollView;
	public GameObject eventReceiver;
	public string functionName = "ActiveTagTab";

	public List<UITagListItem> items = new List<UITagListItem>();
	public UITagListItem activeItem;

	public void Clear()
	{
		foreach (UITagListItem item in items)
			DestroyImmediate(item.gameObject);
		items.Clear();
		activeItem = null;
	}

	public void Add(string text)
	{
		GameObject go = Instantiate<GameObject>(itemPrototype.gameObject);
		go.name = string.Format("tag - {0:d}", items.Count);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		UITagListItem item = go.GetComponent<UITagListItem>();
		item.text = text;
		item.label.text = text;
		item.active = false;
		UIEventListener.Get(go).onClick = delegate (GameObject g) { ActiveItem(text); };
		items.Add(item);
		Layout();
	}

	/// <summary>
	/// Links the tabs for the remote's keys: up and down through the strip, out of its ends to
	/// tag's up and down, left to tag's left, and right into the course list (gameList's right).
	/// </summary>
	public void SetButtonKey(UIKeyNavigation tag, UIKeyNavigation gameList)
	{
		for (int i = 0; i < items.Count; i++)
		{
			UIKeyNavigation nav = items[i].GetComponent<UIKeyNavigation>();
			nav.onUp = i > 0 ? items[i - 1].gameObject : tag.onUp;
			nav.onDown = i < items.Count - 1 ? items[i + 1].gameObject : tag.onDown;
			nav.onLeft = tag.onLeft;
			nav.onRight = gameList.onRight;
		}
	}

	public void ActiveItem(string text)
	{
		UITagListItem found = items.Find(i => i.text == text);
		if (found == null)
			return;
		foreach (UITagListItem item in items)
			item.active = item == found;
		activeItem = found;
		if (eventReceiver)
			eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Stacks the tabs from the top down, each as high as its picture.</summary>
	public void Layout()
	{
		float y = 0f;
		foreach (UITagListItem item in items)
		{
			item.transform.localPosition = new Vector3(0f, y, 0f);
			y -= item.transform.GetChild(0).GetComponent<UITexture>().height;
		}
	}
}

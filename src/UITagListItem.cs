using UnityEngine;

/// <summary>
/// One tab of the lobby's tab strip: the tag name it stands for, its label, and whether it is the
/// active tab. Its first child holds the tab's picture (a UITexture).
/// </summary>
public class UITagListItem : MonoBehaviour
{
	public UILabel label;
	public string text = string.Empty;
	public bool active;
}

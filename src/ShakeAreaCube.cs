using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One debug box of VEShakeCompare's test overlay: VEShakeCompare moves and sizes MyRectTransform,
/// tints MyImage by the comparison result and writes the shake value into NumText and the point's
/// strength into StrengthText.
/// </summary>
public class ShakeAreaCube : MonoBehaviour
{
    public RectTransform MyRectTransform;
    public Image MyImage;
    public Text NumText;
    public Text StrengthText;

    void Awake()
    {
        // A prefab that leaves the box's own parts unset gets them from this object.
        if (MyRectTransform == null)
        {
            MyRectTransform = GetComponent<RectTransform>();
        }
        if (MyImage == null)
        {
            MyImage = GetComponent<Image>();
        }
    }
}

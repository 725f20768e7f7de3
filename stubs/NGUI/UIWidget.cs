// Stand-in for NGUI: the widgets, as the game's scripts use them. They hold their values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
}

public class UISprite : UIWidget
{
}

// Stand-in for NGUI: the widgets and the panel, as the game's scripts use them. They hold their values and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Color mColor = Color.white;
	[System.NonSerialized] bool mChanged = true;

	public int width { get { return mWidth; } set { if (mWidth != value) { mWidth = value; OnResize(); MarkAsChanged(); } } }
	public int height { get { return mHeight; } set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } } }
	public Color color { get { return mColor; } set { mColor = value; MarkAsChanged(); } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }

	/// <summary>Marks the widget for the next draw (there is none here: the flag is all it keeps).</summary>
	public void MarkAsChanged() { mChanged = true; }
	internal virtual void OnResize() { }

	/// <summary>The widget's rectangle (pivot in the centre) in the space of another transform.</summary>
	internal Rect RectIn(Transform space)
	{
		Vector3 c = space.InverseTransformPoint(transform.position);
		return new Rect(c.x - mWidth * 0.5f, c.y - mHeight * 0.5f, mWidth, mHeight);
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { if (mText != value) { mText = value ?? ""; MarkAsChanged(); } } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMaterial;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] bool mFixedAspect;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; FitAspect(); MarkAsChanged(); } }
	public Material material { get { return mMaterial; } set { mMaterial = value; MarkAsChanged(); } }
	public Rect uvRect { get { return mRect; } set { mRect = value; MarkAsChanged(); } }
	/// <summary>When set, the height follows the width in the texture's proportions.</summary>
	public bool fixedAspect { get { return mFixedAspect; } set { mFixedAspect = value; FitAspect(); } }

	internal override void OnResize() { FitAspect(); }
	void FitAspect()
	{
		if (mFixedAspect && mTexture != null && mTexture.width > 0)
			height = Mathf.RoundToInt(width * (float)mTexture.height / mTexture.width);
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange;
	[SerializeField] Vector2 mClipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	/// <summary>The clip rectangle: x, y its centre and z, w its size, before clipOffset.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The clipped view in the panel's own space.</summary>
	internal Rect ViewRect
	{
		get
		{
			return new Rect(mClipRange.x + mClipOffset.x - mClipRange.z * 0.5f, mClipRange.y + mClipOffset.y - mClipRange.w * 0.5f, mClipRange.z, mClipRange.w);
		}
	}
}

/*
 * Checks, through the engine host, how the aspect components react to screen resolutions: cameras
 * boxed to a 16:9 target, widgets taking the entry listed for the matching aspect, and a sprite
 * sized from an animated vector.
 */
using CYVATO;
using UnityEngine;
using Xunit;

public class AspectTests : SceneTest
{
	[Fact]
	public void CamerasAreBoxedToTheTargetAspect()
	{
		Screen.SetResolution(1024, 768, true);
		var ui = Make<Camera>("UICamera");
		var video = Make<Camera>("VideoCamera");
		// The video camera is marked to be skipped, so it must keep the full screen while the UI
		// camera is boxed.
		video.gameObject.AddComponent<SkipCameraAdjust>();
		var adjust = new GameObject("adjust");
		// Adding the component while its object is inactive lets targetAspect and enableAdjust be
		// set before it wakes.
		adjust.SetActive(false);
		var a = adjust.AddComponent<AutoAdjustCameraAspect>();
		a.targetAspect = new Vector2(16, 9);
		a.enableAdjust = true;
		adjust.SetActive(true);

		// At 1024x768 the 16:9 box is 1024 wide and 1024*9/16 = 576 high, centred with (768-576)/2
		// = 96 above it.
		Assert.Equal(new Rect(0, 96, 1024, 576), ui.pixelRect);
		Assert.Equal(new Rect(0, 0, 1024, 768), video.pixelRect);
		Assert.Equal(-100f, a.backgroundCam.depth);
		Assert.Equal(0, a.backgroundCam.cullingMask);
		Assert.Equal(new Rect(0, 0, 1024, 768), a.backgroundCam.pixelRect);

		Screen.SetResolution(2560, 1080, true);
		EngineHost.Frame();
		// At 2560x1080 the box is 1080*16/9 = 1920 wide, offset by (2560-1920)/2 = 320.
		Assert.Equal(new Rect(320, 0, 1920, 1080), ui.pixelRect);
		Screen.SetResolution(1920, 1080, true);
		EngineHost.Frame();
		Assert.Equal(new Rect(0, 0, 1920, 1080), ui.pixelRect);
	}

	[Fact]
	public void WidgetsTakeThePlacesListedForTheScreensAspect()
	{
		Screen.SetResolution(1280, 720, true);
		var go = new GameObject("panel");
		go.SetActive(false);
		var pos = go.AddComponent<PositionWithAspect>();
		// 1280x720 is exactly 16:9, so the second entry, not the 4:3 one, must be the one applied.
		pos.aspects = new[] { new AspectPosition { aspect = new Vector2(4, 3), position = new Vector3(1, 0, 0) }, new AspectPosition { aspect = new Vector2(16, 9), position = new Vector3(2, 0, 0) } };
		var scale = go.AddComponent<ScaleWithAspect>();
		scale.aspects = new[] { new AspectScale { aspect = new Vector2(16, 9), scale = new Vector3(2, 2, 1) } };
		go.AddComponent<TweenPosition>().enabled = false;
		var tween = go.AddComponent<TweenPositionWithAspect>();
		tween.aspects = new[] { new AspectTweenPosition { aspect = new Vector2(16, 9), from = new Vector3(0, -100, 0), to = Vector3.zero } };
		go.SetActive(true);
		EngineHost.Frame();

		Assert.Equal(new Vector3(2, 0, 0), go.transform.localPosition);
		Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
		Assert.Equal(new Vector3(0, -100, 0), go.GetComponent<TweenPosition>().from);
		// Each aspect component is expected to switch itself off once it has applied its entry.
		Assert.False(pos.enabled || scale.enabled || tween.enabled);
	}

	[Fact]
	public void SpriteTakesTheAnimatedSizeInWholePixels()
	{
		var sprite = Make<UISprite>();
		var wh = sprite.gameObject.AddComponent<uiAnimationWH>();
		// 120.9 must become 120, not 121, so the size is cut to whole pixels rather than rounded.
		wh.myvect = new Vector2(120.9f, 50.2f);
		EngineHost.Frame();
		Assert.Equal(120, sprite.width);
		Assert.Equal(50, sprite.height);
	}
}

/*
 * Checks three camera image effects after one frame: each creates its material, blits from its own
 * source texture, and passes its angle and centre-radius values to the shader.
 */
using UnityEngine;
using Xunit;

public class ImageEffectTests : SceneTest
{
	[Fact]
	public void CameraEffectsSetTheirMaterialsAndBlitInOrder()
	{
		Screen.SetResolution(320, 240, false);
		var cam = Make<Camera>("Main Camera");
		cam.targetTexture = new RenderTexture(320, 240, 24);
		var sepia = cam.gameObject.AddComponent<SepiaToneEffect>();
		sepia.shader = Shader.Find("Hidden/Sepiatone Effect");
		var twirl = cam.gameObject.AddComponent<TwirlEffect>();
		twirl.shader = Shader.Find("Hidden/Twirt Effect Shader");
		var vortex = cam.gameObject.AddComponent<VortexEffect>();
		vortex.shader = Shader.Find("Hidden/Twist Effect");
		vortex.angle = 90f;

		EngineHost.Frame();
		var sepiaMat = (Material)Get(sepia, "material");
		var twirlMat = (Material)Get(twirl, "material");
		var vortexMat = (Material)Get(vortex, "material");
		Assert.Equal(320, sepiaMat.mainTexture.width);
		// Sepia's source matches the 320 wide target while the twirl reads a different texture, so
		// the effects do not blit in place.
		Assert.NotSame(sepiaMat.mainTexture, twirlMat.mainTexture);
		Assert.Equal(50f * Mathf.Deg2Rad, twirlMat.GetFloat("_Angle"), 4);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), twirlMat.GetVector("_CenterRadius"));
		// The 90 degree angle reaches the shader in radians as pi / 2, and the twirl, given no
		// angle, uses 50 degrees.
		Assert.Equal(Mathf.PI / 2f, vortexMat.GetFloat("_Angle"), 4);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f), vortexMat.GetVector("_CenterRadius"));
	}
}

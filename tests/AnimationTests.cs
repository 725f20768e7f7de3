/*
 * Checks the scripted animation components against the engine host: rotators, a flickering light,
 * a mesh billboard, the Xft rotate and scale affectors, tint and UV curves, and material proxies
 * and a selector. Each test builds objects, advances simulated time with EngineHost.Frame,
 * RunFrames or RunFor, and then reads back transforms, mesh vertices, node values or material
 * properties. The expected numbers follow from the curves, periods and deltas each test sets.
 */
using TorteVio;
using UnityEngine;
using Xft;
using Xunit;

public class AnimationTests : SceneTest
{
	/// <summary>
	/// Gives a renderer whose shared material carries its own _TintColor, so a test can tell writes
	/// to the per-renderer copy from writes to the asset.
	/// </summary>
	static Renderer Tinted(Color tint)
	{
		var r = Make<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		r.sharedMaterial.SetColor("_TintColor", tint);
		return r;
	}

	[Fact]
	public void RotatorsTurnOverTimeAndPickARandomStart()
	{
		var spin = Make<CFX2_AutoRotate>();
		EngineHost.RunFrames(60);
		Assert.Equal(40f, spin.transform.eulerAngles.y, 1);
		var random = new GameObject("random").AddComponent<CFX_Demo_RandomDir>().transform.eulerAngles;
		Assert.InRange(random.y, 0f, 360f);
		Assert.Equal(0f, random.x, 3);
	}

	[Fact]
	public void LightFlickerTogglesEveryPeriod()
	{
		var light = Make<WFX_LightFlicker>();
		light.time = 0.1f;
		var lamp = light.GetComponent<Light>();
		int toggles = 0;
		bool last = lamp.enabled;
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame();
			if (lamp.enabled != last) { toggles++; last = lamp.enabled; }
		}
		// A 0.1 period makes ten toggles the expectation, and the range allows one either way for
		// frame timing.
		Assert.InRange(toggles, 9, 11);
	}

	[Fact]
	public void MeshBillboardFacesTheRenderingCamera()
	{
		var cam = Make<Camera>("cam");
		cam.transform.eulerAngles = new Vector3(0, 90, 0);
		// The mesh is shared so that the billboard has to write its rotated vertices to a copy;
		// the last assert checks that the original still holds (0,0,1).
		var shared = new Mesh { vertices = new[] { new Vector3(0, 0, 1) } };
		var quad = new GameObject("quad");
		quad.AddComponent<ParticleSystemRenderer>().mesh = shared;
		quad.AddComponent<WFX_ParticleMeshBillboard>();

		EngineHost.Frame();
		Vector3 v = quad.GetComponent<ParticleSystemRenderer>().mesh.vertices[0];
		// With the camera yawed 90 degrees about y, the vertex (0,0,1) turned to face it becomes
		// (1,0,0).
		Assert.True((v - new Vector3(1, 0, 0)).magnitude < 1e-4f, v.ToString());
		Assert.Equal(new Vector3(0, 0, 1), shared.vertices[0]);
	}

	[Fact]
	public void RotateAffectorFollowsItsType()
	{
		// PINGPONG wrapping over RotateCurveTime 1, with a linear curve scaled by
		// RotateCurveMaxValue 100, sets up the curve node's expectation below.
		var layer = new EffectLayer { DeltaRot = 90f, RotateCurveTime = 1f, RotateCurveMaxValue = 100f, RotateCurve01 = AnimationCurve.Linear(0, 0, 1, 1), RotateCurveWrap = WRAP_TYPE.PINGPONG };
		var simple = new EffectNode(layer, 5f);
		simple.Affectors.Add(new RotateAffector(5f, simple));
		var curve = new EffectNode(layer, 5f);
		curve.Affectors.Add(new RotateAffector(RSTYPE.CURVE01, curve));
		for (int i = 0; i < 6; i++) { simple.Update(0.1f); curve.Update(0.2f); }
		// Worked values: six 0.1 steps are 0.6 s, and 90 x 0.6 = 54; six 0.2 steps are 1.2 s,
		// which ping-pong folds back to 0.8, and 0.8 x 100 = 80.
		Assert.Equal(54f, simple.RotateAngle, 3);
		Assert.Equal(80f, curve.RotateAngle, 3);

		simple.Affectors[0].Reset();
		Assert.Equal(0f, simple.RotateAngle);
	}

	[Fact]
	public void ScaleAffectorFollowsItsTypeAndNeverCrossesZero()
	{
		// DeltaScaleX of -2 against a starting x of 0.1 is chosen so that one 0.1 s step would end
		// at -0.1, past zero.
		var layer = new EffectLayer { DeltaScaleX = -2f, DeltaScaleY = 1f, ScaleCurveTime = -1f, MaxScaleCalue = 4f, UseSameScaleCurve = true, ScaleXCurveNew = AnimationCurve.Linear(0, 0, 1, 1), ScaleWrapMode = WRAP_TYPE.ONCE };
		var simple = new EffectNode(layer, 2f);
		simple.Affectors.Add(new ScaleAffector(0f, 0f, simple));
		simple.Scale = new Vector2(0.1f, 1f);
		simple.Update(0.1f);
		// x stays at 0.1 instead of crossing zero, while y grows by 1 x 0.1 to 1.1.
		Assert.Equal(0.1f, simple.Scale.x, 4);
		Assert.Equal(1.1f, simple.Scale.y, 4);

		var curve = new EffectNode(layer, 2f);
		curve.Affectors.Add(new ScaleAffector(RSTYPE.CURVE01, curve));
		curve.Update(1f);
		// Expected values: after 1 of the node's 2 seconds the linear curve gives 0.5, and 0.5 x
		// MaxScaleCalue 4 = 2 on both axes through UseSameScaleCurve; after 4 seconds ONCE holds
		// the curve at its end, giving 4.
		Assert.Equal(new Vector2(2f, 2f), curve.Scale);
		curve.Update(3f);
		Assert.Equal(new Vector2(4f, 4f), curve.Scale);
	}

	[Fact]
	public void AlphaCurvesDriveTheTint()
	{
		var repeat = Tinted(new Color(1, 0, 0, 0)).gameObject.AddComponent<changeALPHA>();
		repeat.offsetX = AnimationCurve.Linear(0, 0, 1, 1);
		Renderer green = Tinted(new Color(0, 1, 0, 0));
		Material asset = green.sharedMaterial;
		var looping = green.gameObject.AddComponent<changeALPHA_R>();
		looping.offsetX = AnimationCurve.Linear(0, 0, 2, 1);
		looping.wrapMode = WrapMode.Loop;

		// The repeating curve spans one second, so 0.5 s gives an alpha near 0.5; the next 0.75 s
		// (1.25 s in all) wraps round to about 0.25.
		EngineHost.RunFor(0.5f);
		Color a = repeat.GetComponent<Renderer>().material.GetColor("_TintColor");
		Assert.Equal(1f, a.r);
		Assert.InRange(a.a, 0.45f, 0.55f);
		EngineHost.RunFor(0.75f);
		Assert.InRange(repeat.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0.2f, 0.3f);

		// The looping curve spans two seconds: 0.5 + 0.75 + 1.25 = 2.5 s wraps to 0.5 s, a quarter
		// of the way, so alpha is about 0.25.
		EngineHost.RunFor(1.25f);
		Color b = looping.GetComponent<Renderer>().material.GetColor("_TintColor");
		Assert.Equal(1f, b.g);
		Assert.InRange(b.a, 0.2f, 0.3f);
		looping.pause();
		EngineHost.RunFor(0.5f);
		// Once paused, the alpha holds. The asset captured before play keeps its own tint, so
		// every write went to the renderer's material copy.
		Assert.Equal(b.a, looping.GetComponent<Renderer>().material.GetColor("_TintColor").a);
		Assert.Equal(new Color(0, 1, 0, 0), asset.GetColor("_TintColor"));
	}

	[Fact]
	public void ChangeUVScrollsTheOffsetUntilPaused()
	{
		var uv = Tinted(Color.white).gameObject.AddComponent<changeUV>();
		uv.offsetX = AnimationCurve.Linear(0, 0, 1, 1);
		uv.offsetY = AnimationCurve.Linear(0, 0, 1, -1);
		EngineHost.RunFor(0.5f);
		// Half a second along the two linear curves gives about (0.5, -0.5).
		Vector2 o = uv.GetComponent<Renderer>().material.mainTextureOffset;
		Assert.Equal(0.5f, o.x, 1);
		Assert.Equal(-0.5f, o.y, 1);
		uv.pause();
		EngineHost.RunFor(0.3f);
		Assert.Equal(o, uv.GetComponent<Renderer>().material.mainTextureOffset);
	}

	[Fact]
	public void MaterialProxiesWriteOwnOrSharedMaterial()
	{
		var own = Tinted(Color.white).gameObject.AddComponent<MaterialAnimationProxy>();
		own.propertyName = "_Cutoff"; own.value = 0.3f;
		Material asset = own.GetComponent<Renderer>().sharedMaterial;
		var shared = Tinted(Color.white).gameObject.AddComponent<MaterialColorProxy>();
		shared.sharedMaterial = true; shared.color = Color.red;
		EngineHost.Frame();
		Renderer r = own.GetComponent<Renderer>();
		// The own-material proxy writes the renderer's material instance, so the asset read before
		// the frame keeps _Cutoff at 0.
		Assert.Equal(0.3f, r.material.GetFloat("_Cutoff"));
		Assert.Equal(0f, asset.GetFloat("_Cutoff"));
		// With sharedMaterial set, the color proxy writes the asset itself.
		Assert.Equal(Color.red, shared.GetComponent<Renderer>().sharedMaterial.color);
	}

	[Fact]
	public void MaterialSelectorPicksThePlatformsSet()
	{
		// The platform is set before the selector's first frame so that the android array is the
		// one applied.
		EngineHost.platform = RuntimePlatform.Android;
		var r = Make<MeshRenderer>();
		var sel = r.gameObject.AddComponent<MaterialSelector>();
		sel.android = new[] { new Material(Shader.Find("Mobile/Diffuse")) };
		sel.standalone = new[] { new Material(Shader.Find("Diffuse")) };
		EngineHost.Frame();
		Assert.Equal("Mobile/Diffuse", r.materials[0].shader.name);
	}
}

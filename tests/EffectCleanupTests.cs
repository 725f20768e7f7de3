/*
 * Checks components that remove, hide or keep effects off over simulated time: auto-destruct once
 * particles end, a timed destroy, a timed hide, an always-off object, speed changes passed to a
 * detached link, and water hidden by platform or by a flag.
 */
using CYVATO;
using UnityEngine;
using Xunit;

public class EffectCleanupTests : SceneTest
{
	[Fact]
	public void ShurikenEffectGoesOnceItsParticlesAreDone()
	{
		var burst = Make<ParticleSystem>("burst");
		burst.duration = 0.4f; burst.startLifetime = 0.4f;
		burst.gameObject.AddComponent<WFX_AutoDestructShuriken>();
		var pooled = Make<ParticleSystem>("pooled");
		pooled.duration = 0.4f; pooled.startLifetime = 0.4f;
		pooled.gameObject.AddComponent<WFX_AutoDestructShuriken>().OnlyDeactivate = true;

		// With duration and lifetime both 0.4, the last particles live until about 0.8 s, so 0.6 s
		// is too early and 1.1 s is past it. OnlyDeactivate keeps the object and only turns it
		// off.
		EngineHost.RunFor(0.6f);
		Assert.True(burst.gameObject != null && pooled.gameObject.activeSelf);
		EngineHost.RunFor(0.5f);
		// A destroyed object compares equal to null through Unity's overloaded equality.
		Assert.True(burst.gameObject == null);
		Assert.True(pooled.gameObject != null && !pooled.gameObject.activeSelf);
	}

	[Fact]
	public void DeleteParticleDestroysAfterItsTime()
	{
		var p = Make<DeleteParticle>();
		p.stime = 1f;
		EngineHost.RunFor(0.9f);
		Assert.True(p.gameObject != null);
		EngineHost.RunFor(0.2f);
		Assert.True(p == null);
	}

	[Fact]
	public void DisableEffectHidesAfterEachEnable()
	{
		var fx = Make<disableeffect>();
		EngineHost.RunFor(1.9f);
		Assert.True(fx.gameObject.activeSelf);
		EngineHost.RunFor(0.2f);
		Assert.False(fx.gameObject.activeSelf);
		// The new time takes effect from the next enable, so the object hides between 0.4 and 0.6
		// s after it.
		fx.releasetime = 0.5f;
		Assert.False(fx.gameObject.activeSelf);
		fx.gameObject.SetActive(true);
		EngineHost.RunFor(0.4f);
		Assert.True(fx.gameObject.activeSelf);
		EngineHost.RunFor(0.2f);
		Assert.False(fx.gameObject.activeSelf);
	}

	[Fact]
	public void DontActiveKeepsItsObjectOff()
	{
		var go = new GameObject("fx");
		go.AddComponent<NcDontActive>();
		Assert.False(go.activeSelf);
		go.SetActive(true);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void DetachObjectPassesRuntimeSpeedChangesToItsLink()
	{
		var link = Make<ParticleSystem>("link");
		var parent = new GameObject("parent");
		NcDetachObject.Create(parent, link.gameObject);
		var detach = parent.GetComponent<NcDetachObject>();

		// Only a change flagged as happening at runtime reaches the link's playbackSpeed.
		detach.OnUpdateEffectSpeed(2f, false);
		Assert.Equal(1f, link.playbackSpeed);
		detach.OnUpdateEffectSpeed(2f, true);
		Assert.Equal(2f, link.playbackSpeed);
	}

	[Fact]
	public void WaterHidesOnMobileOrWhenAskedEverywhere()
	{
		var desktop = Make<Water_Hide>();
		var everywhere = Make<Water_Hide>();
		everywhere.allplatform = true;
		EngineHost.Frame();
		Assert.True(desktop.gameObject.activeSelf);
		Assert.False(everywhere.gameObject.activeSelf);

		EngineHost.platform = RuntimePlatform.Android;
		var phone = Make<Water_Hide>();
		EngineHost.Frame();
		Assert.False(phone.gameObject.activeSelf);
	}
}

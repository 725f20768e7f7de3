// Stand-in for FXMaker's NcEffectBehaviour, the base of the game's effect helper scripts.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	/// Called when the effect's playing speed changes; bRuntime is true while the effect plays.
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
	}

	/// Changes the speed of the effect that target holds: its particle systems play fSpeedRate
	/// times as fast, and its effect scripts are told.
	protected static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		if (target == null)
			return;
		foreach (ParticleSystem ps in target.GetComponentsInChildren<ParticleSystem>(true))
			ps.playbackSpeed *= fSpeedRate;
		foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}

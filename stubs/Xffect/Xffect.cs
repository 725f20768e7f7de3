// Stand-in for the Xffect runtime types that the game's affectors (Xft/RotateAffector.cs,
// Xft/ScaleAffector.cs) build on: an effect layer's settings, the node that an affector changes,
// and the affector base. EffectNode.Update plays the runtime's part: it ages the node and runs its
// affectors.
using System.Collections.Generic;
using UnityEngine;

namespace Xft
{
	public enum AFFECTORTYPE { RotateAffector, ScaleAffector }
	public enum RSTYPE { SIMPLE, RANDOM, CURVE, CURVE01 }
	public enum WRAP_TYPE { ONCE, LOOP, PINGPONG }

	/// The settings of one effect layer, read by the affectors.
	public class EffectLayer
	{
		public float RotateSpeedMin, RotateSpeedMax, DeltaRot, RotateCurveTime, RotateCurveMaxValue;
		public AnimationCurve RotateCurve, RotateCurve01;
		public WRAP_TYPE RotateCurveWrap;
		public float DeltaScaleX, DeltaScaleXMax, DeltaScaleY, DeltaScaleYMax, ScaleCurveTime, MaxScaleCalue, MaxScaleValueY;
		public AnimationCurve ScaleXCurve, ScaleYCurve, ScaleXCurveNew, ScaleYCurveNew;
		public bool UseSameScaleCurve;
		public WRAP_TYPE ScaleWrapMode;
	}

	/// One particle of a layer: its age, rotation and scale.
	public class EffectNode
	{
		public EffectLayer Owner;
		public float RotateAngle;
		public Vector2 Scale = Vector2.one;
		public readonly List<Affector> Affectors = new List<Affector>();
		float elapsed;
		float lifeTime;

		public EffectNode(EffectLayer owner, float lifeTime)
		{
			Owner = owner;
			this.lifeTime = lifeTime;
		}

		public float GetElapsedTime() { return elapsed; }
		public float GetLifeTime() { return lifeTime; }

		public void Update(float deltaTime)
		{
			elapsed += deltaTime;
			foreach (Affector a in Affectors)
				a.Update(deltaTime);
		}
	}

	public class Affector
	{
		protected EffectNode Node;
		public AFFECTORTYPE Type;

		public Affector(EffectNode node, AFFECTORTYPE type)
		{
			Node = node;
			Type = type;
		}

		public virtual void Reset() { }
		public virtual void Update(float deltaTime) { }
	}
}

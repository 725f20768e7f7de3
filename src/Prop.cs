/*
 * Plain data holders for prop configuration. Propeffectdef names one animation effect and how many
 * times it plays. Prop carries the spawn, timing, motion and hit settings. Many settings come as a
 * candidate list plus a single value; PropControl.Create picks one random entry from each
 * non-empty list and writes it into the single field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Propeffectdef
{
	public string effectname;
	public int times;
}

public class Prop
{
	public bool isstatic =false;
	public string ResourceName;
	public int id;
	public enum PropRole
	{
		Bonus = 0,
		Penalty = 1
	}
	public enum Initialtype
	{
		Joint = 0,
		Set = 1,
		Random = 2,
		Shift = 3
	}
	public Initialtype initialtypex;
	public List<int> initialpositionxList = new List<int>();
	public Initialtype initialtypey;
	public List<int> initialpositionyList = new List<int>();
	public Vector2 initialposition0 = new Vector2(0f,0f);
	public Vector2 initialposition1 = new Vector2(0f,0f);
	public Vector2 initialposition = new Vector2(0f,0f);
	public Vector2 groupinitialposition = new Vector2(0f,0f);
	/// <summary>
	/// Local position used at init when there is no joint, and again when a hidden prop reappears.
	/// </summary>
	public Vector3 InitialPosition = new Vector3(0f, 0f, 0f);
	public bool role;
	public int Jointid = -1;
	public string Jointname;
	public List<float> InitialSizeList = new List<float>();
	public float InitialSize = 1f;
	public List<Vector3> InitialRotationList = new List<Vector3>();
	public Vector3 InitialRotation = new Vector3(0f, 0f, 0f);
	public List<List<Vector2>> PositionTransformationList = new List<List<Vector2>>();
	public List<Vector2> PositionTransformation = new List<Vector2>();
	public List<List<Vector3>> RotationTransformationList = new List<List<Vector3>>();
	public List<Vector3> RotationTransformation = new List<Vector3>();
	public List<List<float>> SizeTransformationList = new List<List<float>>();
	public List<float> SizeTransformation = new List<float>();
	public int shakeareacount = 0;
	public bool PropActive;
	public int count = 99;
	/// <summary>
	/// The time values here are milliseconds counted from PropControl.Create, since PropControl
	/// advances its clock by deltaTime times 1000.
	/// </summary>
	public int InitialTime = 0;
	public List<int> InitialTimeList = new List<int>();
	public int InitialHitableTime = 0;
	public List<int> InitialHitableTimeList = new List<int>();
	public int LifeTime = 0;
	public List<int> LifeTimeList = new List<int>();
	public int CycleTime = 0;
	public List<int> CycleTimeList = new List<int>();
	public int Shake = 0;
	/// <summary>
	/// PropControl indexes the hit action lists by currhitcount while it is below HitCount, so the
	/// list used needs at least HitCount entries.
	/// </summary>
	public int HitCount;
	public int currhitcount = 0;
	/// <summary>
	/// When true and no bonus was accepted, currhitcount returns to 0 after every hit.
	/// </summary>
	public bool nocd = false;
	public List<Propeffectdef> PropEffectBuffer = new List<Propeffectdef>();
	public List<PropAction> positiveHitingAction = new List<PropAction>();
	public List<PropAction> negtiveHitingAction = new List<PropAction>();
	public PropAction endingAction = new PropAction();
}

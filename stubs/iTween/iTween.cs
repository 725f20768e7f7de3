// Stand-in for iTween: the path maths (PointOnPath and PathLength on the Catmull-Rom curve through
// a path's points), Hash for the argument table, and ColorTo, which adds an iTween component that
// moves a named material colour to a target over time and then sends its oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>The point at percent (0..1) along the curve through path; values outside 0..1
	/// continue the first or last section.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return path.Length < 2 ? path[0] : Interp(ControlPoints(path), percent);
	}

	/// <summary>The curve's length, summed over path.Length * 20 straight pieces.</summary>
	public static float PathLength(Vector3[] path)
	{
		if (path.Length < 2) return 0f;
		Vector3[] pts = ControlPoints(path);
		int pieces = path.Length * 20;
		float length = 0f;
		Vector3 prev = Interp(pts, 0f);
		for (int i = 1; i <= pieces; i++)
		{
			Vector3 next = Interp(pts, (float)i / pieces);
			length += Vector3.Distance(prev, next);
			prev = next;
		}
		return length;
	}

	/// <summary>The path with one point added at each end: a straight continuation of the end
	/// section, or for a closed path (first point equal to the last) the point across the joint.</summary>
	static Vector3[] ControlPoints(Vector3[] path)
	{
		int n = path.Length;
		var pts = new Vector3[n + 2];
		Array.Copy(path, 0, pts, 1, n);
		bool closed = n > 2 && path[0] == path[n - 1];
		pts[0] = closed ? path[n - 2] : path[0] + (path[0] - path[1]);
		pts[n + 1] = closed ? path[1] : path[n - 1] + (path[n - 1] - path[n - 2]);
		return pts;
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int i = Mathf.Clamp(Mathf.FloorToInt(t * sections), 0, sections - 1);
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	/// <summary>Keys read: color, namedcolorvalue (default "_Color"), time (default 1 s), delay,
	/// includechildren (default true), oncomplete and oncompletetarget (default target).</summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Color)args["color"];
		tween.colorName = args.ContainsKey("namedcolorvalue") ? (string)args["namedcolorvalue"] : "_Color";
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.includeChildren = !args.ContainsKey("includechildren") || (bool)args["includechildren"];
		tween.onComplete = args["oncomplete"] as string;
		tween.completeTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
	}

	Color to;
	string colorName, onComplete;
	float time, delay, elapsed;
	bool includeChildren, done;
	GameObject completeTarget;
	Renderer[] renderers;
	Color[][] from;

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (renderers == null) Begin();
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		// iTween's default easing, easeOutExpo, reaching the target exactly at the end.
		float eased = t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] mats = renderers[i].materials;
			for (int j = 0; j < mats.Length && j < from[i].Length; j++)
				if (mats[j] != null) mats[j].SetColor(colorName, Color.Lerp(from[i][j], to, eased));
		}
		if (t < 1f) return;
		done = true;
		Destroy(this);
		if (onComplete != null && completeTarget) completeTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Reads the start colours when the delay is over.</summary>
	void Begin()
	{
		renderers = includeChildren ? GetComponentsInChildren<Renderer>(true) : GetComponents<Renderer>();
		from = new Color[renderers.Length][];
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] mats = renderers[i].materials;
			from[i] = new Color[mats.Length];
			for (int j = 0; j < mats.Length; j++) from[i][j] = mats[j] == null ? Color.clear : mats[j].GetColor(colorName);
		}
	}
}

// Stand-in for iTween: real path maths (Catmull-Rom through the points); MoveBy/RotateBy apply their amount at once.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	const int samplesPerSegment = 20;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Point at percent (0..1, clamped) of a curve through all points, spread evenly over the segments.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int last = path.Length - 1;
		if (last < 1) return last == 0 ? path[0] : Vector3.zero;
		float u = Math.Clamp(percent, 0f, 1f) * last;
		int i = Math.Min((int)u, last - 1);
		float t = u - i;
		// The end points stand in for the missing outer control points.
		Vector3 a = path[Math.Max(i - 1, 0)];
		Vector3 b = path[i];
		Vector3 c = path[i + 1];
		Vector3 d = path[Math.Min(i + 2, last)];
		return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
	}

	// Length of the PointOnPath curve, summed over a fine sampling.
	public static float PathLength(Vector3[] path)
	{
		int steps = (path.Length - 1) * samplesPerSegment;
		float length = 0f;
		Vector3 previous = PointOnPath(path, 0f);
		for (int k = 1; k <= steps; k++)
		{
			Vector3 point = PointOnPath(path, (float)k / steps);
			length += Vector3.Distance(previous, point);
			previous = point;
		}
		return length;
	}

	public static void DrawPath(Vector3[] path, Color color)
	{
	}

	// Moves the object by "amount" (or "x"/"y"/"z") in its parent's space at once; easing, loops and delay are ignored.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		target.transform.localPosition += Amount(args);
	}

	// Rotates the object by "amount" (or "x"/"y"/"z") in whole turns (times 360 degrees), at once, around its own axes.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		target.transform.Rotate(Amount(args) * 360f);
	}

	static Vector3 Amount(Hashtable args)
	{
		if (args.Contains("amount")) return (Vector3)args["amount"];
		return new Vector3(Axis(args, "x"), Axis(args, "y"), Axis(args, "z"));
	}

	static float Axis(Hashtable args, string key)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : 0f;
	}
}

// Stand-in for the MegaFiers spline kit's spline; not the real thing.
// Knots lie in the owning shape's local space and are joined by straight pieces.
using System.Collections.Generic;
using UnityEngine;

public class MegaSpline
{
	public List<Vector3> knots = new List<Vector3>();

	public float length
	{
		get
		{
			float len = 0.0f;
			for (int i = 1; i < knots.Count; i++)
				len += Vector3.Distance(knots[i - 1], knots[i]);
			return len;
		}
	}

	// Local point at dist along the knots, and the direction of its piece. Before the start and
	// past the end the first and last pieces go on straight.
	internal Vector3 PointAt(float dist, out Vector3 dir)
	{
		dir = Vector3.forward;
		if (knots.Count == 0)
			return Vector3.zero;
		if (knots.Count == 1)
			return knots[0];
		float start = 0.0f;
		for (int i = 0; ; i++)
		{
			Vector3 piece = knots[i + 1] - knots[i];
			float len = piece.magnitude;
			if (len > 0.0f)
				dir = piece / len;
			if (dist <= start + len || i == knots.Count - 2)
				return knots[i] + dir * (dist - start);
			start += len;
		}
	}
}

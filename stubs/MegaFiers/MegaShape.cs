// Stand-in for the MegaFiers spline kit's shape component; not the real thing.
using System.Collections.Generic;
using UnityEngine;

public class MegaShape : MonoBehaviour
{
	public List<MegaSpline> splines = new List<MegaSpline>();

	// Length of the first spline, the one followers walk. Pieces are straight, so steps changes nothing.
	public float CalcLength(int steps)
	{
		return splines.Count > 0 ? splines[0].length : 0.0f;
	}
}

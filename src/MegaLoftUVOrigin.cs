/*
 * Chooses whether loft texture coordinates start at the spline start or at the loft start.
 */
using UnityEngine;

public enum MegaLoftUVOrigin
{
	SplineStart,
	LoftStart
}

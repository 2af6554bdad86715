/*
 * Kinds of loft: simple, complex, and clone, spline and scatter variants.
 */
using UnityEngine;

public enum MegaLoftType
{
	Simple,
	Complex,
	Clone,
	CloneRules,
	CloneSimple,
	CloneSpline,
	CloneSplineRules,
	CloneSplineSimple,
	Scatter,
	ScatterSimple,
	ScatterSpline
}

/*
 * Easing curve families that a loft can apply, down to plain linear.
 */
using UnityEngine;

public enum MegaLoftEaseType
{
	Sine,
	Expo,
	Circ,
	Quad,
	Cubic,
	Quart,
	Quint,
	Back,
	Square,
	Lerp
}

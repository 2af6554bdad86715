/*
 * Chooses whether walking along a path uses alpha or distance.
 */
using UnityEngine;

public enum MegaWalkMode
{
	Alpha,
	Distance
}

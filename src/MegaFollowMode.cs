/*
 * Chooses whether following is driven by an alpha or by a distance.
 */
using UnityEngine;

public enum MegaFollowMode
{
	Alpha,
	Distance
}

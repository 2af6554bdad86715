/*
 * Kinds of loft rule: start, end, filler, regular and placed.
 */
using UnityEngine;

public enum MegaLoftRuleType
{
	Start,
	End,
	Filler,
	Regular,
	Placed,

}

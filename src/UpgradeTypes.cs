/*
 * Kinds of upgrade: three durations and new medals.
 */
using UnityEngine;

public enum UpgradeTypes {
	DoubleDuration,
	MagnetDuration,
	NewMedals,
	ShieldDuration
}

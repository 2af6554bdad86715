/*
 * An upgrade that maps its currentLevel to an entry in durations.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Upgrades/Burst Duration")]
public class BurstDurationUpgrade : Upgrade {

	public float[] durations;

	public float currentDuration {
		get { return durations[currentLevel]; }
	}
}

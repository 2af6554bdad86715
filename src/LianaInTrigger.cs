/*
 * Marks a trigger with the lane index of its liana, zero by default.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Environment/LianaIn Trigger")]
public class LianaInTrigger : MonoBehaviour {
	public int lianaLane = 0;
}

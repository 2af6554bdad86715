/*
 * Lane, spline distance and height for one bonus spot.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpPlacer {
	public int lane;
	
	public float dist;
	
	public float height;

}

/*
 * One run of coins along a lane, either straight or arced.
 */
using UnityEngine;

[System.Serializable]
public class CoinLine {
	public bool jumpLine;
	
	public int lane;
	
	public float start;
	
	public float end;
}

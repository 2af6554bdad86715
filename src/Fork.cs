/*
 * A segment that ends in several branches. World generation stops after it, and ChooseDirection
 * then takes the chosen branch's spline and spawn point by lane index and resumes generation.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/Fork")]
public class Fork : Segment {
	
	public enum Directions{
		Left = -1,
		None = 0,
		Right = 1
	}
	
	public Directions[] directions;
	public MegaShape[] splines;
	public Transform[] nextSpawnTargets;
	
	#region Built-In Methods	
	void Awake(){
		OnAwake();
	}
	void Update() {
		OnUpdate();
	}
	#endregion

	public override bool IsAFork (){
		return true;
	}

	public void ChooseDirection( int laneIndex ){
		_spline = splines[laneIndex];
		_nextSpawnTranform = nextSpawnTargets[laneIndex];
		_director.ReactivateWorldGeneration();
	}
	
	/// <summary>
	/// Returns -1 when every spline slot is null.
	/// </summary>
	public int GetFirstValidLane(){
		int length = splines.Length;
		for( int i = 0; i < length; ++i){
			if(splines[i] != null){
				return i;
			}
		}
		return -1;
	}
}

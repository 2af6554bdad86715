/*
 * Holds one environment's segment prefabs and picks random ones that can join the previous
 * segment. GenerateDictionaries groups the straight, corner and after-corner arrays by each
 * segment's start lanes, and it must run before any lookup. Callers pass the previous segment's
 * end lanes, so a picked segment starts where the last one ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class Environment : MonoBehaviour {
	
	/// <summary>
	/// Bounds on how many segments this environment spawns before a change. WorldDirector uses them
	/// with integer Random.Range, so the max is excluded.
	/// </summary>
	public int minEnvironmentSegments = 10;
	public int maxEnvironmentSegments = 30;
	
	private Dictionary<Segment.Lanes, List<Segment>> straightSegmentsDic;
	private Dictionary<Segment.Lanes, List<Segment>> afterCornerSegmentsDic;
	private Dictionary<Segment.Lanes, List<Segment>> cornerSegmentsDic;
	
	public Segment[] straightSegments;
	public Segment[] afterCornerSegments;
	public Segment[] cornerSegments;

	public Segment[] lastEnvironmentSegments;
	public Segment[] firstEnvironmentSegments;
	
	public void GenerateDictionaries(){
		straightSegmentsDic = new Dictionary<Segment.Lanes, List<Segment>>();
		for( int i = 0; i < straightSegments.Length;++i){
			// Several prefabs may share a start value; they go into one list so each is equally
			// likely.
			if( !straightSegmentsDic.ContainsKey(straightSegments[i].startAvailableLanes))
				straightSegmentsDic.Add(straightSegments[i].startAvailableLanes,new List<Segment>());
			straightSegmentsDic[straightSegments[i].startAvailableLanes].Add(straightSegments[i]);
		}

		cornerSegmentsDic = new Dictionary<Segment.Lanes, List<Segment>>();
		for( int i = 0; i < cornerSegments.Length;++i){
			if( !cornerSegmentsDic.ContainsKey(cornerSegments[i].startAvailableLanes))
				cornerSegmentsDic.Add(cornerSegments[i].startAvailableLanes,new List<Segment>());
			cornerSegmentsDic[cornerSegments[i].startAvailableLanes].Add(cornerSegments[i]);
		}
		
		
		afterCornerSegmentsDic = new Dictionary<Segment.Lanes, List<Segment>>();
		for( int i = 0; i < afterCornerSegments.Length;++i){
			if( !afterCornerSegmentsDic.ContainsKey(afterCornerSegments[i].startAvailableLanes))
				afterCornerSegmentsDic.Add(afterCornerSegments[i].startAvailableLanes,new List<Segment>());
			afterCornerSegmentsDic[afterCornerSegments[i].startAvailableLanes].Add(afterCornerSegments[i]);
		}
	}
	
	public bool ThereIsAConnectableCorner( Segment.Lanes lanes ){
		return cornerSegmentsDic.ContainsKey(lanes);
	}
	
	public bool ThereIsAConnectableAfterCorner( Segment.Lanes lanes ){
		return afterCornerSegmentsDic.ContainsKey(lanes);
	}
	
	/// <summary>
	/// The lanes value must have a straight entry, or the dictionary lookup throws. Integer
	/// Random.Range excludes the max, so a list of three yields index 0, 1 or 2.
	/// </summary>
	public GameObject GetRandomConnectableStraightPrefab( Segment.Lanes lanes ){
		List<Segment> segments = straightSegmentsDic[lanes];
		int rnd = Random.Range(0,segments.Count);
		return segments[rnd].gameObject;
	}
	public GameObject GetRandomConnectableCornerPrefab( Segment.Lanes lanes ){
		List<Segment> segments = cornerSegmentsDic[lanes];
		int rnd = Random.Range(0,segments.Count);
		return segments[rnd].gameObject;
	}
	public GameObject GetRandomConnectableAfterCornerPrefab( Segment.Lanes lanes ){
		List<Segment> segments = afterCornerSegmentsDic[lanes];
		int rnd = Random.Range(0,segments.Count);
		return segments[rnd].gameObject;
	}
}

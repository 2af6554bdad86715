/*
 * Drives a MegaWalkLoft in Distance mode from the keyboard. W raises and S lowers distance by
 * speed per second, and the value is copied to the loft each frame when one exists.
 */
using UnityEngine;

public class MegaMovePlayerWalk : MonoBehaviour 
{
	public float				distance;
	public MegaWalkLoft		walkLoft;
	public float 				speed = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		if(walkLoft == null)
			walkLoft = GetComponent<MegaWalkLoft>();
		
		if(walkLoft)
			walkLoft.mode = MegaWalkMode.Distance;
		
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(Input.GetKey(KeyCode.W))
		{
			distance += speed * Time.deltaTime;
		}
	
		if(Input.GetKey(KeyCode.S))
		{	
			distance -= speed * Time.deltaTime;
		}
		
		if(walkLoft)
			walkLoft.distance = distance;
	}
}

/*
 * Pins this object to the main character each time MyUpdate is called, copying its x, z and
 * rotation but taking height from splineY, and exposes the child MainCameraManager found in Awake.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Follow Character Spline")]
public class FollowCharacterSpline : MonoBehaviour 
{
	public MainCharacterController mainCharController;

	private MainCameraManager _mainCameraManager;
	private Vector3 _pos;

	void Awake() {
		_pos   = new Vector3();
		_mainCameraManager  = GetComponentInChildren<MainCameraManager>();
	}
	
	public void MyUpdate(){
		_pos.Set(mainCharController.transform.position.x, mainCharController.splineY, mainCharController.transform.position.z);
		transform.position = _pos;
		transform.rotation = mainCharController.transform.rotation;
	}
	
	public MainCameraManager mainCameraManager{
		get{ return _mainCameraManager;}
	}
}

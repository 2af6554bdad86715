/*
 * A swinging liana. While a character is attached, it aims at the character's liana anchor and
 * kills the character once the swing passes deadAngle. When free, it eases back toward its hanging
 * rotation at 5 degrees per second.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Environment/Liana")]
public class Liana : MonoBehaviour {	
	public Transform anchorPoint;
	public float deadAngle = 25.0f;
	
	private MainCharacterController _character;
	private Quaternion _startingRotation;
	private float _angle;
	
	public MainCharacterController character{
		set {
			_character = value;
		}
	}

	public float angle {
		get {
			return _angle;
		}
	}

	void Awake(){
		character = null;
	}
	void OnEnable() {
		_angle = 0.0f;
		character = null;
		transform.localRotation = _startingRotation = Quaternion.Euler(90.0f,0.0f,0.0f);
	}
	
	void Update() {		
		// Don't process if the game is paused
		if (Time.timeScale <= 0.0f) {
			return;
		}
		
		if(_character != null){
			transform.forward = _character.lianaAnchor.position - transform.position;
			// The angle is the absolute gap in local X Euler angle from the 90-degree start. At
			// 120 degrees it is 30, which is above the default of 25.
			_angle = Mathf.Abs(transform.localRotation.eulerAngles.x - _startingRotation.eulerAngles.x);
			if(_angle > deadAngle){
				_character.DieOnLiana();
			}
			
		}else{
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation,_startingRotation,5.0f*Time.deltaTime);
		}	
	}
}

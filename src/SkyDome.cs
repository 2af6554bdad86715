using UnityEngine;

[AddComponentMenu("Norreno Studios/Environment/SkyDome")]
public class SkyDome : MonoBehaviour {
	
	public float yOffset = -5.0f;
	public Transform mainCharacter;
	
	Vector3 _position;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Move the skyDome forward relative to the position of the main character
		_position = mainCharacter.position;
		_position.y = yOffset;
		
		transform.position = _position;
	}
}

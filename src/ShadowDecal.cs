/*
 * Keeps a shadow transform on the terrain under the character's bip and shrinks it as the
 * character rises.
 */
using UnityEngine;

[RequireComponent(typeof(MainCharacterController))]
[AddComponentMenu("Norreno Studios/Actors/Shadow Decal")]
public class ShadowDecal : MonoBehaviour {
	
	public Transform shadow;
	public Transform characterBip;
	public float scaleFactor = 2;
	public float startScale = 1.2f;
	public float yOffset = 0.02f;
	
	private MainCharacterController _mcController;
	
	private Vector3 _pos;
	private float _scale;
	
	private void Awake() {
		_mcController = GetComponent<MainCharacterController>();
	}
	
	private void Start() {
		_pos = shadow.position;
		_scale = 1;
	}
	
	private void LateUpdate() {

		// With the defaults, a height of 1 above the terrain gives 1/2 = 0.5 and a scale of 1.2 -
		// 0.5 = 0.7. At a height of 2.4 or more the shadow reaches 0.
		float scale = Mathf.Clamp((transform.position.y - _mcController.terrainY) / scaleFactor, 0f, startScale);
		
		_scale = startScale - scale;
		
		if (_scale <0) {
			_scale = 0; 
		}
		
		shadow.localScale = Vector3.one * _scale;
		
		_pos = characterBip.position;
		_pos.y = _mcController.terrainY + yOffset;
		shadow.position = _pos;
	}
}

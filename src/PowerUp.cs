/*
 * A pickup that hides its mesh and plays its particles on OnCollect. Both are looked up in Start,
 * so OnCollect must come after Start.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/PowerUp")]
public class PowerUp : MonoBehaviour {

	public PowerUpTypes type;
	
	ParticleSystem _ps;
	GameObject _gfx;
	
	#region MonoBehaviour
	
	void Start () {
		_ps = GetComponentInChildren<ParticleSystem>();
		_ps.Stop();
		_gfx = GetComponentInChildren<MeshRenderer>().gameObject;
	}

	#endregion
	
	public void OnCollect() {
		_ps.Play();
		_gfx.SetActiveRecursively(false);
	}
	
	
}

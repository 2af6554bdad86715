/*
 * A bonus with a duration and a cooldown. Awake keeps their starting inspector values in private
 * fields.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Bonuses/Slow Motion")]
public class SlowMotionBonus : Bonus {
	
	//PROPERTIES VISIBLE IN THE INSPECTOR:
	
	public float duration = 5f;
	public float cooldown = 30f;
	
	float _originalDuration;
	float _originalCooldown;
	

	#region MonoBehaviour
	
	void Awake() {
		_originalDuration = duration;
		_originalCooldown = cooldown;
	}
	 
	#endregion
	 

}

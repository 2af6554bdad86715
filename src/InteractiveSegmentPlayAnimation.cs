/*
 * Plays one named clip on a list of Animation components, one after another, with a random pause
 * between each. OnEnable arms the first Update, which either starts the sequence at once or poses
 * every entry at the clip's first frame; in the second case InteractionDone starts it later. After
 * that, Update plays the remaining entries in order.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/Interactive Segment Play Animation")]
public class InteractiveSegmentPlayAnimation : MonoBehaviour {
	public string animationToPlay;
	
	public Animation[] objectToPlayAnimation;
	
	public float minDelayBetweenAnimation;
	public float maxDelayBetweenAnimation;
	
	public bool playOnEnable = false;
	
	private float _timer;
	private int _index;
	private bool _firstStep = false;

	void OnEnable(){
		_index = 0;
		_timer = 0.0f;
		_firstStep = true;
	}
	void OnDisable(){
		//Rewind animation
		for( int i = 0; i < objectToPlayAnimation.Length;++i){
			if(objectToPlayAnimation[i] != null){
				objectToPlayAnimation[i].Play(); 
				objectToPlayAnimation[i].Rewind();
				objectToPlayAnimation[i][animationToPlay].time = 0;
				objectToPlayAnimation[i].Sample();
				objectToPlayAnimation[i].Stop();
			}
		}
	}
	void Update(){
		
		if (_firstStep) {
			if (playOnEnable) {
				BeginPlayAnimation ();
			}else{
				//Reset animation
				//Rewind animation
				for( int i = 0; i < objectToPlayAnimation.Length;++i){
					if(objectToPlayAnimation[i] != null){
						objectToPlayAnimation[i].Play(); 
						objectToPlayAnimation[i].Rewind();
						objectToPlayAnimation[i][animationToPlay].time = 0;
						objectToPlayAnimation[i].Sample();
						objectToPlayAnimation[i].Stop();
					}
				}
			}
				
			_firstStep = false;
		} else if (_index > 0 && _index < objectToPlayAnimation.Length) {
			_timer -= Time.deltaTime;
			if (_timer < 0.0f) {
				objectToPlayAnimation [_index].Play (animationToPlay);
				_timer = Random.Range(minDelayBetweenAnimation, maxDelayBetweenAnimation);
				_index++;
			}
		}
	}

	/// <summary>
	/// With playOnEnable the sequence has already started on enable, so an interaction must not
	/// start it again. Once every entry has played, an interaction does nothing.
	/// </summary>
	public void InteractionDone (){
		if(!playOnEnable && _index < objectToPlayAnimation.Length)
			BeginPlayAnimation ();
	}
	
	private void BeginPlayAnimation(){
		objectToPlayAnimation[_index].Play(animationToPlay) ;
		_timer = Random.Range(minDelayBetweenAnimation, maxDelayBetweenAnimation);
		_index++;
	}
}

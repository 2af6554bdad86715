/*
 * Keeps named looping music clips, each on its own scene-persistent AudioSource, and plays at most
 * one of them as the current clip. PlayClip and StopClip switch at once. PlayWithFade and
 * StopWithFade only set a fade mode and speed; FixedUpdate then moves the current source's volume
 * each step, and when a fade-out ends it stops that source and starts the queued clip with a
 * fade-in. A clip must be added before any play call names it.
 */
using UnityEngine;
using System.Collections.Generic;
	
[AddComponentMenu("Norreno Studios/Audio/JukeBox Component")]
public class JukeBoxComponent : MonoBehaviour {
	
	/// <summary>
	/// This is the level PlayClip starts at and fade-ins aim for. It is 0 until SetVolume runs, so
	/// playback started before that is silent.
	/// </summary>
	private float _targetVolume;
	
	private enum FadeMode {NONE, IN , OUT , OUT_STOP};
	private Dictionary<string, AudioSource> _jukebox;
		
	private string _currentClip;
	private FadeMode _fadeMode;
	private string _nextClip;
	
	/// <summary>
	/// Lerp rate: for example, 2 with a 0.02 s fixed step closes 4% of the remaining gap each
	/// FixedUpdate.
	/// </summary>
	private float _fadeSpeed;

	void Awake () {
		_jukebox = new Dictionary<string, AudioSource>();
		
		_currentClip = null;
		_nextClip = null;
		_fadeMode = FadeMode.NONE;
		
	}
	
	void FixedUpdate () {
		switch (_fadeMode)
		{
			case FadeMode.IN:
				
				_jukebox[_currentClip].volume = Mathf.Lerp (_jukebox[_currentClip].volume, _targetVolume , _fadeSpeed * Time.fixedDeltaTime);
				
				// Lerp only ever approaches the target, so the last 0.01 is snapped to let the
				// fade finish.
				if(Mathf.Abs(_jukebox[_currentClip].volume - _targetVolume) <= 0.01f)	
					_jukebox[_currentClip].volume = _targetVolume;
			
				if(_jukebox[_currentClip].volume >= _targetVolume){
					_jukebox[_currentClip].volume = _targetVolume;
					_fadeMode = FadeMode.NONE;
				}
				break;
				
			case FadeMode.OUT:
				_jukebox[_currentClip].volume = Mathf.Lerp (_jukebox[_currentClip].volume, 0 , _fadeSpeed * Time.fixedDeltaTime);
				
				if(_jukebox[_currentClip].volume <= 0.01f)	
					_jukebox[_currentClip].volume = 0;
			
				// At silence the clips swap: the old source stops and the queued clip starts at
				// volume 0, then fades in.
				if(_jukebox[_currentClip].volume <= 0){
					_jukebox[_currentClip].Stop();
					_currentClip = _nextClip;
					_nextClip = null;
					_jukebox[_currentClip].volume = 0;
					_jukebox[_currentClip].Play();
					_fadeMode = FadeMode.IN;
				}
				break;
			
			case FadeMode.OUT_STOP:
				if(_currentClip != null)
					{
					_jukebox[_currentClip].volume = Mathf.Lerp (_jukebox[_currentClip].volume, 0 , _fadeSpeed * Time.fixedDeltaTime);
					
					if(_jukebox[_currentClip].volume <= 0.01f)	
						_jukebox[_currentClip].volume = 0;
			
					if(_jukebox[_currentClip].volume <= 0){
						_jukebox[_currentClip].Stop();
						_currentClip = null;
						_nextClip = null;
						_fadeMode = FadeMode.NONE;
					}
				}
				else
				{
					_fadeMode = FadeMode.NONE;
				}
				break;
		}
	}
	
	// **************************** PUBLIC INTERFACE *************************************
	
	
	public string currentClip{
		get{ return _currentClip;}
	}
	
	public void AddClip (string name , AudioClip clip){
		
		if(_jukebox == null)
		{
			_jukebox = new Dictionary<string, AudioSource>();	
		}
		
		// A duplicate name is ignored, and the first clip stays in place.
		if(! _jukebox.ContainsKey(name))
		{
			GameObject myGO = new GameObject();
			myGO.name = name;
			AudioSource audioSource = (AudioSource) myGO.AddComponent(typeof(AudioSource));
			audioSource.clip = clip;
			audioSource.loop = true;
			audioSource.playOnAwake = false;
			audioSource.ignoreListenerVolume = true;
			DontDestroyOnLoad(myGO);
			
			_jukebox.Add(name , audioSource);
		}
	}
	
	public void RemoveClip(string name){
		if(_jukebox.ContainsKey(name)){
			if(_currentClip == name)
				StopClip();
			
			Destroy(_jukebox[name].gameObject);
			_jukebox.Remove(name);
		}
	}
	
	public void PlayClip(string name){
		// Naming the current clip returns at once, even while that clip is fading.
		if(name == _currentClip)
		{
			return;
		}
		
		_fadeMode = FadeMode.NONE;
		
		// Se sto gia suonando qualcosa lo LIQUIDO!
		if(_currentClip != null)
		{
			StopClip();
		}
		
		// There is no fade here: the clip starts straight at the target volume. An unregistered
		// name throws KeyNotFoundException after the old clip has already stopped.
		_jukebox[name].volume = _targetVolume;
		_jukebox[name].Play();
		
		_currentClip = name;
		
	}
	
	public void PlayWithFade(string name,float fadeSpeed){
		
		if(name == _currentClip && _fadeMode == FadeMode.IN){
			return;
		}
		
		_fadeSpeed = fadeSpeed;
		
		// Asking for a different clip while one is current fades the current one out first.
		// Otherwise a new clip starts at 0 and fades in, and naming the current clip again just
		// resumes fading it in.
		if(_currentClip != null && name != _currentClip){
			_fadeMode = FadeMode.OUT;
			_nextClip = name;
		}else{
			_fadeMode = FadeMode.IN;
			_nextClip = null;
			if(name != _currentClip)
			{
				_currentClip = name;
				_jukebox[name].volume = 0;
				_jukebox[name].Play();
			}
		}
	}
	
	public bool IsPlaying(string name) {
		
		// Only the current clip counts, including one that is fading out; a clip still queued in
		// _nextClip reports false.
		if (_currentClip == name) {
			return true;
		}
		return false;
	}
	
	public void StopWithFade (float fadeSpeed){
		_fadeSpeed = fadeSpeed;
		_fadeMode = FadeMode.OUT_STOP;
	}
	
	public void StopClip(){
		if(_currentClip != null){
			_jukebox[_currentClip].Stop();
		}
		_fadeMode = FadeMode.NONE;
		_currentClip = null;
	}
	
	public void SetVolume(float vol){
		_targetVolume = vol;
		
		if(_currentClip != null)
		{
			_jukebox[_currentClip].volume = _targetVolume;
		}
	}
	
	public void DestroyAll(){
		
		foreach(KeyValuePair<string , AudioSource> kvPair in _jukebox){
			Destroy(kvPair.Value.gameObject);
		}
		
		_jukebox.Clear();
		_currentClip = null;
		_fadeMode = FadeMode.NONE;
	}
}

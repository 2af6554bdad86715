/*
 * Gives static access to a single JukeBoxComponent. Init creates it on a scene-persistent
 * GameObject at volume 1, and every other method forwards to it, so Init must run before any of
 * them. DestroyAll clears the clips and lets Init run again.
 */
using UnityEngine;

public static class Jukebox {
	
	private static GameObject _audioSourceObject;
	
	private static bool _initialized = false;
	
	private static JukeBoxComponent _jukeBox;
	
	private static bool _toggled = false; 
	
	public static void Init()
	{
		// A second Init only logs an error and keeps the existing component.
		if(_initialized) 
		{
			Debug.LogError("Jukebox già inizializzato");
			return;
		}
		
		_toggled = true;
		
		_audioSourceObject = new GameObject();
		_jukeBox = (JukeBoxComponent) _audioSourceObject.AddComponent(typeof(JukeBoxComponent));
		// Component.name renames the GameObject the component lives on.
		_jukeBox.name = "JukeBox";

		_jukeBox.SetVolume(1);
		
		GameObject.DontDestroyOnLoad(_audioSourceObject);
		
		_initialized = true;
	}
	
	public static GameObject audioSourceObject {
		get {
			return _audioSourceObject;
		}
	}
	
	public static bool toggled {
		get {
			return _toggled;
		}
	}
	
	/// <summary>
	/// Toggling overrides any earlier SetVolume and forces the volume to exactly 0 or 1.
	/// </summary>
	public static void Toggle(bool flag) {
		_toggled = flag;
		
		if (!flag) {
			Debug.Log("Nettimi a 0");
			_jukeBox.SetVolume(0);
		}else {
			Debug.Log("Nettimi a 1");
			_jukeBox.SetVolume(1);	
		}
	}
	
	public static void DestroyAll(){
		_jukeBox.DestroyAll();
		
		// Only the flag is reset, so the next Init builds a new GameObject and component.
		_initialized = false;
	}
	
	
	public static void AddClip (string name , AudioClip clip){
		_jukeBox.AddClip(name , clip);
	}
	
	public static void RemoveClip(string name){
		_jukeBox.RemoveClip(name);
	}
	
	public static void Play(string name){
		_jukeBox.PlayClip(name);
	}
	
	public static void PlayWithFade(string name,float fadeSpeed){
		_jukeBox.PlayWithFade(name,fadeSpeed);
	}
	
	public static bool IsPlaying(string name) {
		return _jukeBox.IsPlaying(name);
	}
	
	public static void Stop(){
		_jukeBox.StopClip();
	}

	public static void StopWithFade (float fadeSpeed){
		_jukeBox.StopWithFade(fadeSpeed);
	}
	
	
	public static void SetVolume(float volume){
		_jukeBox.SetVolume(volume);
	}
	
	public static string currentClip{
		get{
			return _jukeBox.currentClip;
		}
	}

	public static bool initialized {
		get {
			return _initialized;
		}	
	}
}

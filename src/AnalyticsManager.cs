/*
 * Keeps a single AnalyticsManager alive across scene loads and forwards session start, session
 * stop and event logging to the FlurryAndroid plugin. Callers reach it through the static instance
 * property.
 */
using UnityEngine;

public class AnalyticsManager: MonoBehaviour
{
  static AnalyticsManager _instance=null;
  public static AnalyticsManager instance{
    get{
      // If Awake has not registered an instance yet, this searches the loaded scene instead, and
      // logs an error but still returns null when none is found.
      if (_instance==null) {
	_instance = FindObjectOfType(typeof(AnalyticsManager)) as AnalyticsManager;
      }
      if (_instance == null) {
	Debug.LogError ("Could not locate an AnalyticsManager object");
      }
      return _instance;
    }
  }

  public static bool ThereIsAnActiveInstance(){
    return _instance != null && _instance.gameObject != null;
  }

 void Awake(){
    if (_instance==null) {
      _instance = this;
      DontDestroyOnLoad(gameObject);
    }
    else {
      // A second manager, such as one in a reloaded scene, destroys its own GameObject so the
      // first one stays registered.
      if (_instance != this) {
        Destroy(gameObject);
      }
    }
  }

  static void _FlurryStartSession(string appID){
    FlurryAndroid.onStartSession (appID, false, false);
  }

  static void _FlurryStopSession(){
    FlurryAndroid.onEndSession ();
  }

  static void _FlurryLogEvent(string eventID){
    FlurryAndroid.logEvent (eventID);
  }

  public void StartSession(string appID){
    _FlurryStartSession(appID);
  }

  public void StopSession(){
    _FlurryStopSession();
  }

  public void LogEvent(string eventID){
    _FlurryLogEvent(eventID);
  }
  
}

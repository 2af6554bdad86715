/*
 * Holds an inspector-set version string behind a scene singleton that instance finds lazily,
 * logging an error and returning null when none exists; ThereIsAnActiveInstance only checks the
 * reference instance has already cached.
 */
using UnityEngine;

public class VersionNumber : MonoBehaviour {

  public string versionNumberString;

  #region Singleton Stuff

  private static VersionNumber _instance = null;
  public static VersionNumber instance {
  get {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(VersionNumber)) as VersionNumber;
        }

        if (_instance == null)
        {
            Debug.LogError("Could not locate an VersionNumber object");
        }

        return _instance;
  }
}

public static bool ThereIsAnActiveInstance()
{
    return _instance != null && _instance.gameObject != null;
}

#endregion
}

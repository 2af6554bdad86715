/*
 * Maps physic materials to random footstep, landing and slide sounds and to footstep particle
 * materials. Awake fills static tables from the inspector arrays, so the static getters work only
 * after it has run; a null or unlisted material falls back to the first entry.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Norreno Studios/Utils/Material Impact Manager")]
public class MaterialImpactManager : MonoBehaviour {

  [System.Serializable]
  public class MaterialImpact {
	public PhysicMaterial physicMaterial;
	public AudioClip[] playerFootstepSounds;
	public AudioClip[] playerLandingSounds;
	public AudioClip[] playerSlideSounds;
	public Material[] playerFootstepParticleMaterial;
  }

  public PhysicMaterial waterMaterial;
  public MaterialImpact[] materials;

  private static Dictionary<string, MaterialImpact> _dict;
  private static MaterialImpact _defaultMat;
  private static PhysicMaterial _waterMat;

  void Awake() {
    _waterMat = waterMaterial;
    // Entry 0 is the fallback, so the materials array must not be empty.
    _defaultMat = materials[0];
    _dict = new Dictionary<string, MaterialImpact>();

    for (int i = 0; i < materials.Length; i++) {
      // Keys take the " (Instance)" suffix that Unity gives instanced material copies, so lookups
      // match runtime copies rather than asset names; a material listed twice makes Add throw.
      _dict.Add(materials[i].physicMaterial.name + " (Instance)", materials[i]);
    }
  }

  /*
   * Public functions
   */
  public static string GetWaterPhysicMaterialName() {
    return _waterMat.name;
  }

  public static AudioClip GetPlayerFootstepSound(PhysicMaterial mat) {
    MaterialImpact matImpact = GetMaterialImpact(mat);
    return GetRandomSoundFromArray(matImpact.playerFootstepSounds);
  }

  public static AudioClip GetPlayerLandingSound(PhysicMaterial mat) {
    MaterialImpact matImpact = GetMaterialImpact(mat);
    return GetRandomSoundFromArray(matImpact.playerLandingSounds);
  }

  public static AudioClip GetPlayerSlideSound(PhysicMaterial mat) {
    MaterialImpact matImpact = GetMaterialImpact(mat);
    return GetRandomSoundFromArray(matImpact.playerSlideSounds);
  }

  public static Material GetPlayerFootstepParticleMaterial(PhysicMaterial mat) {
    MaterialImpact matImpact = GetMaterialImpact(mat);
    return GetRandomMaterialFromArray(matImpact.playerFootstepParticleMaterial);
  }

  public static MaterialImpact GetMaterialImpact(PhysicMaterial mat) {
    if (mat && _dict.ContainsKey(mat.name)) {
      return _dict[mat.name];
    }

    return _defaultMat;
  }

  static AudioClip GetRandomSoundFromArray(AudioClip[] audioClipArray) {
    if (audioClipArray.Length > 0) {
      // Integer Random.Range excludes the maximum, so any index from 0 to Length - 1 can come
      // back; an empty array gives null.
      return audioClipArray[Random.Range(0, audioClipArray.Length)];
    }
	
    return null;
  }

  static Material GetRandomMaterialFromArray(Material[] matArray) {
    if (matArray.Length > 0) {
      return matArray[Random.Range(0, matArray.Length)];
    }
	
    return null;
  }
}

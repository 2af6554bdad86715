/*
 * Animates a sprite sheet by scaling the shared material's main texture to one grid cell, then
 * stepping its offset one cell per 1 / framesPerSecond seconds while enabled.
 */
using System.Collections;
using UnityEngine;

class AnimateTiledTexture : MonoBehaviour
{
  int index = 0;
  public int columns = 2;
  public int rows = 2;
  public float framesPerSecond = 10f;
  
  void Start()
  {
    Vector2 size = new Vector2(1f / columns, 1f / rows);
    renderer.sharedMaterial.SetTextureScale("_MainTex", size);
  }
  
  void OnEnable()
  {
    StartCoroutine("updateTiling");
  }
  
  void OnDisable()
  {
    StopCoroutine("updateTiling");
  }

  IEnumerator updateTiling()
  {
    while (true)
    {
      index++;
      if (index >= rows * columns)
        index = 0;
      // The fractional part gives the column and the whole part the row; for example, 2x2 at index
      // 3 gives (0.5, 0.5).
      Vector2 offset = new Vector2((float)index / columns - (index / columns), //fract(index / columns)
                                   (float)(index / columns) / rows);
      renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
      yield return new WaitForSeconds(1f / framesPerSecond);
    }
  }
}

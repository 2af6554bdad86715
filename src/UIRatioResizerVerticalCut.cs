/*
 * Sizes the UIRoot's manual height from the screen aspect against a reference resolution, in edit
 * mode too; the screen is measured only in Awake.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Norreno/UIRatioResizerVerticalCut")]
[ExecuteInEditMode]
public class UIRatioResizerVerticalCut : MonoBehaviour {

  public UIRoot uiRoot;
  public Vector2 referenceRatio;

  private float _referenceRatio;
  private float _screenRatio;
  private float _invScreenRation;
  private int _refWidth;

  /*
   * MonoBehaviour callbacks
   */
  void Awake () {
    uiRoot = GetComponent<UIRoot>();
    _referenceRatio = referenceRatio.x / referenceRatio.y;
    _screenRatio = (float)Screen.width / (float)Screen.height;
    _invScreenRation = (float)Screen.height / (float)Screen.width;
    _refWidth = 0;
  }
	
  void Start () {

  }

  void Update () {
    // Wider screens keep the reference width and cut the height: reference (960, 640) on 1136x640
    // gives height (int)(960 * 640 / 1136) = 540 and width 958; other screens keep the reference
    // height.
    if (_screenRatio > _referenceRatio) {
      uiRoot.manualHeight = (int)(referenceRatio.x * _invScreenRation);
      _refWidth = (int)(uiRoot.manualHeight * _screenRatio);
    }
    else {
      uiRoot.manualHeight = (int)referenceRatio.y;
      _refWidth = (int)(uiRoot.manualHeight * _screenRatio);
    }
  }

  /*
   * Public getter
   */
  public int refWidth {
    get {
      return _refWidth;
    }
  }

  public int refHeight {
    get {
      return uiRoot.manualHeight;
    }
  }
}

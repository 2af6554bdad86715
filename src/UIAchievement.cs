/*
 * Switches an achievement row between its achieved and unachieved looks by swapping icon and
 * background sprite names and fading both labels.
 */
using UnityEngine;

public class UIAchievement : MonoBehaviour {

  public UILabel nameLabel;
  public UILabel descriptionLabel;
  public string normalIcoSprite;
  public string disabledIcoSprite;
  public string normalBkgSprite;
  public string disabledBkgSprite;
  public float disabledLabelAlpha = 0.5f;

  private UISprite _icon;
  private UITiledSprite _background;

  /*
   * MonoBehaviour callbacks
   */
  void Awake () {
    // Children named Icon and Background must exist, and Awake has to run before Achieved or
    // Unachieved is called.
    _icon = transform.FindChild("Icon").GetComponent<UISprite>();
    _background = transform.FindChild("Background").GetComponent<UITiledSprite>();
  }
	
  /*
   * Public functions
   */
  public void Unachieved() {
    _icon.spriteName = disabledIcoSprite;
    _background.spriteName = disabledBkgSprite;
    nameLabel.alpha = disabledLabelAlpha;
    descriptionLabel.alpha = disabledLabelAlpha;
  }

  public void Achieved() {
    _icon.spriteName = normalIcoSprite;
    _background.spriteName = normalBkgSprite;
    // Achieved always restores full opacity, undoing the disabledLabelAlpha fade.
    nameLabel.alpha = 1f;
    descriptionLabel.alpha = 1f;
  }
}

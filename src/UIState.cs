/*
 * Base for screens switched by UIManager. The lifecycle hooks are empty, and the default open and
 * close animations end at once by messaging UIManager directly. PlayAnimation instead runs a clip
 * whose finish calls the named method on UIManager's object.
 */
using UnityEngine;

public class UIState : IgnoreTimeScale {

  public virtual void OnOpening() {

  }

  public virtual void OnOpen() {

  }

  public virtual void OnClosing() {

  }

  public virtual void OnClosed() {

  }

  public virtual void PlayOpenAnimation() {
    UIManager.instance.gameObject.SendMessage("OnOpenAnimationEnded");
  }

  public virtual void PlayCloseAnimation() {
    UIManager.instance.gameObject.SendMessage("OnCloseAnimationEnded");
  }

  protected void PlayAnimation(string clipName, string callbackName) {
    Animation anim = GetComponentInChildren<Animation>();
    PlayAnimation(anim, clipName, callbackName);
  }

  protected void PlayAnimation(Animation target, string clipName, string callbackName) {
    if (target != null) {
      ActiveAnimation anim = ActiveAnimation.Play(target, clipName, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
      
      // If no animation started, no finish callback is set, so UIManager gets no end message.
      if (anim == null)
        return;

      anim.Reset();
      anim.eventReceiver = UIManager.instance.gameObject;
      anim.callWhenFinished = callbackName;
    }
  }
}

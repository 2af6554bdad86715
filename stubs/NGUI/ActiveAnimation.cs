// Stands in for the NGUI UI kit's animation player; a small replacement, not the real thing.
using UnityEngine;
using AnimationOrTween;

// Plays a legacy clip in real time (so it runs while the game is paused) and tells
// eventReceiver's callWhenFinished when the clip has reached its end.
public class ActiveAnimation : IgnoreTimeScale
{
	public GameObject eventReceiver;
	public string callWhenFinished;

	Animation mAnim;
	string mClip;
	float mDir = 1f, mSpeed = 1f;
	DisableCondition mDisable;
	bool mPlaying;

	public static ActiveAnimation Play (Animation anim, string clipName, Direction playDirection,
		EnableCondition enableBeforePlay = EnableCondition.DoNothing, DisableCondition disableCondition = DisableCondition.DoNotDisable)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!go.active)
		{
			if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
			NGUITools.SetActive(go, true);
		}
		if (string.IsNullOrEmpty(clipName)) clipName = anim.clip != null ? anim.clip.name : null;
		AnimationState state = clipName != null ? anim[clipName] : null;
		if (state == null) return null;

		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		if (playDirection == Direction.Toggle)
			playDirection = aa.mClip == clipName && aa.mDir > 0f ? Direction.Reverse : Direction.Forward;

		bool wasPlaying = anim.IsPlaying(clipName);
		aa.mAnim = anim;
		aa.mClip = clipName;
		aa.mDir = (int)playDirection;
		aa.mDisable = disableCondition;
		anim.Play(clipName);
		// The clip's own speed is set to 0: its time is advanced here, by real time.
		if (state.speed != 0f) aa.mSpeed = Mathf.Abs(state.speed);
		state.speed = 0f;
		if (!wasPlaying) aa.Reset();
		aa.mPlaying = true;
		aa.UpdateRealTimeDelta();
		aa.enabled = true;
		return aa;
	}

	// Back to the start of the clip for the current direction.
	public void Reset ()
	{
		if (mAnim == null) return;
		AnimationState state = mAnim[mClip];
		if (state == null) return;
		state.time = mDir > 0f ? 0f : state.length;
		mAnim.Sample();
	}

	void Update ()
	{
		float delta = UpdateRealTimeDelta();
		if (!mPlaying) return;
		AnimationState state = mAnim != null ? mAnim[mClip] : null;
		if (state != null)
		{
			float t = state.time + mDir * mSpeed * delta;
			state.time = Mathf.Clamp(t, 0f, state.length);
			mAnim.Sample();
			if (mDir > 0f ? t < state.length : t > 0f) return;
			mAnim.Stop(mClip);
			state.speed = mSpeed;
		}
		mPlaying = false;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		if (mAnim != null && (int)mDisable == (int)mDir) NGUITools.SetActive(mAnim.gameObject, false);
	}
}

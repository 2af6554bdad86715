// Stands in for the NGUI UI kit's animation player; a small replacement, not the real thing.
using UnityEngine;
using AnimationOrTween;

// Plays a legacy clip forwards in real time (so it runs while the game is paused) and tells
// eventReceiver's callWhenFinished when the clip has reached its end. The game passes only
// Forward, DoNothing and DoNotDisable, so those arguments are not read.
public class ActiveAnimation : IgnoreTimeScale
{
	public GameObject eventReceiver;
	public string callWhenFinished;

	Animation mAnim;
	string mClip;
	float mSpeed = 1f;
	bool mPlaying;

	public static ActiveAnimation Play (Animation anim, string clipName, Direction playDirection,
		EnableCondition enableBeforePlay, DisableCondition disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!go.active) return null;
		if (string.IsNullOrEmpty(clipName)) clipName = anim.clip != null ? anim.clip.name : null;
		AnimationState state = clipName != null ? anim[clipName] : null;
		if (state == null) return null;

		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		bool wasPlaying = anim.IsPlaying(clipName);
		aa.mAnim = anim;
		aa.mClip = clipName;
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

	// Back to the start of the clip.
	public void Reset ()
	{
		if (mAnim == null) return;
		AnimationState state = mAnim[mClip];
		if (state == null) return;
		state.time = 0f;
		mAnim.Sample();
	}

	void Update ()
	{
		float delta = UpdateRealTimeDelta();
		if (!mPlaying) return;
		AnimationState state = mAnim != null ? mAnim[mClip] : null;
		if (state != null)
		{
			float t = state.time + mSpeed * delta;
			state.time = Mathf.Clamp(t, 0f, state.length);
			mAnim.Sample();
			if (t < state.length) return;
			mAnim.Stop(mClip);
			state.speed = mSpeed;
		}
		mPlaying = false;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}

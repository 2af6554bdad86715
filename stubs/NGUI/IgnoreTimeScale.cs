// Stands in for the NGUI UI kit's real-time base behaviour; a small replacement, not the real thing.
using UnityEngine;

// For scripts that must keep moving while Time.timeScale is 0.
public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;
	float mDelta = 0f;

	public float realTimeDelta { get { return mDelta; } }

	// Real seconds since the previous call; 0 on the first one.
	protected float UpdateRealTimeDelta ()
	{
		float now = Time.realtimeSinceStartup;
		mDelta = mLast < 0f ? 0f : Mathf.Max(0f, now - mLast);
		mLast = now;
		return mDelta;
	}
}

// Stands in for the NGUI UI kit's button scripts and colour tween; a small replacement, not the real thing.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// A click sends functionName to target (or this object) with the button's object.
	void OnClick ()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.grey;
	public Color defaultColor = Color.white;

	protected bool mStarted = false;

	void Start ()
	{
		if (!mStarted) Init();
	}

	// Takes the target's colour at this time as the default one.
	protected void Init ()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) defaultColor = w.color;
	}

	protected virtual void OnEnable ()
	{
		if (mStarted && tweenTarget != null) TweenColor.Begin(tweenTarget, 0f, defaultColor);
	}

	public virtual void OnHover (bool isOver)
	{
		Fade(isOver, hover);
	}

	public virtual void OnPress (bool isPressed)
	{
		Fade(isPressed, pressed);
	}

	void Fade (bool on, Color onColor)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		TweenColor.Begin(tweenTarget, 0.15f, on ? onColor : defaultColor);
	}
}

// Fades the colour of the widget on its object, in real time.
public class TweenColor : IgnoreTimeScale
{
	Color mFrom, mTo, mColor = Color.white;
	float mDuration, mTime;

	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.mFrom = tc.color;
		tc.mTo = color;
		tc.mDuration = duration;
		tc.mTime = 0f;
		tc.UpdateRealTimeDelta();
		tc.enabled = true;
		if (duration <= 0f) tc.Step();
		return tc;
	}

	void Update ()
	{
		mTime += UpdateRealTimeDelta();
		Step();
	}

	void Step ()
	{
		float t = mDuration > 0f ? Mathf.Clamp01(mTime / mDuration) : 1f;
		color = Color.Lerp(mFrom, mTo, t);
		if (t >= 1f) enabled = false;
	}
}

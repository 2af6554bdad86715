using UnityEngine;

/// <summary>
/// Very simple example script to demonstrate how one can make a simple button state its function when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	protected override void OnEnable ()
	{
		// A disabled button snaps to disabledColor instead of running the base enable.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	public override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	public override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	/// <summary>
	/// Get or set the enabled state of the button. For more sophisticated control over the disabled effect
	/// create a subclass that will handle it as you see fit.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// The enabled state is the collider's flag. With no collider the button always reads
			// as disabled and the setter does nothing.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;

			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init runs first if it has not yet, before defaultColor is read.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			// When immediate, the color is applied at once and the 0.15 second fade is switched
			// off.
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}

/// <summary>
/// Names of easing curves that a caller can pick for animation.
/// </summary>
public enum EaseType {
	bounce, InSine, InOutSine,InOutExpo,InOutCirc, InQuad, OutQuad, InOutQuad, InOutCubic, InOutQuart, InQuint, OutQuint, InOutQuint, InBack, OutBack, InOutBack,spring,Clerp,Lerp,Nice
}

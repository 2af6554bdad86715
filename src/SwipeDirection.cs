/// <summary>
/// Classifies a swipe as horizontal, vertical or none.
/// </summary>
public enum SwipeDirection {
	horizontal,
	vertical,
	none
}

namespace AnimationOrTween
{
	/// <summary>
	/// Condition that will be used to determine if the object should be enabled or not.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// Condition that will be used to determine if the object should be disabled or not.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// This enum determines at which end of a tween an object should be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Matches the Direction signs, so a condition compares directly to a direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// This enum determines what happens if a target is currently disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Nothing will be done -- you'll have to enable the target prior to performing the tween.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Regardless of the toggle state, it will force the target to enable, then perform the animation.
		/// </summary>

		EnableThenPlay = 1,
	}
}

namespace AnimationOrTween
{
	/// <summary>
	/// Direction determines should the tween advance, retreat, or toggle between the forward and reverse actions.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so a direction can be used as a multiplier.
		/// </summary>
		Reverse = -1,
		Toggle  = 0,
		Forward = 1,
	}
}

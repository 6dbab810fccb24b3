namespace AnimationOrTween
{
	/// <summary>
	/// Animation or Tween's tigger condition determines when the animation will play.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Members are unnumbered, so reordering changes the serialized values already saved in
		/// scenes.
		/// </summary>
		OnClick,	// Left mouse click on the object
		OnHover,	// Hover over the object
		OnPress,	// Press and hold
		OnHoverTrue,// While a mouse hovers over the object
		OnHoverFalse,// While a mouse isn't hovering over the object
		OnPressTrue,// While the mouse is pressed on the object (or while the object is receiving input)
		OnPressFalse,// While the mouse is not pressed on the object (or while the object isn't receiving input)
		OnActivate, // Respond to changes in OnActive()
		OnActivateTrue, // Respond to changes in OnActive(), when the change is to an active state
		OnActivateFalse, // Respond to changes in OnActive(), when the change is to an inactive state
	}
}

namespace Jalsato
{
	/// <summary>
	/// Where the widget is anchored on the screen. The game only passes the default value: no
	/// anchor, the widget stays where the platform puts it.
	/// </summary>
	public struct WidgetPosition
	{
	}
}

// Stand-in for the SDK's Java class net.jalsato.asdk.unity.WidgetPlugin: the platform's widget (the
// header over the game's screen), shown or not; nothing is drawn.
namespace net.jalsato.asdk.unity
{
	public class WidgetPlugin
	{
		private static readonly WidgetPlugin _instance = new WidgetPlugin();

		private bool _showing;

		public static WidgetPlugin getInstance()
		{
			return _instance;
		}

		public void show(bool expandable, bool notificationBadge)
		{
			_showing = true;
		}

		public void dismiss()
		{
			_showing = false;
		}

		/// <summary>
		/// Stand-in entry point: whether the widget is shown.
		/// </summary>
		public bool isShowing()
		{
			return _showing;
		}
	}
}

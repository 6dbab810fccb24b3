using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// The platform's widget (its header over the game's screen), through the native plugin.
	/// </summary>
	public class Widget
	{
		/// <summary>
		/// Shows the widget.
		/// </summary>
		/// <param name='position'>
		/// Anchor; the default is none.
		/// </param>
		/// <param name='expandable'>
		/// Whether the user can open it out.
		/// </param>
		/// <param name='notificationBadge'>
		/// Whether it shows a badge for new notifications.
		/// </param>
		public static void Show(WidgetPosition position, bool expandable, bool notificationBadge)
		{
			GLog.d("Jalsato.Widget.Show");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("show", expandable, notificationBadge);
					}
				}
			}
		}

		/// <summary>
		/// Hides the widget.
		/// </summary>
		public static void Dismiss()
		{
			GLog.d("Jalsato.Widget.Dismiss");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("dismiss");
					}
				}
			}
		}
	}
}

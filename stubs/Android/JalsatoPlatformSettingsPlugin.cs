// Stand-in for the SDK's Java class net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin: the
// device's notification settings, held in memory.
namespace net.jalsato.asdk.unity
{
	public class JalsatoPlatformSettingsPlugin
	{
		private static readonly JalsatoPlatformSettingsPlugin _instance = new JalsatoPlatformSettingsPlugin();

		private bool _notification;
		private bool _localNotification;
		private bool _atScreenBottom;

		public static JalsatoPlatformSettingsPlugin getInstance()
		{
			return _instance;
		}

		public bool getNotificationEnabled()
		{
			return _notification;
		}

		public void setNotificationEnabled(bool isEnabled)
		{
			_notification = isEnabled;
		}

		public bool getLocalNotificationEnabled()
		{
			return _localNotification;
		}

		public void setLocalNotificationEnabled(bool isEnabled)
		{
			_localNotification = isEnabled;
		}

		public bool isNotificationsAtScreenBottom()
		{
			return _atScreenBottom;
		}

		public void setNotificationsAtScreenBottom(bool isEnabled)
		{
			_atScreenBottom = isEnabled;
		}
	}
}

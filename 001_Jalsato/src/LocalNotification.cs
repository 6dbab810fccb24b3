using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Notifications the device shows after a time, through the native plugin.
	/// </summary>
	public class LocalNotification
	{
		/// <summary>
		/// Sets a notification (one of the same notifyId is replaced).
		/// </summary>
		/// <param name='parameters'>
		/// notifyId, title, barTitle, interval (minutes), message, callbackParam.
		/// </param>
		/// <param name='callback'>
		/// Gets the result, set or not.
		/// </param>
		public static void Set(Hashtable parameters, Action<string> callback)
		{
			GLog.d("Jalsato.LocalNotification.Set");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						// One callback hears both outcomes.
						string guid = receiver.AddCallback(delegate(string json)
						{
							if (callback != null)
							{
								callback(MiniJSON.JsonDecode(json) as string);
							}
						},
						delegate(string json)
						{
							if (callback != null)
							{
								callback(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("set", receiver.name, guid, MiniJSON.JsonEncode(parameters));
					}
				}
			}
		}

		/// <summary>
		/// Cancels the notification of that id, if set.
		/// </summary>
		public static void Cancel(int notifyId)
		{
			GLog.d("Jalsato.LocalNotification.Cancel");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("cancel", notifyId);
					}
				}
			}
		}
	}
}

// Stand-in for the SDK's Java class net.jalsato.asdk.unity.LocalNotificationPlugin: notifications
// the device shows after a time. set keeps the notification (JSON {notifyId, title, barTitle,
// interval (minutes), message, callbackParam}) under its notifyId, replacing one of the same id,
// and answers the id on the next frame ("guid:json" on OnSuccess; OnFailure without a notifyId);
// cancel drops it. Nothing is shown: there is no notification bar.
using System;
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class LocalNotificationPlugin
	{
		/// <summary>
		/// A notification waiting to be shown.
		/// </summary>
		public class Notification
		{
			public string parameters;
			public DateTime showAt;
		}

		private static readonly LocalNotificationPlugin _instance = new LocalNotificationPlugin();

		/// <summary>
		/// Stand-in entry point: the notifications waiting, by notifyId.
		/// </summary>
		public readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();

		public static LocalNotificationPlugin getInstance()
		{
			return _instance;
		}

		public void set(string receiverName, string guid, string parameters)
		{
			int generation = UnityPlayer.listen();
			using (JsonDocument doc = JsonDocument.Parse(parameters))
			{
				JsonElement id, interval;
				if (!doc.RootElement.TryGetProperty("notifyId", out id) || id.ValueKind != JsonValueKind.Number)
				{
					UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("no notifyId"), 1);
					return;
				}
				Notification n = new Notification();
				n.parameters = parameters;
				n.showAt = DateTime.Now;
				if (doc.RootElement.TryGetProperty("interval", out interval) && interval.ValueKind == JsonValueKind.Number)
				{
					n.showAt = n.showAt.AddMinutes(interval.GetDouble());
				}
				scheduled[id.GetInt32()] = n;
				UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + JsonSerializer.Serialize(id.GetInt32().ToString()), 1);
			}
		}

		public void cancel(int notifyId)
		{
			scheduled.Remove(notifyId);
		}
	}
}

// Stand-in for the SDK's Java class net.jalsato.asdk.unity.RequestDialogPlugin: the platform's
// dialog that sends a request to friends. It opens on the next frame, sends the request to the
// users named in to_user_id (list_type "specified"; the stand-in platform knows no friends to pick
// from for the other list types) and closes on the frame after with the JSON list of those users,
// or with an empty string when it sent nothing ("guid:json" on OnDialogOpened, OnDialogClosed).
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class RequestDialogPlugin
	{
		private static readonly RequestDialogPlugin _instance = new RequestDialogPlugin();

		/// <summary>
		/// Stand-in entry point: the parameters (JSON) of every dialog shown, oldest first.
		/// </summary>
		public readonly List<string> shown = new List<string>();

		public static RequestDialogPlugin getInstance()
		{
			return _instance;
		}

		public void show(string receiverName, string guid, string parameters)
		{
			int generation = UnityPlayer.listen();
			shown.Add(parameters);
			List<string> sentTo = new List<string>();
			if (!string.IsNullOrEmpty(parameters))
			{
				using (JsonDocument doc = JsonDocument.Parse(parameters))
				{
					JsonElement listType, toUserId;
					if (doc.RootElement.TryGetProperty("list_type", out listType) && listType.GetString() == "specified"
						&& doc.RootElement.TryGetProperty("to_user_id", out toUserId))
					{
						foreach (JsonElement id in toUserId.EnumerateArray())
						{
							if (!string.IsNullOrEmpty(id.GetString()))
							{
								sentTo.Add(id.GetString());
							}
						}
					}
				}
			}
			string result = sentTo.Count > 0 ? JsonSerializer.Serialize(sentTo) : string.Empty;
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventOpen, TaskEventListenerPlugin.ViewRequestDialog, 1);
			UnityPlayer.send(generation, receiverName, "OnDialogOpened", guid + ":" + JsonSerializer.Serialize(string.Empty), 1);
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventClosed, TaskEventListenerPlugin.ViewRequestDialog, 2);
			UnityPlayer.send(generation, receiverName, "OnDialogClosed", guid + ":" + JsonSerializer.Serialize(result), 2);
		}
	}
}

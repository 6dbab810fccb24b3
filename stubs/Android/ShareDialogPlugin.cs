// Stand-in for the SDK's Java class net.jalsato.asdk.unity.ShareDialogPlugin: the platform's
// dialog that posts a message, with an image set beforehand. It opens on the next frame, posts the
// message (and image) and closes on the frame after with the post as JSON
// {"message": ..., "image": {"width": w, "height": h} or null} ("guid:json" on OnDialogOpened,
// OnDialogClosed).
using System;
using System.Collections.Generic;
using System.Text.Json;
using android.graphics;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class ShareDialogPlugin
	{
		private static readonly ShareDialogPlugin _instance = new ShareDialogPlugin();

		// Longer side of an image set with setImageWithResize.
		private const int CaptureSize = 320;

		private readonly Dictionary<string, Bitmap> _images = new Dictionary<string, Bitmap>();

		/// <summary>
		/// Stand-in entry point: every post (JSON as above), oldest first.
		/// </summary>
		public readonly List<string> shown = new List<string>();

		public static ShareDialogPlugin getInstance()
		{
			return _instance;
		}

		/// <summary>
		/// Keeps the image, scaled so that its longer side is the capture size; returns its guid.
		/// </summary>
		public string setImageWithResize(Bitmap image)
		{
			float scale = (float)CaptureSize / Math.Max(image.getWidth(), image.getHeight());
			int width = Math.Max(1, (int)Math.Round(image.getWidth() * scale));
			int height = Math.Max(1, (int)Math.Round(image.getHeight() * scale));
			string guid = Guid.NewGuid().ToString();
			_images[guid] = Bitmap.createScaledBitmap(image, width, height, true);
			return guid;
		}

		public void show(string receiverName, string guid, string parameters, string imageGuid)
		{
			int generation = UnityPlayer.listen();
			Dictionary<string, object> post = new Dictionary<string, object>();
			post["message"] = string.Empty;
			using (JsonDocument doc = JsonDocument.Parse(parameters))
			{
				JsonElement message;
				if (doc.RootElement.TryGetProperty("message", out message))
				{
					post["message"] = message.GetString();
				}
			}
			Bitmap image;
			if (!string.IsNullOrEmpty(imageGuid) && _images.TryGetValue(imageGuid, out image))
			{
				Dictionary<string, int> size = new Dictionary<string, int>();
				size["width"] = image.getWidth();
				size["height"] = image.getHeight();
				post["image"] = size;
			}
			else
			{
				post["image"] = null;
			}
			string result = JsonSerializer.Serialize(post);
			shown.Add(result);
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventOpen, TaskEventListenerPlugin.ViewShareDialog, 1);
			UnityPlayer.send(generation, receiverName, "OnDialogOpened", guid + ":" + JsonSerializer.Serialize(string.Empty), 1);
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventClosed, TaskEventListenerPlugin.ViewShareDialog, 2);
			UnityPlayer.send(generation, receiverName, "OnDialogClosed", guid + ":" + JsonSerializer.Serialize(result), 2);
		}
	}
}

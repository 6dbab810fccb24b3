using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// A user-typed text handed to the platform's moderation; the game sends its id in place of the
	/// text.
	/// </summary>
	public class ModeratedText
	{
		public readonly string textId;

		private ModeratedText(string textId)
		{
			this.textId = textId;
		}

		/// <summary>
		/// Hands the text to the platform.
		/// </summary>
		/// <param name='onSuccess'>
		/// Gets the moderated text.
		/// </param>
		/// <param name='onFailure'>
		/// Gets the reason.
		/// </param>
		public static void Create(string text, Action<ModeratedText> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.ModeratedText.Create");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ModeratedTextPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						// The text arrives as JSON {"textId": ...}, the reason as a JSON string.
						string guid = receiver.AddCallback(delegate(string json)
						{
							Hashtable hash = MiniJSON.JsonDecode(json) as Hashtable;
							if (onSuccess != null)
							{
								onSuccess(new ModeratedText(hash["textId"] as string));
							}
						},
						delegate(string json)
						{
							if (onFailure != null)
							{
								onFailure(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("create", receiver.name, guid, text);
					}
				}
			}
		}
	}
}

using System;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Thin wrapper that forwards push callbacks to the shared receiver and exposes its
	/// registration id.
	/// </summary>
	public class PushNotification
	{
		/// <summary>
		/// Sets the callback.
		/// </summary>
		/// <param name='onRegistered'>
		/// On registered.
		/// </param>
		/// <param name='onMessage'>
		/// On message.
		/// </param>
		/// <param name='onError'>
		/// On error.
		/// </param>
		public static void SetCallback(Action<string> onRegistered, Action<string> onMessage, Action<string> onError)
		{
			GLog.d("Jalsato.PushNotification#SetCallback");
			if (Application.platform == RuntimePlatform.Android)
			{
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				// This replaces the receiver's push callbacks, so only the last caller's set is
				// active. Off Android nothing is stored.
				receiver.SetPushCallback(onRegistered, onMessage, onError);
			}
		}

		/// <summary>
		/// Gets the registration id.
		/// </summary>
		/// <value>
		/// The registration identifier.
		/// </value>
		public string registrationId
		{
			// An instance property, although it reads only shared receiver state.
			get
			{
				var receiver = JalsatoReceiver.Receiver;
				return receiver.registrationId;
			}
		}
	}
}

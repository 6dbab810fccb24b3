using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// The object that the native side answers to. Each asynchronous call registers its callbacks
	/// under a guid; the answer arrives as a message "guid:json" on OnSuccess, OnFailure or
	/// OnOther, and the callbacks are dropped once one of them has run.
	/// </summary>
	public class JalsatoReceiver : MonoBehaviour
	{
		private static JalsatoReceiver _receiver;

		private Dictionary<string, Action<string>[]> _callbacks = new Dictionary<string, Action<string>[]>();
		private Action<string> _onRequestAttribute;

		/// <summary>
		/// The one receiver, created on first use and kept across scenes.
		/// </summary>
		public static JalsatoReceiver Receiver
		{
			get
			{
				if (_receiver == null)
				{
					GameObject go = new GameObject("JalsatoReceiver");
					DontDestroyOnLoad(go);
					_receiver = go.AddComponent<JalsatoReceiver>();
				}
				return _receiver;
			}
		}

		public string AddCallback(Action<string> onSuccess, Action<string> onFailure, Action<string> onOther)
		{
			string guid = Guid.NewGuid().ToString();
			_callbacks.Add(guid, new Action<string>[] { onSuccess, onFailure, onOther });
			return guid;
		}

		public void SetRequestAttributeCallback(Action<string> onReceived)
		{
			_onRequestAttribute = onReceived;
		}

		private void OnSuccess(string message)
		{
			Call(message, 0);
		}

		private void OnFailure(string message)
		{
			Call(message, 1);
		}

		private void OnOther(string message)
		{
			Call(message, 2);
		}

		private void OnRequestAttribute(string json)
		{
			if (_onRequestAttribute != null)
			{
				_onRequestAttribute(json);
			}
		}

		private void Call(string message, int index)
		{
			int colon = message.IndexOf(':');
			Action<string>[] callbacks;
			if (colon < 0 || !_callbacks.TryGetValue(message.Substring(0, colon), out callbacks))
			{
				GLog.w("no callback for " + message);
				return;
			}
			_callbacks.Remove(message.Substring(0, colon));
			if (callbacks[index] != null)
			{
				callbacks[index](message.Substring(colon + 1));
			}
		}
	}
}

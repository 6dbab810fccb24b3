using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// The object that the native side answers to. Each asynchronous call registers its callbacks
	/// under a guid; the answer arrives as a message "guid:json" on OnSuccess, OnFailure or
	/// OnOther, and the callbacks are dropped once one of them has run. A dialog's callbacks get
	/// "guid:json" on OnDialogOpened and OnDialogClosed and are dropped when it closes; a task
	/// event listener gets its guid on OnTaskEvent each time; push messages have their own.
	/// </summary>
	public class JalsatoReceiver : MonoBehaviour
	{
		private static JalsatoReceiver _receiver;

		private Dictionary<string, Action<string>[]> _callbacks = new Dictionary<string, Action<string>[]>();
		private Dictionary<string, Action<string>[]> _dialogCallbacks = new Dictionary<string, Action<string>[]>();
		private Dictionary<string, Action> _taskEventCallbacks = new Dictionary<string, Action>();
		private Action<string> _onRequestAttribute;
		private Action<string> _onPushRegistered;
		private Action<string> _onPushMessage;
		private Action<string> _onPushError;
		private string _registrationId;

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

		public string AddDialogCallback(Action<string> onOpened, Action<string> onClosed)
		{
			string guid = Guid.NewGuid().ToString();
			_dialogCallbacks.Add(guid, new Action<string>[] { onOpened, onClosed });
			return guid;
		}

		public string AddTaskEventCallback(Action callback)
		{
			string guid = Guid.NewGuid().ToString();
			_taskEventCallbacks.Add(guid, callback);
			return guid;
		}

		public void SetRequestAttributeCallback(Action<string> onReceived)
		{
			_onRequestAttribute = onReceived;
		}

		public void SetPushCallback(Action<string> onRegistered, Action<string> onMessage, Action<string> onError)
		{
			_onPushRegistered = onRegistered;
			_onPushMessage = onMessage;
			_onPushError = onError;
		}

		/// <summary>
		/// The id this device was registered with for push messages; null until then.
		/// </summary>
		public string registrationId
		{
			get
			{
				return _registrationId;
			}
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

		private void OnDialogOpened(string message)
		{
			CallDialog(message, 0);
		}

		private void OnDialogClosed(string message)
		{
			CallDialog(message, 1);
		}

		private void OnTaskEvent(string guid)
		{
			Action callback;
			if (!_taskEventCallbacks.TryGetValue(guid, out callback))
			{
				GLog.w("no task event callback for " + guid);
				return;
			}
			callback();
		}

		private void OnRequestAttribute(string json)
		{
			if (_onRequestAttribute != null)
			{
				_onRequestAttribute(json);
			}
		}

		private void OnPushRegistered(string registrationId)
		{
			_registrationId = registrationId;
			if (_onPushRegistered != null)
			{
				_onPushRegistered(registrationId);
			}
		}

		private void OnPushMessage(string json)
		{
			if (_onPushMessage != null)
			{
				_onPushMessage(json);
			}
		}

		private void OnPushError(string error)
		{
			if (_onPushError != null)
			{
				_onPushError(error);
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

		// index 0: opened (the callbacks are kept), 1: closed (they are dropped).
		private void CallDialog(string message, int index)
		{
			int colon = message.IndexOf(':');
			Action<string>[] callbacks;
			if (colon < 0 || !_dialogCallbacks.TryGetValue(message.Substring(0, colon), out callbacks))
			{
				GLog.w("no dialog callback for " + message);
				return;
			}
			if (index == 1)
			{
				_dialogCallbacks.Remove(message.Substring(0, colon));
			}
			if (callbacks[index] != null)
			{
				callbacks[index](message.Substring(colon + 1));
			}
		}
	}
}

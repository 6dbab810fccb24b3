// Stand-in for Unity's Android player class com.unity3d.player.UnityPlayer: UnitySendMessage, by
// which the SDK's Java side answers the game. As on a device, a message is not delivered inside the
// call: it waits in a queue and a hidden object sends it on a later frame, through
// GameObject.Find(name).SendMessage(method, message).
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		private class Message
		{
			public string gameObject;
			public string methodName;
			public string message;
			public int frame;		// delivered in this frame or a later one
		}

		private static readonly List<Message> _queue = new List<Message>();
		private static int _generation;
		private static Pump _pump;

		/// <summary>
		/// Sends the message on the next frame (called on the engine's thread).
		/// </summary>
		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			send(listen(), gameObject, methodName, message, 1);
		}

		/// <summary>
		/// Called on the engine's thread before an answer is sent, maybe later from another thread:
		/// makes sure the hidden object runs, and returns the generation to send with. Messages of
		/// an earlier generation (sent before that object was destroyed, e.g. by Engine.Reset) are
		/// dropped.
		/// </summary>
		internal static int listen()
		{
			if (_pump == null)
			{
				GameObject go = new GameObject("__UnityPlayer");
				Object.DontDestroyOnLoad(go);
				_pump = go.AddComponent<Pump>();
			}
			lock (_queue)
			{
				return _generation;
			}
		}

		/// <summary>
		/// Queues a message to be sent after the given number of frames (from any thread).
		/// </summary>
		internal static void send(int generation, string gameObject, string methodName, string message, int frames)
		{
			lock (_queue)
			{
				if (generation != _generation)
				{
					return;
				}
				Message m = new Message();
				m.gameObject = gameObject;
				m.methodName = methodName;
				m.message = message;
				m.frame = Time.frameCount + frames;
				_queue.Add(m);
			}
		}

		private class Pump : MonoBehaviour
		{
			void Update()
			{
				List<Message> due = new List<Message>();
				lock (_queue)
				{
					foreach (Message m in _queue)
					{
						if (m.frame <= Time.frameCount)
						{
							due.Add(m);
						}
					}
					foreach (Message m in due)
					{
						_queue.Remove(m);
					}
				}
				foreach (Message m in due)
				{
					GameObject go = GameObject.Find(m.gameObject);
					if (go == null)
					{
						Debug.LogWarning("UnitySendMessage: no GameObject " + m.gameObject + " for " + m.methodName);
						continue;
					}
					go.SendMessage(m.methodName, m.message);
				}
			}

			void OnDestroy()
			{
				lock (_queue)
				{
					_generation++;
					_queue.Clear();
				}
			}
		}
	}
}

// Stand-in for the SDK's Java class net.jalsato.asdk.unity.TaskEventListenerPlugin: listeners on
// the platform's views (opened, closed, local user updated). The other stand-ins report their
// views here, and each matching listener is told through the receiver ("OnTaskEvent", its guid).
using System.Collections.Generic;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class TaskEventListenerPlugin
	{
		// Event and view numbers, as the wrapper's TaskEvent enums give them.
		internal const int EventOpen = 1;
		internal const int EventClosed = 2;
		internal const int EventLocalUserUpdated = 3;
		internal const int ViewShareDialog = 3;
		internal const int ViewRequestDialog = 4;
		internal const int ViewAuthorizationDialog = 5;
		internal const int ViewWalletPaymentDialog = 6;

		private class Listener
		{
			public string receiverName;
			public string guid;
			public int eventType;
			public int viewType;
			public string methodName;
		}

		private static readonly TaskEventListenerPlugin _instance = new TaskEventListenerPlugin();
		private static readonly List<Listener> _listeners = new List<Listener>();

		public static TaskEventListenerPlugin getInstance()
		{
			return _instance;
		}

		public static void registerTaskEventListener(string receiverName, string guid, int eventType, int viewType, string methodName)
		{
			Listener l = new Listener();
			l.receiverName = receiverName;
			l.guid = guid;
			l.eventType = eventType;
			l.viewType = viewType;
			l.methodName = methodName;
			_listeners.Add(l);
		}

		public void unRegisterTaskEventListener(int eventType, int viewType, string methodName)
		{
			_listeners.RemoveAll(l => l.eventType == eventType && l.viewType == viewType && l.methodName == methodName);
		}

		/// <summary>
		/// A view of the platform had this event; listeners hear of it after the given frames.
		/// </summary>
		internal static void fire(int eventType, int viewType, int frames)
		{
			int generation = UnityPlayer.listen();
			foreach (Listener l in _listeners)
			{
				if (l.eventType == eventType && l.viewType == viewType)
				{
					UnityPlayer.send(generation, l.receiverName, "OnTaskEvent", l.guid, frames);
				}
			}
		}
	}
}

using System;
using UnityEngine;

namespace Jalsato
{
	public class TaskEvent
	{
		/// <summary>
		/// The numeric values are passed to Java as int and must match the native constants.
		/// </summary>
		public enum TaskEventType : int
		{
			Open = 1,
			Closed = 2,
			LocalUserUpdated = 3
		}
	
		public enum ViewType : int
		{
			Dashboard = 0,
    		NotificationBoard = 1,
    		InviteDialog = 2,
    		ShareDialog = 3,
    		RequestDialog = 4,
    		AuthorizationDialog = 5,
    		WalletPaymentDialog = 6,
    		WalletDepositDialog = 7,
    		WalletDepositHistoryDialog = 8,
    		/// <summary>
    		/// Other sits well outside the contiguous 0 to 8 range. Its value is fixed by the
    		/// native side, not by order.
    		/// </summary>
    		Other = 4096
		}

		/// <summary>
		/// Add Task Event Listener.
		/// </summary>
		/// <param name='taskEventType'>
		/// Task event type.
		/// </param>
		/// <param name='viewType'>
		/// View type.
		/// </param>
		/// <param name='callback'>
		/// Call back.
		/// </param>
		public static void AddTaskEventListener(TaskEventType taskEventType, ViewType viewType, Action callback)
		{
			GLog.d("Jalsato.TaskEvent#AddTaskEventListener");
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.TaskEventListenerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						// A null callback is not rejected here. It throws when the event fires,
						// and it already throws earlier at callback.Method.
						string guid = receiver.AddTaskEventCallback(delegate() {
							callback();
						});
						// The listener is identified natively by event type, view type and the
						// delegate's method name. Two callbacks whose methods share a name
						// collide, and lambdas get generated names.
						obj_plugin.CallStatic("registerTaskEventListener", receiver.name, guid, (int)taskEventType, (int)viewType, callback.Method.Name);
					}
				}
			}
		}

		/// <summary>
		/// Reomve Task Event Listener.
		/// </summary>
		/// <param name='taskEventType'>
		/// Task event type.
		/// </param>
		/// <param name='viewType'>
		/// View type.
		/// </param>
		/// <param name='callback'>
		/// Call back.
		/// </param>
		public static void RemoveTaskEventListener(TaskEventType taskEventType, ViewType viewType, Action callback)
		{
			GLog.d("Jalsato.TaskEvent#RemoveTaskEventListener");
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.TaskEventListenerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						// Removal matches on method name only. The receiver-side callback added by
						// AddTaskEventListener is not removed here.
						obj_plugin.Call("unRegisterTaskEventListener", (int)taskEventType, (int)viewType, callback.Method.Name);
					}
				}
			}
		}
	}
}

using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// SDK log output, routed to the Unity log.
	/// </summary>
	public class GLog
	{
		public static void d(string message)
		{
			Debug.Log("[Jalsato] " + message);
		}

		public static void w(string message)
		{
			Debug.LogWarning("[Jalsato] " + message);
		}

		public static void e(string message)
		{
			Debug.LogError("[Jalsato] " + message);
		}

		/// <summary>
		/// Marks a call that only does its work on iOS.
		/// </summary>
		public static void PrintOnlyIOS()
		{
			d("this method is available only on iOS");
		}
	}
}

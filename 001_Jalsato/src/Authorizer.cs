using System;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Sign-in with the platform, through the native authorizer plugin.
	/// </summary>
	public class Authorizer
	{
		/// <summary>
		/// Whether a user is signed in.
		/// </summary>
		public static bool IsAuthorized()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<bool>("isAuthorized");
					}
				}
			}
			return false;
		}
	}
}

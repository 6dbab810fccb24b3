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

		/// <summary>
		/// Whether the platform is the sandbox (for testing) rather than the production one.
		/// </summary>
		public static bool IsSandbox()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<bool>("isSandbox");
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Signs in through the platform's page, asking for the given grade.
		/// </summary>
		/// <param name='onSuccess'>
		/// Gets the signed-in user.
		/// </param>
		/// <param name='onFailure'>
		/// Gets the reason.
		/// </param>
		public static void DirectLogin(Action<User> onSuccess, Action<string> onFailure, User.UserGrade grade)
		{
			GLog.d("Jalsato.Authorizer.DirectLogin");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						// The user arrives as JSON, the reason as a JSON string.
						string guid = receiver.AddCallback(delegate(string json)
						{
							if (onSuccess != null)
							{
								onSuccess(User.Deserialize(json));
							}
						},
						delegate(string json)
						{
							if (onFailure != null)
							{
								onFailure(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("directLogin", receiver.name, guid, (int)grade);
					}
				}
			}
		}

		/// <summary>
		/// Signs out without the platform's page.
		/// </summary>
		/// <param name='onSuccess'>
		/// Gets true once signed out.
		/// </param>
		/// <param name='onFailure'>
		/// Gets the reason.
		/// </param>
		public static void DirectLogout(Action<bool> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Authorizer.DirectLogout");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						string guid = receiver.AddCallback(delegate(string json)
						{
							object flag = MiniJSON.JsonDecode(json);
							if (onSuccess != null)
							{
								onSuccess(flag is bool && (bool)flag);
							}
						},
						delegate(string json)
						{
							if (onFailure != null)
							{
								onFailure(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("directLogout", receiver.name, guid);
					}
				}
			}
		}

		/// <summary>
		/// Signs out through the platform's page, which ends signed in again.
		/// </summary>
		/// <param name='onSuccess'>
		/// Gets the user signed in after the logout.
		/// </param>
		/// <param name='onFailure'>
		/// Gets the reason.
		/// </param>
		public static void Logout(Action<User> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Authorizer.Logout");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						string guid = receiver.AddCallback(delegate(string json)
						{
							if (onSuccess != null)
							{
								onSuccess(User.Deserialize(json));
							}
						},
						delegate(string json)
						{
							if (onFailure != null)
							{
								onFailure(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("logout", receiver.name, guid);
					}
				}
			}
		}

		/// <summary>
		/// Raises the signed-in user's grade through the platform's page.
		/// </summary>
		/// <param name='onSuccess'>
		/// Gets the user's JSON.
		/// </param>
		/// <param name='onFailure'>
		/// Gets the reason.
		/// </param>
		public static void Upgrade(User.UserGrade grade, Action<string> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Authorizer.Upgrade");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						string guid = receiver.AddCallback(delegate(string json)
						{
							if (onSuccess != null)
							{
								onSuccess(MiniJSON.JsonDecode(json) as string);
							}
						},
						delegate(string json)
						{
							if (onFailure != null)
							{
								onFailure(MiniJSON.JsonDecode(json) as string);
							}
						}, null);
						obj_plugin.Call("upgrade", receiver.name, guid, (int)grade);
					}
				}
			}
		}
	}
}

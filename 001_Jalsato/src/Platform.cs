/*
 * Static wrappers that, on Android only, get a Java plugin singleton through getInstance, call one
 * named method on it and return the result. On other platforms the getters return defaults: an
 * empty string, null or false. SignRequest is asynchronous. It registers a success and a failure
 * delegate with JalsatoReceiver.Receiver, passes the returned guid and the receiver's name to the
 * Java signRequest call, and the chosen delegate later goes through ExecSignRequestCallback. That
 * method fetches the response body from Java by guid. GetRequestAttribute reads the platform
 * arguments and returns them as JSON without internal keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	public class Platform
	{
		/// <summary>
		/// Get ASDK version.
		/// </summary>
		public static string GetSdkVersion()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// SDK version and revision come from AuthorizerPlugin, while the bundled-SDK and
				// user calls below use JalsatoPlatformPlugin.
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					// The using blocks dispose both Java references once the call returns; the
					// returned string is a managed value and outlives them.
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<string>("getSdkVersion");
					}
				}
			}
			// Off Android this returns an empty string, but GetBundledSdkVersion and
			// GetBundledSdkBuild return null, so callers must handle both.
			return string.Empty;
		}

		/// <summary>
		/// Get ASDK revision.
		/// </summary>
		public static string GetSdkRevision()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<string>("getSdkRevision");
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Get bundled Mobile SDK version.
		/// </summary>
		public static string GetBundledSdkVersion()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<string>("getSdkVersion");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Get bundled Mobile SDK build.
		/// </summary>
		public static string GetBundledSdkBuild()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<string>("getSdkBuild");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Get local user info.
		/// </summary>
		public static User GetLocalUser()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						// The raw string from Java goes straight to User.Deserialize with no check
						// of its own.
						var str = obj_plugin.Call<string>("getLocalUser");
						var person = User.Deserialize(str);
						return person;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Post device token for GA.
		/// </summary>
		/// <param name='postData'>
		/// Post data.
		/// </param>
		public static void PostDeviceToken(byte[] postData, Action onSuccess, Action<string> onFailure)
		{
			// On Android nothing else happens, so neither onSuccess nor onFailure is ever invoked.
			GLog.PrintOnlyIOS(); // not available in Android
		}

		/// <summary>
		/// Signs the request.
		/// </summary>
		/// <param name='url'>
		/// url (without protocol)
		/// </param>
		/// <param name='method'>
		/// HTTP method (GET/POST).
		/// </param>
		/// <param name='param'>
		/// Parameters.
		/// </param>
		public static void SignRequest(string url, string method, Dictionary<string, string> param, Dictionary<string, string> headers, Action<int, Hashtable, string> onSuccess, Action<int, Hashtable, string> onFailure)
		{
			GLog.d("Jalsato.Platform.SignRequest");
			// Off Android neither callback fires.
			if (Application.platform == RuntimePlatform.Android)
			{
				// Holds body parameters for methods other than GET and DELETE; for those two it
				// stays empty but is still encoded and sent.
				Hashtable params_h = new Hashtable();
				if (param != null)
				{
					// ToUpper makes the match case-insensitive, so "get" also takes this branch.
					if (method.ToUpper() == "GET" || method.ToUpper() == "DELETE")
					{
						// An empty dictionary leaves the URL without a "?".
						if (param.Count > 0)
						{
							int i = 0;
							string[] params_a = new string[param.Count];
							foreach (var key in param.Keys)
							{
								params_a[i] = Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key]);
								i++;
							}
							// Each key and value is escaped on its own, so '&', '=' and '+' inside
							// a value stay in it. For example, {a: "1", b: "x y"} becomes "?a=1&b=x%20y".
							url += "?" + String.Join("&", params_a);
						}
					}
					else
					{
						// POST and any other method send the parameters as a JSON body. Keys come
						// from a Dictionary, so Add cannot meet a duplicate.
						foreach (var key in param.Keys)
						{
							params_h.Add(key, param[key]);
						}
					}
				}
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var str = MiniJSON.JsonEncode(params_h);
						var receiver = JalsatoReceiver.Receiver;
						// The guid ties the later reply from Java to this pair of delegates.
						string guid = receiver.AddCallback(delegate(string json)
						    {
							// The receiver's payload is a JSON string whose value is itself JSON,
							// so it is decoded once here and again in ExecSignRequestCallback.
							string data = MiniJSON.JsonDecode(json) as string;
							ExecSignRequestCallback(data, onSuccess);
						},
						delegate(string json)
						    {
							string data = MiniJSON.JsonDecode(json) as string;
							ExecSignRequestCallback(data, onFailure);
						}, null);
						string enc = string.Empty;
						// With no headers, or if encoding gives null, an empty string is sent in
						// place of a header object.
						if (headers != null)
						{
							Hashtable h = new Hashtable();
							foreach (var pair in headers)
							{
								h.Add(pair.Key, pair.Value);
							}
							string m = MiniJSON.JsonEncode(h);
							enc = m != null ? m : string.Empty;
						}
						// The receiver's name and the guid travel with the request so the reply
						// can reach the delegates registered above.
						obj_plugin.Call("signRequest", receiver.name, guid, url, method, str, enc);
					}
				}
			}
		}

		/// <summary>
		/// Overload without headers; Java receives an empty header string.
		/// </summary>
		public static void SignRequest(string url, string method, Dictionary<string, string> param, Action<int, Hashtable, string> onSuccess, Action<int, Hashtable, string> onFailure)
		{
			SignRequest(url, method, param, null, onSuccess, onFailure);
		}

		/// <summary>
		/// Sets the callback of request attribute (for App Ads).
		/// </summary>
		/// <param name='onReceived'>
		/// On receive callback.
		/// </param>
		public static void SetRequestAttributeCallback(Action<Dictionary<string, string>> onReceived)
		{
			// Unlike most methods here, this registers the callback on every platform.
			var receiver = JalsatoReceiver.Receiver;
			receiver.SetRequestAttributeCallback(delegate(string json)
			                                     {
				// The payload must decode to a JSON object. Anything else gives null here, and the
				// loop below would throw.
				Hashtable data = MiniJSON.JsonDecode(json) as Hashtable;
				Dictionary<string, string> attributes = new Dictionary<string, string>();
				foreach (string key in data.Keys)
				{
					// Values that are not strings become null. For example, {"n":5} decodes 5 as a
					// double, so "n" maps to null.
					string val = data[key] as string;
					attributes.Add(key, val);
				}
				// The dictionary is built even when onReceived is null.
				if (onReceived != null)
				{
					onReceived(attributes);
				}
			});
		}

		/// <summary>
		/// Gets the request attribute.
		/// </summary>
		/// <returns>
		/// Request attribute.
		/// </returns>
		public static string GetRequestAttribute()
		{
			// Off Android, hash stays null. If decoding yields no Hashtable, the method returns an
			// encoded empty table.
			string hash = null;
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						hash = obj_plugin.Call<string>("getPlatformArgs");
					}
				}
			}
			Hashtable decoded = MiniJSON.JsonDecode(hash) as Hashtable;
			Hashtable params_h = new Hashtable();
			if (decoded != null)
			{
				foreach (string key in decoded.Keys)
				{
					// Keys starting with "." and the key "url" are dropped. For example,
					// {".t":1,"url":"u","id":"5"} becomes {"id":"5"}.
					if (!key.StartsWith(".") && key != "url")
					{
						params_h.Add(key, decoded[key]);
					}
				}
			}
			// The variable is reused for the filtered output.
			hash = MiniJSON.JsonEncode(params_h);
			return hash;
		}

		// notification

		/// <summary>
		/// Gets a value indicating whether push notification is activated
		/// </summary>
		/// <returns>
		/// flag
		/// </returns>
		public static bool GetNotificationEnabled()
		{
			// The notification settings go through JalsatoPlatformSettingsPlugin. Off Android,
			// getters return false and setters do nothing.
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<bool>("getNotificationEnabled");
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets whether push notification is activable.
		/// </summary>
		/// <param name='isEnabled'>
		/// flag
		/// </param>
		public static void SetNotificationEnabled(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("setNotificationEnabled", isEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether local notification is activated
		/// </summary>
		/// <returns>
		/// flag
		/// </returns>
		public static bool GetLocalNotificationEnabled()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<bool>("getLocalNotificationEnabled");
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets whether local notification is activable.
		/// </summary>
		/// <param name='isEnabled'>
		/// flag
		/// </param>
		public static void SetLocalNotificationEnabled(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("setLocalNotificationEnabled", isEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether notification is at screen bottom
		/// </summary>
		/// <returns>
		/// flag
		/// </returns>
		public static bool IsNotificationsAtScreenBottom()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						return obj_plugin.Call<bool>("isNotificationsAtScreenBottom");
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the notification at screen bottom.
		/// </summary>
		/// <param name='isEnabled'>
		/// flag
		/// </param>
		public static void SetNotificationsAtScreenBottom(bool isEnabled)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("setNotificationsAtScreenBottom", isEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Turns the decoded reply into (code, headers, body). Missing fields fall back to code 0,
		/// headers null and an empty guid.
		/// </summary>
		private static void ExecSignRequestCallback(string json, Action<int, Hashtable, string> callback)
		{
			Hashtable hash = MiniJSON.JsonDecode(json) as Hashtable;
			if (hash != null)
			{
				int code = 0;
				Hashtable headers = null;
				string response = string.Empty;
				string guid = string.Empty;
				if (hash.ContainsKey("responseCode"))
				{
					// MiniJSON gives numbers as double, so the value is unboxed as double and then
					// cast. Unboxing straight to int would throw InvalidCastException. For
					// example, 200.0 becomes 200.
					code = (int)(double)hash["responseCode"];
				}
				if (hash.ContainsKey("headers"))
				{
					headers = hash["headers"] as Hashtable;
				}
				if (hash.ContainsKey("guid"))
				{
					// A non-string guid here throws InvalidCastException.
					guid = (string)hash["guid"];
				}
				// There is no platform check here; the method is only reached through delegates
				// registered by SignRequest on Android.
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						// The body is not in the JSON; it is fetched from Java by guid. A missing
						// guid sends an empty string.
						response = obj_plugin.Call<string>("getResponse", guid);
						if (callback != null)
						{
							callback(code, headers, response);
						}
					}
				}
			}
			else
			{
				// On a decode failure, only an error is logged and the caller's callback is never
				// invoked.
				GLog.e("json decode error: " + json);
			}
		}

		/// <summary>
		/// Check restriction (iOS only).
		/// </summary>
		public static bool IsLimited(PackageType type)
		{
			// Always false on this platform.
			return false; // Android not defined
		}
	}
}

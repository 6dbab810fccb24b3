/*
 * Shows a request dialog through the Java RequestDialogPlugin on Android. Parameters are stored
 * first. Show then registers open and close delegates with the receiver, adjusts the parameters
 * and sends them as JSON with the guid. The static Show creates an instance and calls it in one
 * step. Dismiss closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	
	/// <summary>
	/// Request dialog.
	/// </summary>
	public class RequestDialog : Dialog
	{
		public const string KeyListType = "list_type";
		public const string KeyTitle = "title";
		public const string KeyBody = "body";
		public const string KeyToUserId = "to_user_id";
		public const string KeyExpireTime = "expire_time";
		public const string KeyAttribute = "attrs";
		public const string ListTypeAll = "all";
		public const string ListTypeJoined = "joined";
		public const string ListTypeSpecified = "specified";

		/// <summary>
		/// This holds the caller's Hashtable itself, not a copy, so the edits Show makes are
		/// visible to the caller.
		/// </summary>
		private Hashtable _parameters;

		/// <summary>
		/// Set Request Dialog parameters.
		/// </summary>
		public override Hashtable parameters {
			// The property has no getter. Off Android the value is discarded.
			set {
				GLog.d("Jalsato.Platform#SetParams");
				if (Application.platform == RuntimePlatform.Android) {
					_parameters = value;
				}
			}
		}

		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name='onOpened'>
		/// On dialog is opened.
		/// </param>
		/// <param name='onClosed'>
		/// On dialog is closed.
		/// </param>
		public override void Show(Action<string> onOpened, Action<string> onClosed)
		{
			GLog.d("Jalsato.RequestDialog#Show");
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.RequestDialogPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						// The guid ties the Java open and close events to these delegates. Null
						// callbacks are skipped.
						string guid = receiver.AddDialogCallback(delegate(string json) {
							if (onOpened != null) {
								string payload = MiniJSON.JsonDecode(json) as string;
								onOpened(payload);
							}
						},
						delegate(string json) {
							if (onClosed != null) {
								string payload = MiniJSON.JsonDecode(json) as string;
								onClosed(payload);
							}
						});
						string str = string.Empty;
						if (_parameters != null) {
							// to_user_id is kept only when list_type is "specified". For example,
							// {list_type:"all", to_user_id:"42"} loses to_user_id. A non-string
							// list_type throws here.
							if (_parameters.ContainsKey(KeyListType)) {
								string listType = (string)_parameters[KeyListType];
								if (listType != ListTypeSpecified && _parameters.Contains(KeyToUserId)) {
									_parameters.Remove(KeyToUserId);
								}
							}
							// attrs must be a Dictionary<string,string>; it is replaced by its
							// JSON text, so {"k":"v"} becomes "{\"k\":\"v\"}". Any other type is
							// removed and not re-added. Calling Show again on the same instance
							// therefore drops attrs, because it is now a string.
							if (_parameters.ContainsKey(KeyAttribute)) {
								Dictionary<string, string> attrDic = _parameters[KeyAttribute] as Dictionary<string, string>;
								Hashtable attrHash = new Hashtable();
								if (attrDic != null) {
									foreach (var key in attrDic.Keys) {
										attrHash.Add(key, attrDic[key]);
									}
								}
								_parameters.Remove(KeyAttribute);
								
								if (attrDic != null) {
									var jsonAttrHash = MiniJSON.JsonEncode(attrHash);
									_parameters.Add(KeyAttribute, jsonAttrHash);
								}
							}
							// Without parameters, an empty string is sent rather than JSON.
							str = MiniJSON.JsonEncode(_parameters);
						}
						obj_plugin.Call("show", receiver.name, guid, str);
					}
				}
			}
		}

		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name='parameters'>
		/// Parameters.
		/// </param>
		/// <param name='onOpened'>
		/// On dialog is opened.
		/// </param>
		/// <param name='onClosed'>
		/// On dialog is closed.
		/// </param>
		public static void Show(Hashtable parameters, Action<string> onOpened, Action<string> onClosed)
		{
			var dialog = new RequestDialog{ parameters = parameters};
			dialog.Show(onOpened, onClosed);
		}

		/// <summary>
		/// Dismiss dialog.
		/// </summary>
		public static void Dismiss()
		{
			GLog.d("Jalsato.RequestDialog#Dismiss");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.RequestDialogPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("dismiss");
					}
				}
			}
		}
	}
}

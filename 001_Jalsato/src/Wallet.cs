using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Payments with the platform's wallet, through the native wallet plugin.
	/// </summary>
	public class Wallet
	{
		/// <summary>
		/// Opens the platform's payment dialog for the items.
		/// </summary>
		/// <param name='callbackUrl'>
		/// The game server's address that the platform calls for a paid payment.
		/// </param>
		/// <param name='onSuccess'>
		/// Paid; gets the payment id.
		/// </param>
		/// <param name='onFailure'>
		/// Not paid; gets the payment id to verify, or nothing.
		/// </param>
		/// <param name='onCancel'>
		/// Closed by the user; gets the payment id to verify, or nothing.
		/// </param>
		public static void RequestPayment(List<PaymentItem> items, string title, string callbackUrl, Action<string> onSuccess, Action<string> onFailure, Action<string> onCancel, Action onOpened, Action onClosed)
		{
			GLog.d("Jalsato.Wallet.RequestPayment");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.WalletPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						// The result (success, failure or cancel) and the dialog's opening and
						// closing come under two guids.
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
						},
						delegate(string json)
						{
							if (onCancel != null)
							{
								onCancel(MiniJSON.JsonDecode(json) as string);
							}
						});
						string dialogGuid = receiver.AddDialogCallback(delegate(string json)
						{
							if (onOpened != null)
							{
								onOpened();
							}
						},
						delegate(string json)
						{
							if (onClosed != null)
							{
								onClosed();
							}
						});
						ArrayList list = new ArrayList();
						foreach (PaymentItem item in items)
						{
							Hashtable h = new Hashtable();
							h.Add("id", item.id);
							h.Add("name", item.name);
							h.Add("price", item.price);
							h.Add("count", item.count);
							h.Add("imageUrl", item.imageUrl);
							h.Add("description", item.description);
							list.Add(h);
						}
						obj_plugin.Call("requestPayment", receiver.name, guid, dialogGuid, MiniJSON.JsonEncode(list), title, callbackUrl);
					}
				}
			}
		}

		/// <summary>
		/// Asks the platform whether the payment was paid after all.
		/// </summary>
		/// <param name='paymentId'>
		/// Payment id from RequestPayment's failure or cancel.
		/// </param>
		public static void VerifyPayment(string paymentId, Action<string> onSuccess, Action<string> onFailure)
		{
			GLog.d("Jalsato.Wallet.VerifyPayment");
			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.WalletPlugin"))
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
						obj_plugin.Call("verifyPayment", receiver.name, guid, paymentId);
					}
				}
			}
		}
	}
}

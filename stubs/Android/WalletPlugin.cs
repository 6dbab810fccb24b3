// Stand-in for the SDK's Java class net.jalsato.asdk.unity.WalletPlugin: the platform's billing.
// It always answers unpaid: the payment dialog opens on the next frame and the user closes it on
// the frame after without paying (cancel, "guid:" + the payment id on OnOther), and a payment
// that was not paid fails its verification. Only a test's own call (payNext) makes the next
// payment paid: the platform then tells the game's server through the callback URL (an HTTP GET)
// and answers success with the payment id. Dialog open and close go to OnDialogOpened and
// OnDialogClosed under their own guid.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class WalletPlugin
	{
		/// <summary>
		/// A payment the game asked for.
		/// </summary>
		public class Payment
		{
			public string paymentId;
			public string items;		// JSON list of {id, name, price, count, imageUrl, description}
			public string title;
			public string callbackUrl;
			public bool paid;
		}

		private static readonly HttpClient _http = new HttpClient();
		private static WalletPlugin _instance = new WalletPlugin();

		private bool _payNext;

		/// <summary>
		/// Stand-in entry point: every payment asked for, oldest first.
		/// </summary>
		public readonly List<Payment> payments = new List<Payment>();

		public static WalletPlugin getInstance()
		{
			return _instance;
		}

		/// <summary>
		/// Stand-in entry point for tests only: the user pays the next payment asked for.
		/// </summary>
		public static void payNext()
		{
			_instance._payNext = true;
		}

		/// <summary>
		/// Stand-in entry point: no payments, nothing to be paid.
		/// </summary>
		public static void reset()
		{
			_instance = new WalletPlugin();
		}

		public void requestPayment(string receiverName, string guid, string dialogGuid, string items, string title, string callbackUrl)
		{
			int generation = UnityPlayer.listen();
			Payment payment = new Payment();
			payment.paymentId = "payment-" + (payments.Count + 1);
			payment.items = items;
			payment.title = title;
			payment.callbackUrl = callbackUrl;
			payments.Add(payment);
			string answer = guid + ":" + JsonSerializer.Serialize(payment.paymentId);

			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventOpen, TaskEventListenerPlugin.ViewWalletPaymentDialog, 1);
			UnityPlayer.send(generation, receiverName, "OnDialogOpened", dialogGuid + ":" + JsonSerializer.Serialize(string.Empty), 1);
			if (!_payNext)
			{
				TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventClosed, TaskEventListenerPlugin.ViewWalletPaymentDialog, 2);
				UnityPlayer.send(generation, receiverName, "OnDialogClosed", dialogGuid + ":" + JsonSerializer.Serialize(string.Empty), 2);
				UnityPlayer.send(generation, receiverName, "OnOther", answer, 2);
				return;
			}
			_payNext = false;
			payment.paid = true;
			TaskEventListenerPlugin.fire(TaskEventListenerPlugin.EventClosed, TaskEventListenerPlugin.ViewWalletPaymentDialog, 2);
			Task.Run(async delegate
			{
				try
				{
					using (HttpResponseMessage response = await _http.GetAsync(callbackUrl))
					{
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[wallet] callback failed: " + e.Message);
				}
				UnityPlayer.send(generation, receiverName, "OnDialogClosed", dialogGuid + ":" + JsonSerializer.Serialize(string.Empty), 1);
				UnityPlayer.send(generation, receiverName, "OnSuccess", answer, 1);
			});
		}

		/// <summary>
		/// Success (the payment id) for a paid payment, failure otherwise.
		/// </summary>
		public void verifyPayment(string receiverName, string guid, string paymentId)
		{
			int generation = UnityPlayer.listen();
			foreach (Payment payment in payments)
			{
				if (payment.paymentId == paymentId && payment.paid)
				{
					UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + JsonSerializer.Serialize(paymentId), 1);
					return;
				}
			}
			UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("not paid: " + paymentId), 1);
		}
	}
}

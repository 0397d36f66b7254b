// Stand-in for Jalsato.Wallet, the platform-coin billing. It answers "not paid": a payment request opens, fails with an
// empty error (what the SDK reports when nothing was paid) and closes. Only a test that sets PaidPaymentId gets a payment
// through; the deposit popup opens and closes with nothing deposited.
using System;
using System.Collections.Generic;

namespace Jalsato
{
	public static class Wallet
	{
		private static string sMessage = string.Empty;

		/** Payment id that payment requests succeed with; null, the default, answers "not paid". Only a test sets it. */
		public static string PaidPaymentId { get; set; }

		/** What became of the last payment request. */
		public static string message
		{
			get { return sMessage; }
		}

		public static void RequestPayment(List<PaymentItem> items, string paymentMessage, string callbackUrl,
			Action<string> onSuccess, Action<string> onFailure, Action<string> onOrderFailure, Action onOpened, Action onClosed)
		{
			if (onOpened != null) {
				onOpened();
			}
			if (PaidPaymentId != null) {
				sMessage = "paid " + PaidPaymentId;
				if (onSuccess != null) {
					onSuccess(PaidPaymentId);
				}
			} else {
				sMessage = "not paid";
				if (onFailure != null) {
					onFailure(string.Empty);
				}
			}
			if (onClosed != null) {
				onClosed();
			}
		}

		public static void LaunchDepositPopup(Action onOpened, Action onClosed)
		{
			if (onOpened != null) {
				onOpened();
			}
			if (onClosed != null) {
				onClosed();
			}
		}
	}
}

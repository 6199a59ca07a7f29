// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security.CrossPlatformValidator,
// the receipt types and IAPSecurityException). No store keys exist here, so every receipt fails to
// validate; the game only validates on phone platforms.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState { }

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public GooglePurchaseState purchaseState { get; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public string originalTransactionIdentifier { get; }
		public int quantity { get; }
		public DateTime subscriptionExpirationDate { get; }
		public DateTime cancellationDate { get; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("no store keys to validate the receipt against");
		}
	}
}

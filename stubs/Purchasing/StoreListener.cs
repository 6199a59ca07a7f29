// Stands in for Unity IAP's listener, controller and extension interfaces and its result enums
// (UnityEngine.Purchasing.IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions,
// PurchaseEventArgs and the reasons).
using System;

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	/// <summary>
	/// These enums carry only the members shown, while Unity IAP's have more, such as UserCancelled
	/// among failure reasons and Pending among processing results.
	/// </summary>
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}
}

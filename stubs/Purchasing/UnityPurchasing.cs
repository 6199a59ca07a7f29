// Stands in for UnityEngine.Purchasing.UnityPurchasing of Unity IAP: initialising always succeeds with
// the products the builder added, and, with no store account here, every purchase answers unpaid.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.products.ToArray())), new StoreExtensions());
		}
	}

	internal class StoreController : IStoreController
	{
		private readonly IStoreListener listener;

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			Console.WriteLine("[store] purchase of " + product.definition.id + " declined");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	internal class StoreExtensions : IExtensionProvider, IAppleExtensions
	{
		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default;
		}

		// Nothing was bought before, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(true);
		}
	}
}

// Stands in for Unity IAP's product types (UnityEngine.Purchasing.Product, ProductDefinition,
// ProductMetadata, ProductCollection, ProductType). With no store to ask, the metadata comes plainly
// from the product id, at a price of 0.99 USD.
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Only Consumable exists here; Unity IAP's ProductType also has NonConsumable and
	/// Subscription.
	/// </summary>
	public enum ProductType { Consumable }

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string id)
		{
			localizedTitle = id;
			localizedDescription = id;
			localizedPrice = 0.99m;
			isoCurrencyCode = "USD";
			localizedPriceString = "$" + localizedPrice.ToString(CultureInfo.InvariantCulture);
		}

		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public decimal localizedPrice { get; private set; }
		public string localizedPriceString { get; private set; }
		public string isoCurrencyCode { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true here, where Unity IAP reports whether the store actually offers the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; }
		public string transactionID { get; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product[] all { get; private set; }

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}
}

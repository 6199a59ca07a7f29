// Stands in for Unity IAP's set-up types (UnityEngine.Purchasing.ConfigurationBuilder, IDs,
// StandardPurchasingModule and the store names): the builder collects the products to sell, each
// with its id on the store this machine would use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule { }

	public enum AndroidStore { GooglePlay }

	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}

		public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }

		// The store of this platform; none on a desktop.
		internal string storeName
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.Android: return GooglePlay.Name;
					case RuntimePlatform.IPhonePlayer:
					case RuntimePlatform.OSXPlayer:
					case RuntimePlatform.tvOS: return AppleAppStore.Name;
					default: return "none";
				}
			}
		}
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		// Store name -> the product's id on that store.
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		private readonly StandardPurchasingModule module;
		internal readonly List<Product> products = new List<Product>();

		private ConfigurationBuilder(StandardPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder(first as StandardPurchasingModule ?? StandardPurchasingModule.Instance());
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeSpecificId = id;
			foreach (KeyValuePair<string, string> storeID in storeIDs)
			{
				if (storeID.Key == module.storeName)
				{
					storeSpecificId = storeID.Value;
				}
			}
			products.Add(new Product(new ProductDefinition(id, storeSpecificId), new ProductMetadata(id)));
			return this;
		}
	}
}

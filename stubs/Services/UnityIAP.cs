// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain local stand-in written from the game's calls
// (no network, not the vendor's code). The store initializes at once with the products the game
// configures, at the prices the host set (UnityPurchasing.Prices), and ANSWERS UNPAID: every purchase
// is declined unless a test sets UnityPurchasing.StorePays.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		/// <summary>
		/// Unity IAP also has Pending, which holds a purchase open; here Complete is the only
		/// result.
		/// </summary>
		Complete
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined,
		DuplicateTransaction
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum FakeStoreUIMode
	{
		StandardUser
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	// Store-specific ids of a product: store name -> id in that store.
	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				ids[store] = id;
		}

		internal string For(string store)
		{
			string id;
			return ids.TryGetValue(store, out id) ? id : null;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ids.GetEnumerator();
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }

		public ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all {
			get { return products; }
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		// There is no store to check receipts against, so the key is not kept.
		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public void SetPublicKey(string key)
			{
			}
		}

		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }

		/// <summary>
		/// The module argument is ignored.
		/// </summary>
		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			if (googlePlay is T)
				return (T)(object)googlePlay;
			throw new ArgumentException("No store configuration of type " + typeof(T).Name);
		}

		/// <summary>
		/// Only the GooglePlay id in storeIDs is kept; ids given for every other store are dropped.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs.For(GooglePlay.Name);
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId ?? id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Switch only a test sets: the store takes payment instead of declining.
		public static bool StorePays;

		// The price the host configured for each product id, as in a store's console; a product with
		// none is not on sale.
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

		static UnityPurchasing()
		{
			Engine.Resetting += () => StorePays = false;
		}

		/// <summary>
		/// Unity IAP asks the store asynchronously; here the listener is called before Initialize
		/// returns. A product is offered only when Prices has an entry for its id.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (ProductDefinition definition in builder.products) {
				string price;
				if (Prices.TryGetValue(definition.id, out price))
					products.Add(new Product(definition, new ProductMetadata(price)));
			}
			if (products.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			listener.OnInitialized(new StoreController(listener, new ProductCollection(products.ToArray())), new ExtensionProvider());
		}

		class ExtensionProvider : IExtensionProvider
		{
		}

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null) {
					Debug.Log("UnityPurchasing: purchase of an unknown product ignored");
					return;
				}
				if (Array.IndexOf(products.all, product) < 0) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!StorePays) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				if (product.definition.type != ProductType.Consumable && product.hasReceipt) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
					return;
				}
				product.hasReceipt = true;
				// ProcessPurchase runs before InitiatePurchase returns, and its result is not
				// read. The receipt is set first, so a second purchase of a non-consumable fails
				// as DuplicateTransaction.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}

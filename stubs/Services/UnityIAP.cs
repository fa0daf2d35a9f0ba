// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain local stand-in written from the game's calls
// (no network, not the vendor's code). The store initializes at once with the products the game
// configures and ANSWERS UNPAID: every purchase is declined unless a test sets UnityPurchasing.StorePays.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum FakeStoreUIMode
	{
		Default,
		StandardUser,
		DeveloperUser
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
		void InitiatePurchase(string productId);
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
	public class IDs : IEnumerable<KeyValuePair<string, string>>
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

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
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
		public string transactionID { get; internal set; }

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

		public Product WithID(string id)
		{
			return Array.Find(products, p => p.definition.id == id);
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
		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public string publicKey;

			public void SetPublicKey(string key)
			{
				publicKey = key;
			}
		}

		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }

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

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs != null ? storeIDs.For(GooglePlay.Name) : null;
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId ?? id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Switch only a test sets: the store takes payment instead of declining.
		public static bool StorePays;
		// Prices a test or the host may set, by product id; other products get a price tier by their order.
		public static Dictionary<string, string> Prices = new Dictionary<string, string>();
		// Product ids of the purchases paid and declined, in order.
		public static List<string> Paid = new List<string>();
		public static List<string> Declined = new List<string>();

		static readonly string[] priceTiers = { "$0.99", "$1.99", "$2.99", "$4.99", "$9.99" };

		static UnityPurchasing()
		{
			Engine.Resetting += () => {
				StorePays = false;
				Prices.Clear();
				Paid.Clear();
				Declined.Clear();
			};
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var products = new Product[builder.products.Count];
			for (int i = 0; i < products.Length; i++) {
				ProductDefinition d = builder.products[i];
				string price;
				if (!Prices.TryGetValue(d.id, out price))
					price = priceTiers[i % priceTiers.Length];
				products[i] = new Product(d, new ProductMetadata(price));
			}
			listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
		}

		class ExtensionProvider : IExtensionProvider
		{
		}

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;
			int transactions;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				InitiatePurchase(products.WithID(productId));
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
					Declined.Add(product.definition.id);
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				if (product.definition.type != ProductType.Consumable && product.hasReceipt) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
					return;
				}
				transactions++;
				product.transactionID = "transaction-" + transactions;
				product.hasReceipt = true;
				Paid.Add(product.definition.id);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}

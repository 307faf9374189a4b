// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with a price table that answers every purchase unpaid unless a test marks the next one paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public class ProductDefinition {
		public string id { get; }
		public ProductDefinition(string id) { this.id = id; }
	}

	public class ProductMetadata {
		public string localizedPriceString { get; }
		public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
	}

	public class Product {
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		internal Product(ProductDefinition definition, string price) { this.definition = definition; metadata = new ProductMetadata(price); }
	}

	public class ProductCollection {
		public Product[] all { get; }
		internal ProductCollection(Product[] all) { this.all = all; }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IAppleExtensions {
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider {
		T GetExtension<T>();
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		/// <summary>
		/// The product type is ignored in this stub; real Unity IAP uses it to tell consumables
		/// from non-consumables.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			definitions.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing {
		internal static bool nextPurchasePaid;

		/// Test hook: the next purchase succeeds (ProcessPurchase) instead of failing unpaid.
		public static void markNextPurchasePaid() { nextPurchasePaid = true; }

		/// <summary>
		/// OnInitialized is called synchronously here and initialization never fails, unlike real
		/// Unity IAP, which initializes asynchronously and may call OnInitializeFailed.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			StandInStore store = new StandInStore(listener, builder.definitions);
			listener.OnInitialized(store, store);
		}
	}

	class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions {
		static readonly Dictionary<string, string> prices = new Dictionary<string, string> {
			{ "com.bribefen.snakes.hintspacka", "$0.99" },
			{ "com.bribefen.snakes.hintspackb", "$2.99" },
			{ "com.bribefen.snakes.removeads", "$1.99" },
		};

		IStoreListener listener;
		public ProductCollection products { get; }

		public StandInStore(IStoreListener listener, List<ProductDefinition> definitions) {
			this.listener = listener;
			products = new ProductCollection(definitions.ConvertAll(d => new Product(d, prices[d.id])).ToArray());
		}

		public void InitiatePurchase(string productId) {
			Product product = Array.Find(products.all, p => p.definition.id == productId);
			if (UnityPurchasing.nextPurchasePaid) {
				UnityPurchasing.nextPurchasePaid = false;
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			} else {
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public T GetExtension<T>() { return (T)(object)this; }

		/// <summary>
		/// The callback reports success at once without delivering any products, whereas a real
		/// Apple restore first replays owned items through ProcessPurchase.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}
}

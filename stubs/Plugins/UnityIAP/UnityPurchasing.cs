// Stand-in for Unity IAP's set-up and store: products as configured, purchases fail as unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		static StandardPurchasingModule instance;
		public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = id;
			// Only the GooglePlay entry of storeIDs is used here, whatever the platform. Unity IAP
			// picks the id listed for the store actually in use.
			if (storeIDs != null)
				foreach (var kv in storeIDs)
					if (kv.Key == GooglePlay.Name) storeId = kv.Value;
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Test hook: when set, the next purchase goes through (ProcessPurchase with a receipt); it then resets.</summary>
		public static bool TestPurchaseSucceeds;

		/// <summary>
		/// The listener is called back before Initialize returns, with a fixed price of "$0.01" USD
		/// for every product. Unity IAP initialises asynchronously and takes its metadata from the
		/// store.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new LocalStore(listener, builder.products.Select(d =>
				new Product(d, new ProductMetadata("$0.01", d.id, "USD", 0.01m))).ToArray());
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store of a device with no payment account.</summary>
	internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly HashSet<string> pending = new HashSet<string>();

		public LocalStore(IStoreListener listener, Product[] products) { this.listener = listener; this.products = new ProductCollection(products); }

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (product == null || !products.all.Contains(product) || !product.availableToPurchase)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (pending.Contains(product.definition.id))
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
				return;
			}
			if (!UnityPurchasing.TestPurchaseSucceeds)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			UnityPurchasing.TestPurchaseSucceeds = false;
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string> {
				{ "Store", "LocalStore" }, { "TransactionID", product.transactionID }, { "Payload", product.definition.storeSpecificId }
			});
			pending.Add(product.definition.id);
			if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
				ConfirmPendingPurchase(product);
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (product != null)
				pending.Remove(product.definition.id);
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

		// No store account, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(false); }
	}
}

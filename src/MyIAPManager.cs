using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store front on the object "IAPManager": sets up the three products and, when a purchase
/// succeeds, calls the responder's "...BroughtCompleted" method by name.
/// </summary>
public class MyIAPManager : MonoBehaviour, IStoreListener {

	public static string kProductIDHintsPackA = "com.bribefen.snakes.hintspacka";
	public static string kProductIDHintsPackB = "com.bribefen.snakes.hintspackb";
	public static string kProductIDRemoveAds = "com.bribefen.snakes.removeads";

	/// <summary>
	/// Set by the shop page or the hints popup just before it buys.
	/// </summary>
	public MonoBehaviour responder;

	private IStoreController storeController;
	private IExtensionProvider storeExtensionProvider;

	// Use this for initialization
	void Start () {
		if (storeController == null) {
			InitializePurchasing ();
		}
	}

	public void InitializePurchasing() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (kProductIDHintsPackA, ProductType.Consumable);
		builder.AddProduct (kProductIDHintsPackB, ProductType.Consumable);
		builder.AddProduct (kProductIDRemoveAds, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	private bool isInitialized() {
		return storeController != null && storeExtensionProvider != null;
	}

	/// <summary>
	/// Empty, never null, until the store is ready; the shop page reads Length without a check.
	/// </summary>
	public Product[] getProductsArray() {
		if (isInitialized ()) {
			return storeController.products.all;
		}
		return new Product[0];
	}

	public void BuyHintsPackA() {
		buyProductID (kProductIDHintsPackA);
	}

	public void BuyHintsPackB() {
		buyProductID (kProductIDHintsPackB);
	}

	public void BuyRemoveAds() {
		buyProductID (kProductIDRemoveAds);
	}

	private void buyProductID(string productId) {
		if (isInitialized ()) {
			Debug.Log ("Purchasing product: " + productId);
			storeController.InitiatePurchase (productId);
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Restored purchases arrive through ProcessPurchase; the callback only reports that the
	/// request finished.
	/// </summary>
	public void RestorePurchases() {
		if (isInitialized ()) {
			IAppleExtensions apple = storeExtensionProvider.GetExtension<IAppleExtensions> ();
			apple.RestoreTransactions ((result) => {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log ("OnInitialized: PASS");
		storeController = controller;
		storeExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		string aProductId = args.purchasedProduct.definition.id;
		Debug.Log ("ProcessPurchase: PASS. Product: " + aProductId);

		string aMessage = null;
		if (aProductId == kProductIDHintsPackA) {
			aMessage = "HintsPackABroughtCompleted";
		} else if (aProductId == kProductIDHintsPackB) {
			aMessage = "HintsPackBBroughtCompleted";
		} else if (aProductId == kProductIDRemoveAds) {
			aMessage = "RemoveAdsBroughtCompleted";
		}

		if (responder != null && aMessage != null) {
			responder.SendMessage (aMessage);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
	}
}

/*
 * Wraps Unity IAP for one non-consumable "premium" product. The constructor starts store
 * initialization, and the store answers through the IStoreListener callbacks. Buy and restore
 * requests report back through OnPurchaseComplete and OnRestoreComplete. A recognized purchase
 * switches the saved payment model to Premium and unlocks items before the callback fires.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PukkIAP : IStoreListener
{
	/// <summary>
	/// Each callback receives a result plus a message: the store-specific id on success, a failure
	/// reason otherwise.
	/// </summary>
	public System.Action<PurchaseResult, string> OnPurchaseComplete;
	public System.Action<PurchaseResult, string> OnRestoreComplete;

	public string LocalizedPrice { get; private set; }
	public string LocalizedDescription { get; private set; }

	/// <summary>
	/// These are static, so every instance shares the controller, and initialization done by one
	/// instance is seen by later ones.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private GameData _gameData;

	//Premium
	private string _premiumProductIdentifier = "premium";

	/// <summary>
	/// Initialization completes asynchronously in OnInitialized; until then, buy and restore fail
	/// with "IAP not initialized".
	/// </summary>
	public PukkIAP(GameData pData)
	{
		_gameData = pData;
		InitializePurchasing();
	}

	public bool IsInitialized() { return m_StoreController != null && m_StoreExtensionProvider != null; }

	public void BuyPremium(){ BuyProductID(_premiumProductIdentifier); }

	private void InitializePurchasing() { 
		// This skips a second UnityPurchasing.Initialize once the shared controller exists.
		if (IsInitialized()) { return; }
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (_premiumProductIdentifier, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	private void BuyProductID(string productId) {
		if (IsInitialized ()) {
			Product product = m_StoreController.products.WithID (productId);
			// A missing or unavailable product fails immediately instead of going to the store.
			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
				m_StoreController.InitiatePurchase (product);
			} else {
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				if (OnPurchaseComplete != null) {
					OnPurchaseComplete (PurchaseResult.Failed, "Not purchasing product, either is not found or is not available for purchase");
				}
			}
		} else {
			if (OnPurchaseComplete != null) {
				OnPurchaseComplete (PurchaseResult.Failed, "IAP not initialized");
			}
		}
	}

	public void RestorePurchases() {
		if (!IsInitialized ()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			if (OnRestoreComplete != null) {
				OnRestoreComplete (PurchaseResult.Failed, "IAP not initialized");
			}
			return;
		}

		// Restore is offered only on iOS and macOS players; any other platform fails right away.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			// The callback only reports whether the restore ran, passing PurchaseResult.None with
			// "True" or "False". Restored products themselves come back through ProcessPurchase.
			apple.RestoreTransactions ((bool result) => {
				if (OnRestoreComplete != null) {
					OnRestoreComplete (PurchaseResult.None, result.ToString());
				}
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			if (OnRestoreComplete != null) {
				OnRestoreComplete (PurchaseResult.Failed, "Restore purhcases not supported on this platform");
			}
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		// The store's localized price and description are cached for display; they stay null if
		// the product is absent.
		Product product = m_StoreController.products.WithID (_premiumProductIdentifier);
		if (product != null) {
			LocalizedPrice = product.metadata.localizedPriceString;
			LocalizedDescription = product.metadata.localizedDescription;
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Ordinal comparison means only the exact premium id is awarded.
		if (string.Equals (args.purchasedProduct.definition.id, _premiumProductIdentifier, System.StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			AwardPremiumItems ();

			if (OnPurchaseComplete != null) {
				OnPurchaseComplete (PurchaseResult.Purchased, args.purchasedProduct.definition.storeSpecificId);
			}
		} else {
			Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			if (OnPurchaseComplete != null) {
				OnPurchaseComplete (PurchaseResult.Failed, "Id: " + args.purchasedProduct.definition.id);
			}
		}

		// Complete tells Unity IAP the transaction is finished, so it isn't kept pending; this
		// applies to unrecognized products too.
		return PurchaseProcessingResult.Complete;
	}

	private void AwardPremiumItems ()
	{
		_gameData.ApplicationData.SetPaymentModel (PaymentModel.Premium);
		_gameData.AssetsData.UnlockHelmet (67);
		_gameData.AssetsData.UnlockMouth (47);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		// Logs the store-specific id and forwards the failure reason to the purchase callback.
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		if (OnPurchaseComplete != null) {
			OnPurchaseComplete (PurchaseResult.Failed, "Reason: " + failureReason.ToString());
		}
	}
}

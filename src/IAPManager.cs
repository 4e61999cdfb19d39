/*
 * Connects the game to Unity IAP. It registers six products, opens the store connection and turns
 * finished purchases into in-game rewards. Start either begins initialization or, when the static
 * store references survive from an earlier instance, just re-raises the availability event. A
 * purchase request goes from BeginPurchase or a Buy method through BuyProductID to the store
 * controller, and the answer comes back asynchronously in ProcessPurchase or OnPurchaseFailed.
 * Other code listens through three static events for availability, purchase start and purchase
 * outcome, and reads localized store text through the GetProductLocalised methods.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Implements IStoreListener so that Unity IAP reports initialization and purchase results back to
/// this object.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Each Awake overwrites this, so the most recently awoken IAPManager is the one other code
	/// reaches.
	/// </summary>
	public static IAPManager instance;

	/// <summary>
	/// Static, so the controller outlives this component; a later IAPManager finds it set and skips
	/// initialization.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public static string _consumable1000DarkMatter = "com.Daltalin.QuantumShift.100DM";
	public static string _consumable2500DarkMatter = "com.Daltalin.QuantumShift.250DM";
	public static string _consumable5000DarkMatter = "com.Daltalin.QuantumShift.500DM";
	public static string _consumable10000DarkMatter = "com.Daltalin.QuantumShift.1000DM";

	public static string _nonConsumableChimera = "com.Daltalin.QuantumShift.Chimera";
	public static string _nonConsumableJavelin = "com.Daltalin.QuantumShift.Javelin";

	/// <summary>
	/// When true, InitializePurchasing runs again even if the store is already initialized.
	/// </summary>
	public bool reset = false;

	public delegate void IAPInitialised();
	/// <summary>
	/// Raised from OnInitialized, and from Start when the store was set up earlier, so listeners
	/// learn that prices and purchases can be used.
	/// </summary>
	public static event IAPInitialised _eIAPInitialised;

	public delegate void PurchasingStarted();
	/// <summary>
	/// Raised just before a purchase is handed to the store; it is not raised when BuyProductID
	/// rejects the request.
	/// </summary>
	public static event PurchasingStarted _ePurchaseStarted;

	public delegate void PurchasingComplete(string result);
	/// <summary>
	/// Receives "Purchase Successful!" or "Purchase Failed!" from ProcessPurchase and
	/// OnPurchaseFailed.
	/// </summary>
	public static event PurchasingComplete _ePurchaseComplete;

	private void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	private void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
		else
		{
			// The store is already connected, so OnInitialized will not fire again; this re-raises
			// availability for listeners in the new scene.
			DeclareAvailability();
		}
	}

	public void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized() && !reset)
		{
			// ... we are done here.
			return;
		}
		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Each product's general identifier maps to one store-specific identifier, and the same
		// identifier is used for both Google Play and the Apple App Store.
		builder.AddProduct(_consumable1000DarkMatter, ProductType.Consumable, new IDs { { "com.daltalin.quantumshift.100dm", GooglePlay.Name }, { "com.daltalin.quantumshift.100dm", AppleAppStore.Name } });
		builder.AddProduct(_consumable2500DarkMatter, ProductType.Consumable, new IDs { { "com.daltalin.quantumshift.250dm", GooglePlay.Name }, { "com.daltalin.quantumshift.250dm", AppleAppStore.Name } });
		builder.AddProduct(_consumable5000DarkMatter, ProductType.Consumable, new IDs { { "com.daltalin.quantumshift.500dm", GooglePlay.Name }, { "com.daltalin.quantumshift.500dm", AppleAppStore.Name } });
		builder.AddProduct(_consumable10000DarkMatter, ProductType.Consumable, new IDs { { "com.daltalin.quantumshift.1000dm", GooglePlay.Name }, { "com.daltalin.quantumshift.1000dm", AppleAppStore.Name } });

		// NonConsumable products are owned once, and Apple restores them through RestorePurchases.
		builder.AddProduct(_nonConsumableChimera, ProductType.NonConsumable, new IDs { { "com.daltalin.quantumshift.chimera", GooglePlay.Name }, { "com.daltalin.quantumshift.chimera", AppleAppStore.Name } });
		builder.AddProduct(_nonConsumableJavelin, ProductType.NonConsumable, new IDs { { "com.daltalin.quantumshift.javelin", GooglePlay.Name }, { "com.daltalin.quantumshift.javelin", AppleAppStore.Name } });

		// Runs asynchronously; the outcome arrives in OnInitialized or OnInitializeFailed, not in
		// this method.
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Static, so code without a reference to the instance can re-announce availability.
	/// </summary>
	public static void DeclareAvailability()
	{
		if (_eIAPInitialised != null)
		{
			_eIAPInitialised();
		}
	}

	public bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Compares the id ordinally, so case must match exactly; an id that matches none of the six is
	/// ignored without a log.
	/// </summary>
	public void BeginPurchase(string _productId)
	{
		if (string.Equals(_productId, _consumable1000DarkMatter, StringComparison.Ordinal))
		{
			BuyConsumable1000DarkMatter();
		}
		else if (string.Equals(_productId, _consumable2500DarkMatter, StringComparison.Ordinal))
		{
			BuyConsumable2500DarkMatter();
		}
		else if (string.Equals(_productId, _consumable5000DarkMatter, StringComparison.Ordinal))
		{
			BuyConsumable5000DarkMatter();
		}
		else if (string.Equals(_productId, _consumable10000DarkMatter, StringComparison.Ordinal))
		{
			BuyConsumable10000DarkMatter();
		}
		else if (string.Equals(_productId, _nonConsumableChimera, StringComparison.Ordinal))
		{
			BuyNonConsumableChimera();
		}
		else if (string.Equals(_productId, _nonConsumableJavelin, StringComparison.Ordinal))
		{
			BuyNonConsumableJavelin();
		}
	}


	public void BuyConsumable1000DarkMatter()
	{
		BuyProductID(_consumable1000DarkMatter);
	}

	public void BuyConsumable2500DarkMatter()
	{
		BuyProductID(_consumable2500DarkMatter);
	}

	public void BuyConsumable5000DarkMatter()
	{
		BuyProductID(_consumable5000DarkMatter);
	}

	public void BuyConsumable10000DarkMatter()
	{
		BuyProductID(_consumable10000DarkMatter);
	}

	public void BuyNonConsumableChimera()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(_nonConsumableChimera);
	}

	public void BuyNonConsumableJavelin()
	{
		BuyProductID(_nonConsumableJavelin);
	}

	/// <summary>
	/// Returns null when the store is not initialized, when the product id is unknown or when the
	/// product has no metadata. Only the first and third cases are logged.
	/// </summary>
	private ProductMetadata GetProductMetadata(string productId)
	{
		if (IsInitialized())
		{
			if (m_StoreController.products.WithID(productId) != null)
			{
				ProductMetadata mDat = m_StoreController.products.WithID(productId).metadata;
				if (mDat != null)
				{
					return m_StoreController.products.WithID(productId).metadata;
				}
				Debug.Log("GetProductMetadata: FAIL. No ProductMetadata Available");
			}
		}
		else
		{
			// Otherwise ...
			Debug.Log("GetProductMetadata FAIL. Not initialized.");
		}

		return null;
	}

	/// <summary>
	/// Reads the metadata without a null check, so the store must be initialized and the id
	/// registered before this is called.
	/// </summary>
	public string GetProductLocalisedPrice(string productId)
    {
		return GetProductMetadata(productId).localizedPriceString;
    }

	public string GetProductLocalisedDescription(string productId)
	{
		return GetProductMetadata(productId).localizedDescription;
	}

	public string GetProductLocalisedTitle(string productId)
	{
		return GetProductMetadata(productId).localizedTitle;
	}

	public string GetProductLocalisedCurrencyCode(string productId)
	{
		return GetProductMetadata(productId).isoCurrencyCode;
	}

	/// <summary>
	/// Checks initialization and availability before asking the store. A rejected request is only
	/// logged, and neither purchase event is raised.
	/// </summary>
	void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// Fires before InitiatePurchase, so listeners can react before the store's
				// asynchronous flow starts.
				if (_ePurchaseStarted != null)
                {
					_ePurchaseStarted();
                }
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Only Apple platforms need an explicit restore. Restored products are delivered again through
	/// ProcessPurchase, not through the callback below.
	/// </summary>
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			// No callback or event follows an early return, so callers get no signal apart from
			// the log.
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) =>
			{
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		// Both references must be set before DeclareAvailability, because listeners may call
		// IsInitialized or the price getters right away.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		DeclareAvailability();
	}


	/// <summary>
	/// Only logged; no event is raised and the references stay null, so later purchase and metadata
	/// calls fail their IsInitialized checks.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Matches the purchased product's general id and grants its reward, then reports the outcome
	/// through _ePurchaseComplete.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string result;
		if (string.Equals(args.purchasedProduct.definition.id, _consumable1000DarkMatter, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Credits the amount by read-then-write; for example, a balance of 250 becomes 1250.
			ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + 1000);
			result = "Purchase Successful!";
		}
		else if (string.Equals(args.purchasedProduct.definition.id, _consumable2500DarkMatter, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + 2500);
			result = "Purchase Successful!";
		}
		else if (string.Equals(args.purchasedProduct.definition.id, _consumable5000DarkMatter, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + 5000);
			result = "Purchase Successful!";
		}
		else if (string.Equals(args.purchasedProduct.definition.id, _consumable10000DarkMatter, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + 10000);
			result = "Purchase Successful!";
		}
		else if (string.Equals(args.purchasedProduct.definition.id, _nonConsumableChimera, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Grants ownership by the unlock key, not by the store product id.
			UnlockManager.instance.UnlockObject("ship-chimera");
			result = "Purchase Successful!";
		}
		else if (string.Equals(args.purchasedProduct.definition.id, _nonConsumableJavelin, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			UnlockManager.instance.UnlockObject("ship-javelin");
			result = "Purchase Successful!";
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			// Unrecognized ids are reported as failed.
			result = "Purchase Failed!";
		}

		if (_ePurchaseComplete != null)
        {
			_ePurchaseComplete(result);
        }

		// Complete is returned for recognized and unrecognized ids alike, telling Unity IAP the
		// transaction is finished so it is not delivered again.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Called by Unity IAP when a purchase does not succeed; the reason is only logged and
	/// listeners get the generic failure string.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		string result = "Purchase Failed!";
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
			product.definition.storeSpecificId, failureReason));

		if (_ePurchaseComplete != null)
        {
			_ePurchaseComplete(result);
        }
	}
}

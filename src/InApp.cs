/*
 * Wraps Unity IAP as a singleton that survives scene loads and serves one product, the ad-removal
 * item. Create instantiates the _InApp prefab once, and Get returns it. Start begins store
 * initialization, and Unity IAP later calls OnInitialized or OnInitializeFailed. m_isWorking is
 * raised while initialization or a purchase is in progress and lowered by each completion or
 * failure callback. IsValid is false while it is raised, so BuyProductID, RestorePurchase and
 * HasPurchased do nothing until the store is ready and idle.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InApp : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// The same id serves as the product id and as the store-specific id on both the Apple and
	/// Google Play stores.
	/// </summary>
	public const string	AdRemoveAll = "ad_remove_all";

	private static InApp s_instance = null;

	private IStoreController m_storeController = null;
	private IExtensionProvider m_extensionProvider = null;
	/// <summary>
	/// This flag is true from the start of initialization or a purchase until its callback arrives.
	/// </summary>
	private bool m_isWorking = false;

	public bool IsValid { get { return (IsInitialized() == true) && (m_isWorking == false); } }

	/// <summary>
	/// Create must run before Get, which otherwise returns null.
	/// </summary>
	public static void Create()
	{
		if (s_instance == null)
		{
			var prefab = Resources.Load<GameObject>("Prefabs/Common/_InApp");
			var gameObject = GameObject.Instantiate(prefab);
			DontDestroyOnLoad(gameObject);

			var inApp = gameObject.GetComponent<InApp>();
			s_instance = inApp;
		}
	}

	public static InApp	Get()
	{
		return	s_instance;
	}

	private void Start()
	{
		InitializePurchasing();
	}

	public void InitializePurchasing()
	{
		// Once both store objects are held, initialization is not repeated.
		if (IsInitialized())
		{
			return;
		}

		m_isWorking = true;

		var module = StandardPurchasingModule.Instance();

		// CatalogビルダーにProductを追加
		var builder = ConfigurationBuilder.Instance(module);

		builder.AddProduct(AdRemoveAll, ProductType.Consumable, new IDs
			{
					{ AdRemoveAll, AppleAppStore.Name },
					{ AdRemoveAll, GooglePlay.Name },
			});

		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		Debug.Log("OnInitialized : PASS");

		m_storeController = sc;
		m_extensionProvider = ep;
		// Clearing the flag here makes IsValid true, because both store objects are now set.
		m_isWorking = false;
	}

	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
		// After a failure the store objects stay null, so IsValid remains false.
		m_isWorking = false;
	}

	private bool IsInitialized()
	{
		return (m_storeController != null) && (m_extensionProvider != null);
	}

	public void BuyProductID(string productId)
	{
		if (IsValid == false)
		{
			Debug.Log("Invalid state");
			return;
		}

		try
		{
			// If the stores throw an unexpected exception, use try..catch to protect my logic here.
			var product = m_storeController.products.WithID(productId);

			// The busy flag is raised only when a purchase actually starts; a failed lookup or an
			// exception leaves it unchanged.
			if (product != null && product.availableToPurchase == true)
			{
				m_isWorking = true;
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_storeController.InitiatePurchase(product);
			}
			else
			{
				// ...or ... report the product look-up failure situation
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Complete the unexpected exception handling ...
		catch (System.Exception e)
		{
			// ... by reporting any unexpected exception for later diagnosis.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		m_isWorking = false;

		// No action is taken for AdRemoveAll here; HasPurchased later reads ownership from the
		// product receipt.
		switch (args.purchasedProduct.definition.id)
		{
		case AdRemoveAll:
			break;
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
		// saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		m_isWorking = false;
	}

	public void RestorePurchase()
	{
		if (IsValid == false)
		{
			Debug.Log("Invalid state");
			return;
		}

		// Restore is attempted only on iPhone and macOS players; every other platform only logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_extensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) =>
			{
				Debug.Log("RestorePurchases continuing: " + result +
					". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public bool HasPurchased(string id)
	{
		if (IsValid == false)
		{
			return false;
		}

		var product = m_storeController.products.WithID(id);

		// The item counts as owned only if the product exists and has a receipt.
		return (product != null && product.hasReceipt == true && product.receipt != null);
	}
}

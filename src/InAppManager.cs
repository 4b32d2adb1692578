/*
 * Handles one in-app product through Unity IAP. Init builds a store configuration with that
 * product and starts initialization, and the store replies through the IStoreListener callbacks.
 * The controller and extension provider arrive in OnInitialized and are kept in static fields, so
 * buying and restoring work only after that callback. A purchase started by BuyProductID ends in
 * ProcessPurchase or OnPurchaseFailed; a success or a duplicate-transaction failure turns ads off,
 * grants glider 27, saves the data and refreshes the title UI. Restoring runs only on Apple
 * platforms and reports its outcome through title popups.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so they are shared by every instance. IsInitialized requires both to be non-null.
    /// </summary>
    static IStoreController storeController;
    static IExtensionProvider extensionProvider;

    private static string kProductIDConsumable = "alrador.windiscoming_00";

    /// <summary>
    /// Set to true as soon as initialization starts, and only OnInitializeFailed clears it, so it
    /// reads true while the store's answer is still pending.
    /// </summary>
    public bool initSuccessed = false;

    public InAppManager()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }
	private void Update()
    {
	}

    public void Init()
    {
        InitializePurchasing();
    }

    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    public void InitializePurchasing()
    {
        initSuccessed = true;

        // Once initialization has succeeded, a repeat call only sets initSuccessed.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable, ProductType.NonConsumable);

        // Asynchronous: the result comes later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        Debug.LogError("BuyProductID productId:" + productId);

        // Every path that does not start a purchase, including a thrown exception, ends in
        // PurchaseFail, which shows a popup only on the title screen.
        try
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.LogError(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    // Returns at once; the outcome arrives later in ProcessPurchase or
                    // OnPurchaseFailed.
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    PurchaseFail();
                }
            }
            else
            {
                Debug.LogError("BuyProductID FAIL. Not initialized.");
                PurchaseFail();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase. " + e);
            PurchaseFail();
        }
    }

    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on iPhone or macOS players; any other platform goes straight
        // to the fail popup.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.LogError("RestorePurchases started ...");

            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // result tells whether the restore request succeeded, and the popup follows that
                // flag.
                if (result)
                {
                    Singleton<WindIsComing>.Instance.Scene.Title.GoRestoreSuccessPopup();
                }
                else
                {
                    Singleton<WindIsComing>.Instance.Scene.Title.GoRestoreFailPopup();
                }
            });
        }
        else
        {
            Debug.LogError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            Singleton<WindIsComing>.Instance.Scene.Title.GoRestoreFailPopup();
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        storeController = sc;
        extensionProvider = ep;
    }

    public void RestoreTransactions()
    {
        // Uses extensionProvider without a check, so OnInitialized must have run first. Unlike
        // RestorePurchase, it shows no popup.
        var apple = extensionProvider.GetExtension<IAppleExtensions>();

        apple.RestoreTransactions(result =>
        {
            if (result)
            {
                if (Singleton<WindIsComing>.Instance.Data != null)
                    Debug.LogError("RestoreTransactions Success ");
            }
            else
            {
                Debug.LogError("RestoreTransactions failed");
            }
        });
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + reason);

        initSuccessed = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        PurchaseSuccess(args.purchasedProduct.definition.id);
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void PurchaseSuccess(string id)
    {
        Debug.LogError("PurchaseSuccess:" + id);

        // Any other product id is ignored.
        if(id == kProductIDConsumable)
        {
            Singleton<WindIsComing>.Instance.Data.Save.ads = false;
            Singleton<WindIsComing>.Instance.Ads.DestroyBannerAd();
            Singleton<WindIsComing>.Instance.Ads.DestroyInterstitialAd();
            Singleton<WindIsComing>.Instance.Data.BuyGlider(27);
            Singleton<WindIsComing>.Instance.Data.Save.noads_glider27 = true;
            Singleton<WindIsComing>.Instance.Scene.Title.appInfo.SetActive(true);
            //Refresh ui
            if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
            {
                if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
                {
                    // On the shop screen, the selection moves to the newly granted glider 27.
                    Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx = 27;
                }
                if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SETTING || Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
                {
                    Singleton<WindIsComing>.Instance.Scene.Title.GoPurchaseSuccessPopup();
                }
            }
            // Saved last, so the ads flag, the granted glider and noads_glider27 are written
            // together.
            Singleton<WindIsComing>.Instance.Data.DataSave();
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        Debug.LogError("OnPurchaseComplete:" + product.transactionID);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        // A duplicate transaction means the product is already owned, so it is granted as if
        // bought instead of being reported as a failure.
        if (failureReason == PurchaseFailureReason.DuplicateTransaction)
        {
            PurchaseAlready();
        }
        else
        {
            PurchaseFail();
        }
    }

    void PurchaseFail()
    {
            if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
            {
                    Singleton<WindIsComing>.Instance.Scene.Title.GoPurchaseFailPopup();
            }
    }

    /// <summary>
    /// Grants the same rewards as PurchaseSuccess. Its popup, however, shows on any title state,
    /// not just setting or shop.
    /// </summary>
    void PurchaseAlready()
    {
        Singleton<WindIsComing>.Instance.Data.Save.ads = false;
        Singleton<WindIsComing>.Instance.Ads.DestroyBannerAd();
        Singleton<WindIsComing>.Instance.Ads.DestroyInterstitialAd();
        Singleton<WindIsComing>.Instance.Data.BuyGlider(27);
        Singleton<WindIsComing>.Instance.Data.Save.noads_glider27 = true;
        Singleton<WindIsComing>.Instance.Scene.Title.appInfo.SetActive(true);
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
            {
                Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx = 27;
            }
        }
        Singleton<WindIsComing>.Instance.Data.DataSave();

        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            Singleton<WindIsComing>.Instance.Scene.Title.GoPurchaseAlreadyPopup();
        }
    }
}

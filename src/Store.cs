/*
 * Wraps Unity IAP behind static calls. Init registers each non-free StoreItems entry as a product
 * and starts initialization with one listener instance. OnInitialized stores the controller and
 * extensions, which IsInitialized, BuyGoods and the metadata getters depend on. ProcessPurchase
 * validates the receipt and hands valid purchases to BuyComplite, which also grants free,
 * ad-rewarded items. Each purchase callback path plays a sound and raises BuyProcedureEndEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using Dordevel;

public class Store : IStoreListener
{
    /// <summary>
    /// These are set only in OnInitialized, and IsInitialized needs both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public static System.Action InitedEvent;
    public static System.Action BuyProcedureEndEvent;
    /// <summary>
    /// The listener instance that UnityPurchasing reports back to.
    /// </summary>
    static Store _current;
    public Store()
    {
    }
    /// <summary>
    /// Sound identifiers passed to Sounder.Play2D on success and on failure.
    /// </summary>
    public static string SoundFine;
    public static string SoundFatal;
    public static void Init()
    {
        if (IsInitialized()) { return; }

        _current = new Store();
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var count = StoreItems.GetCountItems;
        for (int i = 0; i < count; i++)
        {
            var item = StoreItems.Get(i);
            // Free items are not store products; they are granted by calling BuyComplite directly.
            if (item.productType == MyProductType.Free) continue;
            // Converts MyProductType to ProductType by member name. A non-free value whose name
            // has no match in ProductType makes Enum.Parse throw.
            builder.AddProduct(item.key, (ProductType)System.Enum.Parse(typeof(ProductType), item.productType.ToString()));
        }

        UnityPurchasing.Initialize(_current, builder);
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // The event may have no subscribers, hence the null check.
        if (InitedEvent != null)
            InitedEvent();
    }

    public static void BuyGoods(string key)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(key);

            // Does nothing at all, and raises no event, when the store is not initialized or the
            // product is unknown or unavailable.
            if (product != null && product.availableToPurchase)
                m_StoreController.InitiatePurchase(product);
        }
    }

    /// <summary>
    /// Like the title and description getters below, this returns an empty string until
    /// initialization succeeds or when the product is unavailable.
    /// </summary>
    public static string GetProductLocalizedPriceByID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
                return product.metadata.localizedPriceString;
        }
        return string.Empty;
    }
    public static string GetProductLocalizedTitleByID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
                return product.metadata.localizedTitle;
        }
        return string.Empty;
    }
    public static string GetProductLocalizedDescriptionByID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
                return product.metadata.localizedDescription;
        }
        return string.Empty;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true;
        // Validate throws IAPSecurityException for a receipt that fails the Google Play and Apple
        // checks against this bundle identifier.
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
           UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);
        try
        {
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (UnityEngine.Purchasing.Security.IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }
        // Any valid paid purchase, whichever item it is, also activates no-ads and stops current
        // ads before granting the goods.
        if (validPurchase)
        {
           DordevelAds.SendEvent("inapp_purchased", args.purchasedProduct.receipt);
            PlayerData.ActivateNoAds();
            AdData.StopAnyAds();
            

            BuyComplite(args.purchasedProduct.definition.id);
        }
        else
        {
            Sounder.Play2D(SoundFatal);
            if (BuyProcedureEndEvent != null)
                BuyProcedureEndEvent();
        }
        // Complete is returned in both branches, so the store treats the transaction as finished
        // even when the receipt failed validation.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Grants a store item by key. The amount depends on the item's type, it is shown in the store
    /// popup, and BuyProcedureEndEvent is raised whether or not the key is found.
    /// </summary>
    public static void BuyComplite(string key)
    {
        var item = StoreItems.Get(key);
        if (item != null)
        {
            int count = 0;
            Sounder.Play2D(SoundFine);
            if (item.productType == MyProductType.Free)
            {
                if (item.typeGoods == TypeGoods.Manikin)
                {
                    if (PlayerData.GetNowManikin() == 0)
                    {
                        Analitics.WathchedAdsManikinIfZero();
                    }
                    else
                    {
                        Analitics.WathchedAdsManikin();
                    }
                    // Ad-rewarded manikins are capped at the room left below MaxManikinAds.
                    // Example: with a cap of 5, 3 owned and countGoods 4, the count becomes 2.
                    count = Mathf.Clamp(item.countGoods, 0, MagicNumbers.MaxManikinAds - PlayerData.GetNowManikin());
                }
                else if (item.typeGoods == TypeGoods.Money)
                {
                    Analitics.WathchedAdsCoins();
                    count = item.countGoods;
                }
                else
                {
                    Analitics.WathchedAdsDiamonds();
                    count = item.countGoods;
                }
            }
            else
            {
                Analitics.BuyGoods(key);
                count = item.countGoods;
            }

            // Outside the ad-rewarded manikin case, the popup gets countGoods unchanged.
            MainMenuController.current.storeWindow.OpenTakeMoneyPopup(count, item.typeGoods);

            if (BuyProcedureEndEvent!=null)
                BuyProcedureEndEvent();
        }
        else
        {
            // An unknown key counts as a failed purchase.
            Sounder.Play2D(SoundFatal);
            if (BuyProcedureEndEvent != null)
                BuyProcedureEndEvent();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Retries Init after one second through DOTween; each further failure schedules another
        // retry.
        DOVirtual.DelayedCall(1f, () => Init());
    }

    /// <summary>
    /// A failed purchase only plays the failure sound and raises the end event; no retry.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Sounder.Play2D(SoundFatal);
        if (BuyProcedureEndEvent != null)
            BuyProcedureEndEvent();
    }


}

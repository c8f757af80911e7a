/*
 * Wraps Unity IAP for six consumable packs of coins or diamonds and one non-consumable no-ads
 * product. The store controller and extension provider are kept in static fields, so a later
 * instance skips initialization once a store is ready. Shop code calls the Buy and price methods
 * with a zero-based index. Unity IAP then calls ProcessPurchase, which reads the number at the end
 * of the product id and grants coins or diamonds through UIController animations. Every purchase,
 * and each no-ads receipt found at initialization, increments SaveGame.IAPDone;
 * UnityAdsIntegration hides banners and interstitials once that count is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAPManager : MonoBehaviour, IStoreListener
{
    public static UnityIAPManager Instance { get; private set; }


    /// <summary>
    /// The number at the end of each id is what GetProductIndex reads back: shop index 0 maps to
    /// suffix 1.
    /// </summary>
    public static string _productCoins1 = "helihopper_coins_1";
    public static string _productCoins2 = "helihopper_coins_2";
    public static string _productCoins3 = "helihopper_coins_3";
    public static string _productCoins4 = "helihopper_coins_4";

    public static string _productDiamonds1 = "helihopper_diamonds_1";
    public static string _productDiamonds2 = "helihopper_diamonds_2";

    public static string _productNoAds = "hopper_no_ads";

    private static IStoreController m_StoreController ;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


  

    // Use this for initialization
    void Start()
    {
        // Initialization is skipped when a static controller from an earlier initialization
        // already exists.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        Instance = this;
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(_productCoins1, ProductType.Consumable);
        builder.AddProduct(_productCoins2, ProductType.Consumable);
        builder.AddProduct(_productCoins3, ProductType.Consumable);
        builder.AddProduct(_productCoins4, ProductType.Consumable);

        builder.AddProduct(_productDiamonds1, ProductType.Consumable);
        builder.AddProduct(_productDiamonds2, ProductType.Consumable);

        builder.AddProduct(_productNoAds, ProductType.NonConsumable);

        // Initialization runs asynchronously; the store is usable only after OnInitialized stores
        // the controller.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyCoins(int id)
    {
        // Indices outside 0 to 3 start no purchase.
        switch (id)
        {
            case 0:
                BuyProductID(_productCoins1);
                break;
            case 1:
                BuyProductID(_productCoins2);
                break;
            case 2:
                BuyProductID(_productCoins3);
                break;
            case 3:
                BuyProductID(_productCoins4);
                break;
        }
    }


    public void BuyDiamonds(int id)
    {
        switch (id)
        {
            case 0:
                BuyProductID(_productDiamonds1);
                break;
            case 1:
                BuyProductID(_productDiamonds2);
                break;
        }
    }

    public void BuyNoAds()
    {
        BuyProductID(_productNoAds);
    }

    private void BuyProductID(string productId)
    {
        // The request is ignored without notice when the store is not ready or the product is
        // missing or not available.
        if (IsInitialized())
        {
            Product _product = m_StoreController.products.WithID(productId);

            if (_product != null && _product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(_product);
            }
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }
    }



    public string GetNoAdsPrize()
    {
        // Before initialization a dash is shown instead of a price.
        return !IsInitialized() ? "-" : GetPrize(_productNoAds);
    }

    public string GetCoinPrize(int id)
    {
        if (!IsInitialized())
        {
            return "-";
        }

        // Any id other than 0, 1 or 2, for example 7 or -1, returns the price of the fourth coin
        // pack.
        switch (id)
        {

            case 0:
                return GetPrize(_productCoins1);
            case 1:
                return GetPrize(_productCoins2);
            case 2:
                return GetPrize(_productCoins3);

            default:
                return GetPrize(_productCoins4);
        }
    }

    public string GetDiamondPrize(int id)
    {
        if (!IsInitialized())
        {
            return "-";
        }
        else
        {
            // Every id except 0 returns the second diamond pack's price.
            switch (id)
            {

                case 0:
                    return GetPrize(_productDiamonds1);
                default:
                    return GetPrize(_productDiamonds2);
            }
        }
    }

    string GetPrize(string productId)
    {
        Product _product = m_StoreController.products.WithID(productId);

        // An id the store does not know yields an empty string rather than a dash.
        if (_product == null)
        {
            return string.Empty;
        }
        else
        {
            return _product.metadata.localizedPriceString;
        }
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;


        if (m_StoreController.products != null && m_StoreController.products.all != null)
        {
            foreach (var _item in m_StoreController.products.all)
            {
                // A no-ads receipt already present when the store starts makes IAPDone nonzero, so
                // ads stay suppressed.
                if (_item != null && _item.hasReceipt && _item.definition.id.Equals(_productNoAds))
                {
                    #region Save Games Stuff
                    SaveGame.Instance.IAPDone++;
                    #endregion
                }
            }
        }

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }


    private int GetProductIndex(string purchased)
    {
        // For "helihopper_coins_3" the split gives three parts and the method returns 3; ids with
        // fewer than three parts return 0.
        var _exp = purchased.Split('_');

        if (_exp.Length > 2)
        {
            var _id = Convert.ToInt32(_exp[2]);
            return _id;
        }

        return 0;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string _purchased = args.purchasedProduct.definition.id;


        // No-ads is checked first; the coin and diamond branches match by substring.
        if (_purchased.Equals(_productNoAds))
        {
            #region Save Games Stuff
            SaveGame.Instance.IAPDone++;
            #endregion

            AudioController.Instance.Play(AudioTag.AudioTagEffect.CoinFly, -1f);

            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.PurhacedDone, new Dictionary<string, object>() { { "no_ads ", "1"}});
        }
        else if (_purchased.Contains("helihopper_coins"))
        {
            int _coin_id = GetProductIndex(_purchased);

            #region Save Games Stuff
            SaveGame.Instance.IAPDone++;
            #endregion

            // Only suffixes 1 to 4 grant coins; any other value still counts as a purchase but
            // grants nothing.
            switch (_coin_id)
            {
                case 1:
                    UIController.Instance.CollectCoinAnimate(ShopUI.Coin1IAPCount);
                    break;

                case 2:
                    UIController.Instance.CollectCoinAnimate(ShopUI.Coin2IAPCount);
                    break;
                case 3:
                    UIController.Instance.CollectCoinAnimate(ShopUI.Coin3IAPCount);
                    break;
                case 4:
                    UIController.Instance.CollectCoinAnimate(ShopUI.Coin4IAPCount);
                    // The fourth coin pack also grants a diamond bundle.
                    UIController.Instance.CollectDiamondAnimate(ShopUI.Diamond3IAPCount);
                    break;
            }

            // The shop may not be open, so its trade button is refreshed only when a ShopUI is
            // found.
            var _shopUi = FindObjectOfType<ShopUI>();
            if (_shopUi != null)
            {
                _shopUi.UpdateTradeButton();
            }

            // Saves right away so the granted currency is stored.
            GPSSaveGame.Instance.SaveNow();

            AudioController.Instance.Play(AudioTag.AudioTagEffect.CoinFly, -1f);



            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.PurhacedDone, new Dictionary<string, object>() {{"coins ", _coin_id}});

        }
        else if (_purchased.Contains("helihopper_diamonds"))
        {
            int _diamon_id = GetProductIndex(_purchased);

            #region Save Games Stuff
            SaveGame.Instance.IAPDone++;
            #endregion

            switch (_diamon_id)
            {
                case 1:
                    UIController.Instance.CollectDiamondAnimate(ShopUI.Diamond1IAPCount);
                    break;
                case 2:
                    UIController.Instance.CollectDiamondAnimate(ShopUI.Diamond2IAPCount);
                    break;
            }

            AudioController.Instance.Play(AudioTag.AudioTagEffect.DiamondFly, -1f);
            GPSSaveGame.Instance.SaveNow();

            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.PurhacedDone, new Dictionary<string, object>() { { "diamonds ", _diamon_id } });
        }

        //NATIVE IOS STORE
        IOSNativeUtility.HidePreloader();

        // Returning Complete tells Unity IAP that the purchase has been handled, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
    }

    #endregion
}

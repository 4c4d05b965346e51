/*
 * Unity component that holds the store identifiers set in the inspector, keeps one instance alive
 * across scene loads, and starts the shared IAPManager with those identifiers in Start. Purchases
 * and restores both install a callback on IAPManager.OnProductPurchased and then start the store
 * call. The callback maps a successful product ID, by its position in the Android SKU list, to a
 * reward saved in PlayerPrefs. The callback field is assigned rather than added to, so whichever
 * of PurchaseProduct or OnRestore ran last decides how results are handled.
 */
using UnityEngine;
using System.Collections.Generic;
using IAP;

public class IAPController : MonoBehaviour {

    #region Variables

    [SerializeField]
    string androidSecretKey;

    [SerializeField]
    List<string> androidSKU;

    [SerializeField]
    List<string> iosProductID;

    /// <summary>
    /// Set by the first instance to wake, so SharedController returns null until an Awake has run.
    /// </summary>
    private static IAPController _controller;

    #endregion

    #region Properties

    public static IAPController SharedController
    {
        get
        {
            return _controller;
        }
    }
    #endregion

    #region Lifecycle

    /// <summary>
    /// Duplicates are removed with DestroyImmediate, so only the first instance reaches Start and
    /// initialises the store.
    /// </summary>
    void Awake()
    {
        if (_controller == null)
        {
            _controller = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        IAPManager.SharedInstance.InitIAP(iosProductID, androidSKU, androidSecretKey);
    }

    #endregion

    #region HelperMethods

    /// <summary>
    /// The reward callbacks use this list on every platform, so on iOS a product is rewarded only
    /// if its identifier equals the string at the matching position here.
    /// </summary>
    public List<string> GetProductIDs()
    {
        return androidSKU;
    }

    public void PurchaseProduct(string product)
    {
        // Assignment replaces any handler set earlier. Only successful results are acted on. The
        // ID is compared with list positions 0 to 4 in order and stops at the first match, so the
        // list must hold at least as many entries as the bought product's position plus one, or
        // the indexing throws.
        IAPManager.SharedInstance.OnProductPurchased = (productId, status, error, isConsumable) =>
        {
            if (status)
            {
                var kk = GetProductIDs();
                //// Unlock noads access in the app
                if (kk[0].Equals(productId))
                {
                    PlayerPrefs.SetInt("noads", 1);
                    AdsManager.SharedInstance.HideAllBanners();
					AdsManager.SharedInstance.DestroyAllBanners();
                }
                else if (kk[1].Equals(productId))
                {
                    // Pack n sets unlock{n} and adds 2 to Zoom{n} and Ammo{n}. GetInt returns 0
                    // for a missing key, so a first purchase of pack 1 stores Zoom1 = 2, and a
                    // second makes it 4.
                    PlayerPrefs.SetInt("unlock" + 1, 1);
                    PlayerPrefs.SetInt("Zoom" + 1, PlayerPrefs.GetInt("Zoom" + 1) + 2);
                    PlayerPrefs.SetInt("Ammo" + 1, PlayerPrefs.GetInt("Ammo" + 1) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[2].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 2, 1);
                    PlayerPrefs.SetInt("Zoom" + 2, PlayerPrefs.GetInt("Zoom" + 2) + 2);
                    PlayerPrefs.SetInt("Ammo" + 2, PlayerPrefs.GetInt("Ammo" + 2) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[3].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 3, 1);
                    PlayerPrefs.SetInt("Zoom" + 3, PlayerPrefs.GetInt("Zoom" + 3) + 2);
                    PlayerPrefs.SetInt("Ammo" + 3, PlayerPrefs.GetInt("Ammo" + 3) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[4].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 4, 1);
                    PlayerPrefs.SetInt("Zoom" + 4, PlayerPrefs.GetInt("Zoom" + 4) + 2);
                    PlayerPrefs.SetInt("Ammo" + 4, PlayerPrefs.GetInt("Ammo" + 4) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
            }
        };
        //// Call function to buy from In App Purchase
        IAPManager.SharedInstance.PurchaseNonConsumableItem(product);
    }

    public void OnRestore()
    {
        // Same mapping as PurchaseProduct. Each restored product reported as a success applies its
        // reward again, so a pack's Zoom and Ammo grow by 2 on every restore.
        IAPManager.SharedInstance.OnProductPurchased = (productId, status, error, isConsumable) => {
            if (status)
            {
                var kk = GetProductIDs();
                //// Unlock noads access in the app
                if (kk[0].Equals(productId))
                {
                    PlayerPrefs.SetInt("noads", 1);
                    AdsManager.SharedInstance.HideAllBanners();
					AdsManager.SharedInstance.DestroyAllBanners();
                }
                else if (kk[1].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 1, 1);
                    PlayerPrefs.SetInt("Zoom" + 1, PlayerPrefs.GetInt("Zoom" + 1) + 2);
                    PlayerPrefs.SetInt("Ammo" + 1, PlayerPrefs.GetInt("Ammo" + 1) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[2].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 2, 1);
                    PlayerPrefs.SetInt("Zoom" + 2, PlayerPrefs.GetInt("Zoom" + 2) + 2);
                    PlayerPrefs.SetInt("Ammo" + 2, PlayerPrefs.GetInt("Ammo" + 2) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[3].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 3, 1);
                    PlayerPrefs.SetInt("Zoom" + 3, PlayerPrefs.GetInt("Zoom" + 3) + 2);
                    PlayerPrefs.SetInt("Ammo" + 3, PlayerPrefs.GetInt("Ammo" + 3) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
                else if (kk[4].Equals(productId))
                {
                    PlayerPrefs.SetInt("unlock" + 4, 1);
                    PlayerPrefs.SetInt("Zoom" + 4, PlayerPrefs.GetInt("Zoom" + 4) + 2);
                    PlayerPrefs.SetInt("Ammo" + 4, PlayerPrefs.GetInt("Ammo" + 4) + 2);
                    UIManager.SharedInstance.shop.SetActive(false);
                }
            }
        };
        // IAPManager sends this to the StoreKit payment manager whatever the platform.
        IAPManager.SharedInstance.RestoreNonConsumableItems();
    }

    #endregion
}
/// <summary>
/// Plain data filled by IAPManager.GetProductDetails from the Android inventory. isConsumable is
/// not set there, so it keeps its default of false.
/// </summary>
[System.Serializable]
public class IAPProduct
{
    public string productId;
    public string title;
    public string description;
    public float price;
    public string localizedPrice;
    public string currencyCode;
    public bool isConsumable;
}

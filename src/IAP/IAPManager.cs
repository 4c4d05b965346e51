using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;
using SA.IOSNative.StoreKit;
using SA.Common.Models;

namespace IAP
{

    /// <summary>
    /// In App Purchase Manager
    /// IAP Manager that controls the flow of IAP services
    /// </summary>
    public class IAPManager
    {

        #region Variables

        private bool m_isInit;

        public System.Action OnIAPInitialized;
        public System.Action<string, bool, string, bool> OnProductPurchased; //// ProductID, success, message, isConsumable

        public System.Action<string> OnAndroidInventoryLoaded;

        private List<string> pendingConsumables;

        private static IAPManager _instance;

        #endregion

        #region Lifecycle

        private IAPManager()
        {
            m_isInit = false;
        }

        public static IAPManager SharedInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IAPManager();
                }
                return _instance;
            }
        }

        #endregion


        #region Init

        /// <summary>
        /// Initialize the In App Purchase service
        /// </summary>
        public void InitIAP(List<string> iOSProductIDs, List<string> androidSKUs, string androidIAPSecret)
        {
            if (m_isInit)
            {
                Debug.Log("IAP already initialized...");
            }

            //// Handles Android In App Services
            //// Not supported by Mac OS Editor
            if (androidSKUs != null && androidSKUs.Count > 0 && !string.IsNullOrEmpty(androidIAPSecret))
            {
                pendingConsumables = new List<string>();
                AndroidNativeSettings.Instance.base64EncodedPublicKey = androidIAPSecret;
                for (int i = 0; i < androidSKUs.Count; i++)
                {
                    AndroidInAppPurchaseManager.Client.AddProduct(androidSKUs[i]);
                }
                //// add event listeners
                AndroidInAppPurchaseManager.ActionProductPurchased += OnAndroidProductPurchased;
                AndroidInAppPurchaseManager.ActionProductConsumed += OnAndroidProductConsumed;

                AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
                AndroidInAppPurchaseManager.Client.Connect();
            }
            else {
                Debug.Log("Android Product Identifiers couldn't be found.");
            }

            //// Handles iOS In App Services
            if (iOSProductIDs != null && iOSProductIDs.Count > 0)
            {
                for (int i = 0; i < iOSProductIDs.Count; i++)
                {
                    Singleton<PaymentManager>.Instance.AddProductId(iOSProductIDs[i]);
                }
                //// add event listeners
                PaymentManager.OnStoreKitInitComplete += OnStoreKitInitCompleteHandler;
                PaymentManager.OnTransactionComplete += OnAppleTransactionComplete;

                Singleton<PaymentManager>.Instance.LoadStore();
            }
        }

        public bool IsInAppInitialized()
        {
            return m_isInit;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Call this function to purchase consumable item.
        /// </summary>
        /// <param name="productID">Product ID</param>
        public void PurchaseConsumableItem(string productID)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                pendingConsumables.Add(productID);
                AndroidInAppPurchaseManager.Client.Purchase(productID);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Singleton<PaymentManager>.Instance.BuyProduct(productID);
            }
            else if (Application.isEditor)
            {
                if (OnProductPurchased != null)
                {
                    OnProductPurchased(productID, true, string.Empty, true);
                }
            }
        }

        /// <summary>
        /// Call this function to purchase non-consumable item.
        /// </summary>
        /// <param name="productID">Product ID</param>
        public void PurchaseNonConsumableItem(string productID)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidInAppPurchaseManager.Client.Purchase(productID);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Singleton<PaymentManager>.Instance.BuyProduct(productID);
            }
            else if (Application.isEditor)
            {
                if (OnProductPurchased != null)
                {
                    OnProductPurchased(productID, true, string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Get IAP Product details with product ID
        /// </summary>
        /// <param name="produceID">Product ID</param>
        /// <returns>Product details</returns>
        public IAPProduct GetProductDetails(string produceID)
        {
            GoogleProductTemplate androidInfo = null;

            foreach (var model in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                if (model.SKU.Equals(produceID))
                {
                    androidInfo = model;
                    break;
                }
            }

            //// Prepare IAP Info
            IAPProduct m_APProduct = new IAPProduct();

            if (androidInfo != null)
            {
                m_APProduct.productId = produceID;
                m_APProduct.title = androidInfo.Title;
                m_APProduct.description = androidInfo.Description;
                m_APProduct.price = androidInfo.Price;
                m_APProduct.localizedPrice = androidInfo.LocalizedPrice;
                m_APProduct.currencyCode = androidInfo.PriceCurrencyCode;
            }

            /// <summary>
            /// Notice: Apple assumes that every non-consumable item bought by users is restorable.
            /// 
            /// So you need to provide a restore button to respond restore requests from Apple if you want to distribute your app world wide.
            /// It's Apple's policy. Nothing can be done by developers.
            /// 
            /// Note that non-consumable items are associated with Apple ID.
            /// So if a user changes another device or user re-installs your app, they will only need to tap the restore button. 
            /// No need to re-purchase non-consumabe items.
            /// </summary>
            /// <returns></returns>
            return m_APProduct;
        }

        public void RestoreNonConsumableItems()
        {
            //// Use only for IOS, PC and Android In App Purchases have services to restore the purchases.
            Singleton<PaymentManager>.Instance.RestorePurchases();
        }

        #endregion

        #region Handlers

        private void OnBillingConnected(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

            if (result.IsSuccess)
            {
                //// Retrieve product details for local currency pricing
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveAndroidProductsFinised;
                AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            }
        }

        private void OnRetrieveAndroidProductsFinised(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveAndroidProductsFinised;

            if (result.IsSuccess)
            {
                m_isInit = true;

                if (OnIAPInitialized != null)
                {
                    OnIAPInitialized();
                }

                for (int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count; i++)
                {
                    //// Load all consumed or any other missed purchases
                    if (OnAndroidInventoryLoaded != null)
                    {
                        OnAndroidInventoryLoaded(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU);
                    }
                }
            }
        }

        private void OnStoreKitInitCompleteHandler(SA.Common.Models.Result result)
        {
            PaymentManager.OnStoreKitInitComplete -= OnStoreKitInitCompleteHandler;

            if (result.IsSucceeded)
            {
                m_isInit = true;

                if (OnIAPInitialized != null)
                {
                    OnIAPInitialized();
                }
            }
            else {
                Debug.Log("Init Failed:" + result.Error.Code + " / " + result.Error.Message);
            }
        }

        private void OnAndroidProductPurchased(BillingResult result)
        {
            //Check if purchased object is consumable
            bool isConsumable = pendingConsumables.Contains(result.Purchase.SKU);
            //Consume product
            if (result.IsSuccess && isConsumable)
            {
                AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
                pendingConsumables.Remove(result.Purchase.SKU);
            }

            if (OnProductPurchased != null)
            {
                OnProductPurchased(result.Purchase.SKU, result.IsSuccess, result.Message, isConsumable);
            }

        }

        private static void OnAndroidProductConsumed(BillingResult result)
        {
            Debug.Log("OnAndroidProductConsumed " + result.Purchase.SKU);
        }

        private void OnAppleTransactionComplete(PurchaseResult response)
        {
            IAPProduct product = GetProductDetails(response.ProductIdentifier);

            switch (response.State)
            {
                case PurchaseState.Purchased:
                    {
                        if (OnProductPurchased != null)
                        {
                            OnProductPurchased(response.ProductIdentifier, true, string.Empty, product.isConsumable);
                        }
                        break;
                    }
                case PurchaseState.Deferred:
                    {
                        Debug.Log("Purchase Deffered.");
                        break;
                    }
                case PurchaseState.Failed:
                    {
                        //// Buy product Complete in result object we've got transation info or error
                        if (OnProductPurchased != null)
                        {
                            OnProductPurchased(response.ProductIdentifier, false, response.Error.Message, product.isConsumable);
                        }
                        break;
                    }
                case PurchaseState.Restored:
                    {
                        if (OnProductPurchased != null)
                        {
                            OnProductPurchased(response.ProductIdentifier, true, string.Empty, product.isConsumable);
                        }
                        break;
                    }
            }
        }

        #endregion
    }
}

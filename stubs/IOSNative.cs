// Stand-in for the iOS Native plugin's StoreKit. Not the App Store: the store loads, every purchase
// answers failed (unpaid), and a restore returns only products that a test's own call (MarkPaid)
// marked paid.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance => instance == null ? instance = new T() : instance;
        internal static void Reset() => instance = default;
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code;
        public string Message;
    }

    public class Result
    {
        public Error Error;
        public bool IsSucceeded => Error == null;
    }
}

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState { Purchased, Restored, Deferred, Failed }

    public class PurchaseResult : Common.Models.Result
    {
        public string ProductIdentifier;
        public PurchaseState State;
    }

    public class PaymentManager
    {
        public static event Action<Common.Models.Result> OnStoreKitInitComplete;
        public static event Action<PurchaseResult> OnTransactionComplete;

        readonly List<string> products = new List<string>();
        readonly HashSet<string> paid = new HashSet<string>();

        internal static void Reset()
        {
            OnStoreKitInitComplete = null;
            OnTransactionComplete = null;
            Singleton<PaymentManager>.Reset();
        }

        /// <summary>For tests only: a restore will return this product.</summary>
        public void MarkPaid(string productId) => paid.Add(productId);

        public void AddProductId(string productId) => products.Add(productId);

        public void LoadStore() => OnStoreKitInitComplete?.Invoke(new Common.Models.Result());

        public void BuyProduct(string productId)
        {
            Debug.Log("store: purchase " + productId + " unpaid");
            OnTransactionComplete?.Invoke(new PurchaseResult
            {
                ProductIdentifier = productId,
                State = PurchaseState.Failed,
                Error = new Common.Models.Error { Code = 2, Message = "Payment not made" }
            });
        }

        public void RestorePurchases()
        {
            Debug.Log("store: restore purchases");
            // Restores only ids that were both added with AddProductId and marked paid, in the
            // order they were added, unlike StoreKit, which restores from the App Store's own
            // record.
            foreach (var id in products)
                if (paid.Contains(id)) OnTransactionComplete?.Invoke(new PurchaseResult { ProductIdentifier = id, State = PurchaseState.Restored });
        }
    }
}

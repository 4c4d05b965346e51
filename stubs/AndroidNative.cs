// Stand-in for the Android Native plugin's billing and share sheet. Not Google Play: billing connects
// and lists the added products, but every purchase answers unpaid; only a test's own call
// (MarkPaid) may mark a product paid. The share sheet prints what the device would get.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidNativeSettings
{
    public static AndroidNativeSettings Instance { get; } = new AndroidNativeSettings();

    /// <summary>Stored only; the stand-in checks nothing with it.</summary>
    public string base64EncodedPublicKey;
}

public class GoogleProductTemplate
{
    public string SKU, Title, Description, LocalizedPrice, PriceCurrencyCode;
    public float Price;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public bool IsSuccess;
    public string Message;
    public GooglePurchaseTemplate Purchase;

    public BillingResult(bool success, string message, string sku = null)
    {
        IsSuccess = success;
        Message = message;
        Purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager
{
    public static AndroidInAppPurchaseManager Client { get; private set; } = new AndroidInAppPurchaseManager();
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;

    readonly List<string> skus = new List<string>();
    readonly HashSet<string> paid = new HashSet<string>();
    public AndroidInventory Inventory { get; } = new AndroidInventory();

    internal static void Reset()
    {
        Client = new AndroidInAppPurchaseManager();
        ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null;
    }

    /// <summary>For tests only: the store will answer this product paid.</summary>
    public void MarkPaid(string sku) => paid.Add(sku);

    public void AddProduct(string sku) => skus.Add(sku);

    public void Connect() => ActionBillingSetupFinished?.Invoke(new BillingResult(true, "Billing connected"));

    public void RetrieveProducDetails()
    {
        Inventory.Products.Clear();
        foreach (var sku in skus) Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, Description = "", LocalizedPrice = "", PriceCurrencyCode = "" });
        ActionRetrieveProducsFinished?.Invoke(new BillingResult(true, "Products retrieved"));
    }

    public void Purchase(string sku)
    {
        bool isPaid = paid.Contains(sku);
        Debug.Log("store: purchase " + sku + (isPaid ? " paid" : " unpaid"));
        if (isPaid) Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = sku });
        ActionProductPurchased?.Invoke(new BillingResult(isPaid, isPaid ? "Purchased" : "Payment not made", sku));
    }

    public void Consume(string sku)
    {
        Inventory.Purchases.RemoveAll(p => p.SKU == sku);
        ActionProductConsumed?.Invoke(new BillingResult(true, "Consumed", sku));
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string subject) =>
        Debug.Log("share sheet: " + caption + " | " + message);

    public static void StartShareIntent(string caption, string message, Texture2D image, string subject) =>
        Debug.Log("share sheet: " + caption + " | " + message + " | image " + image.name);
}

/// <summary>Clears the stand-ins' store state when the host resets the engine.</summary>
static class Stores
{
    internal static void Reset()
    {
        AndroidInAppPurchaseManager.Reset();
        SA.IOSNative.StoreKit.PaymentManager.Reset();
    }
}

// Stand-in for the Android native plugin (Google Play billing): the store answers unpaid, so nothing is owned unless a test sets it.
using System;
using System.Collections.Generic;

public enum GooglePurchaseState
{
    PURCHASED,
    CANCELED,
    REFUNDED
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string developerPayload;
    public string token;
    public GooglePurchaseState state;
}

public class GoogleProductTemplate
{
    public string SKU;
    public float Price;
    public string PriceCurrencyCode;
    public string ProductType = "inapp";

    public string priceCurrencyCode
    {
        get { return PriceCurrencyCode; }
    }
}

public class BillingResult
{
    public readonly bool isSuccess;
    public readonly string message;
    public readonly GooglePurchaseTemplate purchase;

    public BillingResult(bool isSuccess, string message, GooglePurchaseTemplate purchase)
    {
        this.isSuccess = isSuccess;
        this.message = message;
        this.purchase = purchase;
    }
}

public class AndroidInventory
{
    List<GoogleProductTemplate> m_products = new List<GoogleProductTemplate>();
    List<GooglePurchaseTemplate> m_purchases = new List<GooglePurchaseTemplate>();

    public List<GoogleProductTemplate> Products
    {
        get { return m_products; }
    }

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return m_purchases; }
    }

    public bool IsProductPurchased(string SKU)
    {
        GooglePurchaseTemplate purchase = GetPurchaseDetails(SKU);
        return purchase != null && purchase.state == GooglePurchaseState.PURCHASED;
    }

    public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
    {
        return m_purchases.Find(p => p.SKU == SKU);
    }

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return m_products.Find(p => p.SKU == SKU);
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    List<string> m_skus = new List<string>();
    AndroidInventory m_inventory = new AndroidInventory();

    public AndroidInventory Inventory
    {
        get { return m_inventory; }
    }

    public void AddProduct(string SKU)
    {
        if (!m_skus.Contains(SKU))
            m_skus.Add(SKU);
    }

    public void LoadStore()
    {
        // Setup is reported as successful before LoadStore returns; with the plugin, the answer
        // comes only once Google Play billing has connected.
        if (ActionBillingSetupFinished != null)
            ActionBillingSetupFinished(new BillingResult(true, "billing set up", null));
    }

    // The store is never reached: each product comes without a price, in the machine's currency.
    public void RetrieveProducDetails()
    {
        m_inventory.Products.Clear();
        foreach (string sku in m_skus)
        {
            GoogleProductTemplate product = new GoogleProductTemplate();
            product.SKU = sku;
            product.PriceCurrencyCode = AndroidNativeUtility.Region().ISOCurrencySymbol;
            m_inventory.Products.Add(product);
        }
        if (ActionRetrieveProducsFinished != null)
            ActionRetrieveProducsFinished(new BillingResult(true, "products retrieved", null));
    }

    public void Purchase(string SKU)
    {
        // No charge is made, and the result is raised before Purchase returns; on a device it
        // comes only after the Google Play purchase dialog closes.
        if (ActionProductPurchased != null)
            ActionProductPurchased(new BillingResult(false, "not paid", Unowned(SKU)));
    }

    public void Consume(string SKU)
    {
        GooglePurchaseTemplate purchase = m_inventory.GetPurchaseDetails(SKU);
        BillingResult result;
        if (purchase != null)
        {
            m_inventory.Purchases.Remove(purchase);
            result = new BillingResult(true, "consumed", purchase);
        }
        else
        {
            result = new BillingResult(false, "not owned", Unowned(SKU));
        }
        if (ActionProductConsumed != null)
            ActionProductConsumed(result);
    }

    // Tests only (never called by the game or the example): makes the purchase owned and reports it bought.
    public void SetPurchased(GooglePurchaseTemplate purchase)
    {
        m_inventory.Purchases.RemoveAll(p => p.SKU == purchase.SKU);
        m_inventory.Purchases.Add(purchase);
        if (ActionProductPurchased != null)
            ActionProductPurchased(new BillingResult(true, "purchased", purchase));
    }

    // A failed result still names its product, as the scripts read it.
    static GooglePurchaseTemplate Unowned(string SKU)
    {
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
        purchase.SKU = SKU;
        purchase.state = GooglePurchaseState.CANCELED;
        return purchase;
    }
}

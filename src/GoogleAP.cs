/*
 * Wraps the Android in-app purchase plugin. Startup registers products and subscribes to plugin
 * events. A successful billing setup requests product details, and UpdateStoreData then copies
 * store prices into GoogleAPInfo, consumes owned items that pass the checks, and sets CanBilling.
 * Purchase is forwarded only when billing is ready and the product is known. The purchase callback
 * checks the developer payload and token before consuming consumables, and the consume callback
 * rotates the payload and records the token. Results reach other code through the static cbAction
 * events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GoogleAP : csSingleton<GoogleAP>
{
    /// <summary>
    /// Each static event starts with an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public static System.Action<bool> cbActionBillingSetupFinished = delegate( bool a ){};
    public static System.Action<bool> cbActionRetrieveProductDetails = delegate( bool a ){};
    public static System.Action<bool, string> cbActionProductPurchased = delegate( bool a, string b ){};
    public static System.Action<bool, string> cbActionProductConsumed = delegate( bool a, string b ){};

    bool m_canBilling = false;
    const string m_payloadKey = "dpl";
    PurchasedList m_PurchaseList = new PurchasedList();

    public bool CanBilling 
    {
        get {return m_canBilling;}
    }

    public override void Startup()
    {
        if( m_bStartup )
            return;
        m_bStartup = true;
        DontDestroyOnLoad( this );

        //무료광고 제거
        AddSku( eInAppId.no_ad.ToString(), false, 1000f, 1 ); //_sku, _isConsumable, _price, _productAmount

        //inapp listener
        AndroidInAppPurchaseManager.ActionProductPurchased += onActionProductPurchased;
        // Listeners are added once in Startup and removed in OnDestroy.
        AndroidInAppPurchaseManager.ActionProductConsumed += onActionProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += onActionBillingSetupFinished;      
    }

    protected override void OnDestroy()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= onActionProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= onActionProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= onActionBillingSetupFinished;
        base.OnDestroy();
    }

    void AddSku( string _sku, bool _isConsumable, float _price, int _productamount )
    {
        // The SKU is registered with the plugin, and a local record is created with the given
        // price in KRW, marked not loaded until UpdateStoreData fills in store values.
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct( _sku );
        GoogleAPInfo.SetProductInfo( _sku, _price, "KRW", _isConsumable, _productamount, false );
    }

    //상점에 연결
    public void LoadStore()
    {    
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
    }

    // 부정확한 인앱결제 방지
    string GetPayload()
    {
        // The payload is created on first use from the encrypted Google Play account name and kept
        // in prefs, so it survives restarts.
        if( SmartPlayerPrefs.HasKey( m_payloadKey ) == false )
        {
            string name = GooglePlaySystem.CurrentAccount;
            string encryptPayload = SmartPlayerPrefs.Crypto( name );
            SetPayload( encryptPayload );
        }

        return SmartPlayerPrefs.GetString( m_payloadKey );
    }

    void SetPayload( string _payload )
    {
        SmartPlayerPrefs.SetString( m_payloadKey, _payload );
    }

    void ChangePayload()
    {
        string oldPayload = GetPayload();
        // The stored payload is replaced by an encryption of itself. From then on, only purchases
        // carrying the new value pass IsValidPayload.
        string encryptPayload = SmartPlayerPrefs.Crypto( oldPayload );
        SetPayload( encryptPayload );
    }

    public bool IsValidPayload( string _payload )
    {
        string payload = GetPayload();
        // Plain string equality against the stored payload.
        return (_payload == payload);
    }
    /// <summary>
    /// 제품정보 가져옴
    /// </summary>
    public AndroidInventory GetAndroidInventory()
    {
        AndroidInventory inventory = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory;
        return inventory;
    }

    public bool IsPurchased( string _sku )
    {      
        AndroidInventory inventory = GetAndroidInventory();
        bool bResult = inventory.IsProductPurchased( _sku );
        return bResult;
    }

    //환불여부
    public bool IsRefund( string _sku )
    {      
        AndroidInventory inventory = GetAndroidInventory();
       GooglePurchaseTemplate data = inventory.GetPurchaseDetails( _sku );

        // A purchase without details counts as not refunded.
        if( data == null )
            return false;

        bool bResult = (data.state == GooglePurchaseState.REFUNDED);
        return bResult;
    }

    //인앱 결제
    public void Purchase( eInAppId _inappId )
    {
        Purchase( _inappId.ToString() );
    }

    public void Purchase( string _sku )
    {
        // Both checks run before returning, so every reason that applies is logged.
        bool bOk = true;

        //빌링
        if (m_canBilling == false)
        {
            Logger.Log( "inapp can't billing" );

            bOk = false;
        }

        //유효하지 않는 제품
        AndroidInventory inventory = GetAndroidInventory();
        // Null details mean the SKU is not in the retrieved inventory, for example before product
        // details have loaded.
        if (inventory.GetProductDetails(_sku) == null)
        {
            Logger.Log( "inapp invalid purchase: " + _sku );

            bOk = false;
        }

        if ( bOk == false )
            return;

        Logger.Log( "inapp Purchase: " + _sku );

        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase( _sku );
    }

    void onActionProductPurchased(BillingResult _result)
    {
        Logger.Log( "inapp onPurchase: " + _result.isSuccess );

        if (_result.isSuccess == false)
        {
            return;
        }

        AndroidInventory inventory = GetAndroidInventory();
        GooglePurchaseTemplate purchase = _result.purchase ;
        string sku = purchase.SKU;

        //payload validation
        if ( IsValidPayload( purchase.developerPayload ) == false )
        {
            Logger.Log( "inapp onPurchase invalid dp" );
            return;
        }

        //validation
        if ( purchase.state == GooglePurchaseState.PURCHASED )
        {
            //한번 보낸 구매
            if (!m_PurchaseList.IsValidToken(purchase.token))
            {
                return;
            }
            
            GoogleProductTemplate product = inventory.GetProductDetails( sku );
            string revenue = product.PriceCurrencyCode + " " + product.Price;

            // Consumables are consumed at once so they can be bought again. The result arrives
            // later in onActionProductConsumed. Non-consumables such as no_ad stay owned.
            if ( GoogleAPInfo.IsConsumable( sku ) )
            {
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume( sku );
            }
        }

        // This is also reached for purchases in states other than PURCHASED, once the payload
        // check has passed.
        cbActionProductPurchased( _result.isSuccess, sku );
    }

    // 소비아이템은 반드시 소비해야 다시 살 수 있음.
    // 소비 결과,
    void onActionProductConsumed(BillingResult _result)
    {
        Logger.Log( "inapp onConsumed: " + _result.isSuccess );

        GooglePurchaseTemplate purchase = _result.purchase;

        // Only successful consumes of purchased items rotate the payload and record the token.
        // cbActionProductConsumed fires in either case.
        if (_result.isSuccess && purchase.state == GooglePurchaseState.PURCHASED)
        {   
            //보안영수증
            ChangePayload();

            m_PurchaseList.Add( purchase.token );
        }

        cbActionProductConsumed( _result.isSuccess, purchase.SKU );    
    }

    void UpdateStoreData()
    {
        AndroidInventory inventory = GetAndroidInventory();

        //sku 가격을 검색.
        List<GoogleProductTemplate> products = inventory.Products;
        // Each store product is matched to its locally registered info. Products not added through
        // AddSku are skipped.
        for(int i = 0, cnt = products.Count; i < cnt; i++)
        {
            GoogleProductTemplate item = products[i];
            GoogleAPInfo.ProductInfo pi = GoogleAPInfo.GetProductInfo( item.SKU );
            if( pi == null )
            {
                Logger.Log( "inapp not exist productinfo: " + item.SKU );
                continue;
            }

            string strLog = string.Format("inapp product: sku={0} price={1} currency={2} consumable={3}",
                item.SKU, item.Price, item.priceCurrencyCode, item.ProductType );
            Logger.Log( strLog );

            // The store's price and currency replace the placeholder values set by AddSku.
            pi.IsLoaded = true;
            pi.Price = item.Price;                       
            pi.CurrencyCode = item.PriceCurrencyCode;

            // 소비
            string productId = pi.ProductId;            
            // Owned products that pass the token and payload checks are consumed here. The result
            // arrives through onActionProductConsumed.
            if( inventory.IsProductPurchased( productId ) )
            {
                GooglePurchaseTemplate data = inventory.GetPurchaseDetails( productId );

                if (m_PurchaseList.IsValidToken( data.token ) && IsValidPayload(data.developerPayload)
                    )
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume( productId );
                }
            }
        }

        // Billing is marked ready only after a successful retrieve has processed every product. If
        // the retrieve fails, Purchase keeps refusing.
        m_canBilling = true;
    }

    // Response.
    void onActionRetrieveProducsFinished( BillingResult result )
    {
        // The handler removes itself, so each RetrieveProductDetails call is answered once.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= onActionRetrieveProducsFinished;

        Logger.Log( "inapp retrieve: " + result.message );

        if (result.isSuccess)
        {
            //데이터 가공
            UpdateStoreData();
        }

        cbActionRetrieveProductDetails( result.isSuccess );
    }

    //상점 가격  diff
    public void RetrieveProductDetails()
    {
        // Subscribed just before the request, so the handler is attached when this request's
        // response arrives.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += onActionRetrieveProducsFinished;
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
    }

    void onActionBillingSetupFinished(BillingResult result)
    {
        // The handler unsubscribes on the first setup result, success or failure, so setup is
        // handled only once.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= onActionBillingSetupFinished;

        if (result.isSuccess)
        {
            RetrieveProductDetails();
        }

        Logger.Log( "inapp BillingSetup: " + result.message );

        //최초 BillingSetup 완료 시,
        cbActionBillingSetupFinished( result.isSuccess );
    }

}

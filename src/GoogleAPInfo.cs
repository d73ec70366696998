/*
 * Static registry of in-app product data keyed by product id and shared by all callers. GoogleAP
 * fills it with placeholder values when registering SKUs and overwrites price and currency once
 * the store answers. Lookups return null or false for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleAPInfo : MonoBehaviour 
{
    public class ProductInfo
    {                                   
        /// <summary>
        /// Read-only, so an entry's id always matches the dictionary key it was stored under.
        /// </summary>
        public readonly string  ProductId        = string.Empty;
        public float            Price            = 0;
        public string           CurrencyCode     = "KRW";
                
        public bool             IsComsumable     = true;
        public int              ProductAmount    = 0;
       
        public bool             IsLoaded         = false;

        public ProductInfo( string _productid )
        {
            ProductId = _productid;
        }
    }

    static Dictionary<string, ProductInfo> ProductInfoList = 
        new Dictionary<string, ProductInfo>();

    public static void SetProductInfo(  
        string _productId,
        float _price, string _currencycode,
        bool _isConsumable, int _productAmount, bool _isLoaded )
    {
        ProductInfo inform;

        // Existing entries are updated in place, not replaced, so references obtained earlier from
        // GetProductInfo see the new values.
        if (ProductInfoList.TryGetValue(_productId, out inform) == false)
        {
            inform = new ProductInfo(_productId);
            ProductInfoList.Add(_productId, inform);
            Logger.Log( "inapp added: " + _productId );
        }

        inform.Price = _price;
        inform.CurrencyCode = _currencycode;
       
        inform.IsComsumable = _isConsumable;
        inform.ProductAmount = _productAmount;

        inform.IsLoaded = _isLoaded;
    }

    public static bool IsConsumable( string _productid )
    {
        ProductInfo info;
        if (ProductInfoList.TryGetValue(_productid, out info))
        {
            return info.IsComsumable;
        }

        // Unknown ids count as non-consumable.
        return false;
    }

    public static ProductInfo GetProductInfo( string _productId )
    {
        ProductInfo data = null;

        if( ProductInfoList.TryGetValue(_productId, out data) )
        {
            return data;
        }

        Logger.Log( "inapp no product info: " + _productId, 2 );

        return null;
    }

    public static Dictionary<string, ProductInfo> GetList()
    {
        // Returns the live dictionary, so callers can change the registry directly.
        return ProductInfoList;
    }                
}

/*
 * Runs in-app coin purchases through the Android billing client. Init registers the SKUs, hooks
 * the billing events and connects. BuyItem starts one purchase at a time and records the goods and
 * the callback. A successful purchase is consumed at once, and the consume result, not the
 * purchase result, reports success to onIAPPurchased; a failure at either step reports false.
 * After connecting, SKUs the inventory already lists as purchased are consumed.
 */
using UnityEngine;

public class Cyvotor_GameIAP {
    /// <summary>
    /// Shared callback that both result handlers call with curGoods and a success flag.
    /// </summary>
    public static OnGameIAPPurchased onIAPPurchased;
    public static string[] iosProducts =
    {
        "CandyWitchEpicSaga.Coin4600",
        "CandyWitchEpicSaga.Coin1600",
        "CandyWitchEpicSaga.Coin710",
        "CandyWitchEpicSaga.Coin320",
        "CandyWitchEpicSaga.Coin60",
    };
    public static string[] androidProducts =
    {
        "candywitchepicsaga.coin4600",
        "candywitchepicsaga.coin1600",
        "candywitchepicsaga.coin710",
        "candywitchepicsaga.coin320",
        "candywitchepicsaga.coin60",
    };
    /// <summary>
    /// True from BuyItem until OnProductPurchased runs; it blocks a second purchase in between.
    /// </summary>
    private static bool isPurchaseing = false;

    /// <summary>
    /// Goods of the purchase in progress, passed back through onIAPPurchased.
    /// </summary>
    private static StoreGoods curGoods;

    /// <summary>
    /// Every platform here uses the Android SKU list.
    /// </summary>
    public static string[] products {
        get
        {
            return androidProducts;
        }
    }

    private static bool _isInited = false;
    public static bool isInited {
        get
        {
            return _isInited;
        }
    }

    
    /// <summary>
    /// _isInited is set at the end of this method, so later calls return early and the handlers are
    /// subscribed only once.
    /// </summary>
    public static void Init()
    {
        if (isInited) return;

        for (int i = 0; i < products.Length; i++)
        {
            string sku = products[i];
				AndroidInAppPurchaseManager.Client.AddProduct (sku);
        }

		AndroidInAppPurchaseManager.ActionProductPurchased += (System.Action<BillingResult>)OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += (System.Action<BillingResult>)OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += (System.Action<BillingResult>)OnBillingConnected;

		AndroidInAppPurchaseManager.Client.Connect();

        _isInited = true;
    }
   
    /// <summary>
    /// Returns false and starts nothing when a purchase is in progress or goods is null. Otherwise
    /// it starts the purchase for goods.goodsIAPSKU and adds buyEvent to onIAPPurchased.
    /// </summary>
    public static bool BuyItem(StoreGoods goods, OnGameIAPPurchased buyEvent)
    {
        if (!isPurchaseing && goods != null)
        {
            curGoods = goods;
            string buyItemKey = goods.goodsIAPSKU;
      
            
				AndroidInAppPurchaseManager.Client.Purchase(buyItemKey);
            

            isPurchaseing = true;

            onIAPPurchased += buyEvent;
            return true;
        }
        else
        {
            return false;
        }
    }


    public static void consume(string SKU)
    {
		AndroidInAppPurchaseManager.Client.Consume(SKU);
    }

    /// <summary>
    /// On success the callback waits until consumption finishes; on failure a message is shown and
    /// false is reported. Either way the purchase lock is released here.
    /// </summary>
    static void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {  
            consume(result.Purchase.SKU);  
        }
        else
        { 
            AndroidMessage.Create("Product Purchase Failed", result.Response.ToString() + " " + result.Message);
            if (onIAPPurchased != null)
            {
                onIAPPurchased(curGoods, false);
            }
        }
        isPurchaseing = false;
        Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
    }

    /// <summary>
    /// Reports the final outcome for curGoods. Consumes started by UpdateStoreData also arrive here
    /// and report with whatever curGoods holds at that time.
    /// </summary>
    static void OnProductConsumed(BillingResult result)
    {
        if (result.IsSuccess)
        {
            if (onIAPPurchased != null)
            {
                onIAPPurchased(curGoods, true);
            }
        }
        else
        {
            if (onIAPPurchased != null)
            {
                onIAPPurchased(curGoods, false);
            }
            AndroidMessage.Create("Product Cousume Failed", result.Response.ToString() + " " + result.Message);
        }
        Debug.Log("Cousume Responce: " + result.Response.ToString() + " " + result.Message);
    }

    /// <summary>
    /// Unsubscribes itself so it handles a single setup result; on success it goes on to request
    /// product details. The connection message appears for both outcomes.
    /// </summary>
    static void OnBillingConnected(BillingResult result)
    {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= (System.Action<BillingResult>)OnBillingConnected;

        if (result.IsSuccess)
        {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += (System.Action<BillingResult>)OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }

        AndroidMessage.Create("Connection Responce", result.Response.ToString() + " " + result.Message);
        Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
    }


    /// <summary>
    /// One-shot like OnBillingConnected; on success it consumes any already-owned SKUs and marks
    /// the store initialized.
    /// </summary>
    static void OnRetrieveProductsFinised(BillingResult result)
    {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= (System.Action<BillingResult>)OnRetrieveProductsFinised;
        if (result.IsSuccess)
        {
            UpdateStoreData();
            _isInited = true;
        }
        else
        {
            AndroidMessage.Create("Connection Responce", result.Response.ToString() + " " + result.Message);
        }
    }



    /// <summary>
    /// Consumes each listed SKU that the inventory reports as purchased.
    /// </summary>
    static void UpdateStoreData()
    {
        for (int i = 0; i < products.Length; i++)
        {
            string sku = products[i];
			if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(sku))
            {
                consume(sku);
            }

        }
    }

}

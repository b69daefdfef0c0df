/*
 * Acts as the single entry point for in-app purchases and persists across scenes. Awake picks one
 * store-specific SEInAppPurchaseInterface, and each request is handed to it. Results come back as
 * string messages through the private On* methods, which are called by name through SendMessage,
 * as the editor and Facebook implementations do. Each On* method lets the implementation parse the
 * message, and purchase outcomes and restored items are then passed as result objects to every
 * registered handler. Purchase calls push a waiting-for-server marker, which the purchase
 * callbacks pop.
 */
using UnityEngine;
using System.Collections.Generic;

public class SEInAppPurchase : MonoBehaviour {

    public static SEInAppPurchase shared;
    SEInAppPurchaseInterface inAppPurchase;

    /// <summary>
    /// Receivers of purchase and restore results. A handler must not add or remove handlers from
    /// inside a callback, because the list is enumerated with foreach.
    /// </summary>
    List<SEInAppPurchaseResultHandlerInterface> listHandler = new List<SEInAppPurchaseResultHandlerInterface>();
    
    public void AddHandler(SEInAppPurchaseResultHandlerInterface handler) { listHandler.Add(handler); }
    public void DelHandler(SEInAppPurchaseResultHandlerInterface handler) { listHandler.Remove(handler); }
    
	void Awake()
    {
		shared              = this;

        // The editor check comes first, so the editor simulator is used whatever market is
        // configured.
        if (Application.isEditor)
        {
            inAppPurchase   = new SEInAppPurchaseEditor();
        }
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.OLLEH)
		{
			inAppPurchase   = new SEInAppPurchaseOlleh();
		}
        else if (BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE)
        {
            inAppPurchase = new SEInAppPurchaseGoogle();
        }
        else if (BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE)
        {
			
        }
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.TSTORE)
        {
			inAppPurchase = new SEInAppPurchaseTStore();
        }
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.NSTORE)
        {
			inAppPurchase = new SEInAppPurchaseNStore();
        }
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.LGUSTORE)
        {
			inAppPurchase = new SEInAppPurchaseLGUStore();
        }
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.FACEBOOK)
        {
			inAppPurchase = new SEInAppPurchaseFacebook();
        }
        
        DontDestroyOnLoad( transform.gameObject );
	}
	
	public bool getUsableList()
    {
	    inAppPurchase.getUsableList();
        return true;
	}

    void OnUsableListSuccess(string msg)
    {
        inAppPurchase.OnUsableListSuccess( msg );
    }
	
	void OnUsableListFailed(string msg)
    {
        inAppPurchase.OnUsableListFailed( msg );
    }
	
	public bool purchaseItem(string iapID, int price)
    {
		// When the price is zero on NSTORE, it is read from the first space-separated token of the
		// display string with commas removed, e.g. "1,100 X" gives 1100. If parsing fails, the
		// price ends as 0.
		if (price == 0 && BF2Global.serviceMarket == enSERVICE_MARKET.NSTORE)
		{
			string[] dict = UserInAppPurchaseInfo.GetPrice(iapID).Split( ' ' );
			int.TryParse(dict[0].Replace(",", string.Empty), out price);
		}

		// No waiting marker is pushed for FACEBOOK.
		if (BF2Global.serviceMarket != enSERVICE_MARKET.FACEBOOK)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse ( enIAP_RESPONSE_ID.PURCHASE );
		}
        inAppPurchase.purchaseItem( iapID , price );
        return true;
	}
	
	void OnPurchaseSuccess(string msg)
    {
        GUIGlobalWaitingServerResponse.Shared().PopResponse ( enIAP_RESPONSE_ID.PURCHASE );
        PurchaseResultData purchaseResult = inAppPurchase.OnPurchaseSuccess( msg );
        
        foreach(SEInAppPurchaseResultHandlerInterface handler in listHandler)
        {
            handler.OnPurchaseSuccess(purchaseResult);
        }
    }
	
	void OnPurchaseFailed(string msg)
    {
        GUIGlobalWaitingServerResponse.Shared().PopResponse ( enIAP_RESPONSE_ID.PURCHASE );
        PurchaseResultData purchaseResult = inAppPurchase.OnPurchaseFailed( msg );
        foreach(SEInAppPurchaseResultHandlerInterface handler in listHandler)
        {
            handler.OnPurchaseFailed(purchaseResult);
        }
    }
	
	public bool consumeItem(string iapID)
    {
        return inAppPurchase.consumeItem( iapID );
	}
	
	void OnConsumeSuccess(string msg)
    {
        inAppPurchase.OnConsumeSuccess( msg );
	}
	
	void OnConsumeFailed(string msg)
    {
        Debug.Log( "OnConsumeFailed - " + msg );
        inAppPurchase.OnConsumeFailed( msg );
	}
	
	public void restore()
    {
		inAppPurchase.restore();
	}
	
	void OnRestoreSuccess(string msg)
    {
        inAppPurchase.OnRestoreSuccess( msg );
	}

    void OnRestoreOne(string msg)
    {
        // Called once for each restored item; handlers receive the item through their
        // OnRestoreSuccess.
        IAPRestoreResultData restoreResult = inAppPurchase.OnRestoreOne( msg );

        foreach(SEInAppPurchaseResultHandlerInterface handler in listHandler)
        {
            handler.OnRestoreSuccess(restoreResult);
        }
    }
	
	void OnRestoreFailed(string msg)
    {
        inAppPurchase.OnRestoreFailed( msg );
	}
	
    void OnDestroy()
    {
        // While the application is quitting, shared is left set.
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }

        shared = null;
    }
}

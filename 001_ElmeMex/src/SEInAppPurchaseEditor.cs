/*
 * Simulates purchases inside the editor without any store. Purchase, usable-list and restore
 * requests at once send the matching success message back to SEInAppPurchase.shared, and the
 * callbacks build fixed result objects. SendMessage runs synchronously, so the result handlers run
 * before the request call returns.
 */
using UnityEngine;

public class SEInAppPurchaseEditor : SEInAppPurchaseInterface
{

    /// <summary>
    /// Remembered by purchaseItem so that OnPurchaseSuccess can report the requested ID, since the
    /// message itself is only "Editor".
    /// </summary>
    string callIapID;

    public bool purchaseItem(string iapID, int price)
    {
        callIapID = iapID;
        // SEInAppPurchase.purchaseItem pushes its waiting marker before it calls here, so the pop
        // in its OnPurchaseSuccess matches that push.
        SEInAppPurchase.shared.SendMessage("OnPurchaseSuccess" , "Editor");
        return true;
	}

    public bool getUsableList()
    {
        SEInAppPurchase.shared.SendMessage("OnUsableListSuccess" , "Editor");
        return true;
    }

    public PurchaseResultData OnPurchaseSuccess(string msg)
    {
        Debug.Log( "OnPurchaseSuccess - " + msg );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result   = enINAPP_PURCHASE_RESULT.SUCCESS;
        purchaseResult.iapData1 = string.Empty;
        purchaseResult.iapID    = callIapID;

        return purchaseResult;
	}

    public PurchaseResultData OnPurchaseFailed(string msg)
    {

        Debug.Log( "OnPurchaseFailed - " + msg );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result = enINAPP_PURCHASE_RESULT.UNKNOWN;

        return purchaseResult;
	}

    //--------------------------------------
    public void OnUsableListSuccess(string msg)
    {
        Debug.Log("OnUsableListSuccess - " + msg);
        
    }

    public void OnUsableListFailed(string msg)
    {
        Debug.Log( "OnUsableListFailed - " + msg );

    }

    public bool consumeItem(string iapID)
    {
        Debug.Log( "ConsumeItem - " + iapID );

        return true;
    }

    public void OnConsumeSuccess(string msg)
    {
        Debug.Log( "OnConsumeSuccess - " + msg );
    }

    public void OnConsumeFailed(string msg)
    {
        Debug.Log( "OnConsumeFailed - " + msg );
    }

    public void restore()
    {
        Debug.Log("restore");
        // Simulates one restored item; in this class, restore sends only OnRestoreOne.
        SEInAppPurchase.shared.SendMessage("OnRestoreOne" , string.Empty);
	}

    public void OnRestoreSuccess(string msg)
    {
        Debug.Log( "OnRestoreSuccess - " + msg );
	}

    public IAPRestoreResultData OnRestoreOne(string msg)
    {
        Debug.Log( "OnRestoreOne - " + msg );

        IAPRestoreResultData restoreResult = new IAPRestoreResultData();

        // Always reports table ID 506020010u converted to its IAP ID, with version 0.
        restoreResult.iapID         = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010u);
        restoreResult.iapData1      = string.Empty;
        restoreResult.iapData2      = string.Empty;
        restoreResult.version       = 0;

        return restoreResult;
    }

    public void OnRestoreFailed(string msg)
    {
        Debug.Log( "OnRestoreFailed - " + msg );
    }


}

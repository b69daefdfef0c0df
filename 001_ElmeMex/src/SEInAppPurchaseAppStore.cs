/*
 * Connects the purchase interface to native functions linked into the player through __Internal
 * imports. Construction registers the payment observer. Purchases and restores are started on the
 * native side, and the '|'-separated messages that come back are parsed into result objects.
 * restore pushes a waiting marker, and either restore callback pops it.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SEInAppPurchaseAppStore : SEInAppPurchaseInterface
{
	[DllImport ("__Internal")]
	private static extern void TryPurchase(string productID);
	
	[DllImport ("__Internal")]
	public static extern void RegisterPaymentObserver();
	
	[DllImport ("__Internal")]
	public static extern void TryRestore();
	
	/// <summary>
	/// Each new instance calls RegisterPaymentObserver once.
	/// </summary>
	public SEInAppPurchaseAppStore()
	{
		RegisterPaymentObserver();
	}
	
	/// <summary>
	/// The price is ignored; only the product ID goes to the native side.
	/// </summary>
	public bool purchaseItem(string iapID, int price)
    {
		TryPurchase(iapID);
        return true;
	}

    public PurchaseResultData OnPurchaseSuccess(string msg)
    {
        Debug.Log( "OnPurchaseSuccess - " + msg );

        // Fields are read as iapData1|iapID|iapData2, e.g. "a|prod|b" gives iapID prod and
        // iapData2 b. A message with fewer than three fields throws IndexOutOfRangeException.
        string[] dict = msg.Split( '|' );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result           = enINAPP_PURCHASE_RESULT.SUCCESS;
        purchaseResult.iapData1         = dict[0];
        purchaseResult.iapData2         = dict[2];
        purchaseResult.iapID            = dict[1];

        return purchaseResult;
	}

    public PurchaseResultData OnPurchaseFailed(string msg)
    {

        Debug.Log( "OnPurchaseFailed - " + msg );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result           = enINAPP_PURCHASE_RESULT.UNKNOWN;

        return purchaseResult;
	}

    //--------------------------------------

    public bool getUsableList()
    {
        return true;
    }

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
        GUIGlobalWaitingServerResponse.Shared().PushResponse ( enIAP_RESPONSE_ID.RESTORE );

		TryRestore();
	}
	
	/*
	 * restore 실패도 OK버튼으로 연결되므로 실패처리도 이 부분에서 해준다.
	 */ 
	public void OnRestoreSuccess(string msg)
    {
        GUIGlobalWaitingServerResponse.Shared().PopResponse ( enIAP_RESPONSE_ID.RESTORE );
        Debug.Log( "OnConsumeSuccess - " + msg );
        // The message carries a count; text that does not parse counts as zero, and zero shows
        // confirm dialog 405060120u.
        int n = 0;
        if (int.TryParse(msg, out n) == false)
        {
            n = 0;
        }
		
		if(n == 0)
		{
			GUIGlobalDialog.Create_Confirm(null).Show
					(
						405060120u
					);
		}
	}

    public IAPRestoreResultData OnRestoreOne(string msg)
    {
        Debug.Log("OnRestoreOne - " + msg);

        // Expects iapID|iapData1|version. The version field goes through int.Parse, which throws
        // on non-numeric text.
        string[] responseList = msg.Split('|');

        IAPRestoreResultData restoreResult = new IAPRestoreResultData();

        restoreResult.iapID       = responseList[0];
        restoreResult.iapData1    = responseList[1];
        restoreResult.iapData2    = string.Empty;
		restoreResult.version     = int.Parse(responseList[2]);

        return restoreResult;
    }

    public void OnRestoreFailed(string msg)
    {
        // Pops the marker that restore pushed, as OnRestoreSuccess does.
        GUIGlobalWaitingServerResponse.Shared().PopResponse ( enIAP_RESPONSE_ID.RESTORE );
        Debug.Log( "OnRestoreFailed - " + msg );
    }


}

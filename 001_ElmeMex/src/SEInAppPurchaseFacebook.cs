/*
 * Runs Facebook canvas payments in two asynchronous steps. purchaseItem stores the request and
 * asks for a unique ID; that callback builds a product URL and calls FB.Canvas.Pay; then PayResult
 * turns the reply into an OnPurchaseSuccess or OnPurchaseFailed message to SEInAppPurchase.shared.
 * The fields carry state between these steps, so a second purchase started before the first one
 * finishes overwrites them. Consume, usable-list and restore calls do nothing beyond logging, and
 * OnRestoreOne returns null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Facebook;

public class SEInAppPurchaseFacebook : SEInAppPurchaseInterface
{
	/// <summary>
	/// The unique ID sent with the payment and echoed back in the success message.
	/// </summary>
	string requestID;
	/// <summary>
	/// Copy of iapID taken when the payment starts, reported together with the result.
	/// </summary>
	string try_iapID;
	string iapID;
	int price;
	string strURLBase = "https://payments.example/payment/";
	
	private void GetUniqueIDResult(enPACKET_HANDLER_GET_UNIQUE_ID result, string uniqueID)
	{
		if (result == enPACKET_HANDLER_GET_UNIQUE_ID.FAIL)
		{
			SEInAppPurchase.shared.SendMessage("OnPurchaseFailed" , "can't get uniqued id");
			GUIGlobalDialog.Create_Confirm(null).Show(401060290u);
			return;
		}
		
		purchaseItemReal(uniqueID);
	}
	
	private void purchaseItemReal(string uniqueID)
	{
		requestID = uniqueID;
		try_iapID = iapID;
		Debug.Log("Facebook - purchaseItem - " + iapID);
		int purchaseItemType = UserInAppPurchaseInfo.GetTypeForIapID(iapID);
		int purchaseItemIndex = UserInAppPurchaseInfo.GetIndexForIapID(iapID);
		
		// Types 1, 2 and 3 pick the coin, premium and titanium pages. The index is shown one-based
		// and padded to four digits, e.g. type 1 with index 0 gives coin0001.html under the base
		// URL.
		if (purchaseItemType == 1)
		{
			// 코인 추가 인앱결재
			FB.Canvas.Pay (strURLBase + "coin" + (purchaseItemIndex + 1).ToString("d4") + ".html", "purchaseitem", 1, 1, 1, requestID, null, null, PayResult);
		}
		else if (purchaseItemType == 2)
		{
			// 프리미엄 패키지 추가 인앱결재
			FB.Canvas.Pay (strURLBase + "premium" + (purchaseItemIndex + 1).ToString("d4") + ".html", "purchaseitem", 1, 1, 1, requestID, null, null, PayResult);
		}
		else if (purchaseItemType == 3)
		{
			// 프리미엄 골드 패키지 추가 인앱결재
			FB.Canvas.Pay (strURLBase + "titanium" + (purchaseItemIndex + 1).ToString("d4") + ".html", "purchaseitem", 1, 1, 1, requestID, null, null, PayResult);
		}
		else
		{
			// 잘못된 파라미터
			SEInAppPurchase.shared.SendMessage("OnPurchaseFailed" , "invalid purchaseItem type");
		}
		
	}
	
	
	public bool purchaseItem(string iapID_, int price_)
	{
		iapID = iapID_;
		price = price_;
		PacketHandler_GetUniqueID.GetUniqueID(GetUniqueIDResult);
		
        return true;
	}
	
	private void PayResult(FBResult result)
	{
		if (result.Error != null) 
		{
			SEInAppPurchase.shared.SendMessage("OnPurchaseFailed" , result.Error);
		}
		else
		{
			object obj = null;
			try 
			{
       			obj = MiniJSON.Json.Deserialize(result.Text);
			}
			catch 
			{
				SEInAppPurchase.shared.SendMessage("OnPurchaseFailed" , "parsing error");
				return;
			}
			
			// A null parse result becomes an empty dictionary, which then fails the signed_request
			// lookup below.
			if (obj == null)
				obj = new Dictionary<string, object>();
			
			Dictionary<string, object> dict = obj as Dictionary<string, object>;
			
			object signedRequest;
			if (dict == null || !dict.TryGetValue("signed_request", out signedRequest))
			{
				SEInAppPurchase.shared.SendMessage("OnPurchaseFailed" , "parsing error");
				return;
			}
			
			string payload = signedRequest as string;
			
			// Sends signed_request|requestID|try_iapID|raw text; OnPurchaseSuccess reads only the
			// first three fields.
			SEInAppPurchase.shared.SendMessage("OnPurchaseSuccess" , payload + "|" + requestID + "|" + try_iapID + "|" + result.Text);
            
		}
        
	}
	
	public bool getUsableList()
    {
        return true;
	}

    public void OnUsableListSuccess(string msg)
    {
    }
	
	public void OnUsableListFailed(string msg)
    {
    }

    public PurchaseResultData OnPurchaseSuccess(string msg)
    {
        Debug.Log( "OnPurchaseSuccess - " + msg );
		
		// The field order differs from the App Store implementation: [0] is the signed request,
		// [1] the request ID and [2] the IAP ID.
		string[] dict = msg.Split( '|' );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result           = enINAPP_PURCHASE_RESULT.SUCCESS;
        purchaseResult.iapData1         = dict[0];
		purchaseResult.iapData2        	= dict[1];
        purchaseResult.iapID            = dict[2];

        return purchaseResult;
	}

    public PurchaseResultData OnPurchaseFailed(string msg)
    {
        Debug.Log( "OnPurchaseFailed - " + msg );

        PurchaseResultData purchaseResult = new PurchaseResultData();

        purchaseResult.result           = enINAPP_PURCHASE_RESULT.UNKNOWN;

        return purchaseResult;
	}

    public bool consumeItem(string iapID)
    {
        return true;
    }

    public void OnConsumeSuccess(string msg)
    {
    }

    public void OnConsumeFailed(string msg)
    {
    }

    public void restore()
    {
        Debug.Log( "restore" );
    }

    public void OnRestoreSuccess(string msg)
    {
        Debug.Log( "OnRestoreSuccess - " + msg );
	}

    public IAPRestoreResultData OnRestoreOne(string msg)
    {
        Debug.Log( "OnRestoreOne - " + msg );

        return null;
    }

    public void OnRestoreFailed(string msg)
    {
        Debug.Log( "OnRestoreFailed - " + msg);
    }
}

/*
 * Connects purchase calls to an Android billing plugin object, which the constructor fetches once
 * through the plugin class's static instance method. The plugin's pipe-separated success strings
 * become PurchaseResultData. Usable-list and consume requests push a waiting marker on
 * GUIGlobalWaitingServerResponse, and the matching success or failure handler pops it. Consumes
 * run one at a time: IDs that arrive while one is pending wait in listConsume and go out in
 * arrival order as each consume finishes. The restore handlers only log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SEInAppPurchaseGoogle : SEInAppPurchaseInterface
{
	private AndroidJavaObject	googlePlugin;
	/// <summary>
	/// Set while one consume is waiting for its success or failure handler; it is cleared only in
	/// those two handlers.
	/// </summary>
	private bool							bRequestedConsume;
	/// <summary>
	/// IDs held back while a consume is pending; both consume handlers drain it one item per
	/// completion.
	/// </summary>
	private List<string>			listConsume	= new List<string>();

	public SEInAppPurchaseGoogle() : base()
	{
		AndroidJavaClass	pluginClass	= new AndroidJavaClass("com.elmemex.googlebilling.GoogleIAPPlugin");

		if( pluginClass == null )
		{
			Debug.Log(@"com.elmemex.googlebilling.GoogleIAPPlugin is null");
		}
		else
		{
			Debug.Log(@"try get com.elmemex.googlebilling.GoogleIAPPlugin");
		}

		googlePlugin	= pluginClass.CallStatic<AndroidJavaObject>("instance");

		pluginClass.Dispose();
		pluginClass	= null;
	}

	public bool	purchaseItem( string iapID, int price )
	{
		// The plugin's bool result is dropped, so this method always returns true. The price is
		// not forwarded.
		googlePlugin.Call<bool>( @"TryPurchase", iapID, string.Empty );

		return true;
	}

	public bool	getUsableList()
	{
		// The marker is pushed before the plugin call; OnUsableListSuccess or OnUsableListFailed
		// pops it.
		GUIGlobalWaitingServerResponse.Shared().PushResponse( enIAP_RESPONSE_ID.USABLE_LIST );

		googlePlugin.Call<bool>( @"TryGetUsableList" );
	
		return true;
	}

	public void	OnUsableListSuccess( string msg )
	{
		Debug.Log( @"OnUsableListSuccess - " + msg );

		GUIGlobalWaitingServerResponse.Shared().PopResponse( enIAP_RESPONSE_ID.USABLE_LIST );
	}

	public void	OnUsableListFailed( string msg )
	{
		Debug.Log( @"OnUsableListFailed - " + msg );

		GUIGlobalWaitingServerResponse.Shared().PopResponse( enIAP_RESPONSE_ID.USABLE_LIST );
	}
	
	public PurchaseResultData	OnPurchaseSuccess( string msg )
	{
		Debug.Log( @"OnPurchaseSuccess - " + msg );

		// The message needs at least three fields. For "a|b|c", iapData1 is a, iapData2 is b and
		// iapID is c. With fewer fields, the indexing throws.
		string[]	tokens			= msg.Split('|');

		PurchaseResultData	retData			= new PurchaseResultData();
		retData.result							= enINAPP_PURCHASE_RESULT.SUCCESS;
		retData.iapData1						= tokens[0];
		retData.iapData2						= tokens[1];
		retData.iapID								= tokens[2];

		return retData;
	}

	public PurchaseResultData	OnPurchaseFailed( string msg )
	{
		Debug.Log( @"OnPurchaseFailed - " + msg );

		PurchaseResultData	retData	= new PurchaseResultData();
		retData.result							= enINAPP_PURCHASE_RESULT.UNKNOWN;

		return retData;
	}

	public bool		consumeItem( string iapID )
	{
		Debug.Log( @"ConsumeItem - " + iapID );

		// While a consume is pending, the ID is queued and no marker is pushed. The false return
		// tells the caller it was not sent yet.
		if( bRequestedConsume )
		{
			listConsume.Add( iapID );
			return false;
		}

		GUIGlobalWaitingServerResponse.Shared().PushResponse( enIAP_RESPONSE_ID.CONSUME );

		bRequestedConsume	= true;
		return googlePlugin.Call<bool>( @"TryConsume", iapID );
	}

	public void		OnConsumeSuccess(string msg)
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse( enIAP_RESPONSE_ID.CONSUME );

		bRequestedConsume	= false;
		if( listConsume.Count > 0 )
		{
			// The flag was cleared just above, so this call sends the ID instead of queueing it
			// again. The ID leaves the list only after the call returns.
			consumeItem( listConsume[0] );
			listConsume.RemoveAt(0);
		}

		Debug.Log( @"OnConsumeSuccess - " + msg );
	}

	public void		OnConsumeFailed(string msg)
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse( enIAP_RESPONSE_ID.CONSUME );

		bRequestedConsume	= false;
		if( listConsume.Count > 0 )
		{
			// A failure drains the queue the same way a success does, so one failed consume does
			// not stall the IDs behind it.
			consumeItem( listConsume[0] );
			listConsume.RemoveAt(0);
		}

		Debug.Log( @"OnConsumeFailed - " + msg );
	}

	public void		restore()
	{
		Debug.Log( @"restore" );
	}

	public void	OnRestoreSuccess( string msg )
	{
		Debug.Log( @"OnRestoreSuccess - " + msg );
	}

	public IAPRestoreResultData	OnRestoreOne( string msg )
	{
		Debug.Log( @"OnRestoreOne - " + msg );
		return null;
	}
	
	public void	OnRestoreFailed( string msg )
	{
		Debug.Log( @"OnRestoreFailed - " + msg );
	}
}

/*
 * Wraps a billing plugin object that the constructor fetches through its class's static instance
 * method. Unlike the other stores, a purchase success here ignores the message string. It reads
 * the transaction and item IDs from static fields on the plugin object instead. Failures are
 * always reported as UNKNOWN. Consume, usable-list and restore only log or return true, without
 * reaching the plugin.
 */
using UnityEngine;

public class SEInAppPurchaseOlleh : SEInAppPurchaseInterface
{
	private AndroidJavaObject ollehPlugin;

	public SEInAppPurchaseOlleh() : base()
	{
		AndroidJavaClass	pluginClass	= new AndroidJavaClass("com.elmemex.ollehiap.OllehIAPPlugin");

		if( pluginClass == null )
		{
			Debug.Log("com.elmemex.ollehiap.OllehIAPPlugin is null");
		}
		else
		{
			Debug.Log("try get com.elmemex.ollehiap.OllehIAPPlugin");
		}

		ollehPlugin	= pluginClass.CallStatic<AndroidJavaObject>("instance");

		pluginClass.Dispose();
		pluginClass	= null;
	}

	public bool	purchaseItem( string iapID, int price )
	{
		// Only the item ID is sent. The plugin's result is dropped and true is always returned.
		ollehPlugin.Call<bool>("TryPurchase", iapID );

		return true;
	}

	public PurchaseResultData	OnPurchaseSuccess( string msg )
	{
		Debug.Log( "OnPurchaseSuccess - " + msg );

		PurchaseResultData	retData	= new PurchaseResultData();
		retData.result							= enINAPP_PURCHASE_RESULT.SUCCESS;

		// iapData1 gets the plugin's last success transaction field only when
		// BF2Global.bIsCommercial is set; otherwise it is empty. iapData2 is never set here, so it
		// stays null.
		if( !BF2Global.bIsCommercial )
		{
			retData.iapData1 = string.Empty;
		}
		else
		{
			retData.iapData1 = ollehPlugin.GetStatic<string>("lastSuccess_tr_ID");
		}

		// The item ID always comes from the plugin's static last-success field, never from msg. It
		// therefore reflects whatever the plugin last stored there.
		retData.iapID							= ollehPlugin.GetStatic<string>("lastSuccess_di_ID");

		return retData;
	}

	public PurchaseResultData	OnPurchaseFailed( string msg )
	{
		Debug.Log( "OnPurchaseFailed - " + msg );

		PurchaseResultData	retData	= new PurchaseResultData();
		retData.result							= enINAPP_PURCHASE_RESULT.UNKNOWN;

		return retData;
	}
	
	public bool	getUsableList()
	{
		return true;
	}

	public void	OnUsableListSuccess( string msg )
	{
		Debug.Log( "OnUsableListSuccess - "   + msg );
	}

	public void	OnUsableListFailed( string msg )
	{
		Debug.Log( "OnUsableListFailed - "   + msg );
	}
	
	public bool		consumeItem( string iapID )
	{
		Debug.Log( "ConsumeItem - " + iapID );

		return true;
	}

	public void		OnConsumeSuccess(string msg)
	{
		Debug.Log( "OnConsumeSuccess - " + msg );
	}

	public void		OnConsumeFailed(string msg)
	{
		Debug.Log( "OnConsumeFailed - " + msg );
	}

	public void		restore()
	{
		Debug.Log( "restore" );
	}

	public void	OnRestoreSuccess( string msg )
	{
		Debug.Log( "OnRestoreSuccess - " + msg );
	}

	public IAPRestoreResultData	OnRestoreOne( string msg )
	{
		Debug.Log( "OnRestoreOne - " + msg );
		return null;
	}
	
	public void	OnRestoreFailed( string msg )
	{
		Debug.Log( "OnRestoreFailed - " + msg );
	}
}

/*
 * Defines the records that carry restore, purchase and approve results, plus a billing plugin
 * wrapper. The constructor gets the plugin object from its class's static instance method.
 * Purchase and consume requests go straight to the plugin, with no waiting marker and no queue.
 * Only purchase success builds filled-in data; the other handlers just log, and getUsableList and
 * restore return or log without calling the plugin.
 */
using UnityEngine;

/// <summary>
/// One restored item: its purchase ID, two data fields and an integer version. The OnRestoreOne
/// handlers in this document always return null instead of one.
/// </summary>
public class IAPRestoreResultData
{
	public string iapID;
	public string iapData1;
	public string iapData2;
	public int version;
}

/// <summary>
/// Result of one purchase attempt. On failure only result is set and the string fields stay null.
/// </summary>
public class PurchaseResultData
{
	public enINAPP_PURCHASE_RESULT	result;
	public string iapID;
	public string iapData1;
	public string iapData2;
}

/// <summary>
/// Outcome of an approve-use step, with the same ID and data fields as a purchase result.
/// </summary>
public class ApproveUseDATA
{
	public enINAPP_APPROVE_USE_RESULT result;
	public string iapID;
	public string iapData1;
	public string iapData2;
}

public class SEInAppPurchaseLGUStore : SEInAppPurchaseInterface
{

	private AndroidJavaObject lgustorePlugin;

	public SEInAppPurchaseLGUStore() : base()
	{
		AndroidJavaClass	pluginClass	= new AndroidJavaClass("com.elmemex.lguiap.LGUStoreIAPPlugin");

		if( pluginClass == null )
		{
			Debug.Log("com.elmemex.lguiap.LGUStoreIAPPlugin is null");
		}
		else
		{
			Debug.Log("try get com.elmemex.lguiap.LGUStoreIAPPlugin");
		}

		lgustorePlugin	= pluginClass.CallStatic<AndroidJavaObject>("instance");

		pluginClass.Dispose();
		pluginClass	= null;
	}

	public PurchaseResultData	OnPurchaseSuccess( string msg )
	{
		Debug.Log( "OnPurchaseSuccess - " + msg );

		// At least three fields are needed. For "x|y|z", iapData2 is y and iapID is z. The first
		// field goes unused because iapData1 is filled with the current local time in ticks.
		string[]	tokens			= msg.Split('|');

		PurchaseResultData	retData			= new PurchaseResultData();
		retData.result							= enINAPP_PURCHASE_RESULT.SUCCESS;
		retData.iapData1						= SEDateTime.Now.Ticks.ToString();
		retData.iapData2						= tokens[1];
		retData.iapID								= tokens[2];

		return retData;
	}

	public PurchaseResultData	OnPurchaseFailed( string msg )
	{
		Debug.Log( "OnPurchaseFailed - " + msg );

		// The failure message is not parsed, so every failure is reported as UNKNOWN.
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
	
	public bool	purchaseItem( string iapID, int price )
	{
		// Only the item ID is forwarded. The plugin's result is dropped and true is always
		// returned.
		lgustorePlugin.Call<bool>("TryPurchase", iapID);

		return true;
	}

	public bool		consumeItem( string iapID )
	{
		Debug.Log( "ConsumeItem - " + iapID );

		// Every call reaches the plugin right away, even when an earlier consume has not finished.
		lgustorePlugin.Call<bool>("TryConsume", iapID );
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

	void OnDestroy()
	{
	}
}

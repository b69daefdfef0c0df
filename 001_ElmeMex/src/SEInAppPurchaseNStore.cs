/*
 * Wraps a billing plugin object that the constructor fetches through its class's static instance
 * method. Purchases forward both the item ID and the price. Pipe-separated success messages become
 * PurchaseResultData. Failure messages may show a confirm dialog, but every failure is reported as
 * UNKNOWN. Consume, usable-list and restore calls never reach the plugin; they only log or return
 * true.
 */
using UnityEngine;

public class SEInAppPurchaseNStore : SEInAppPurchaseInterface
{
	private	AndroidJavaObject nstorePlugin;

	public SEInAppPurchaseNStore() : base()
	{
		AndroidJavaClass	pluginClass	= new AndroidJavaClass("com.elmemex.naverbilling.NStoreIAPPlugin");

		if( pluginClass == null )
		{
			Debug.Log("com.elmemex.naverbilling.NStoreIAPPlugin is null");
		}
		else
		{
			Debug.Log("try get com.elmemex.naverbilling.NStoreIAPPlugin");
		}

		nstorePlugin	= pluginClass.CallStatic<AndroidJavaObject>("instance");

		pluginClass.Dispose();
		pluginClass	= null;
	}

	public PurchaseResultData	OnPurchaseSuccess( string msg )
	{
		Debug.Log( "OnPurchaseSuccess - " + msg );

		// At least three fields are needed. For "a|b|c", iapData1 is a, iapData2 is b and iapID is
		// c; with fewer, the indexing throws.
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
		// A failure message is read as a code, then a text. The dialog appears only when there are
		// at least two fields and the code matches exactly. It shows that dialog message ID with
		// the second field as its text.
		string[]	tokens = msg.Split('|');

		if( tokens.Length >= 2 )
		{
			if( tokens[0].Equals("ERA005") )
			{
				GUIGlobalDialog.Create_Confirm(null).Show( 402060030, tokens[1]);
			}
		}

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
	
	public bool		purchaseItem( string iapID, int price )
	{
		// This store's plugin call takes the price as well as the item ID. Its bool result is
		// dropped.
		nstorePlugin.Call<bool>("TryPurchase", iapID, price);

		return true;
	}

	public bool		consumeItem( string iapID )
	{
		Debug.Log( "ConsumeItem - " + iapID );

		// No plugin call is made, so consuming always reports success.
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
		if( BF2Global.bOnApplicationQuit )
		{
		}
	}
}

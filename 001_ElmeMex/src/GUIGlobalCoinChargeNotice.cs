/*
 * Asks the player whether to open the shop's bank tab when coin or titanium runs short. DoNotice
 * creates the single instance if needed, stores the callback and type, then runs a login check; on
 * success a yes/no dialog appears, and Yes opens the shop on BANK, switching to the titanium
 * sub-tab for TITANIUM.
 */
using UnityEngine;
using BFProtocol;

public class GUIGlobalCoinChargeNotice : MonoBehaviour
{

	public static GUIGlobalCoinChargeNotice shared;

	protected MainShopCategoryUI.DelegateExitProcess deleResult;
	protected enGUIGlobalCoinChargeNotice_Type type;

	public static void DoNotice( MainShopCategoryUI.DelegateExitProcess deleResult_, enGUIGlobalCoinChargeNotice_Type type )
	{
		if( shared == null )
		{
			GameObject gmoButton = new GameObject("GUIGlobalCoinChargeNotice");
			gmoButton.AddComponent<GUIGlobalCoinChargeNotice>();
		}
		// AddComponent runs Awake at once, so shared is set by this line even on first use.
		shared.deleResult = deleResult_;
		shared.type = type;
		shared.ShowNoticeDialog();
	}	

	void Awake()
	{
		shared = this;
	}

	bool OpenIAPShop()
	{
		MainShopCategoryUI ui =	MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption( deleResult , new SHOP_TAB_INDEX[] {SHOP_TAB_INDEX.BANK} );
		ui.CategoryIndex = SHOP_TAB_INDEX.BANK;
		if( type == enGUIGlobalCoinChargeNotice_Type.TITANIUM )
		{
			ui.OnSubTitanium();
		}
		ui.gameObject.SetActive( true );
		return true;
	}
	
	void LoginCheckResult( bool bResult)
	{
		if( bResult )
		{
			if(type == enGUIGlobalCoinChargeNotice_Type.COIN) {
				GUIGlobalDialog.Create_YesNo( OpenIAPShop , null ).Show(401070310u);
			}
			else
			{	
				GUIGlobalDialog.Create_YesNo( OpenIAPShop , null ).Show(401070315u);
			}		
		}
	}
		
	void ShowNoticeDialog()
	{
		GUIGlobalLoginCheck.LoginCheckWithRetryDialog( LoginCheckResult );
	}	

	void OnDestroy()
	{
		// Clearing shared makes the next DoNotice create a fresh instance.
		shared = null;
	}
}

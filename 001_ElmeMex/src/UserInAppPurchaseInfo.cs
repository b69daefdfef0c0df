/*
 * Persists in-app purchase receipts and delivers them to the game server one at a time. Store
 * callbacks add each purchase to the front of listIAP and save the list encrypted to a per-account
 * file. TryIAPDATAToServer sends the last entry, so the oldest receipt goes first, and bRequested
 * stops a second send while one is in flight. BuyGoods_Result shows the result dialog, removes and
 * consumes the entry on success or rejection, and on success chains to the next one. Static
 * helpers map between equip table IDs and store product IDs through the market's IAP data folder,
 * whose entries alternate a localized price and a product ID.
 */
using UnityEngine;
using System.Collections.Generic ;
using System.IO;

/// <summary>
/// One queued purchase: the market, the product ID, the two store strings AddItem passes as
/// transaction ID and receipt, and an optional gift receiver.
/// </summary>
public class UserInAppPurchaseItem
{
	public enSERVICE_MARKET	purchaseMarket;
	public string			iapID;
	public string			iapData1;
	public string			iapData2;
	public string			reciver;
	
	public UserInAppPurchaseItem() {}
	public UserInAppPurchaseItem(enSERVICE_MARKET purchaseMarket_, string iapID_, string iapData1_,string iapData2_, string reciver_)
	{
		purchaseMarket = purchaseMarket_;
		iapID		= iapID_;
		iapData1	= iapData1_;
		iapData2	= iapData2_;
		reciver		= reciver_;
	}
	
	/// <summary>
	/// Each string is written as a presence flag, followed by the string only when it is non-null.
	/// Load reads the same fields in the same order, and a false flag leaves that field as it was.
	/// </summary>
	public void Save(BinaryWriter bw)
	{
		bw.Write((int)purchaseMarket) ;
		
		bool nullCheck = (iapID != null) ;
		bw.Write(nullCheck) ;
		if(nullCheck) bw.Write(iapID) ;
		
		nullCheck = (iapData1 != null) ;
		bw.Write(nullCheck) ;
		if(nullCheck) bw.Write(iapData1) ;
		
		nullCheck = (iapData2 != null) ;
		bw.Write(nullCheck) ;
		if(nullCheck) bw.Write(iapData2) ;
		
		nullCheck = (reciver != null) ;
		bw.Write(nullCheck) ;
		if(nullCheck) bw.Write(reciver) ;
	}
	
	public void Load(SEBinaryReader br)
	{
		purchaseMarket = (enSERVICE_MARKET) br.ReadInt32() ;
		
		bool nullCheck = br.ReadBoolean() ;
		if(nullCheck) iapID = br.ReadString() ;

		nullCheck = br.ReadBoolean() ;
		if(nullCheck) iapData1 = br.ReadString() ;

		nullCheck = br.ReadBoolean() ;
		if(nullCheck) iapData2 = br.ReadString() ;
		
		nullCheck = br.ReadBoolean() ;
		if(nullCheck) reciver = br.ReadString() ;
	}
};

	
public class UserInAppPurchaseInfo : MonoBehaviour, SEInAppPurchaseResultHandlerInterface
{
	protected InAppPurchaseCompleteDelegate		delegatePurchaseComplete;
	/// <summary>
	/// Receipt queue: new entries go to index 0 and the send path takes the last index, so delivery
	/// is first in, first out.
	/// </summary>
	protected List<UserInAppPurchaseItem>		listIAP = new List<UserInAppPurchaseItem>();
	private bool		bPurchaseOccur = true;
	private bool		bApprove = true;


	/// <summary>
	/// Seed given to AccountInfo both when the account ID block is written in Save and when it is
	/// checked in Load; the two must match.
	/// </summary>
	private	int		encryptSeed = 55813 ;
	/// <summary>
	/// True while a BuyGoods request is outstanding; AddItem only starts a send when it is false.
	/// </summary>
	private bool	bRequested ;
	
	public static UserInAppPurchaseInfo			shared = null;	// Singleton
	private System.Action<bool>					actionResult ;
	/// <summary>
	/// Product ID of the restore in progress, read back by RestoreGoods_Result; only one is
	/// remembered at a time.
	/// </summary>
	private string								request_RestoreIapID ;
	
	/// <summary>
	/// A successful store purchase marks that a purchase happened and queues the receipt for the
	/// server.
	/// </summary>
	void SEInAppPurchaseResultHandlerInterface.OnPurchaseSuccess(PurchaseResultData purchaseResultDATA)
	{
		SetbPurchaseOccur(true);
		AddItem(purchaseResultDATA.iapID, purchaseResultDATA.iapData1, purchaseResultDATA.iapData2) ;
	}
	
	void SEInAppPurchaseResultHandlerInterface.OnPurchaseFailed(PurchaseResultData purchaseResultDATA)
	{		
	}
	
	void SEInAppPurchaseResultHandlerInterface.OnRestoreSuccess(IAPRestoreResultData restoreResultDATA)
	{
		if(restoreResultDATA == null)
			return ;
		
		BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(ConvertIapIDToTableID(restoreResultDATA.iapID)) ;
		if(tableEquip == null)
			return ;
		
		// Only products whose equip UIID is 506020010 are restored; any other restored product is
		// ignored.
		if(tableEquip.UIID == 506020010)
		{
			request_RestoreIapID = restoreResultDATA.iapID ;
			PacketHandler_RestoreGoods.RestoreGoods_ForIAP(tableEquip.ItemInfo.GoodsCode, restoreResultDATA.iapData1, restoreResultDATA.iapData2, restoreResultDATA.version, RestoreGoods_Result) ;
		}
		
	}

    // MonoBehaviour 
    ///////////////////////////////////////////////////////////////////////////
    void Awake()
    {
		// Singleton
		shared = this ;
		
		// Load
		LoadFromLocal() ;
		
		SEInAppPurchase.shared.AddHandler(this) ;	
		
		// DontDestroyOnLoad
		DontDestroyOnLoad(this.gameObject) ;
    }
    
    ///////////////////////////////////////////////////////////////////////////
    public static uint GetFolderID_IAPDATA()
	{
		// Get enSERVICE_MARKET
		switch(BF2Global.serviceMarket)
		{
		// Each market has its own IAP data folder; ConvertTableIDToIapID multiplies this ID by
		// 10000 to address the folder's elements.
		case enSERVICE_MARKET.OLLEH: 	return 60401 ;
		case enSERVICE_MARKET.GOOGLE: 	return 60402 ;
		case enSERVICE_MARKET.APPSTORE: return 60403 ;
		case enSERVICE_MARKET.TSTORE: 	return 60404 ;
		case enSERVICE_MARKET.NSTORE: 	return 60405 ;
		case enSERVICE_MARKET.LGUSTORE: return 60406 ;
		case enSERVICE_MARKET.FACEBOOK:	return 60407 ;
		default: 						return 0 ;
		}
	}
	
	public static List<BF2TableElementData> GetListDATATableIAP()
	{
		List<BF2TableElementData> listIAP = new List<BF2TableElementData>() ;
		
		BF2TableFolder tableFolder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.DATA, GetFolderID_IAPDATA()) ;
		// A missing folder yields an empty list, so every scan over it falls through to its
		// not-found value.
		if(tableFolder == null)
			return listIAP ;
		
		tableFolder.GetElementsIncludeSubFolder<BF2TableElementData>(listIAP) ;
		
		return listIAP ;
	}
	
	public static string ConvertTableIDToIapID(uint tableID)
	{
		// Example for the GOOGLE folder 60402 and tableID 506020010: startIndex is 604020000, UIID
		// is 50602, product 2, so DATA element 604020020 is read.
		uint startIndex = GetFolderID_IAPDATA() * 10000 ;	// (FolderID * 10000) + 0000, ex) 604010000
		uint UIID = tableID/10000 ;
		uint numProduct = UIID%100 ;
		BF2TableElementData elementData = BF2Table.shared.GetElement_DATA(startIndex + numProduct * 10) ;
		if(elementData == null)
			return "Unknown" ;
		
		// Continuing the example: 506020010 % 10000 is 10, and (10 / 10 - 1) * 2 gives 0, so the
		// product ID is datas[1]. Slot n sits at datas[2n-2] for the price and datas[2n-1] for the
		// ID.
		int subIndex = ((int)((tableID%10000)/10) - 1 ) * 2 ;
		int subIndexIapID = subIndex + 1;
		
		if(elementData.datas.Length <= subIndexIapID)
			return "Unknown";
		
		return ((TableElementDataSID)elementData.datas[subIndexIapID]).sid ;
	}
	
	/// <summary>
	/// Inverse of ConvertTableIDToIapID, scanning the odd entries of every IAP data element.
	/// Example: a match at j = 1 in element 604020020 gives index 1 and product (604020020 % 10000)
	/// / 10 = 2, so 506000000 + 20000 + 10 = 506020010. Returns 0 when nothing matches.
	/// </summary>
	public static uint ConvertIapIDToTableID(string iapID)
	{
        List<BF2TableElementData> listIAPData = GetListDATATableIAP();
		for(int i = 0 ; i < listIAPData.Count ; ++i)
		{
			for(uint j = 1 ; j < listIAPData[i].datas.Length ; j += 2)
			{
				if(((TableElementDataSID)listIAPData[i].datas[j]).sid.Equals(iapID))
				{
					uint index = (j/2) + 1;
					uint numProduct = ((listIAPData[i].UIID%10000)/10) ;
					return 506000000 + numProduct * 10000 + index * 10 ;
				}
			}
		}
		
		return 0;
	}
	
	public void AddDelegatePurchaseComplete(InAppPurchaseCompleteDelegate dele)		{ delegatePurchaseComplete += dele ;	}
	public void RemoveDelegatePurchaseComplete(InAppPurchaseCompleteDelegate dele)	{ delegatePurchaseComplete -= dele ;	}
	
	/// <summary>
	/// 아이템의 가격을 반환, 아이템이 없을경우 "Unknown" 반환
	/// </summary>
	public string GetPrice(uint tableID)
	{
		return GetPrice(ConvertTableIDToIapID(tableID)) ;
	}
	
	/// <summary>
	/// Returns the product number of the element holding the ID, or 1 when no element does.
	/// </summary>
	public static int GetTypeForIapID(string iapID)
	{
        List<BF2TableElementData> listIAPData = GetListDATATableIAP();
		for(int i = 0 ; i < listIAPData.Count ; ++i)
		{
			for(uint j = 1 ; j < listIAPData[i].datas.Length ; j += 2 )
			{
				if(((TableElementDataSID)listIAPData[i].datas[j]).sid.Equals(iapID))
				{
					return (int)((listIAPData[i].UIID % 10000) / 10) ;
				}
			}
		}
		
		return 1;
	}

    /// <summary>
    /// Returns the zero-based slot of the ID in its element (j = 1 gives 0); not-found also returns
    /// 0, so it cannot be told apart from slot 0.
    /// </summary>
    public static int GetIndexForIapID(string iapID)
	{
        List<BF2TableElementData> listIAPData = GetListDATATableIAP();
		for(int i = 0 ; i < listIAPData.Count ; ++i)
		{
			for(uint j = 1 ; j < listIAPData[i].datas.Length ; j += 2 )
			{
				if(((TableElementDataSID)listIAPData[i].datas[j]).sid.Equals(iapID))
				{
					return (int)(j / 2);
				}
			}
		}
		
		return 0;
	}

	/// <summary>
	/// The price is the localized entry just before the matching product ID.
	/// </summary>
	public static string GetPrice(string iapID)
	{
        List<BF2TableElementData> listIAPData = GetListDATATableIAP();
		for(int i = 0 ; i < listIAPData.Count ; ++i)
		{
			for(uint j = 1 ; j < listIAPData[i].datas.Length ; j += 2 )
			{
				if(((TableElementDataSID)listIAPData[i].datas[j]).sid.Equals(iapID))
				{
					return ((TableElementDataLocalize)listIAPData[i].datas[j-1]).localize.GetString() ;
				}
			}
		}
		
		return "Unknown";
	}
	
	/// <summary>
	/// 구매하지 않은 아이템일 경우 리스트에 추가되지 않은 상태이므로 0을 반환
	/// </summary>
	public int GetCountContain(uint tableID)
	{
		return GetCountContain(ConvertTableIDToIapID(tableID)) ;
	}
	
	/// <summary>
	/// Counts receipts with this product ID still waiting in the queue.
	/// </summary>
	public int GetCountContain(string iapID)
	{
		int count = 0 ;
		foreach(UserInAppPurchaseItem item in this.listIAP)
		{
			if(item.iapID.Equals(iapID))
				++count ;
		}
		
		return count ;
	}
	
	private bool ReLoadMainMenu()
	{
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE, true) ;
		return true;
	}
	
	/// <summary>
	/// Reopens the shop on the bank tab only when both shop singletons exist, and returns true
	/// either way as a dialog button callback.
	/// </summary>
	private bool ReOpenMainShopCategoryUI()
	{
		if(null != ShopMainManager.shared
			&& null != MainShopCategoryUI.shared)
		{
			MainShopCategoryUI.shared.OnExit();
			InputControl.shared.TouchProcess(null);
			ShopMainManager.shared.OnMainShopCategory(SHOP_TAB_INDEX.BANK);
		}
		
		return true;
	}
	
	/// <summary>
	/// Coin amount for a charge product. It reads DATA element 603020000 plus the last four digits
	/// of tableID (506010020 gives 603020020). It returns count[0] of the first ITEM_GAIN entry
	/// whose itemID[0] is 1000000, or 0 when no such entry exists.
	/// </summary>
	public static int GetChargeCoinValueByTableID(uint tableID)
	{
		uint iDataID = 603020000 + (tableID % 10000) ;
		int num_ItemGain_itemID1_Count	= 0 ;
		BF2TableElementData DATA = BF2Table.shared.GetElement_DATA(iDataID) ;
		if(DATA == null)
			return 0 ;
		foreach(TableElementDataBase data in DATA.datas)
		{		
			if(data.GetDATAType() == enTABLE_ELEMENT_DATA_TYPE.ITEM_GAIN)
			{
				if( ((data as TableElementDataItemGain).itemID)[0] == 1000000 )
				{
					num_ItemGain_itemID1_Count = (data as TableElementDataItemGain).count[0] ;
					break ;
				}
			}
		}
		
		return num_ItemGain_itemID1_Count ;
	}
	
	/// <summary>
	/// Result callback for a restore started in OnRestoreSuccess. On success it shows a dialog only
	/// for UIID 506020010, reloading the main menu when MainMenuManager exists and reopening the
	/// shop otherwise.
	/// </summary>
	private void RestoreGoods_Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT result, object param1)
	{
		if(result == enPACKET_HANDLER_RESTORE_GOODS_RESULT.SUCCESS)
		{
			BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(ConvertIapIDToTableID(request_RestoreIapID)) ;
			if(tableEquip != null)
			{
				if(tableEquip.UIID == 506020010)
				{
					if(MainMenuManager.shared != null)
					{
						GUIGlobalDialog.Create_Confirm(new DelegateMethod_Dialog_Btn(ReLoadMainMenu)).Show(405060090) ;
					}
					else
					{
						GUIGlobalDialog.Create_Confirm(new DelegateMethod_Dialog_Btn(ReOpenMainShopCategoryUI)).Show(405060090) ;
					}
				}
			}
		}
		else if(result == enPACKET_HANDLER_RESTORE_GOODS_RESULT.CONNECT_FAIL)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060290) ;
		}
		else
		{
			GUIGlobalDialog.Create_Confirm(null).Show(405060120) ;
		}
	}
	
	/// <summary>
	/// Result callback for TryIAPDATAToServer; it works on the last queue entry, which is the one
	/// that was sent.
	/// </summary>
	private void BuyGoods_Result(enPACKET_HANDLER_BUY_GOODS_RESULT result, object param1)
	{
		if(listIAP.Count == 0)
			return ;
		
		bRequested = false ;
		if(result == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			UserInAppPurchaseItem item = listIAP[listIAP.Count - 1] ;
			BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(ConvertIapIDToTableID(item.iapID)) ;
			
			// 결제에 성공하였을 경우 다이얼로그를 띄어준다.
			if(tableEquip != null)
			{
				// Takes the fifth digit from the right: 506010020 % 100000 = 10020, / 10000 = 1;
				// 506020010 gives 2 and 506030010 gives 3.
				uint shopCategory = (uint)(tableEquip.UIID % 100000 / 10000) ;
				if(shopCategory == 1)
				{
					int chargeCoin = GetChargeCoinValueByTableID(tableEquip.UIID) ;
					if(chargeCoin != 0)
					{
						// 선물 메시지로
						if (item.reciver != null && item.reciver.Length >= 2) {
							// A receiver of at least two characters switches to the gift wording
							// that names the receiver.
							string strBuy = BF2Table.shared.GetElement_STRING (401060310).AppendFormat (0, item.reciver, chargeCoin);
							GUIGlobalDialog.Create_Confirm (null).Show (401060310, strBuy);
						} 
						else {
							string strCoin = BF2Table.shared.GetElement_STRING(405060080).AppendFormat((byte)0, chargeCoin) ;
							GUIGlobalDialog.Create_Confirm(null).Show(405060080, strCoin) ;
						}
						
						SESoundManager.shared.PlayClip(enSoundType.GUI, 33);
					}
				}
				else if(tableEquip.UIID == 506020010)	// 어항 확장권
				{
					//선물 메시지로
					if (item.reciver != null && item.reciver.Length >= 2) {
						string strBuy = BF2Table.shared.GetElement_STRING (401060360).AppendFormat (0, item.reciver);
						GUIGlobalDialog.Create_Confirm (null).Show (401060360, strBuy);
					} else {
						
						if(MainMenuManager.shared != null)
						{
							GUIGlobalDialog.Create_Confirm(new DelegateMethod_Dialog_Btn(ReLoadMainMenu)).Show(405060090) ;
						}
						else
						{
							GUIGlobalDialog.Create_Confirm(new DelegateMethod_Dialog_Btn(ReOpenMainShopCategoryUI)).Show(405060090) ;
						}
					}
				}
				else if(shopCategory == 3)	// 액션상품
				{
					SESoundManager.shared.PlayClip(enSoundType.GUI, 33);
					string strBunus = string.Empty ;
					BF2TableElementData dataBonus = null ;
					if(tableEquip.UIID == 506030010)
					{
						// UIID 506030010 reads one bonus count from a fixed DATA element; other
						// action products read two counts from 603030000 plus the UIID's last two
						// digits.
						dataBonus = BF2Table.shared.GetElement_DATA(603030015) ;
						strBunus = BF2Table.shared.GetElement_STRING(405060190).AppendFormat((byte)0, ((dataBonus.datas[0] as TableElementDataItemGain).count[0])) ;
						GUIGlobalDialog.Create_Confirm(null).Show(405060190, strBunus) ;
					}
					else
					{
						dataBonus = BF2Table.shared.GetElement_DATA(603030000 + (tableEquip.UIID % 100)) ;
						strBunus = BF2Table.shared.GetElement_STRING(405060200).AppendFormat((byte)0,
						                                                                      ((dataBonus.datas[0] as TableElementDataItemGain).count[0]),
						                                                                      ((dataBonus.datas[1] as TableElementDataItemGain).count[0])) ;
						GUIGlobalDialog.Create_Confirm(null).Show(405060200, strBunus) ;
					}
				}
				
			}
			
			// On success the entry is removed and saved before the delegate runs and the store
			// purchase is consumed, and then the next receipt is sent.
			string sid = listIAP[listIAP.Count - 1].iapID;
			listIAP.RemoveAt(listIAP.Count - 1) ;
			SaveToLocal() ;
			
			// 구매 성공 델리게이트 호출
			if(delegatePurchaseComplete != null)
				delegatePurchaseComplete(tableEquip) ;
			
			SEInAppPurchase.shared.consumeItem(sid);
			
			// Records whether another send started, so an empty queue leaves it false.
			bRequested = TryIAPDATAToServer() ;
		}
		else if(result == enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL)
		{
			// A connection failure keeps the entry for a later send, except on GOOGLE, where the
			// whole queue is dropped.
			if (listIAP[listIAP.Count - 1].reciver != null &&		
			    listIAP[listIAP.Count - 1].reciver.Length >= 2) {
				
				// 선물 에러로 간주.
				GUIGlobalDialog.Create_Confirm( null ).Show( 401060380 );
				
			}
			else {
				GUIGlobalDialog.Create_Confirm( null ).Show( 405060070 );
			}
			// For google, if fail then clear it.
			if (BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE) {
				listIAP.Clear ();
			}		
		}
		else
		{
			// Any other result removes, saves and consumes the entry without starting the next
			// send.
			string sid = listIAP[listIAP.Count - 1].iapID;
			listIAP.RemoveAt(listIAP.Count - 1) ;
			
			SaveToLocal() ;
			
			GUIGlobalDialog.Create_Confirm(null).Show(401060290) ;
			
			SEInAppPurchase.shared.consumeItem(sid);
		}
	}
	
	/// <summary>
	/// 리스트에 아이템을 추가하고, IAPDATA를 서버로 보낸다.
	/// </summary>
	public void AddItem(string iapID, string transactionID, string receiptDATA)
	{
		string strGiftTargetPlayer = string.Empty;
		if(null != MainShopCategoryUI.shared)
		{
			strGiftTargetPlayer = MainShopCategoryUI.shared.strGiftReciver;
		}
		if(BF2Global.shared.isCommercial() == false)
			Debug.Log("UserInAppPurchaseInfo.AddItem = " + iapID) ;
		// Inserting at index 0 keeps the oldest receipt at the end, where TryIAPDATAToServer takes
		// it.
		listIAP.Insert(0, new UserInAppPurchaseItem(BF2Global.serviceMarket, iapID, transactionID, receiptDATA, strGiftTargetPlayer)) ;
		SaveToLocal() ;
		
		// If a send is already in flight, the new entry waits until BuyGoods_Result chains to it.
		if(bRequested == false)
			this.TryIAPDATAToServer() ;
		
		// The shop's gift receiver is cleared after use unless bGiftFriend_FishCoin is set.
		if(null != MainShopCategoryUI.shared
			&& false == MainShopCategoryUI.shared.bGiftFriend_FishCoin )
		{
			MainShopCategoryUI.shared.strGiftReciver = string.Empty;
		}
	}
	
	private bool TryIAPDATAToServer()
	{
		// 보낼 데이타가 없는 경우
		if(listIAP.Count == 0)
			return false ;
		
		UserInAppPurchaseItem item = listIAP[listIAP.Count - 1] ;
		
		BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(ConvertIapIDToTableID(item.iapID)) ;
		// iapID에 해당하는 아이템정보가 없을 경우 재귀하여 IAPDATA을 보낸다.
		if(tableEquip == null)
		{
			// Entries whose product ID maps to no equip table are dropped and the next one is
			// tried; the recursion goes as deep as the run of such entries.
			listIAP.RemoveAt(listIAP.Count - 1) ;
			SaveToLocal() ;
			return TryIAPDATAToServer() ;
		}
		
		bRequested = true ;
		PacketHandler_BuyGoods.BuyGoods_ForIAP(tableEquip.ItemInfo.GoodsCode, item.iapData1, item.iapData2, item.reciver, BuyGoods_Result);
		return true;
	}
	
	/// <summary>
	/// iapData1에 해당하는 아이템을 리스트에서 제거한다.
	/// </summary>
	public void RemoveItem(string iapData1)
	{
		// Loops over a copy so entries can be removed from listIAP inside the loop; every entry
		// with a matching iapData1 is removed.
		UserInAppPurchaseItem[] items = listIAP.ToArray() ;
		for(int i = 0 ; i < items.Length ; ++i)
		{
			if(items[i].iapData1.Equals(iapData1))
				listIAP.Remove(items[i]) ;
		}
		SaveToLocal() ;
	}
	
	public bool Save(BinaryWriter binaryWriter)
	{
		int version = 0 ;
		// File layout: a version int, the account ID block keyed by encryptSeed, the entry count,
		// then each entry in list order.
		binaryWriter.Write(version) ;
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter) ;
		binaryWriter.Write(listIAP.Count) ;
		foreach(UserInAppPurchaseItem item in listIAP)
		{
			item.Save(binaryWriter) ;
		}
		
		return true;
	}
	
	public bool Load(SEBinaryReader binaryReader)
	{
		int version = binaryReader.ReadInt32() ;
		// If the account ID block fails its check, loading stops before listIAP is cleared, so the
		// queue in memory is kept.
		if(AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)
			return false ;
		
		listIAP.Clear() ;
		int count = binaryReader.ReadInt32() ;
		for(int i = 0 ; i < count ; ++i)
		{
			UserInAppPurchaseItem item = new UserInAppPurchaseItem() ;
			item.Load(binaryReader) ;
			listIAP.Add(item) ;
		}
		
		return true ;
	}
			
	/// <summary>
	/// 구매 내역을 파일에 저장
	/// </summary>
	public void SaveToLocal()
	{
		// Nothing is written without an account, and on GOOGLE the file is never written;
		// LoadFromLocal never reads it there either.
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return ;

		if (BF2Global.serviceMarket != enSERVICE_MARKET.GOOGLE) {	 // for safe
			// Write
			if(Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserInAppPurchaseInfoPath(AccountInfo.shared.GetAccountFileID())))
				Debug.Log("UserInAppPurchaseInfo Write Scuccess") ;
			else
				Debug.LogError("UserInAppPurchaseInfo Write Failed!") ;
		}
	}
	
	/// <summary>
	/// 파일에서 구매 정보를 불러온다.
	/// </summary>
	public bool LoadFromLocal()
	{
		if (BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE)		// for safe
			return false;


		// Stays false for a missing file, a failed decrypt or a failed Load.
		bool loadSuccess = false ;	// 해킹으로 로드에 실패하여도 SyncToServer가 호출되어 체크하지 못하는 문제 처리

		// File이 존재하는지 확인후 읽는다.
		if(File.Exists(BF2FilePath.GetUserInAppPurchaseInfoPath(AccountInfo.shared.GetAccountFileID())))
		{
			SEBinaryReader binaryReader ;
			if(Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetUserInAppPurchaseInfoPath(AccountInfo.shared.GetAccountFileID())))
			{
				if(Load(binaryReader) == true)
				{
					Debug.Log("UserInAppPurchaseInfo LoadFromLocal Success") ;
					loadSuccess = true;
				}
				binaryReader.Close() ;
			}
			else
				Debug.LogError("UserInAppPurchaseInfo LoadFromLocal Failed!") ;
		}
		else
		{
			Debug.Log("There is not UserInAppPurchaseInfo") ;
		}
	
		return loadSuccess;
	}
	
	/// <summary>
	/// 서버에 의해 보정된 게임머니 적용되기 전에 InApp 으로 물건 구매 사용 여부
	/// 1: 게임머니 구매 한 번이라도 사용.
	/// 0: 게임머니 구매 안함.
	/// 게임머니 적용 전에 구매 할 경우 PreventDataVerify return value 가 AccountNumCoin 보다 작을 수 있어서 유저 데이터가 초기화 될 수 있음.
	/// </summary>
	public void SetbPurchaseOccur(bool bPurchaseOccur_)
	{
		bPurchaseOccur = bPurchaseOccur_;
		SaveToLocal();
	}
	
	public bool GetbPurchaseOccur()
	{
		return bPurchaseOccur;
	}	
	
	// Destory
	////////////////////////////////////////////////////////////////////////////////
	void OnDestroy()
	{
		// Singleton
		shared = null ;
		
		// Unregistering is skipped when the store singleton is already gone.
		if(SEInAppPurchase.shared != null)
		{
			SEInAppPurchase.shared.DelHandler(this) ;	
		}
	}
	
	private bool Confirm_DialogApprovedUseFailed()
	{
		return true ;
	}
	
	/// <summary>
	/// actionResult_ : 서버와 싱크 결과 ( 성공 : true, 실패 : false)
	/// 아이템을 남김없이 구매했을 경우 true
	/// </summary>
	public void SyncToServer(System.Action<bool> actionResult_)
	{
		// The callback is stored for the sync; when nothing is queued it is called with true at
		// once.
		actionResult = actionResult_ ;
		
		// 보낼 물건이 없을 경우
		if(false == TryIAPDATAToServer())
		{
			if(actionResult != null)
			{
				actionResult(true) ;
			}
		}
	}
}

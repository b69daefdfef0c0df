/*
 * Keeps one persistent gift-box handler that reacts to server events. After a successful login or
 * a gift-arrived notice it asks the server for the gift box. When the box arrives it claims
 * daily-coin gifts at once and records whether a new-gift notice should be shown. A claim starts
 * in ReceiveGift, which picks the gift by serial number and passes requestSend_ReceiveGift to
 * RequestIfLogin. The RECEIVE_GIFT reply then writes the granted goods code into that gift, and
 * ShowReceivedGift builds the confirm dialog. The pending gift sits in gift_requestReceive between
 * the send and the reply, and is cleared on reply or disconnect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;


public class UserGiftBoxInfo : BFPacketHandler
{
	private System.Action	actionComplete ;
	/// <summary>
	/// Gift picked by ReceiveGift and held until the RECEIVE_GIFT reply or a disconnect clears it;
	/// requestSend_ReceiveGift only sends when it is non-null.
	/// </summary>
	private Gift			gift_requestReceive ;
	private ulong			request_sn ;
	/// <summary>
	/// One-shot flag, set from UpdateGifts whenever a gift box arrives and consumed by
	/// CheckNewGiftAndNotice.
	/// </summary>
	private bool			bNewGiftOn ;

	// Get
	////////////////////////////////////////////////////////////////////////////////
	public static UserGiftBoxInfo shared = null;	// Singleton
	/// <summary>
	/// Registers the latest instance as shared and keeps its GameObject across scene loads, so gift
	/// events are still handled after a scene change.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Singleton
		shared = this ;
		
		// DontDestroyOnLoad
		DontDestroyOnLoad(this.gameObject) ;
	}
	
	// Request receive gift
	////////////////////////////////////////////////////////////////////////////////
	public void ReceiveGift(ulong sn)
	{
		if(BFProxyServer.shared.Server.IsLogin == false)
			return;
			
		// 아직 데이터 요청 받기 전에 보낸 경우에는 무시
		if(BFProxyServer.shared.Server.Me.Gifts == null)
			return;
		
		// Find requested gift
		foreach(Gift gift in BFProxyServer.shared.Server.Me.Gifts.Values)
		{
			// Matching is by GiftSN over the dictionary values; when nothing matches, the field is
			// left unchanged.
			if(gift.GiftSN == sn)
			{
				gift_requestReceive = gift ;
			}
		}
		
		RequestIfLogin(requestSend_ReceiveGift) ;
	}
	
	/// <summary>
	/// Returns true only when the claim packet was sent, with the RECEIVE_GIFT waiting entry pushed
	/// just before it. With no connection, an empty box or no selected gift, actionComplete runs
	/// instead.
	/// </summary>
	private bool requestSend_ReceiveGift(bool bConnect)
	{
		if(bConnect)
		{
			if(BFProxyServer.shared.Server.Me.Gifts.Count > 0 && this.gift_requestReceive != null)
			{
				// Set event data
				GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.RECEIVE_GIFT) ;
				
				// Send receive gift packet
				BFProxyServer.shared.Server.Me.ReceiveGift(this.gift_requestReceive.GiftSN) ;
				return true ;
			}
			else
			{
				if(actionComplete != null)
					actionComplete() ;
			}
		}
		else
		{
			if(actionComplete != null)
				actionComplete() ;
		}
		
		return false ;
	}
	
	/// <summary>
	/// Builds the confirm dialog for a claimed gift from its goods entries. A single entry gets a
	/// message chosen by its item kind; several entries are joined into one comma-separated list.
	/// </summary>
	private void ShowReceivedGift(Gift gift)
	{
		List<BF2GoodsInfo> goodsItems = BF2Table.shared.GetGoodsInfo(gift.GoodsCode) ;
		if(goodsItems == null)
			return ;
				
		BF2TableElementString eleFish = BF2Table.shared.GetElement_STRING(403040090) ;
		BF2TableElementString eleCoin = BF2Table.shared.GetElement_STRING(401040530) ;
		BF2TableElementString eleItemCount = BF2Table.shared.GetElement_STRING(409040270) ;
		
		
		// Item code 1000000 shows its count, 1000003 shows the coin label with the count, and
		// other items need an ownTable entry; anything else shows no dialog.
		if(goodsItems.Count == 1)
		{
			BF2TableElementItemInfo itemInfo = BF2Table.shared.GetItemInfo(goodsItems[0].ItemCode) ;
			if(itemInfo == null)
				return ;

			if(goodsItems[0].ItemCode == 1000000)	// 생선
			{
				string strValue = BF2Table.shared.GetElement_STRING(401060340).AppendFormat((byte)0, gift.SenderNickname, goodsItems[0].Count) ;
				GUIGlobalDialog.Create_Confirm(null).Show(401060340, strValue) ;
			}							
			else if(goodsItems[0].ItemCode == 1000003)
			{
				string strValue = eleCoin.GetString() + " " + eleItemCount.AppendFormat((byte)0, goodsItems[0].Count.ToString()) ;
				string strTitle = BF2Table.shared.GetElement_STRING(401060430).AppendFormat((byte)0, gift.SenderNickname, strValue) ;
				GUIGlobalDialog.Create_Confirm(null).Show(401060430, strTitle) ;
			}
			else if(itemInfo.ownTable != null)
			{
				if(itemInfo.ownTable.UIID == 506020010)	// 어항 확장권
				{
					string strValue = BF2Table.shared.GetElement_STRING(401060370).AppendFormat((byte)0, gift.SenderNickname) ;
					GUIGlobalDialog.Create_Confirm(null).Show(401060370, strValue) ;
				}
				else
				{
					string strTitle = BF2Table.shared.GetElement_STRING(401060430).AppendFormat((byte)0, gift.SenderNickname, itemInfo.EleStrName.GetString()) ;
					GUIGlobalDialog.Create_Confirm(null).Show(401060430, strTitle) ;
				}
			}			
		}
		else if(goodsItems.Count > 0)
		{
			string strValue = string.Empty ;
			BF2TableElementItemInfo itemInfo = null ;
			
			// Entries with no item info, or with no ownTable and neither special code, are
			// skipped; if all are skipped the string stays empty and no dialog appears.
			for(int i = 0 ; i < goodsItems.Count ; ++i)
			{
				itemInfo = BF2Table.shared.GetItemInfo(goodsItems[i].ItemCode) ;
				if(itemInfo == null)
					continue ;

				// 아이템 이름
				if(goodsItems[i].ItemCode == 1000000)	// 생선
				{
					strValue += goodsItems[i].Count.ToString() + eleFish.GetString() ;
				}							
				else if(goodsItems[i].ItemCode == 1000003)
				{
					strValue += eleCoin.GetString() + " " + eleItemCount.AppendFormat((byte)0, goodsItems[i].Count.ToString()) ;
				}
				else if(itemInfo.ownTable != null)
				{
					strValue += itemInfo.EleStrName.GetString() ;
				}
				else
				{
					continue ;
				}
				
				// 구분자
				if((i+1)<goodsItems.Count)
					strValue += ", " ;
			}
			
			if(strValue == string.Empty)
				return ;

			// 알림창 표시
			string strTitle = BF2Table.shared.GetElement_STRING(401060430).AppendFormat(0, gift.SenderNickname, strValue) ;
			GUIGlobalDialog.Create_Confirm(null).Show(401060430, strTitle) ;
		}
	}
	
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2) ;
		
		switch(code)
		{
			case NOTIFY_EVENT_CODE.LOGIN:
			{
				if(retCode == 0) // success
				{
					// send "get gift box"
					BFProxyServer.shared.Server.GetGiftBox() ;
				}
				break ;
			}
			
			case NOTIFY_EVENT_CODE.RECEIVE_GIFT:
			{
				// Replies are ignored unless a response is awaited; the flag is cleared first, so
				// a second reply does nothing.
				if(!bWaitingResponse)
					break ;
					
				bWaitingResponse = false ;
				if(gift_requestReceive != null)
				{
					if(retCode == 0)
					{
						// param1 carries the granted goods codes; only the first one is written
						// into the gift before it is shown.
						List<uint> goodsCounts = (List<uint>)param1 ;
						if(goodsCounts.Count > 0)
						{
							gift_requestReceive.GoodsCode = goodsCounts[0] ;
							this.ShowReceivedGift(gift_requestReceive) ;
							
						}
						gift_requestReceive = null ;
					}
					else
					{
						if(actionComplete != null)
							actionComplete() ;
						gift_requestReceive = null ;
					}
					
					// The community's gift list is refreshed after both success and failure.
					UserMessengerCommunity.shared.UpdateGifts() ;
				}
				break ;
			}
			
			case NOTIFY_EVENT_CODE.GET_GIFT_BOX:
			{
				if(retCode == 0)
				{
					Dictionary<ulong, Gift> gifts = BFProxyServer.shared.Server.Me.Gifts ;

					// 지급 상풍 오픈 알림창 표시되도록 bNewGiftOn 를 true로 세팅 하고, Community에서 선물 개수 확인하여 처리.
					bNewGiftOn = UserMessengerCommunity.shared.UpdateGifts();

					// Gifts of type CHARGE_COIN_EVERYDAY are claimed at once through the server
					// object, bypassing ReceiveGift and gift_requestReceive.
					foreach(Gift gift in gifts.Values)
					{
						// check "매일 10코인을 지급합니다." message has been sent.
						if(gift.GiftType == GIFT_TYPE.CHARGE_COIN_EVERYDAY)
						{
							BFProxyServer.shared.Server.ReceiveGift(gift.GiftSN) ;
						}
					}
					
				}
				break ;
			}
			
			case NOTIFY_EVENT_CODE.NOTIFY_GIFT_ARRIVED:
			{
				// send "get gift box"
				BFProxyServer.shared.Server.GetGiftBox() ;
				break ;
			}
			
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			{
				// A claim cut off by a disconnect counts as failed: actionComplete runs and the
				// pending gift is dropped.
				if(bWaitingResponse && gift_requestReceive != null)
				{
					if(actionComplete != null)
						actionComplete() ;
					gift_requestReceive = null ;
				}
				bWaitingResponse = false ;
				break ;
			}
		}
	}
	
	/// <summary>
	/// The flag is cleared before the null and empty checks, so the notice is offered at most once
	/// per gift-box update, even when this returns false.
	/// </summary>
	public bool CheckNewGiftAndNotice(DelegateMethod_Dialog_Btn btn)
	{
		// 지급 상품 선물 오픈 알림창 표시가 가능한 지 체크
		if(!bNewGiftOn)
			return false ;

		// 플래그 초기화
		bNewGiftOn = false ;
		
		
		if(BFProxyServer.shared.Server.Me == null)
			return false;
		
		if(BFProxyServer.shared.Server.Me.Gifts == null)
			return false;
			
		if(BFProxyServer.shared.Server.Me.Gifts.Count == 0)
			return false ;

		string giftTitle = BF2Table.shared.GetElement_STRING(411060050).GetString() ;
		foreach(Gift gift in BFProxyServer.shared.Server.Me.Gifts.Values)
		{
			// Each pass overwrites the title, so the dialog names only the sender of the last gift
			// enumerated.
			giftTitle = BF2Table.shared.GetElement_STRING(411060050).AppendFormat((byte)0, gift.SenderNickname) ;			
		}

		// 창 표시
		GUIGlobalDialog.Create_Confirm(btn).Show(411060050, giftTitle) ;
		bNewGiftOn = false ;

		return true;
	}
	
	protected override void OnDestroy()
	{
		// During application quit, both the base cleanup and the singleton reset are skipped.
		if(BF2Global.bOnApplicationQuit)
			return ;
			
		base.OnDestroy();
				
		// Singleton
		shared = null ;		
	}
}

/*
 * Both entry points go through Create, which refuses a sale while another handler object exists.
 * They then fill the fields for one kind of sale and pass requestSend_SellItem to the base
 * Request. The static CreateCount acts as the shared lock: Awake raises it as AddComponent builds
 * the component, and OnDestroy lowers it when Result destroys the object. bInventory picks both
 * the packet that is sent and the reply code that is accepted. Result turns the retCode into the
 * callback's outcome before destroying the handler.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

/// <summary>
/// Sells one aquarium object or fish, or one inventory slot, to the server. One sale can be in
/// flight at a time; the result reports the sold item's serial (aquarium) or null (inventory).
/// </summary>
public class PacketHandler_SellItem : BFPacketHandler
{
	private Action<enPACKET_HANDLER_SELL_GOODS_RESULT, object> actionResult = null;

	private bool	bInventory;
	private byte	aquaNum;
	private bool	bFish;
	private ulong	sn;
	private byte	invenNum;
	private byte	slotNum;
	private byte	itemCnt;

	public static int CreateCount = 0;

	public static void SellItem_AquaObj(byte aquaNum, bool bFish, ulong sn, Action<enPACKET_HANDLER_SELL_GOODS_RESULT, object> actionResult)
	{
		// Null means Create refused the sale and has already called back with CONNECT_FAIL.
		PacketHandler_SellItem packetHandler = Create(actionResult);
		if(packetHandler == null)
		{
			return;
		}
		packetHandler.aquaNum = aquaNum;
		packetHandler.bFish = bFish;
		packetHandler.sn = sn;
		packetHandler.Request(packetHandler.requestSend_SellItem);
	}

	public static void SellItem_Inventory(byte invenNum, byte slotNum, byte itemCnt, Action<enPACKET_HANDLER_SELL_GOODS_RESULT, object> actionResult)
	{
		PacketHandler_SellItem packetHandler = Create(actionResult);
		if(packetHandler == null)
		{
			return;
		}
		packetHandler.bInventory = true;
		packetHandler.invenNum = invenNum;
		packetHandler.slotNum = slotNum;
		packetHandler.itemCnt = itemCnt;
		packetHandler.Request(packetHandler.requestSend_SellItem);
	}

	/// <summary>
	/// A second sale while one is in flight is refused at once with CONNECT_FAIL.
	/// </summary>
	static PacketHandler_SellItem Create(Action<enPACKET_HANDLER_SELL_GOODS_RESULT, object> actionResult)
	{
		if(CreateCount > 0)
		{
			if(actionResult != null)
			{
				actionResult(enPACKET_HANDLER_SELL_GOODS_RESULT.CONNECT_FAIL, null);
			}
			return null;
		}
		PacketHandler_SellItem packetHandler = new GameObject("PacketHandler_SellItem").AddComponent<PacketHandler_SellItem>();
		packetHandler.actionResult = actionResult;
		return packetHandler;
	}

	protected override void Awake()
	{
		// Runs inside AddComponent, so by the time Create returns the count is already 1 and a
		// second sale is refused.
		CreateCount++;
		base.Awake();
	}

	private void Result(enPACKET_HANDLER_SELL_GOODS_RESULT nResult)
	{
		if(actionResult != null)
		{
			// An inventory sale reports null; sn is never set on that path and stays 0.
			actionResult(nResult, bInventory ? null : (object)sn);
			actionResult = null;
		}
		DestroyImmediate(gameObject);
	}

	private bool Cancel()
	{
		Result(enPACKET_HANDLER_SELL_GOODS_RESULT.CONNECT_FAIL);
		return true;
	}

	private bool requestSend_SellItem(bool bConnected)
	{
		if(bConnected)
		{
			if(bInventory)
			{
				GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.SELL_ITEM_IN_INVENTORY);
				BFProxyServer.shared.Server.SellItemInInventory(invenNum, slotNum, itemCnt);
			}
			else
			{
				GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.SELL_ITEM_IN_AQUARIUM);
				BFProxyServer.shared.Server.SellItemInAquarium(aquaNum, bFish, sn);
			}
			return true;
		}

		OpenRetryDialog(requestSend_SellItem, Cancel);
		return false;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch(code)
		{
		case NOTIFY_EVENT_CODE.SELL_ITEM_IN_AQUARIUM:
		case NOTIFY_EVENT_CODE.SELL_ITEM_IN_INVENTORY:
			// Drops replies of the other kind. For example, with bInventory true, a
			// SELL_ITEM_IN_AQUARIUM reply gives true != false and is skipped.
			if(bWaitingResponse == false || bInventory != (code == NOTIFY_EVENT_CODE.SELL_ITEM_IN_INVENTORY))
				break;

			bWaitingResponse = false;
			// Any nonzero retCode counts as FAIL.
			Result(retCode == 0 ? enPACKET_HANDLER_SELL_GOODS_RESULT.SUCCESS : enPACKET_HANDLER_SELL_GOODS_RESULT.FAIL);
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if(bWaitingResponse)
			{
				Result(enPACKET_HANDLER_SELL_GOODS_RESULT.CONNECT_FAIL);
			}
			bWaitingResponse = false;
			break;
		}
	}

	protected override void OnDestroy()
	{
		// Pairs with Awake on every destroy, including the one in Result, so the next sale can
		// start as soon as a result is reported.
		CreateCount--;
		base.OnDestroy();
	}
}

/*
 * Builds one throwaway GameObject per restore, whose component keeps the call's arguments and
 * callback, and hands requestSend_RestoreGoods to the base Request. Once connected, it shows the
 * waiting marker and sends the receipt data. If it is not connected, a retry dialog can run the
 * same send again or cancel it. ServerEventHandler waits for the matching reply or a disconnect.
 * Result then answers the callback once and destroys the object, so no state is shared between
 * requests.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

/// <summary>
/// Asks the server to give again goods a store receipt shows as paid but that never arrived. The
/// result reports the coins the goods gave.
/// </summary>
public class PacketHandler_RestoreGoods : BFPacketHandler
{
	private Action<enPACKET_HANDLER_RESTORE_GOODS_RESULT, object> actionResult = null;

	private uint	goodsCode;
	private string	iapData1;
	private string	iapData2;
	private byte	version;

	public static void RestoreGoods_ForIAP(uint goodsCode, string iapData1, string iapData2, int version, Action<enPACKET_HANDLER_RESTORE_GOODS_RESULT, object> actionResult)
	{
		PacketHandler_RestoreGoods packetHandler = new GameObject("PacketHandler_RestoreGoods").AddComponent<PacketHandler_RestoreGoods>();
		packetHandler.actionResult = actionResult;
		packetHandler.goodsCode = goodsCode;
		packetHandler.iapData1 = iapData1;
		packetHandler.iapData2 = iapData2;
		// The cast keeps only the low 8 bits, so a version of 257 is sent as 1.
		packetHandler.version = (byte)version;
		packetHandler.Request(packetHandler.requestSend_RestoreGoods);
	}

	private void Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT nResult, object param1)
	{
		if(actionResult != null)
		{
			actionResult(nResult, param1);
			// Cleared before the destroy so that a second Result cannot call back again.
			actionResult = null;
		}
		DestroyImmediate(gameObject);
	}

	private bool Cancel()
	{
		Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT.CONNECT_FAIL, null);
		return true;
	}

	private bool requestSend_RestoreGoods(bool bConnected)
	{
		if(bConnected)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.RESTORE_GOODS);
			BFProxyServer.shared.Server.RestoreGoods(goodsCode, iapData1, iapData2, 0, version);
			return true;
		}

		OpenRetryDialog(requestSend_RestoreGoods, Cancel);
		return false;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch(code)
		{
		case NOTIFY_EVENT_CODE.RESTORE_GOODS:
			// Replies that arrive when no request is outstanding are ignored, such as one coming
			// after a disconnect has already failed the call.
			if(bWaitingResponse == false)
				break;

			bWaitingResponse = false;
			if(retCode == 0)
			{
				Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT.SUCCESS, param2);
			}
			else
			{
				Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT.FAIL, null);
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if(bWaitingResponse)
			{
				Result(enPACKET_HANDLER_RESTORE_GOODS_RESULT.CONNECT_FAIL, null);
			}
			bWaitingResponse = false;
			break;
		}
	}
}

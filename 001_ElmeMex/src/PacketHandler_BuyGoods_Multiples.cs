/*
 * Buys several goods in one server request; the only shown entry is for aquarium objects. The
 * codes are wrapped in MultipleGoods records that share one extra byte and are sent as
 * BuyMultipleGoods or, with a coupon, BuyMultipleGoods2. On a successful reply the handler pushes
 * one pair of aquarium update codes per goods code, then counts each arriving update notice as one
 * finished item through Result. Result forwards every outcome to the callback and destroys the
 * object once the count reaches the number of codes or on any failure, which lowers the static
 * CreateCount that blocks a second concurrent batch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class PacketHandler_BuyGoods_Multiples : BFPacketHandler
{
    /// <summary>
    /// Called once per finished item, not once per batch. The two object parameters carry the
    /// notice's param1 and param2, or nulls.
    /// </summary>
    private Action <enPACKET_HANDLER_BUY_MULTIPLES_RESULT, object, object> actionResult = null;

    private uint[] goodsCodes;
    /// <summary>
    /// Counts Result calls; compared with goodsCodes.Length to decide when to destroy the object.
    /// </summary>
    private int resultCount = 0;
    private byte extra;

    private bool bAquaObj = false;
    private uint couponID;

    /// <summary>
    /// Live-instance count, raised in Awake and lowered in OnDestroy. A nonzero value makes the
    /// entry answer CONNECT_FAIL at once.
    /// </summary>
    public static int CreateCount = 0;

    public static void BuyGoods_Multiples_AquaObj(byte aquaNum, uint[] goodsCodes, uint couponID, Action<enPACKET_HANDLER_BUY_MULTIPLES_RESULT, object, object> actionResult)
    {
        if (CreateCount > 0) {
            if(actionResult != null)
                actionResult(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.CONNECT_FAIL, null, null);
        }
        else {
            GameObject goObj = new GameObject("BuyGoods_Multiples");
            PacketHandler_BuyGoods_Multiples packetHandler = goObj.AddComponent<PacketHandler_BuyGoods_Multiples>();
            
            packetHandler.actionResult = actionResult;
            packetHandler.goodsCodes = goodsCodes;
            packetHandler.extra = aquaNum;
            packetHandler.couponID = couponID;

            packetHandler.Request(packetHandler.requestSend_BuyGoods);
            packetHandler.bAquaObj = true;
        }
    }

    protected override void Awake()
    {
        CreateCount++;
        handleOrder = 99999;
        base.Awake();
    }

    // 상점 구매 결과 알려줌.
    // param1 : object - 아르테미스 유닛 지급 코드 또는 IAP 결제 코드(timestamp)
    private void Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT nResult, object param1, object param2)
    {
        // For 3 goods, the callback runs three times and the object is destroyed after the third
        // call. Only FAIL or CONNECT_FAIL ends the sequence early.
        resultCount++;

        if(actionResult != null) {
            actionResult(nResult, param1, param2);
        }

        if (resultCount == goodsCodes.Length || nResult == enPACKET_HANDLER_BUY_MULTIPLES_RESULT.FAIL || nResult == enPACKET_HANDLER_BUY_MULTIPLES_RESULT.CONNECT_FAIL) {
            actionResult = null;
            DestroyImmediate(gameObject);
        }
    }

    // 구매하지 않고 닫기.
    private bool Cancel()
    {
        Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.CONNECT_FAIL, null, null);
        return true;
    }


    // 상토 아이템 구매 BuyMultipleGoods 패킷 보냄.
    private bool requestSend_BuyGoods(bool bConnected)
    {
        if (bConnected) {
            // This local list shadows the field of the same name, so this.goodsCodes below reads
            // the field.
            List<MultipleGoods> goodsCodes = new List<MultipleGoods>();

            // Example: codes {5, 8} with extra 2 give two records, (5, 2) and (8, 2).
            for (int i=0; i<this.goodsCodes.Length; i++) {
                MultipleGoods goods = new MultipleGoods();
                goods.GoodsCode = this.goodsCodes[i];
                goods.Extra = extra;
                goodsCodes.Add(goods);
            }

            // A zero couponID selects the couponless request and BUY_MULTIPLE_GOODS; any other
            // value sends BuyMultipleGoods2 and waits for BUY_MULTIPLE_GOODS_2.
            if (couponID == 0) {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS);
                BFProxyServer.shared.Server.BuyMultipleGoods(goodsCodes, false);
            }
            else {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS_2);
                BFProxyServer.shared.Server.BuyMultipleGoods2(goodsCodes, couponID);
            }
            return true;
        }

        // When not connected, nothing is sent; a retry dialog can call this method again or run
        // Cancel.
        OpenRetryDialog(requestSend_BuyGoods, Cancel);
        return false;
    }


    // [Physis -> Artemis] 상토 아이템 구매 (MULTIPLE_GOODS) 또는 (BUY_GOODS). (1107)
    // [Artemis -> Physis] BUY_MULTIPLE_GOODS에 대한 패킷 (1302)
    // [Artemis -> Physis] 어항에 어항 꾸미기 요소 갱신 알림 (NOTIFY_AQUA_OBJECT_UPDATED). (1110)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS:
        case NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS_2:
            if(bWaitingResponse == false)
                break;

            bWaitingResponse = false;

            if (retCode == 0) {
                if (bAquaObj) {
                    // Two codes push four entries, one aquarium code and one object code per item,
                    // so two notices are expected to finish the batch.
                    for (int i=0; i<goodsCodes.Length; i++) {
                        GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED);
                        GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED);
                    }
                }
            }
            else {
                // A failed reply ends the whole batch, because Result destroys the object on FAIL
                // regardless of resultCount.
                Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.FAIL, null, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED:
            if (bAquaObj) {
                // Each notice pops one pending entry of the other kind and counts as one item.
                GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED);
                Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.SUCCESS, null, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED:
            if (bAquaObj) {
                GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED);
                Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.SUCCESS, param1, param2);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            // CONNECT_FAIL on disconnect also ends the batch early.
            if(bWaitingResponse) {
                Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT.CONNECT_FAIL, null, null);
            }
            bWaitingResponse = false;
            break;
        }
    }

    protected override void OnDestroy()
    {
        CreateCount--;
        base.OnDestroy();
    }
}

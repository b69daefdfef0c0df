/*
 * Runs one shop purchase against the server as a temporary handler object. A static entry creates
 * a GameObject with this component, copies the purchase fields onto it and starts the request.
 * ServerEventHandler then walks the server's replies: an IAP purchase waits for a completion
 * notice, and character or aquarium purchases wait for a follow-up update notice before reporting.
 * Result hands the outcome to the caller's callback at most once and destroys the object, which
 * lowers the static CreateCount that the guarded entries check so only one purchase runs at a
 * time.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

public class PacketHandler_BuyGoods : BFPacketHandler
{
    /// <summary>
    /// Caller's callback; Result clears it after the first call so it cannot fire twice.
    /// </summary>
    private Action <enPACKET_HANDLER_BUY_GOODS_RESULT, object> actionResult = null;

    private uint goodsCode;
    private string iapData1;
    private string iapData2;
    private string reciver;
    private byte extra;

    private bool bBuyAquaObject = false;
    private bool bBuyCharacter = false;

    /// <summary>
    /// Zero means no coupon and selects BuyGoods with the BUY_GOODS event; any other value selects
    /// BuyGoods2 with the BUY_GOODS_2 event.
    /// </summary>
    private uint couponID;

    /// <summary>
    /// Number of live handlers of this type, raised in Awake and lowered in OnDestroy. The
    /// Character, AquaObj and plain entries refuse with CONNECT_FAIL while it is above zero.
    /// </summary>
    public static int CreateCount = 0;

    /// <summary>
    /// Unlike the other entries, this one skips the CreateCount check and fills reciver and both
    /// IAP strings. A non-empty iapData1 makes the success path wait for
    /// NOTIFY_BUY_GOODS_COMPLETED.
    /// </summary>
    public static void BuyGoods_ForIAP(uint goodsCode, string iapData1, string iapData2, string reciver, Action<enPACKET_HANDLER_BUY_GOODS_RESULT, object> actionResult)
    {
        GameObject goObj = new GameObject("PacketHandler_BuyGoods_ForIAP");
        // AddComponent runs Awake at once, so CreateCount is already raised before the fields
        // below are set.
        PacketHandler_BuyGoods packetHandler = goObj.AddComponent<PacketHandler_BuyGoods>();

        packetHandler.actionResult = actionResult;
        packetHandler.goodsCode = goodsCode;
        packetHandler.iapData1 = iapData1;
        packetHandler.iapData2 = iapData2;
        packetHandler.reciver = reciver;
        packetHandler.Request(packetHandler.requestSend_BuyGoods);
    }

    public static void BuyGoods_Character(uint goodsCode, uint couponID, Action<enPACKET_HANDLER_BUY_GOODS_RESULT, object> actionResult)
    {
        // The refusal is reported synchronously through the callback, and no object is created.
        if (CreateCount > 0) {
            if(actionResult != null)
                actionResult(enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL, null);
        }
        else {
            GameObject goObj = new GameObject("PacketHandler_BuyGoods_Character");
            PacketHandler_BuyGoods packetHandler = goObj.AddComponent<PacketHandler_BuyGoods>();

            packetHandler.actionResult = actionResult;
            packetHandler.goodsCode = goodsCode;
            packetHandler.iapData1 = null;
            packetHandler.iapData2 = null;
            packetHandler.bBuyCharacter = true;
            packetHandler.couponID = couponID;
            packetHandler.Request(packetHandler.requestSend_BuyGoods);
        }
    }

    public static void BuyGoods_AquaObj(byte aquaNum, uint goodsCode, uint couponID, Action<enPACKET_HANDLER_BUY_GOODS_RESULT, object> actionResult)
    {
        if (CreateCount > 0) {
            if(actionResult != null)
                actionResult(enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL, null);
        }
        else {
            GameObject goObj = new GameObject("PacketHandler_BuyGoods_AquaObj");
            PacketHandler_BuyGoods packetHandler = goObj.AddComponent<PacketHandler_BuyGoods>();

            packetHandler.actionResult = actionResult;
            packetHandler.goodsCode = goodsCode;
            packetHandler.iapData1 = null;
            packetHandler.iapData2 = null;
            // aquaNum reaches the server as the extra byte of the BuyGoods call.
            packetHandler.extra = aquaNum;
            packetHandler.bBuyAquaObject = true;
            packetHandler.couponID = couponID;
            packetHandler.Request(packetHandler.requestSend_BuyGoods);
        }
    }

    public static void BuyGoods(uint goodsCode, uint couponID, Action<enPACKET_HANDLER_BUY_GOODS_RESULT, object> actionResult)
    {
        if (CreateCount > 0) {
            if(actionResult != null)
                actionResult(enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL, null);
        }
        else {
            GameObject goObj = new GameObject("PacketHandler_BuyGoods");
            PacketHandler_BuyGoods packetHandler = goObj.AddComponent<PacketHandler_BuyGoods>();
            
            packetHandler.actionResult = actionResult;
            packetHandler.goodsCode = goodsCode;
            packetHandler.iapData1 = null;
            packetHandler.iapData2 = null;
            packetHandler.couponID = couponID;
            packetHandler.Request(packetHandler.requestSend_BuyGoods);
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
    private void Result(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
    {
        if(actionResult != null) {
            actionResult(nResult, param1);
            actionResult = null;
        }
        // The callback runs before the object is destroyed, so CreateCount is still raised inside
        // it. A guarded purchase started from the callback therefore gets CONNECT_FAIL.
        DestroyImmediate(gameObject);
    }

    // 구매하지 않고 닫기.
    private bool Cancel()
    {
        // Serves as the retry dialog's cancel action: it reports CONNECT_FAIL and returns true.
        Result(enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL, null);
        return true;
    }


    // 상토 아이템 구매 BuyGood 패킷 보냄.
    private bool requestSend_BuyGoods(bool bConnected)
    {
        // When not connected, nothing is sent and the method returns false. A retry dialog can
        // call this method again or run Cancel.
        if (bConnected) {
            if(!BF2Global.shared.isCommercial())
                Debug.Log("BFProxyServer.shared.Server.BuyGoods = " + goodsCode);

            if (couponID == 0) {
                // The expected reply code is pushed on the shared waiting-response object before
                // the packet goes out.
                GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.BUY_GOODS);
                BFProxyServer.shared.Server.BuyGoods(goodsCode, iapData1, iapData2, extra, false, reciver);
            }
            else {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.BUY_GOODS_2);
                BFProxyServer.shared.Server.BuyGoods2(goodsCode, iapData1, iapData2, extra, couponID, reciver);
            }

            return true;
        }

        OpenRetryDialog(requestSend_BuyGoods, Cancel);
        return false;
    }


    // [Physis -> Artemis] 상토 아이템 구매 (MULTIPLE_GOODS) 또는 (BUY_GOODS). (1107)
    // [Artemis -> Physis] BUY_GOODS에 대한 패킷. 아이템을 획득하기 위해서 IAP 등의 추가적인 말차가 필요한 경우, 결제를 위해서 클라이언트는 Apple Store 와 통신하고 이후 IAP 결과를 처리하기 위한 다음 PACKET이 전달된다. (1000)
    // [Physis -> Artemis] IAP 결제 완료 후 상태 전송(Physis ->) (NOTIFY_BUY_GOODS_COMPLETED). (1113)
    // [Artemis -> Physis] 캐릭터 목록 갱신 (NOTIFY_CHARACTER_UPDATED). (1108)
    // [Artemis -> Physis] 어항에 어항 꾸미기 요소 갱신 알림 (NOTIFY_AQUA_OBJECT_UPDATED). (1110)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.BUY_GOODS:
        case NOTIFY_EVENT_CODE.BUY_GOODS_2:
            // Replies that arrive while this handler is not waiting are ignored.
            if(bWaitingResponse == false)
                break;
            
            bWaitingResponse = false;

            if ((uint)param1 == 231 && retCode == 120121034) // SPD_BUY_RETRY_VERIFY 에러는 유저는 아이템을 받고 perpg쪽으로 넘어가기 때문에 무시한다.
                retCode = 0;

            if(retCode == 0) {
                // Success keeps the handler waiting so that a later completion notice is still
                // accepted; a purchase with no iapData1 is ended at once by Result anyway.
                bWaitingResponse = true;
                
                // A null or empty iapData1 means there is no store payment step, so success is
                // reported now with no parameter.
                if (iapData1 == null || iapData1.Length == 0) {
                    Result(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, null);
                }
                else {
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_BUY_GOODS_COMPLETED);
                }
            }
            else {
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.FAIL, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_BUY_GOODS_COMPLETED:
            if(bWaitingResponse == false)
                break;
            
            bWaitingResponse = false;

            if (retCode == 0) {
                // After the completion notice, a character purchase waits for
                // NOTIFY_CHARACTER_UPDATED and an aquarium object purchase waits for either of two
                // update notices. Any other purchase succeeds here and passes param1 on.
                if (bBuyCharacter) {
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_CHARACTER_UPDATED);
                }
                else if (bBuyAquaObject) {
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED);
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED);
                }
                else {
                    Result(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, param1);
                }
            }
            else {
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.FAIL, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_CHARACTER_UPDATED:
            if (bBuyCharacter) {
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED:
            if (bBuyAquaObject) {
                // Whichever of the two aquarium notices arrives first ends the purchase and pops
                // the other notice's pending code.
                GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED);
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, null);
            }
            break;
        case NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED:
            if (bBuyAquaObject) {
                GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.NOTIFY_AQUARIUM_UPDATED);
                // This order passes param1 to the callback, while the aquarium notice passes null.
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, param1);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            // A disconnect fails the purchase only while a reply is awaited.
            if(bWaitingResponse) {
                Result(enPACKET_HANDLER_BUY_GOODS_RESULT.CONNECT_FAIL, null);
            }
            bWaitingResponse = false;
            break;
        }
    }

    protected override void OnDestroy()
    {
        // Pairs with the increment in Awake; DestroyImmediate in Result runs this synchronously.
        CreateCount--;
        base.OnDestroy();
    }
}

/*
 * Asks the server to move one fish, identified by sn, from one aquarium to another. While another
 * move handler is alive, the entry refuses with CONNECT_FAIL and zeros. Otherwise it creates the
 * handler, stores both aquarium numbers and sn, and sends the request. The MOVE_FISH reply or a
 * disconnect ends in Result, which echoes the stored aquarium numbers and sn back to the callback
 * with the outcome and destroys the object.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

public class PacketHandler_MoveFish : BFPacketHandler
{
    private Action <enPACKET_HANDLER_MOVE_FISH_RESULT, byte, byte, ulong> actionResult = null;

    private byte aquaNum, toAquaNum;
    private ulong sn;

    /// <summary>
    /// Raised in Awake and lowered in OnDestroy, so only one move runs at a time.
    /// </summary>
    public static int CreateCount = 0;

    public static void MoveFish(byte aquaNum, byte toAquaNum, ulong sn, Action<enPACKET_HANDLER_MOVE_FISH_RESULT, byte, byte, ulong> actionResult)
    {
        if (CreateCount > 0) {
            if(actionResult != null) {
                // The refusal reports zeros, not the requested values.
                actionResult(enPACKET_HANDLER_MOVE_FISH_RESULT.CONNECT_FAIL, 0, 0, 0);
            }
        }
        else {
            GameObject goObj = new GameObject("PacketHandler_MoveFish");
            PacketHandler_MoveFish packetHandler = goObj.AddComponent<PacketHandler_MoveFish>();
            
            packetHandler.actionResult = actionResult;
            packetHandler.aquaNum = aquaNum;
            packetHandler.toAquaNum = toAquaNum;
            packetHandler.sn = sn;
            packetHandler.Request(packetHandler.requestSend_MoveFish);
        }
    }

    protected override void Awake()
    {
        CreateCount++;
        base.Awake();
    }

    private void Result(enPACKET_HANDLER_MOVE_FISH_RESULT nResult)
    {
        if(actionResult != null) {
            // The stored request values are echoed back so the callback can tell which fish the
            // result is for.
            actionResult(nResult, aquaNum, toAquaNum, sn);
            actionResult = null;
        }
        DestroyImmediate(gameObject);
    }

    private bool Cancel()
    {
        Result(enPACKET_HANDLER_MOVE_FISH_RESULT.CONNECT_FAIL);
        return true;
    }


    private bool requestSend_MoveFish(bool bConnected)
    {
        if (bConnected) {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.MOVE_FISH);
            // The server call takes sn before the target aquarium, unlike the entry's parameter
            // order.
            BFProxyServer.shared.Server.MoveFish(aquaNum, sn, toAquaNum);
            return true;
        }
        
        // When not connected, the retry dialog either resends or runs Cancel, which reports
        // CONNECT_FAIL.
        OpenRetryDialog(requestSend_MoveFish, Cancel);
        return false;
    }

    // [Physis -> Artemis] 어항 사이의 물고기 이동 요청. 신규 클라이언트가 아닌 경우 쿨타임이 확인(1401)
    // [Artemis -> Physis] 어항 사이의 물고기 이동 처리 결과 (1401)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.MOVE_FISH:
            if(bWaitingResponse == false)
                break;

            bWaitingResponse = false;

            if (retCode == 0) {
                bWaitingResponse = true;
                Result(enPACKET_HANDLER_MOVE_FISH_RESULT.SUCCESS);
            }
            else {
                // Any nonzero retCode becomes FAIL; the code itself is not passed on.
                Result(enPACKET_HANDLER_MOVE_FISH_RESULT.FAIL);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            if(bWaitingResponse) {
                Result(enPACKET_HANDLER_MOVE_FISH_RESULT.CONNECT_FAIL);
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

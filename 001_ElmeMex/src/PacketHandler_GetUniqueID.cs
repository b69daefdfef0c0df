/*
 * Fetches a guest unique ID from the server for a callback. The entry creates the handler object
 * and first runs a login check. Only a passing check sends GetGuestID; otherwise the callback gets
 * FAIL at once. On success the GET_GUEST_ID reply passes param1 as the ID string. Every path ends
 * in Result, which calls the callback at most once and destroys the object. No instance count is
 * kept, so several requests may run side by side.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

public class PacketHandler_GetUniqueID : BFPacketHandler
{
    private Action <enPACKET_HANDLER_GET_UNIQUE_ID, string> actionResult = null;

    public static void GetUniqueID(Action <enPACKET_HANDLER_GET_UNIQUE_ID, string> actionResult)
    {
        GameObject goObj = new GameObject("PacketHandler_GetUniqueID");
        PacketHandler_GetUniqueID packetHandler = goObj.AddComponent<PacketHandler_GetUniqueID>();

        packetHandler.actionResult = actionResult;
        GUIGlobalLoginCheck.LoginCheck(packetHandler.GetUniqueID_LoginCheckResult);
    }
    
    private void GetUniqueID_LoginCheckResult(bool bResult)
    {
        // A failed login check skips the request entirely and destroys the handler.
        if(bResult)
            Request(requestSend_Get);
        else
            Result (enPACKET_HANDLER_GET_UNIQUE_ID.FAIL, string.Empty);
    }
    
    protected override void Awake()
    {
        base.Awake();
    }

    private void Result(enPACKET_HANDLER_GET_UNIQUE_ID nResult, string uniqueID)
    {
        if(actionResult != null) {
            actionResult(nResult, uniqueID);
            actionResult = null;
        }
        DestroyImmediate(gameObject);
    }

    private bool Cancel()
    {
        // Cancel passes null while the other failure paths pass string.Empty, so a FAIL may carry
        // either.
        Result(enPACKET_HANDLER_GET_UNIQUE_ID.FAIL, null);
        return true;
    }

    private bool requestSend_Get(bool bConnected)
    {
        if (bConnected) {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_GUEST_ID);
            BFProxyServer.shared.Server.GetGuestID();
            return true;
        }
        
        // When not connected, the retry dialog can resend the request or cancel it.
        OpenRetryDialog(requestSend_Get, Cancel);
        return false;
    }

    // [Physis -> Artemis] 게스트 unique id 요청 (1020)
    // [Artemis -> Physis] 게스트 unique id (1020)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.GET_GUEST_ID:
            if(bWaitingResponse == false)
                break;

            bWaitingResponse = false;

            if (retCode == 0) {
                // param1 is cast to string, so a non-string param1 on success throws
                // InvalidCastException.
                Result(enPACKET_HANDLER_GET_UNIQUE_ID.SUCCESS, (string)param1);
            }
            else {
                Result(enPACKET_HANDLER_GET_UNIQUE_ID.FAIL, string.Empty);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            if(bWaitingResponse) {
                Result(enPACKET_HANDLER_GET_UNIQUE_ID.FAIL, string.Empty);
            }
            bWaitingResponse = false;
            break;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

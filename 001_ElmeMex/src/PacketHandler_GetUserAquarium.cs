/*
 * Loads another user's aquarium by user name and aquarium number. The entry sends GetUserAquarium
 * through Request. The GET_USER_AQUARIUM reply hands param1 as UserAquarium and param2 as a byte
 * list to the callback, together with retCode. Failures pass nulls with the nonzero code, and a
 * disconnect while waiting reopens the retry dialog instead of failing. CreateCount tracks live
 * instances, but the entry does not check it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class PacketHandler_GetUserAquarium : BFPacketHandler
{
    private Action <UserAquarium, List<byte>, uint> actionResult = null;

    string userName;
    byte aquaNum;

    public static int CreateCount = 0;

    public static void GetUserAquarium(string userName, byte aquaNum, Action <UserAquarium, List<byte>, uint> actionResult)
    {
        GameObject goObj = new GameObject("PacketHandler_GetUserAquarium");
        PacketHandler_GetUserAquarium packetHandler = goObj.AddComponent<PacketHandler_GetUserAquarium>();
        
        packetHandler.userName = userName;
        packetHandler.aquaNum = aquaNum;
        packetHandler.actionResult = actionResult;
        packetHandler.Request(packetHandler.requestSend_GetUserAquarium);
    }

    protected override void Awake()
    {
        CreateCount++;
        base.Awake();
    }

    private void Result(UserAquarium userAquarium, List<byte> aquas, uint retCode)
    {
        if(actionResult != null) {
            actionResult(userAquarium, aquas, retCode);
            actionResult = null;
        }
        DestroyImmediate(gameObject);
    }

    private bool Cancel()
    {
        // Cancel reports null data with a fixed nonzero code rather than a server retCode.
        Result(null, null, 99999999);
        return true;
    }


    private bool requestSend_GetUserAquarium(bool bConnected)
    {
        if (bConnected) {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_USER_AQUARIUM);
            BFProxyServer.shared.Server.GetUserAquarium(userName, aquaNum);
            return true;
        }
        
        OpenRetryDialog(requestSend_GetUserAquarium, Cancel);
        return false;
    }

    // [Physis -> Artemis] 유저 어항 정보 요청 (1320)
    // [Artemis -> Physis] 유저 어항 정보 요청 결과 (1310)
    // [Artemis -> Physis] 어항 당 상점 아이템 정보 갱신 결과 (1112)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.GET_USER_AQUARIUM:
            if(bWaitingResponse == false)
                break;

            bWaitingResponse = false;

            if (retCode == 0) {
                bWaitingResponse = true;

                // The as casts give null instead of throwing if a parameter has another type.
                Result(param1 as UserAquarium, param2 as List<byte>, retCode);
            }
            else {
                Result(null, null, retCode);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            if(bWaitingResponse) {
                // A disconnect during the wait offers a resend or Cancel rather than reporting
                // failure.
                OpenRetryDialog(requestSend_GetUserAquarium, Cancel);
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

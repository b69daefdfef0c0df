/*
 * Asks the server to turn fish happy time into coins for a batch of fish and totals the coins on
 * the client. FishesCreateCoin sends one CreateCoin request per FishCreateCoinData in a single
 * pass. Each CREATE_COIN reply is matched to the entry at responsedCount, so replies are taken to
 * arrive in send order. When every reply is in, or on disconnect, Result passes NOTIFY, the coin
 * total and the updated array to the callback and destroys the handler.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

/// <summary>
/// One fish's request. After a successful reply, happyTime is rewritten to the leftover time.
/// </summary>
public class FishCreateCoinData
{
    public byte aquaNum;
    public enFISH_GRADE grade;
    public ulong sn;
    public uint happyTime;
}

public class PacketHandler_FishCreateCoin : BFPacketHandler
{
    public static int CreateCount = 0;

    private Action <enPACKET_HANDLER_FISH_CREATE_COIN_RESULT, uint, FishCreateCoinData[]> actionResult = null;

    private FishCreateCoinData[] datas;
    private uint totalGainCoin;

    private int waitingResponseCount;
    private int responsedCount;

    public static void FishesCreateCoin(FishCreateCoinData[] datas, Action <enPACKET_HANDLER_FISH_CREATE_COIN_RESULT, uint, FishCreateCoinData[]> actionResult)
    {
        // While another batch is running, the caller gets NOTIFY with zero coins and a null array.
        if (CreateCount > 0) {
            if(actionResult != null) {
                actionResult(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT.NOTIFY, 0, null);
            }
            return;
        }

        // An empty array returns without calling the callback.
        if (datas.Length == 0)
            return;

        GameObject goObj = new GameObject("PacketHandler_FishCreateCoin");
        PacketHandler_FishCreateCoin packetHandler = goObj.AddComponent<PacketHandler_FishCreateCoin>();

        packetHandler.actionResult = actionResult;
        packetHandler.datas = datas;
        
        packetHandler.RequestIfLogin(packetHandler.requestSend_FishesCreateCoin);
    }

    protected override void Awake()
    {
        CreateCount++;
        base.Awake();
    }


    private void Result(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT nResult)
    {
        if(actionResult != null) {
            actionResult(nResult, totalGainCoin, datas);
            actionResult = null;
        }
        DestroyImmediate(gameObject);
    }


    private bool Cancel()
    {
        Result(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT.NOTIFY);
        return true;
    }


    private bool requestSend_FishesCreateCoin(bool bConnected)
    {
        if (bConnected) {
            for (int i=0; i<datas.Length; i++) {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.CREATE_COIN);
                BFProxyServer.shared.Server.CreateCoin(datas[i].aquaNum, datas[i].sn, datas[i].happyTime);
            }
            // Set after the sends; the count of replies that must arrive before Result runs.
            waitingResponseCount = datas.Length;
            responsedCount = 0;
            return true;
        }

        // When not connected, no retry dialog is offered; Cancel reports NOTIFY at once with a
        // zero total.
        Cancel();
        return false;
    }

    // [Physis -> Artemis] 물고기 코인 생성 (1509)
    // [Artemis -> Physis] 물고기에 대한 코인 생성 처리 결과 (1509)
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code) {
        case NOTIFY_EVENT_CODE.CREATE_COIN:
            if (retCode == 0) {
                BF2TableElementData dataFishCreateTime = BF2Table.shared.GetElement_DATA(603000060);
                BF2TableElementData dataFishCreateCoin = BF2Table.shared.GetElement_DATA(603000070);
                // Both table rows are indexed by fish grade: the first gives the time per step
                // (requireTimeMin) and the second gives the coins per step. Example: happyTime
                // 250, requireTimeMin 60 and 3 coins per step give 250/60 = 4 steps, so 12 coins
                // are added and happyTime becomes 250 % 60 = 10.
                int requireTimeMin = (dataFishCreateTime.datas[(int)datas[responsedCount].grade] as TableElementDataInt).iValue;
                int createCoinCount = (int)(datas[responsedCount].happyTime / requireTimeMin) * (dataFishCreateCoin.datas[(int)datas[responsedCount].grade] as TableElementDataInt).iValue;

                datas[responsedCount].happyTime = (datas[responsedCount].happyTime % (uint) requireTimeMin);
                totalGainCoin += (uint)createCoinCount;
            }
            // A failed reply still advances the index, so that fish keeps its happyTime and adds
            // no coins.
            responsedCount ++;
            if (responsedCount >= waitingResponseCount) {
                bWaitingResponse = false;
                Result(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT.NOTIFY);
            }
            break;
        case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            if(bWaitingResponse) {
                Result(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT.NOTIFY);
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

/*
 * Sends one action request with an id and four parameters and reports success or failure to a
 * callback. DoAction creates a throwaway GameObject, stores the arguments and calls Request. The
 * send delegate then pushes a waiting indicator and sends the action, or opens a retry dialog when
 * there is no connection. The DO_ACTION notification ends the request and destroys the object, and
 * for some action ids a success may also show a confirmation dialog.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class PacketHandler_Action : BFPacketHandler
{
    public static void DoAction(System.Action<bool> actionResult_, byte actionId, uint param1, uint param2, uint param3, uint param4)
    {
        GameObject obj = new GameObject("PacketHandler_Action");
        PacketHandler_Action pkt = obj.AddComponent<PacketHandler_Action>();
        pkt.actionResult = actionResult_;
        pkt.actionId = actionId;
        pkt.actionParam1 = param1;
        pkt.actionParam2 = param2;
        pkt.actionParam3 = param3;
        pkt.actionParam4 = param4;
        
        pkt.Request(pkt.requestSend_DoAction);
    }

    System.Action<bool> actionResult;

    byte actionId;
    uint actionParam1;
    uint actionParam2;
    uint actionParam3;
    uint actionParam4;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The callback runs at most once. Destroying the host then unregisters this handler through
    /// OnDestroy.
    /// </summary>
    void Result(bool bSuccess)
    {
        if (actionResult != null)
        {
            actionResult(bSuccess);
            actionResult = null;
        }

        DestroyImmediate(this.gameObject);
    }
    

    /// <summary>
    /// Bound to the dialog's other button, so declining a retry ends the request as a failure.
    /// </summary>
    bool Cancel()
    {
        Result(false);

        return true;
    }

    /// <summary>
    /// Returning true after sending tells the base class a reply is awaited. When there is no
    /// connection, the retry dialog resends through Request.
    /// </summary>
    bool requestSend_DoAction(bool bConnected)
    {
        if (bConnected)
        {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.DO_ACTION);
            BFProxyServer.shared.Server.DoAction(actionId, actionParam1, actionParam2, actionParam3, actionParam4);
            return true;
        }
        else
        {
            OpenRetryDialog(requestSend_DoAction, Cancel);
        }

        return false;
    }

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);

        switch (code)
        {
            case NOTIFY_EVENT_CODE.DO_ACTION:
                // Notifications that arrive while this instance has no pending request are
                // ignored.
                if (bWaitingResponse)
                {
                    bWaitingResponse = false;

                    if (retCode == 0u)
                    {
                        bWaitingResponse = true;
                        Result(true);
                        
                        // actionId 2 picks a table entry by actionParam1 from 1 to 5, and ids 3, 4
                        // and 5 each have a fixed entry. A dialog appears only when the first item
                        // gain's first item id is 1000000 and no LoadingManager exists.
                        BF2TableElementData data = null;
                        if( actionId == 2 ) {
                            if (actionParam1 == 1) data = BF2Table.shared.GetElement_DATA(602000080);
                            else if (actionParam1 == 2 ) data = BF2Table.shared.GetElement_DATA(602000070);
                            else if (actionParam1 == 3 ) data = BF2Table.shared.GetElement_DATA(602000060);
                            else if (actionParam1 == 4 ) data = BF2Table.shared.GetElement_DATA(602000050);
                            else if (actionParam1 == 5 ) data = BF2Table.shared.GetElement_DATA(602000040);
                        }
                        else if( actionId == 4 ) {
                            data = BF2Table.shared.GetElement_DATA(602000100);
                        }
                        else if( actionId == 3 ) {
                            data = BF2Table.shared.GetElement_DATA(602000090);
                        }
                        else if( actionId == 5 ) {
                            data = BF2Table.shared.GetElement_DATA(602000110);
                        }
                        
                        if (data != null && data.datas.Length > 0)
                        {
                            TableElementDataItemGain itemGain = data.datas[0] as TableElementDataItemGain;
                            if (itemGain != null && itemGain.itemID.Length > 0 && itemGain.itemID[0] == 1000000u)
                            {
                                string str = BF2Table.shared.GetElement_STRING(411060070u).AppendFormat(0, itemGain.count[0]);

                                if( LoadingManager.shared == null ) {
                                    GUIGlobalDialog.Create_Confirm().Show(411060070u, str);
                                }

                            }
                        }

                    }
                    else
                    {
                        Result(false);
                    }
                }
                break;
            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                // A disconnect during a pending request offers a retry instead of failing. The
                // flag is cleared either way, and a successful resend sets it again.
                if (bWaitingResponse)
                {
                    OpenRetryDialog(requestSend_DoAction, Cancel);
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

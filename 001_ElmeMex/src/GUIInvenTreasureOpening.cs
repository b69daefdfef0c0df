/*
 * Uses an inventory treasure item on the server and shows what it yielded. Open creates a host
 * GameObject and starts a login check; on success requestSend_UseItem sends the use request, and
 * ServerEventHandler turns the USE_ITEM reply into a gacha confirmation, a reward dialog from
 * Setup, or Cancel. Cancel reports false to actionTreasureResult and destroys the object, while
 * the reward dialog reports true when touched after three seconds. The component stays disabled
 * until Setup, so FixedUpdate only counts display time once the dialog exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ElmeMex.Game.BigFish2.ServerPacket;
using ElmeMex.Game.BigFish2;

public class GUIInvenTreasureOpening : BFPacketHandler
{
    //보물상자 랜덤 아이템 획득 리스트 보여주기...
    private List<uint> gainItemID = new List<uint>();
    private List<int> gainItemCount = new List<int>();
    private GUIGlobalDialog dialog;
    private AnimationPlay aniTreasureBox;
    /// <summary>
    /// Receives false from Cancel and true from TouchBegin; the gacha path destroys the object
    /// without calling it.
    /// </summary>
    private Action<bool> actionTreasureResult;

    private UserInvenItem invenItem;
    /// <summary>
    /// Item id captured when the request is sent, so the reply is matched to the equip row of the
    /// item that was actually used.
    /// </summary>
    private uint requested_boxID = 0;

    private bool bSetupComplete = false;
    /// <summary>
    /// Seconds the reward dialog has been shown; touches close it only once this reaches 3.
    /// </summary>
    private float fShowTime = 0f;

    public static void Open(UserInvenItem invenItem, Action<bool> actionTreasureResult)
    {
		GameObject obj = new GameObject("GUIInvenTreasureOpening");
		GUIInvenTreasureOpening script = obj.AddComponent<GUIInvenTreasureOpening>();
        script.invenItem = invenItem;
        script.actionTreasureResult = actionTreasureResult;
        script.TryUseItem();
    }

    protected override void Awake()
    {
        handleOrder = -99999;
        base.Awake();
        // Disabled here so FixedUpdate stays idle until Setup re-enables it.
        this.enabled = false;
    }

    protected override void OnDestroy()
    {
        if(BF2Global.bOnApplicationQuit)
            return;
        base.OnDestroy();
    }

    private void LoginCheckResult(bool bResult)
    {
        if(bResult)
        {
            Request(requestSend_UseItem);
        }
        else
        {
            Cancel();
        }
    }

    /// <summary>
    /// Passed to Request and to OpenRetryDialog; with no connection it opens a retry dialog that
    /// can call this method again or Cancel, and it reports false.
    /// </summary>
    private bool requestSend_UseItem(bool bConnect)
    {
        if(bConnect)
        {
            requested_boxID = invenItem.id;
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.USE_ITEM);
            BFProxyServer.shared.Server.UseItem((byte)invenItem.realTab, (byte)invenItem.realSlot, 1);
            return true;
        }
        else
        {
            OpenRetryDialog(requestSend_UseItem, Cancel);
        }
        return false;
    }

    /// <summary>
    /// Returns bool so it fits the same callback slot as requestSend_UseItem in OpenRetryDialog.
    /// </summary>
    private bool Cancel()
    {
        if(actionTreasureResult != null)
        {
            actionTreasureResult(false);
        }
        DestroyImmediate(this.gameObject);
        return true;
    }

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);
        switch(code)
        {
            case NOTIFY_EVENT_CODE.USE_ITEM:
            // Replies that arrive when no request is pending are ignored, and the flag is cleared
            // before handling so a repeated reply is dropped.
            if(bWaitingResponse == false)
                break;
            bWaitingResponse = false;
            if(retCode == (uint)ElmeMex.Game.BigFish2.NP_GCC_RESULT_CODE.SUCCESS)
            {
                // On success param1 carries the item code whose goods list describes the rewards;
                // a missing goods list or a missing equip row for the used box ends in Cancel.
                uint itemCode = (uint)param1;
                List<BF2GoodsInfo> listGoodsInfo = BF2Table.shared.GetGoodsInfo(itemCode);
                UserInventoryInfo.shared.CheckInventoryLastGainItemFoodUser(listGoodsInfo);
        
                if(listGoodsInfo != null)
                {
					BF2TableElementEquip equip = BF2Table.shared.GetElement_EQUIP(requested_boxID);
					if(equip == null)
					{
						Cancel();
					}
                    else if(equip.GetEquipSub() == enTABLE_EQUIP_SUB.EVENT_GACHA)
					{
						Setup_ForGacha(listGoodsInfo);
					}
					else
					{
						Setup(listGoodsInfo);
					}
				}
				else
				{
					Cancel();
				}
            }
            else
            {
                Cancel();
            }
            break;

            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            // A disconnect only matters while a reply is pending; then the user may resend the
            // request or cancel.
            if(bWaitingResponse)
            {
                OpenRetryDialog(requestSend_UseItem, Cancel);
            }
            bWaitingResponse = false;
            break;
        }
    }

    private void TryUseItem()
    {
        GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult);
    }

    /// <summary>
    /// The confirm text is formatted with the name of the first goods entry that has an item-info
    /// row; if no entry has one, itemName stays empty.
    /// </summary>
    private void Setup_ForGacha(List<BF2GoodsInfo> listGoodsInfo)
    {
        string itemName = string.Empty;
        for(int i = 0; i < listGoodsInfo.Count; ++i)
        {
            BF2TableElementItemInfo itemInfo = BF2Table.shared.GetItemInfo(listGoodsInfo[i].ItemCode);
            if(itemInfo == null)
                continue;

            itemName = itemInfo.EleStrName.GetString();
            break;
        }
        GUIGlobalDialog.Create_Confirm().Show(405060220, BF2Table.shared.GetElement_STRING(405060220).AppendFormat(0, itemName));
        SESoundManager.shared.PlayClip(enSoundType.CHARACTER, (int)enUICharacterEffectString.GACHA_BUY_CONFIRM);
        DestroyImmediate(this.gameObject);
    }


    private void Setup(List<BF2GoodsInfo> listGoodsInfo)
    {
        dialog = GUIGlobalDialog.Create();
        dialog.deleBeginMethod_Intercept = TouchBegin;
        dialog.Show(0, 600, 400);
        aniTreasureBox = AnimationPlay.CreateAnimationPlay(dialog.panel, BF2FilePath.BUILTIN + "EFFECT/MINIGAME_TREASURE_OPEN.ANI", 6);
        aniTreasureBox.bEndAnimation = false;
        aniTreasureBox.SetMaxLoopCnt(1);
        aniTreasureBox.SetPosition(0f, 0f);
        SETextMesh_Play playTextMesh = SETextMesh_Play.CreateTextMeshPlay(dialog.panel, 401040130, 0);
        playTextMesh.SetCenterAlignment();
        playTextMesh.SetPosition(0f, -165f);
        float posY = 70f;
        for(int i = 0; i < listGoodsInfo.Count; ++i)
        {
            BF2TableElementItemInfo itemInfo = BF2Table.shared.GetItemInfo(listGoodsInfo[i].ItemCode);
            if(itemInfo == null)
                continue;
            SETextMesh_Play playTextMesh_ = null;
            // Code 1000000 uses text 401040140 formatted with the count only, and every other item
            // uses 401040150 with its name and count.
            if(listGoodsInfo[i].ItemCode == 1000000)
            {
                playTextMesh_ = SETextMesh_Play.CreateTextMeshPlay(dialog.panel, 401040140);
                playTextMesh_.textMesh.SetAppendFormatInTable(0, listGoodsInfo[i].Count);
            }
            else
            {
                playTextMesh_ = SETextMesh_Play.CreateTextMeshPlay(dialog.panel, 401040150);
                playTextMesh_.textMesh.SetAppendFormatInTable(0, itemInfo.EleStrName.GetString(), listGoodsInfo[i].Count);
            }
            playTextMesh_.SetCenterUpAlignment();
            playTextMesh_.SetPosition(0f, posY);
            // Lines stack from y 70 by each line's height plus 10; e.g. two 24-high lines sit at
            // 70 and 104, and a third would start at 138.
            posY += playTextMesh_.textMesh.GetSize().y + 10;
        }
        bSetupComplete = true;
        this.enabled = true;
    }

    /// <summary>
    /// Intercepts touches on the dialog and returns true whether or not it closes it; touches
    /// before three seconds do nothing.
    /// </summary>
    private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if(fShowTime >= 3f)
        {
            if(actionTreasureResult != null)
            {
                actionTreasureResult(true);
            }
            dialog.Hide();
            DestroyImmediate(this.gameObject);
        }
        return true;
    }

    void FixedUpdate()
    {
        if(bSetupComplete)
        {
            // Inside FixedUpdate, Unity reports the fixed step through Time.deltaTime, so this
            // sums seconds since Setup.
            fShowTime += Time.deltaTime;   
        }
    }
}

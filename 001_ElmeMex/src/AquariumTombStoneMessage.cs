/*
 * Shows the dialog for a dead fish's tombstone and sends the player's choice to the server.
 * CreateAquariumTombStoneMessage adds this component to a new GameObject, stores the
 * CatchedFishInfo and calls Show. Show builds a three-button dialog and publishes it in the static
 * sharedDialog. The yes and neutral buttons look up a price by fish grade, then either send a
 * ResurrectFish request (clean flag false or true) or offer the coin shop. ServerEventHandler
 * applies a successful reply through AquariumPlay and hides the dialog, and the dialog's hide
 * callback destroys this GameObject.
 */
using ElmeMex.Game.BigFish2;
using System;
using System.Text;
using UnityEngine;

public class AquariumTombStoneMessage : BFPacketHandler
{
    /// <summary>
    /// Hides the base member of the same name. Show sets it, OnDestroy clears it, and the reply
    /// handler hides the dialog through it.
    /// </summary>
    public static new GUIGlobalDialog sharedDialog = null;
    private CatchedFishInfo fishInfo;
    /// <summary>
    /// These two flags record which request is in flight. The send methods set them, and
    /// ServerEventHandler reads them to choose how to apply the reply or which send to retry.
    /// </summary>
    private bool bRequest_Resurrect = false;
    private bool bRequest_Clean = false;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Show()
    {
        // Both price rows are indexed by the fish's grade. The first row fills the yes-button
        // label and the second fills the neutral-button label.
        BF2TableElementData coin = BF2Table.shared.GetElement_DATA(603000090);
        BF2TableElementData point = BF2Table.shared.GetElement_DATA(603000080);
        var d = GUIGlobalDialog.Create();
        // The price for this fish's grade becomes format argument 0 of the button text. The cast
        // assumes the entry at that grade is a TableElementDataInt.
        d.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, new DelegateMethod_Dialog_Btn(ON_REVIVAL_OK), 404010080).GetTextMesh_Play().textMesh.SetAppendFormatInTable(0, ((TableElementDataInt)coin.datas[(int)fishInfo.userFishInfo.grade]).iValue);
        d.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, new DelegateMethod_Dialog_Btn(ON_REVIVAL_CLEAN), 404010090).GetTextMesh_Play().textMesh.SetAppendFormatInTable(0, ((TableElementDataInt)point.datas[(int)fishInfo.userFishInfo.grade]).iValue);
        d.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, new DelegateMethod_Dialog_Btn(ON_REVIVAL_CANCEL), 401010020);

        d.Show(404080010, 740.0f, 230.0f);
        d.panel.SetScale(1.0f);
        d.panel.UpdateAnimationRecursively();

        {
            StringBuilder l = new StringBuilder();
            BF2TableElementFish element_fish = BF2Table.shared.GetElement_FISH(fishInfo.userFishInfo.fishID);
            // If the fish has no table entry, the body text and the affection label are skipped.
            // SetCurrentTombStoneFishLevel is also skipped, so the button handlers then read
            // whatever level was stored before.
            if (element_fish != null)
            {
                stUserFishInfo userFishInfo = new stUserFishInfo();
                userFishInfo.SetUserFishInfoFromCatchedFishInfo(fishInfo);
                // Only the unit labels depend on the language: English shows lb/ft and every other
                // language shows kg/cm. Values get two decimals, so 3.5 and 1.2 become "(3.50lb.
                // 1.20ft.)".
                if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
                    l.AppendFormat("({0:f2}lb. {1:f2}ft.)", fishInfo.userFishInfo.GetLocalizeWeight(), fishInfo.userFishInfo.GetLocalizeLength());
                else
                    l.AppendFormat("({0:f2}kg. {1:f2}cm.)", fishInfo.userFishInfo.GetLocalizeWeight(), fishInfo.userFishInfo.GetLocalizeLength());

                // The arguments are the grade shown one-based (grade 0 displays as 1), the fish
                // name without line breaks, the size text built above, and the value of
                // GetFishTombStoneAutoClearDay.
                d.text.textMesh.SetAppendFormatInTable(0, (int)fishInfo.userFishInfo.grade + 1, element_fish.GetElementStrName().GetString_Without_LineDelimiter(), l.ToString(), fishInfo.GetFishTombStoneAutoClearDay());
                d.text.SetCenterUpAlignment();
                d.text.SetWorldPosition(new Vector2(0, -146.0f));

                uint propFrame = 0;
                // The label is chosen by FishAffectionIndex: 2 and 1 each get their own text, and
                // any other value falls to 404080020.
                if (fishInfo.FishAffectionIndex() == 2)
                    propFrame = 404080040;
                else if (fishInfo.FishAffectionIndex() == 1)
                    propFrame = 404080030;
                else
                    propFrame = 404080020;

                // The grade is stored so that ON_REVIVAL_OK and ON_REVIVAL_CLEAN can index the
                // price tables with it after Show has returned.
                AquariumPlay.shared.SetCurrentTombStoneFishLevel((int)fishInfo.userFishInfo.grade);
                SETextMesh_Play text = SETextMesh_Play.CreateTextMeshPlay(d.panel, propFrame);
                text.SetCenterAlignment();
                text.SetWorldPosition(new Vector2(0.0f, 24.0f));
            }
        }

        // The panel is laid out at scale 1 above and reset to scale 0 here, before the dialog's
        // hide callback is attached.
        d.panel.SetScale(0.0f);
        d.panel.UpdateAnimationRecursively();
        // When hiding finishes, HideDialog_End destroys this GameObject, which runs OnDestroy and
        // clears sharedDialog.
        d.deleHide_End = new DelegateMethod_GLOBAL_DIALOG_HIDE_END(HideDialog_End);
        AquariumTombStoneMessage.sharedDialog = d;

        SESoundManager.shared.PlayClip(enSoundType.GUI, 44);
    }

    protected override void OnDestroy()
    {
        // During application quit this returns before the base cleanup and before sharedDialog is
        // cleared.
        if (BF2Global.bOnApplicationQuit == true) return;
        base.OnDestroy();

        AquariumTombStoneMessage.sharedDialog = null;
    }

    private void HideDialog_End()
    {
        UnityEngine.Object.DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// fishInfo must be assigned before Show, because Show reads it immediately.
    /// </summary>
    public static void CreateAquariumTombStoneMessage(CatchedFishInfo info)
    {
        GameObject gameObject = new GameObject("AquariumTombStoneMessage");
        AquariumTombStoneMessage instance = gameObject.AddComponent<AquariumTombStoneMessage>();
        instance.fishInfo = info;
        instance.Show();
    }

    /// <summary>
    /// Returns true when the coin balance covers UseCoin, including exactly. With 100 coins, a cost
    /// of 100 passes and a cost of 101 fails.
    /// </summary>
    private bool CalculateMoney(int UseCoin)
    {
        //코인 비용 계산
        if ((UserProfileInfo.shared.GetCoin() - UseCoin) >= 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// This is the send delegate handed to Request. With a connection, it marks a revive as
    /// pending, registers the wait for RESURRECT_FISH and sends with the clean flag false. Without
    /// one, it opens a retry dialog that gets this same method as its delegate.
    /// </summary>
    private bool requestSend_ResurrectFish(bool bConnect)
    {
        if (bConnect == true)
        {
            bRequest_Resurrect = true;

            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.RESURRECT_FISH);
            BFProxyServer.shared.Server.ResurrectFish((Byte)AquariumPlay.shared.CurrAquariumIndex, fishInfo.sn, false);
            SESoundManager.shared.PlayClip(enSoundType.NPC, 33);

            return true;
        }

        OpenRetryDialog(new DoSendPacketDelegate(requestSend_ResurrectFish));
        return false;
    }

    /// <summary>
    /// Yes button. It prices the revive from table 603000090 at the stored tombstone level. If the
    /// coins cover it, the request goes out and false is returned. Otherwise, or if the table entry
    /// is missing, a yes/no coin-shop prompt appears and true is returned.
    /// </summary>
    private bool ON_REVIVAL_OK()
    {
        //코인 비용 계산
        BF2TableElementData element_data = BF2Table.shared.GetElement_DATA(603000090);
        if (element_data != null && CalculateMoney(((TableElementDataInt)element_data.datas[AquariumPlay.shared.GetCurrentTombStoneFishLevel()]).iValue))
        {
            Request(new DoSendPacketDelegate(requestSend_ResurrectFish));
            return false;
        }
        //코인 충전
        else
        {
            GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(OnOpenCoinShopOK));
            dialog.Show(404070040);
        }

        return true;
    }

    /// <summary>
    /// Same as requestSend_ResurrectFish but with the clean flag true. It also refreshes the
    /// aquarium's total fish count right after sending, before any reply arrives.
    /// </summary>
    private bool requestSend_CleanFish(bool bConnect)
    {
        if (bConnect == true)
        {
            bRequest_Clean = true;

            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.RESURRECT_FISH);
            BFProxyServer.shared.Server.ResurrectFish((Byte)AquariumPlay.shared.CurrAquariumIndex, fishInfo.sn, true);
            SESoundManager.shared.PlayClip(enSoundType.GUI, 41);

            AquariumPlay.shared.RefreshCurrentAquariumPlayTotalFishCount();
            return true;
        }

        OpenRetryDialog(new DoSendPacketDelegate(requestSend_CleanFish));
        return false;
    }
    /// <summary>
    /// Neutral button. It follows the same flow as ON_REVIVAL_OK, but the amount comes from table
    /// 603000080 and still goes through the CalculateMoney coin check.
    /// </summary>
    private bool ON_REVIVAL_CLEAN()
    {
        //포인트 계산
        BF2TableElementData element_data = BF2Table.shared.GetElement_DATA(603000080);
        if (element_data != null && CalculateMoney(((TableElementDataInt)element_data.datas[AquariumPlay.shared.GetCurrentTombStoneFishLevel()]).iValue))
        {
            Request(new DoSendPacketDelegate(requestSend_CleanFish));
            return false;
        }
        //코인부족 충전 알림
        else
        {
            GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(OnOpenCoinShopOK));
            dialog.Show(404070040);
        }

        return true;
    }

    private bool ON_REVIVAL_CANCEL()
    {
        return true;
    }

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        // The base handler runs first for every code, and only then does this switch act.
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code)
        {
            case NOTIFY_EVENT_CODE.RESURRECT_FISH:
                {
                    // A reply is ignored unless bWaitingResponse is set. The flag is cleared
                    // before the result is applied, so a repeated reply is skipped.
                    if (bWaitingResponse == false) break;

                    bWaitingResponse = false;
                    if (retCode == 0)
                    {
                        // On success, a clean moves the fish with destination 255, while a revive
                        // sets lifeTime to 432000 and moves the fish to the current aquarium. Both
                        // then hide the shared dialog, which leads to HideDialog_End destroying
                        // this object.
                        if (bRequest_Clean == true)
                        {
                            AquariumPlay.shared.MoveFishResultApply((Byte)AquariumPlay.shared.CurrAquariumIndex, 255, fishInfo.sn);
                            bRequest_Clean = false;
                            AquariumTombStoneMessage.sharedDialog.Hide();
                        }

                        if (bRequest_Resurrect == true)
                        {
                            fishInfo.lifeTime = 432000;
                            AquariumPlay.shared.MoveFishResultApply((Byte)AquariumPlay.shared.CurrAquariumIndex, (Byte)AquariumPlay.shared.CurrAquariumIndex, fishInfo.sn);
                            bRequest_Resurrect = false;
                            AquariumTombStoneMessage.sharedDialog.Hide();
                        }
                    }
                    else
                    {
                        // Any nonzero retCode clears both pending flags and shows an error confirm
                        // dialog. The tombstone dialog is not hidden here.
                        bRequest_Clean = false;
                        bRequest_Resurrect = false;
                        GUIGlobalDialog dialog = GUIGlobalDialog.Create_Confirm(null);
                        dialog.Show(401060290);
                    }
                    break;
                }

            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                {
                    // On a disconnect while a reply is awaited, the pending flag is cleared and
                    // the matching send is offered again through a retry dialog. In every case
                    // bWaitingResponse ends up false.
                    if (bWaitingResponse == true)
                    {
                        if (bRequest_Clean == true)
                        {
                            bRequest_Clean = false;
                            OpenRetryDialog(new DoSendPacketDelegate(requestSend_CleanFish));
                        }

                        if (bRequest_Resurrect == true)
                        {
                            bRequest_Resurrect = false;
                            OpenRetryDialog(new DoSendPacketDelegate(requestSend_ResurrectFish));
                        }
                    }

                    bWaitingResponse = false;
                    return;
                }
        }
    }

    /// <summary>
    /// Yes handler of the coin-shop prompt. It forwards to AquariumPlay and returns true.
    /// </summary>
    private bool OnOpenCoinShopOK()
    {
        AquariumPlay.shared.OnOpenCoinShopOK();
        return true;
    }
}

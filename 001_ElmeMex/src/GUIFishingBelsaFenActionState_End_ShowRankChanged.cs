/*
 * Decides whether to celebrate a ranking change after a result, then waits one second before
 * moving to GUIFishingBelsaFenActionState_AchievementComplete. StateOn reads the popup's
 * stageRankingData and may play a new-record font effect. PlayEndDelegate_NewRecordEffect then
 * either shows the rank-changed dialog with a cheer animation or ends at once. Every path ends in
 * RankingDialog_End, which only raises bToTotalPoint; FixedUpdate then accumulates time in
 * fToTotalPoint_T and switches state once it reaches one second.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_End_ShowRankChanged : ActionStepStateBase
{
    /// <summary>
    /// Set in StateOn when a current rank is better than the recorded starting rank; bFriendRank
    /// then says which of the two rankings the dialog shows.
    /// </summary>
    private bool bRankUp;
    private bool bFriendRank;
    /// <summary>
    /// Raised only by RankingDialog_End; until then FixedUpdate does nothing.
    /// </summary>
    private bool bToTotalPoint;
    private float fToTotalPoint_T;

    public GUIFishingBelsaFenActionState_End_ShowRankChanged()
    {
    }

    public override void FixedUpdate()
    {
        if (this.bToTotalPoint)
        {
            this.fToTotalPoint_T += Time.deltaTime;
            if (this.fToTotalPoint_T >= 1f)
            {
                this.fToTotalPoint_T = 1f;
            }
            if (this.fToTotalPoint_T >= 1f)
            {
                GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_AchievementComplete());
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        // With no ranking data, or with neither a global nor a friend rank above 0, there is
        // nothing to show, so the one-second wait starts directly.
        if (GUIPopupFishingBelsaFen.shared.stageRankingData == null)
        {
            this.RankingDialog_End();
        }
        else if (((GUIPopupFishingBelsaFen.shared.stageRankingData.myInfo == null) || (GUIPopupFishingBelsaFen.shared.stageRankingData.myInfo.m_ranking == 0)) && ((GUIPopupFishingBelsaFen.shared.stageRankingData.friendMyInfo == null) || (GUIPopupFishingBelsaFen.shared.stageRankingData.friendMyInfo.m_ranking == 0)))
        {
            this.RankingDialog_End();
        }
        else
        {
            // A lower number is a better rank, and a starting rank of 0 counts as no earlier rank,
            // so any current rank is then a rise; fromRank 12 with m_ranking 8 is a rank-up. The
            // global check runs second, so when both rankings rose the dialog shows the global
            // one.
            if ((GUIPopupFishingBelsaFen.shared.stageRankingData.friendMyInfo != null) && ((GUIPopupFishingBelsaFen.shared.stageRankingData.friendMyInfo.m_ranking < GUIPopupFishingBelsaFen.shared.stageRankingData.fromFriendRank) || (GUIPopupFishingBelsaFen.shared.stageRankingData.fromFriendRank == 0)))
            {
                this.bRankUp = true;
                this.bFriendRank = true;
            }
            if ((GUIPopupFishingBelsaFen.shared.stageRankingData.myInfo != null) && ((GUIPopupFishingBelsaFen.shared.stageRankingData.myInfo.m_ranking < GUIPopupFishingBelsaFen.shared.stageRankingData.fromRank) || (GUIPopupFishingBelsaFen.shared.stageRankingData.fromRank == 0)))
            {
                this.bRankUp = true;
                this.bFriendRank = false;
            }
            // The font effect plays once and its end callback continues the flow; without a new
            // single-point record the same method is called directly with null.
            if (GUIPopupFishingBelsaFen.shared.bNewSinglePoint_Record)
            {
                GUIPopupFishingBelsaFen.shared.aniFontEffect.SetAnimation(0x23);
                GUIPopupFishingBelsaFen.shared.aniFontEffect.SetMaxLoopCnt(1);
                GUIPopupFishingBelsaFen.shared.aniFontEffect.bEndAnimation = false;
                GUIPopupFishingBelsaFen.shared.aniFontEffect.gameObject.SetActive(true);
                GUIPopupFishingBelsaFen.shared.aniFontEffect.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate_NewRecordEffect);
            }
            else
            {
                this.PlayEndDelegate_NewRecordEffect(null);
            }
        }
    }

    public void PlayEndDelegate_NewRecordEffect(PlayObjectBase obj)
    {
        bool bShowRankDialog = true;
        if (this.bRankUp && bShowRankDialog)
        {
            GUIGlobalStageRanking_RankChanged changed = GUIGlobalStageRanking_RankChanged.Show(StageManager.shared.tableStage.UIID, this.bFriendRank);
            // The dialog's hide-end callback starts the one-second wait, so the state advances
            // only after the dialog finishes hiding; the cheer animation deactivates itself when
            // it ends and is not awaited.
            changed.dialog.deleHide_End = new DelegateMethod_GLOBAL_DIALOG_HIDE_END(this.RankingDialog_End);
            GUIPopupFishingBelsaFen.shared.aniHurrah.SetAnimation(0);
            GUIPopupFishingBelsaFen.shared.aniHurrah.SetMaxLoopCnt(1);
            GUIPopupFishingBelsaFen.shared.aniHurrah.bEndAnimation = false;
            GUIPopupFishingBelsaFen.shared.aniHurrah.gameObject.SetActive(true);
            GUIPopupFishingBelsaFen.shared.aniHurrah.SetPlayEnd_InActivate();
        }
        else
        {
            this.RankingDialog_End();
        }
    }

    private void RankingDialog_End()
    {
        this.bToTotalPoint = true;
    }

    public override void StateOff()
    {
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) => 
        false;
}

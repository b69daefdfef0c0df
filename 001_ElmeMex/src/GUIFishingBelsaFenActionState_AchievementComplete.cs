/*
 * Final reward step of the result sequence. On entry it turns the clamped star score and the
 * stage's UIID into a coin amount and a point amount, wraps them in an achievement entry built in
 * code, and queues that entry in GUIAchievementReward. It then queues every achievement ID popped
 * from UserAchievement's recent-completion list. FixedUpdate polls the reward GUI each tick and,
 * once it is no longer showing, hands control to GUIFishingBelsaFenActionState_End_LevelUp.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_AchievementComplete : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_AchievementComplete()
    {
    }

    public override void FixedUpdate()
    {
        if (!GUIAchievementReward.shared.IsShow())
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_End_LevelUp());
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        int finalStarScore = GUIPopupFishingBelsaFen.shared.GetFinalStarScore();
        // The score is clamped to 1..6 because it indexes pointData.datas below, so that table
        // needs at least seven entries.
        if (finalStarScore >= 6)
        {
            finalStarScore = 6;
        }
        if (finalStarScore <= 1)
        {
            finalStarScore = 1;
        }
        UserInventoryInfo.shared.RemoveEquipItemZeroCountAll();
        UserStagePlayingData.shared.SaveToLocal();
        enSTAGE_GRADE stageGrade = UserStagePlayInfo.GetStageGrade(finalStarScore);
        BF2TableElementData coinData = BF2Table.shared.GetElement_DATA(602000010u);
        BF2TableElementData pointData = BF2Table.shared.GetElement_DATA(602000015u);
        // The tens and hundreds digits of the stage UIID, e.g. UIID 1234 gives 234 / 10 = 23, so
        // stageCoinBonus = datas[0] * 22.
        int stageNumber = (int) ((StageManager.shared.tableStage.UIID % 0x3e8) / 0xau);
        int stageCoinBonus = (coinData.datas[0] as TableElementDataInt).iValue * (stageNumber - 1);
        // Scores 1 and 2 match no branch, so their bonus coin stays zero. Scores 3 to 6 add the
        // stage bonus to datas[1] through datas[4]; for example, score 4 on stage number 3 gives
        // datas[0] * 2 + datas[2].
        int bonusCoin = 0;
        if (finalStarScore == 3)
        {
            bonusCoin = stageCoinBonus + (coinData.datas[1] as TableElementDataInt).iValue;
        }
        else if (finalStarScore == 4)
        {
            bonusCoin = stageCoinBonus + (coinData.datas[2] as TableElementDataInt).iValue;
        }
        else if (finalStarScore == 5)
        {
            bonusCoin = stageCoinBonus + (coinData.datas[3] as TableElementDataInt).iValue;
        }
        else if (finalStarScore >= 6)
        {
            bonusCoin = stageCoinBonus + (coinData.datas[4] as TableElementDataInt).iValue;
        }
        int stagePointBonus = (pointData.datas[0] as TableElementDataInt).iValue * (stageNumber - 1);
        // Points, unlike coins, use the clamped score directly as the index, so every score from 1
        // to 6 earns datas[score] plus the per-stage point bonus.
        int point = stagePointBonus + (pointData.datas[finalStarScore] as TableElementDataInt).iValue;
        BF2TableElementAchievement achievement = new BF2TableElementAchievement();
        // The entry is assembled here with a fixed UIID and name strings, an empty explain string
        // array, no reward items, and the computed point and coin values.
        achievement.UIID = 701010010u;
        achievement.EleStrExplain = new BF2TableElementString();
        achievement.EleStrExplain.Strings = new string[0];
        achievement.EleStrExplain_Complete = BF2Table.shared.GetElement_STRING(402040520u);
        achievement.EleStrName = BF2Table.shared.GetElement_STRING(402040510u);
        achievement.rewardItems = new stRewardItem[0];
        achievement.point = (ulong) point;
        achievement.coin = bonusCoin;
        GUIAchievementReward.shared.SetupReward(achievement);
        // The stage reward is set up first, and any recently completed achievements are queued
        // after it.
        uint[] completedIDs = UserAchievement.shared.PopRecently_AchievementCompleteList();
        foreach (uint achievementID in completedIDs)
        {
            GUIAchievementReward.shared.SetupReward(achievementID);
        }
    }

    public override void StateOff()
    {
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) => 
        false;
}

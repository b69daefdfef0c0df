/*
 * Final tutorial step. On entry it shows a speech, then counts Time.deltaTime up to 5 seconds and
 * runs TutorialEnd. TutorialEnd marks an achievement complete, sets up a reward popup for each
 * recently completed achievement and waits for the popup's end callback. That callback ends
 * tutorial mode, then either moves to ReTutorialEnd when bReTutorial is set or destroys the
 * tutorial and advances the start-event controller.
 */
using UnityEngine;

public class GUIAquariumTutorialState_Complete : GUIAquariumTutorialState_Base
{
    const float fRewardPopupDelay = 5.0f;
    float fDelay = 0.0f;

    /// <summary>
    /// Once set, FixedUpdate stops counting, so TutorialEnd runs only once, and TouchBegin returns
    /// false.
    /// </summary>
    bool bWaitingRewardPopupEnd = false;

    public override void	FixedUpdate()
    {
        if (bWaitingRewardPopupEnd)
            return;

        fDelay += Time.deltaTime;

        if (fDelay >= fRewardPopupDelay)
        {
            TutorialEnd();
        }
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.COMPLETE;

        AquariumTutorial.shared.ShowTobySpeech(404030110u);
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    private void TutorialEnd()
    {
        UserAchievement.shared.SetComplete(701010130u);

        uint[] rewardPopup_List = UserAchievement.shared.PopRecently_AchievementCompleteList();
        // Every achievement returned by the pop gets its own SetupReward call, and the panel is
        // positioned at the origin each time.
        foreach (uint ach in rewardPopup_List)
        {
            GUIAchievementReward.shared.SetupReward(ach);
            GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
        }

        // Replaces any previous end callback on the shared reward popup.
        GUIAchievementReward.shared.delegate_rewardEnd = RewardPopup_End;
        bWaitingRewardPopupEnd = true;
    }

    //-------------------------------------------------------------------------
    private bool RewardPopup_End()
    {
        AquariumPlay.bTutorialMode = false;

        if (AquariumPlay.bReTutorial == true)
        {
            AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_ReTutorialEnd());
        }
        else
        {
            AquariumTutorial.shared.DestroyTutorial();
            // The tutorial's own cleanup runs before its component is destroyed immediately.
            GameObject.DestroyImmediate(AquariumTutorial.shared);

            if (AquariumStartEventController.Shared != null)
            {
                AquariumStartEventController.Shared.NextEvent();
            }
        }

        return true;
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // While the reward popup is pending TouchBegin returns false, otherwise true.
        if (bWaitingRewardPopupEnd)
            return false;

        return true;
    }
}

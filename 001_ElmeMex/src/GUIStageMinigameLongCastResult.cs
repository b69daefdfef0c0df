/*
 * Builds and runs the long-cast minigame result screen. Show reads the three cast lengths from
 * GUIStageMinigameLongCast_CastingRecord and picks the reward from data table 601000020. It then
 * updates the stage's clear count and its personal and world best scores, adds a history entry and
 * saves locally. Finally it lays out hidden texts on a panel. Every touch and fixed update is
 * forwarded to the current action state, starting with GUIMinigameLongCastResultAction_Title.
 * MoveToUp is a static helper that slides an object in from y 700.
 */
using ElmeMex.Game.BigFish2;
using UnityEngine;

public class GUIStageMinigameLongCastResult : MonoBehaviour
{
    PlayObjectPanel panel;

    /// <summary>
    /// All texts are built in Show and start inactive under the panel.
    /// </summary>
    protected internal SETextMesh_Play textTitle;
    protected internal SETextMesh_Play textYourScore;
    protected internal SETextMesh_Play textScore1;
    protected internal SETextMesh_Play textScore2;
    protected internal SETextMesh_Play textScore3;
    protected internal SETextMesh_Play textReward;
    protected internal SETextMesh_Play textYourBestScore;
    protected internal SETextMesh_Play textBestScore;
    protected internal SETextMesh_Play textNewRecord;

    /// <summary>
    /// Number of reward ranges the best record reached, set by Show's reward search.
    /// </summary>
    protected internal int resultDATAIndex;
    //-----------------------------------------DATA
    public static GUIStageMinigameLongCastResult shared = null;
    ActionStepStateBase actionState;
    //-----------------------------------------LOGIC
    void Awake()
    {
        shared = this;

        enabled = false;
    }

    //-----------------------------------------EVENT PROCESS
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Touches go to the current state, and the handler returns true whether or not a state is
        // set.
        if (actionState != null)
        {
            actionState.TouchBegin(vLTPos, touch);
        }
        return true;
    }
    //-----------------------------------------FUNCTION CALLBACK
    void FixedUpdate()
    {
        if (actionState != null)
        {
            actionState.FixedUpdate();
        }
    }
    //-----------------------------------------
    //-----------------------------------------COMMAND
    public void Show()
    {
        shared = this;

        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.name = "GUIStageMinigameLongCastResult";

        panel.SetPosition(480f, 0f);

        textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, StageManager.shared.tableStage.GetStringName());
        textTitle.SetCenterAlignment();
        textTitle.SetPosition(0f, 100f);

        textYourScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040110u);
        textYourScore.SetCenterAlignment();
        textYourScore.SetPosition(0f, 220f);

        // The score lines form a chain: the first is created under textYourScore and each later
        // one under the previous line.
        textScore1 = SETextMesh_Play.CreateTextMeshPlay(textYourScore, 409040160u);
        textScore1.SetCenterAlignment();
        // Lengths are stored in feet and converted for display by LocalizeLengthForFeet.
        textScore1.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(GUIStageMinigameLongCast_CastingRecord.shared.fLength[0]));
        textScore1.SetPosition(0f, 35f);

        textScore2 = SETextMesh_Play.CreateTextMeshPlay(textScore1, 409040170u);
        textScore2.SetCenterAlignment();
        textScore2.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(GUIStageMinigameLongCast_CastingRecord.shared.fLength[1]));
        textScore2.SetPosition(0f, 30f);

        textScore3 = SETextMesh_Play.CreateTextMeshPlay(textScore2, 409040180u);
        textScore3.SetCenterAlignment();
        textScore3.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(GUIStageMinigameLongCast_CastingRecord.shared.fLength[2]));
        textScore3.SetPosition(0f, 30f);

        int rewardSandWorm = -1;

        // Every result screen counts as one clear of this stage.
        UserStagePlayInfo playInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
        playInfo.clearCount++;
        BF2TableElementData reward = BF2Table.shared.GetElement_DATA(601000020);

        // Walks the ranges in order and takes iMax of the first range whose iMin is above the best
        // record; resultDATAIndex counts the ranges passed. With iMin values 100, 200 and 300 and
        // a best of 150, the second range matches, giving its iMax and an index of 1. Each entry
        // must be a TableElementDataRangeInt.
        resultDATAIndex = 0;
        foreach (TableElementDataRangeInt range in reward.datas)
        {
            int datInt = range.iMin;
            if (GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() < datInt)
            {
                rewardSandWorm = range.iMax;
                break;
            }

            ++resultDATAIndex;
        }

		BGMScript.shared.SetFadeOut(1f);

        // A record at or above every iMin falls back to the last range's iMax, and resultDATAIndex
        // ends equal to the range count.
        if (rewardSandWorm == -1)
        {
            rewardSandWorm = (reward.datas[reward.datas.Length - 1] as TableElementDataRangeInt).iMax;
        }

        textReward = SETextMesh_Play.CreateTextMeshPlay(panel, 409040150u);
        textReward.SetCenterAlignment();
        textReward.textMesh.SetAppendFormatInTable(0, rewardSandWorm);
        textReward.SetPosition(0f, 395f);

        textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040050u);
        textYourBestScore.SetCenterAlignment();
        textYourBestScore.SetPosition(0f, 495f);


        textBestScore = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore, 409040200u);
        textBestScore.SetCenterAlignment();

        bool bNewRecord = false;
        // The comparison is strictly greater, so equalling the personal best is not a new record.
        if (GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() > playInfo.minigame_bestScore)
        {
            bNewRecord = true;
            playInfo.minigame_bestScore = GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord();
        }

        MinigameResultHistroy history = new MinigameResultHistroy();
        history.minigameID = playInfo.stageID;
        // The score is the best record in hundredths, truncated: 87.5 gives 8750.
        history.score = (uint)(GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() * 100f);
        history.coin = (uint)rewardSandWorm;
        history.playedTimeTicksUTC = Converter.GetUlong(playInfo.timeLastPlay);
        UserStageInfo.shared.AddMinigameResultHistory(history);

        textBestScore.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(playInfo.minigame_bestScore));
        textBestScore.SetPosition(0f, 35f);

        bool bNewWorldRecord = false;
        // The world best is compared and overwritten in the same local play info, together with
        // this user's name.
        if (GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() > playInfo.minigame_world_bestScore)
        {
            bNewWorldRecord = true;
            playInfo.minigame_world_bestScore = GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord();
            playInfo.minigame_world_bestUser = UserProfileInfo.shared.GetUserName();
        }

        // NEW RECORD!
        uint newRecordUIID = 0;
        // A world record takes priority over a personal one; with neither, the text is created
        // with ID 0.
        if(bNewWorldRecord)
        {
            newRecordUIID = 409040130u;
        }
        else if (bNewRecord)
        {
            newRecordUIID = 409040140u;
        }
        else
        {
            newRecordUIID = 0;
        }

        textNewRecord = SETextMesh_Play.CreateTextMeshPlay(panel, newRecordUIID);
        textNewRecord.SetCenterAlignment();
        textNewRecord.SetPosition(0f, 585f);

        // The children are deactivated while the panel root stays active, so nothing shows until
        // something reactivates them, as MoveToUp does.
        panel.UpdateAnimationRecursively();
        panel.SetActiveRecursively(false);

        panel.chachedGameObject.SetActive(true);
        // Saving comes after every play info change above, so the clear count, best scores and
        // history are written together.
        UserStageInfo.shared.SaveToLocal();

        // Key 211 matches the removal in OnDestroy.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 211);

        SetActionState(new GUIMinigameLongCastResultAction_Title());

        enabled = true;
    }
    /// <summary>
    /// The old state is switched off before the new one is switched on. The argument must not be
    /// null, since StateOn is called on it.
    /// </summary>
    public void SetActionState(ActionStepStateBase actionState_)
    {
        if (actionState != null)
        {
            actionState.StateOff();
        }
        
        actionState = actionState_;
        
        actionState.StateOn();
    }

    /// <summary>
    /// Moves the object to y 700 at once, activates it, and returns a transition back to its old
    /// position, with distance / 2000 as the third argument. From y 220 that is 480 / 2000 = 0.24.
    /// </summary>
    public static PlayObjectTransitionPosition MoveToUp(PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_)
    {
        Vector2 old_position = pob.GetPosition();
        Vector2 new_position = old_position;
        new_position.y = 700f;
        float fDistance = Vector2.Distance(old_position, new_position);

        pob.SetPosition(new_position);
        pob.SetActiveRecursively(true);
        pob.UpdateAnimationRecursively();
        return PlayObjectTransitionPosition.CreateTransition(pob, old_position, fDistance / 2000f, (int)PlayObjectTransitionPosition.enCURVETYPE.NORMAL, delegate_);
    }
    void OnDestroy()
    {
        // On application quit, the early return skips clearing shared and removing handler 211.
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }
        shared = null;

        InputControl.shared.DEL_DelegateMethod(211);
    }
}

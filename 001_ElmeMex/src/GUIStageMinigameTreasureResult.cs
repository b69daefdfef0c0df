/*
 * Builds and runs the treasure minigame's result screen. Show totals the score from the per-box
 * counts and table values, and looks up the gold reward. It updates the stage's clear count,
 * personal and world best, and result history, then saves. Next it lays out every text hidden,
 * registers for touches and starts a chain of step objects with the Title step. While enabled,
 * FixedUpdate and TouchBegin forward to the current step. The steps use MoveToUp to slide each
 * text into view.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIStageMinigameTreasureResult : MonoBehaviour
{
    public static GUIStageMinigameTreasureResult shared = null;

    private PlayObjectPanel panel = null;

    /// <summary>
    /// These are protected internal so the step classes can animate each text through shared.
    /// </summary>
    protected internal SETextMesh_Play textTitle = null;

    protected internal SETextMesh_Play textYourScore = null;
    protected internal PlayObjectPanel panel_Score = null;
    /// <summary>
    /// Index i lines up with getCount[i] and the treasure table's datas[i].
    /// </summary>
    protected internal SETextMesh_Play[] textBoxNames = new SETextMesh_Play[3];
    protected internal SETextMesh_Play[] textScores = new SETextMesh_Play[3];
    protected internal SETextMesh_Play textTotalScore = null;

    protected internal SETextMesh_Play textReward = null;
    protected internal SETextMesh_Play textYourBestScore = null;
    protected internal SETextMesh_Play textBestScore = null;
    protected internal SETextMesh_Play textNewRecord = null;

    /// <summary>
    /// Number of result-table rows whose iMin the total score reached, counted in Show.
    /// </summary>
    protected internal int resultDATAIndex = 0;

    /// <summary>
    /// The current step. It stays null until Show, so the forwarding methods check for null.
    /// </summary>
    private ActionStepStateBase actionState = null;

    private void Awake()
    {
        shared = this;
        // FixedUpdate stays off until Show has built the screen.
        enabled = false;
    }


    /// <summary>
    /// Passes the touch to the current step but returns true whatever the step returns.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (null != actionState)
        {
            actionState.TouchBegin(vLTPos, touch);
        }

        return true;
    }

    private void FixedUpdate()
    {
        if (null != actionState)
        {
            actionState.FixedUpdate();
        }
    }

    public void Show()
    {
        // Set again here as well as in Awake, so callers reach this instance once it is showing.
        shared = this;

        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.name = "GUIStageMinigameTreasureResult";
        panel.SetPosition(480, 0);

        textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, StageManager.shared.tableStage.GetStringName());
        textTitle.SetCenterAlignment();
        textTitle.SetPosition(0, 100);

        textYourScore = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_MINIGAME_YOUR_SCORE);
        textYourScore.SetCenterAlignment();
        textYourScore.SetPosition(0, 190);

        panel_Score = PlayObjectPanel.CreatePanel(panel, "panel_score");
        panel_Score.SetPosition(0, 230);

        int nTotalScore = 0;

        {
            // Index 2 gets BOX01 and index 0 gets BOX03. This is the same order as the labels in
            // GUIStageMinigameTreasure_GetCount, so counts and table rows share indices.
            textBoxNames[2] = SETextMesh_Play.CreateTextMeshPlay(panel_Score, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX01);   // 상자명
            textBoxNames[1] = SETextMesh_Play.CreateTextMeshPlay(panel_Score, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX02);   // 상자명
            textBoxNames[0] = SETextMesh_Play.CreateTextMeshPlay(panel_Score, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX03);   // 상자명

            textScores[2] = SETextMesh_Play.CreateTextMeshPlay(textBoxNames[2], (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_RESULT_SCORE_MSG04);
            textScores[1] = SETextMesh_Play.CreateTextMeshPlay(textBoxNames[1], (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_RESULT_SCORE_MSG03);
            textScores[0] = SETextMesh_Play.CreateTextMeshPlay(textBoxNames[0], (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_RESULT_SCORE_MSG02);

            BF2TableElementData tableData = BF2Table.shared.GetElement_DATA((uint)Global_Table.e_DATA_INGAME_FISH_MINIGAME01_TREASURE);

            for (int i = 0; i < textBoxNames.Length; ++i)
            {
                textBoxNames[i].SetCenterAlignment();
                // Rows are placed at y = (2 - i) * 40: index 2 at 0, index 1 at 40, index 0 at 80.
                textBoxNames[i].SetPosition(0, (2 - i) * 40);
                // Each row's text is the box name, a space, and the score message filled with that
                // box's count and its table value. The textScores object itself only supplies the
                // format, and its own text is made fully transparent below.
                textBoxNames[i].textMesh.SetText(textBoxNames[i].textMesh.GetTable().GetString()
                    + " "
                    + textScores[i].textMesh.GetTable().AppendFormat(0, GUIStageMinigameTreasure_GetCount.shared.getCount[i].GetValue(), (tableData.datas[i] as TableElementDataInt).iValue));

                // Sum of count times table value. With counts 3, 1, 0 and values 10, 30, 100, the
                // total is 3*10 + 1*30 = 60.
                nTotalScore += GUIStageMinigameTreasure_GetCount.shared.getCount[i].GetValue() * (tableData.datas[i] as TableElementDataInt).iValue;

                textScores[i].SetColor(new Color(0, 0, 0, 0));
            }

            textTotalScore = SETextMesh_Play.CreateTextMeshPlay(panel_Score, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_RESULT_SCORE_MSG01);
            textTotalScore.textMesh.SetAppendFormatInTable(0, nTotalScore);
            textTotalScore.SetCenterAlignment();
            textTotalScore.SetPosition(0, 120);
        }

        #region 스테이지 정보 갱신

        int nGetGold = -1;

        UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo((StageManager.shared.tableStage as TableStageElementData).UIID);

        // Incremented on each call to Show.
        ++stageInfo.clearCount;

        BF2TableElementData treasureData = BF2Table.shared.GetElement_DATA((uint)Global_Table.e_DATA_INGAME_FISH_MINIGAME01_RESULT);

        resultDATAIndex = 0;

        // Walks the result rows in order, stopping at the first row whose iMin is above the score.
        // The reward is that row's iMax. With iMin values 0, 100, 200 and a score of 150, it stops
        // at the third row, takes its iMax and leaves resultDATAIndex at 2.
        foreach (TableElementDataRangeInt tableData in treasureData.datas)
        {
            int iMin = tableData.iMin;

            if (nTotalScore < iMin)
            {
                nGetGold = tableData.iMax;
                break;
            }

            ++resultDATAIndex;
        }

        BGMScript.shared.SetFadeOut(1.0f);

        // The loop never stopped, because the score reached every row. The last row's iMax is
        // used, and resultDATAIndex equals the row count.
        if (-1 == nGetGold)
        {
            nGetGold = (treasureData.datas[treasureData.datas.Length - 1] as TableElementDataRangeInt).iMax;
        }

        textReward = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_CASTING_MESSAGE05);
        {
            textReward.SetCenterAlignment();
            textReward.textMesh.SetAppendFormatInTable(0, nGetGold);
            textReward.SetPosition(0, 405);
        }

        textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_CASTING_RESULT_YOUR_BEST_SCORE);
        textYourBestScore.SetCenterAlignment();
        textYourBestScore.SetPosition(0, 475);

        textBestScore = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore, (uint)Global_String.e_STRING_INGAME_MINIGAME_BEST_SCORE);
        textBestScore.SetCenterAlignment();

        // 본인 최고 기록 체크
        bool bPersonalRecord = false;

        // Only a strictly higher score counts. Tying the best is not a record.
        if (nTotalScore > stageInfo.minigame_bestScore)
        {
            bPersonalRecord = true;
            stageInfo.minigame_bestScore = nTotalScore;
        }
        
        // Records the stage, score, gold, each box count and the stage's last-play time as an
        // unsigned value.
        MinigameResultHistroy history = new MinigameResultHistroy();
        history.minigameID = stageInfo.stageID;
        history.score = (uint)nTotalScore;
        history.coin = (uint)nGetGold;
        history.playedTimeTicksUTC = Converter.GetUlong(stageInfo.timeLastPlay);
        for (int i = 0; i < history.treasureBox.Length; ++i)
        {
            history.treasureBox[i] = GUIStageMinigameTreasure_GetCount.shared.getCount[i].GetValue();
        }
        UserStageInfo.shared.AddMinigameResultHistory(history);

        // Written after the update above, so a new record shows the new score.
        textBestScore.textMesh.SetAppendFormatInTable(0, (int)(stageInfo.minigame_bestScore));
        textBestScore.SetPosition(0, 35);

        // 세계 최고 기록 체크
        bool bWorldRecord = false;

        // Compared against the world best stored in this stage's info. A higher score overwrites
        // it with the player's own name.
        if (nTotalScore > stageInfo.minigame_world_bestScore)
        {
            bWorldRecord = true;
            stageInfo.minigame_world_bestScore = nTotalScore;
            stageInfo.minigame_world_bestUser = UserProfileInfo.shared.GetUserName();
        }

        // A world record takes priority over a personal one. With neither, the text is created
        // with id 0.
        uint nTextID = 0;
        if (bWorldRecord)
        {
            nTextID = (uint)Global_String.e_STRING_INGAME_MINIGAME_WORLD_BEST_SCORE_TEXT;
        }
        else if (bPersonalRecord)
        {
            nTextID = (uint)Global_String.e_STRING_INGAME_MINIGAME_BEST_SCORE_TEXT;
        }
        else
        {
            nTextID = 0;
        }

        textNewRecord = SETextMesh_Play.CreateTextMeshPlay(panel, nTextID);
        {
            textNewRecord.SetCenterAlignment();
            textNewRecord.SetPosition(0, 570);
        }
        #endregion

        // Children are hidden after their animation state is refreshed, while the panel itself
        // stays active. Each step then shows its own piece through MoveToUp's
        // SetActiveRecursively(true) or a direct SetActive.
        panel.UpdateAnimationRecursively();

        panel.SetActiveRecursively(false);
        panel.gameObject.SetActive(true);

        // Saved after all stage-info and history changes above.
        UserStageInfo.shared.SaveToLocal();

        // Registered at popup priority. OnDestroy removes that priority's delegate.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)InputControl.enTOUCH_PRIORITY.POPUPOBJECT);

        // The first step starts before enabled is set, so FixedUpdate forwards to a step that is
        // already on.
        SetActionState(new GUIMinigameTreasureResultAction_Title());

        enabled = true;
    }

    /// <summary>
    /// The outgoing step gets StateOff before the new one gets StateOn. The argument must not be
    /// null, because StateOn is called on it directly.
    /// </summary>
    public void SetActionState(ActionStepStateBase actionState_)
    {
        if (null != actionState)
        {
            actionState.StateOff();
        }

        actionState = actionState_;
        actionState.StateOn();
    }

    /// <summary>
    /// Moves pob to y = 700, keeping x, and shows it. It returns a transition toward its original
    /// position, lasting distance / 2000 seconds. textTitle at y 100 travels 600 in 0.3 s.
    /// textReward at 405 travels 295 in about 0.15 s. Callers set fDelay on the returned
    /// transition.
    /// </summary>
    public static PlayObjectTransitionPosition MoveToUp(PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_)
    {
        Vector2 vFrom = pob.GetPosition();
        Vector2 vTo = vFrom;
        {
            vTo.y = 700;
        }

        float fDistance = Vector2.Distance(vFrom, vTo);

        pob.SetPosition(vTo);
        pob.SetActiveRecursively(true);
        pob.UpdateAnimationRecursively();

        return PlayObjectTransitionPosition.CreateTransition(pob, vFrom, fDistance / 2000, 1000, delegate_);
    }
    /// <summary>
    /// Skipped during application quit. Otherwise it clears the static and removes the
    /// popup-priority touch delegate added in Show.
    /// </summary>
    private void OnDestroy()
    {
        if (true == BF2Global.bOnApplicationQuit)
        {
            return;
        }

        shared = null;

        InputControl.shared.DEL_DelegateMethod((int)InputControl.enTOUCH_PRIORITY.POPUPOBJECT);
    }
}

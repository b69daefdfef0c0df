/*
 * Shows the end-of-minigame grade and then leads the player through the follow-up dialogs. Show
 * plays a one-shot intro animation for the grade. PlayEndDelegate then swaps in the matching idle
 * animation and a one-shot fireworks effect. A touch runs GradeShowEnd once the intro is over, or
 * after one second when there is no grade. GradeShowEnd grants score achievements and shows any
 * pending rewards; once those close (watched in FixedUpdate), it offers the inventory for treasure
 * finds and finally a paid retry or a return to the world map.
 */
using UnityEngine;

public class GUIStageMinigameGrade : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, except when the application is quitting.
    /// </summary>
    public static GUIStageMinigameGrade shared = null;


    //-----------------------------------------DATA
    AnimationPlay aniGrade;
    AnimationPlay aniFireworks;

    /// <summary>
    /// NONE means no grade animation is shown, so TouchBegin uses fShowTime instead of the
    /// animation's end.
    /// </summary>
    enMINIGAME_GRADE grade;

    /// <summary>
    /// Time since Show, counted in FixedUpdate only while no achievement reward is pending.
    /// </summary>
    float fShowTime;

    /// <summary>
    /// True while GUIAchievementReward is showing rewards popped in GradeShowEnd. It blocks touches
    /// and makes FixedUpdate rerun GradeShowEnd once the reward window closes.
    /// </summary>
    bool bAchievementCompleteShow;
    //-----------------------------------------LOGIC
    void Awake()
    {
        shared = this;

        aniGrade = AnimationPlay.CreateAnimationPlay(BF2FilePath.MINIGAME_COMMON + "MINI_GRADE_MOVE.ANI");
        aniGrade.SetPosition(BF2Screen.center);

        // Both animations stay hidden until Show activates them.
        aniGrade.chachedGameObject.SetActive(false);

        aniFireworks = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_FIREWORKS.ANI", PlayObjectPanel.enPLAYORDER_DEPTH.INTERFACE);
        aniFireworks.chachedGameObject.SetActive(false);
        aniFireworks.SetPosition(BF2Screen.center);

        // FixedUpdate stays off until Show, so fShowTime does not count before a grade is shown.
        enabled = false;
    }
    /// <summary>
    /// Runs when the grade intro ends. Intro clips 0 to 2 give way to clips 3 to 5 for gold, silver
    /// and bronze, and fireworks clips 2, 1 and 0 play once before being deactivated. Clearing
    /// playEndDelegate is the signal TouchBegin waits for before a touch may finish the screen.
    /// </summary>
    public void PlayEndDelegate(PlayObjectBase obj)
    {
        switch (grade)
        {
            case enMINIGAME_GRADE.BRONZE: aniGrade.SetAnimation(5); aniFireworks.SetAnimation(0); break;
            case enMINIGAME_GRADE.SILVER: aniGrade.SetAnimation(4); aniFireworks.SetAnimation(1); break;
            case enMINIGAME_GRADE.GOLD: aniGrade.SetAnimation(3); aniFireworks.SetAnimation(2); break;
            default: aniGrade.SetAnimation(5); aniFireworks.SetAnimation(0); break;
        }

        aniFireworks.chachedGameObject.SetActive(true);
        aniFireworks.bEndAnimation = false;
        aniFireworks.SetMaxLoopCnt(1);
        aniFireworks.SetPlayEnd_InActivate();

        aniGrade.bEndAnimation = false;
        aniGrade.SetMaxLoopCnt(0);
        aniGrade.playEndDelegate = null;
    }
    /// <summary>
    /// Confirm handler after the coin grant; it prepares the stage scene the same way a paid retry
    /// does.
    /// </summary>
    bool PurchaseConfirm()
    {
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);
        return true;
    }
    bool GotoPurchase()
    {
        UserProfileInfo.shared.coin += 1000;

        GUIGlobalDialog.Create_Confirm(PurchaseConfirm).Show(409070050, "+1000Coin Purchase Complete\n- Development Code -");

        return true;
    }

    /// <summary>
    /// Yes handler of the retry dialog. It spends the stage's minigame coin cost. If UseCoin fails,
    /// a yes/no dialog offers GotoPurchase or GotoWorldMap instead, and the stage is not prepared.
    /// </summary>
    bool TryAgain()
    {
        if (!UserProfileInfo.shared.UseCoin(StageManager.shared.tableStage.GetMinigameNeedCoin()))
        {
            GUIGlobalDialog.Create_YesNo(GotoPurchase, GotoWorldMap).Show(409070050);
            return true;
        }

        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);

        return true;
    }

    bool GotoWorldMap()
    {
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);

        return true;
    }

    /// <summary>
    /// Entered from a touch and again from FixedUpdate after each reward window closes. The flag is
    /// cleared first so that, when no new achievement is popped, control falls through to the
    /// dialogs below; any popped achievement sets it again and stops there.
    /// </summary>
    void GradeShowEnd()
    {
        bAchievementCompleteShow = false;
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING)
        {
            if (GUIStageMinigameCasting.shared.GetPoint() >= 600)
            {
                UserAchievement.shared.SetComplete(701020100);
            }
        }
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST)
        {
            // Under Hangul the best record is compared with 260 as returned; other languages
            // multiply it by FEET_TO_METER and compare with 80.
            if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
            {
                if (GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() >= 260f)
                {
                    UserAchievement.shared.SetComplete(701020110);
                }
            }
            else
            {
                float bestRecord_Miter = GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord() * CELL_SIZE.FEET_TO_METER;
                if (bestRecord_Miter >= 80f)
                {
                    UserAchievement.shared.SetComplete(701020110);
                }
            }
        }

        // Each popped ID is queued for GUIAchievementReward. An empty array leaves the flag false
        // and moves on to the dialogs.
        uint[] achivmentCompleteList = UserAchievement.shared.PopRecently_AchievementCompleteList();
        for (int i = 0; i != achivmentCompleteList.Length; ++i)
        {
            GUIAchievementReward.shared.SetupReward(achivmentCompleteList[i]);
            bAchievementCompleteShow = true;
        }

        if (!bAchievementCompleteShow)
        {
            if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            {
                bool bShowGetItemDialog = false;
                // If any of the three treasure counters is above zero, the inventory is offered
                // first; both answers still end at ShowDialog_TryAgain.
                for (int i = 0; i != 3; ++i)
                {
                    if (0 < GUIStageMinigameTreasure_GetCount.shared.getCount[i].GetValue())
                    {
                        bShowGetItemDialog = true;
                    }
                }

                if (bShowGetItemDialog)
                {
                    GUIGlobalDialog.Create_YesNo(OpenInventory, ShowDialog_TryAgain).Show(409070010u);
                }
                else
                {
                    ShowDialog_TryAgain();
                }
            }
            else
            {
                ShowDialog_TryAgain();
            }
        }
    }

    void ExitInventory()
    {
        ShowDialog_TryAgain();
    }

	/// <summary>
	/// Either login outcome leads back to the retry dialog, directly through the confirm dialog or
	/// via ExitInventory when the inventory closes.
	/// </summary>
	void LoginCheckResult(bool bResult)
	{
		if (bResult)
		{
	        GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler, ExitInventory).Show();
		}
		else
		{
			GUIGlobalDialog.Create_Confirm(ShowDialog_TryAgain).Show(401060210u);
		}
	}

    bool OpenInventory()
    {
		GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult);

        return true;
    }

    /// <summary>
    /// Fills argument 0 of string 409070030 with the minigame coin cost. Yes goes to TryAgain and
    /// no goes to GotoWorldMap.
    /// </summary>
    bool ShowDialog_TryAgain()
    {
        BF2TableElementString stringGetItemDialog = BF2Table.shared.GetElement_STRING(409070030u);
        GUIGlobalDialog.Create_YesNo(TryAgain, GotoWorldMap).Show(stringGetItemDialog.UIID, stringGetItemDialog.AppendFormat(0, StageManager.shared.tableStage.GetMinigameNeedCoin()));

        return true;
    }
    //-----------------------------------------EVENT PROCESS
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Returns false only while achievement rewards are pending. Otherwise a touch ends the
        // grade screen once that is allowed: after one second with no grade, or after
        // PlayEndDelegate has cleared the delegate for a graded result. Earlier touches are
        // ignored but still return true.
        if (bAchievementCompleteShow)
        {
            return false;
        }
        if (grade == enMINIGAME_GRADE.NONE)
        {
            if (1f <= fShowTime)
            {
                GradeShowEnd();
            }
        }
        else if(aniGrade.playEndDelegate == null)
        {
            GradeShowEnd();
        }

        return true;
    }
    //-----------------------------------------COMMAND
    public void Show(enMINIGAME_GRADE grade_)
    {
        // Clips 0, 1 and 2 are the gold, silver and bronze intros, and gold also triggers
        // GUIStageMinigameGoodEffect. The intro plays once and calls PlayEndDelegate. Both
        // animations are placed last in the stage GUI's play object list.
        grade = grade_;

        fShowTime = 0f;

        if (grade != enMINIGAME_GRADE.NONE)
        {
            switch (grade)
            {
                case enMINIGAME_GRADE.BRONZE:
                    aniGrade.SetAnimation(2);
                    break;
                case enMINIGAME_GRADE.SILVER:
                    aniGrade.SetAnimation(1);
                    break;
                case enMINIGAME_GRADE.GOLD:
                    aniGrade.SetAnimation(0);
                    GUIStageMinigameGoodEffect.shared.Show();
                    break;
            }

            aniGrade.chachedGameObject.SetActive(true);
            aniGrade.bEndAnimation = false;
            aniGrade.SetMaxLoopCnt(1);
            aniGrade.playEndDelegate = PlayEndDelegate;
            GUIStageCustum.shared.playObjectManager.InsertToLast(aniGrade);
            // Leaves the root, where Awake put it, for the top of the stage's GUI.
            aniFireworks.Detach();
            GUIStageCustum.shared.playObjectManager.InsertToLast(aniFireworks);
        }
        else
        {
            aniGrade.chachedGameObject.SetActive(false);
        }

        // The key 210 must match the one passed to DEL_DelegateMethod in OnDestroy.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 210);
        enabled = true;
    }
    //-----------------------------------------FUNCTION CALLBACK
    void FixedUpdate()
    {
        if (bAchievementCompleteShow)
        {
            if (!GUIAchievementReward.shared.IsShow())
            {
                GradeShowEnd();
            }
        }
        else
        {
            // Inside FixedUpdate Unity returns the fixed timestep here, so each call adds one
            // step.
            fShowTime += Time.deltaTime;
        }
    }
    void OnDestroy()
    {
        // On application quit, the early return skips clearing shared and removing input handler
        // 210.
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }
        shared = null;

        InputControl.shared.DEL_DelegateMethod(210);
    }
}

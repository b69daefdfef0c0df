/*
 * Shows the single-play point tally. It slides the bonus-points text out, fades the single-points
 * text in, then counts the level bonus into the displayed total over fifteen fixed steps. After a
 * short hold, a star bonus label fades in, flies to the total and fades out, and the total is
 * replaced by singlePoint_Final before control passes to
 * GUIFishingBelsaFenActionState_End_ShowRankChanged. Transition end callbacks chain these steps,
 * and FixedUpdate drives only the counting phase once bDoApplyLevelBonus is raised. If the single
 * result sync did not succeed, the whole tally is skipped and
 * GUIFishingBelsaFenActionState_AchievementComplete starts.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_End_SinglePoint : ActionStepStateBase
{
    /// <summary>
    /// Counts from 15 down to 0 by one step per FixedUpdate during the count, then keeps falling by
    /// deltaTime as a hold timer; levelBonus keeps the starting 15 as the divisor.
    /// </summary>
    private float levelBonus_Progress;
    private float levelBonus;
    private float bad_Progress;
    private float bad;
    /// <summary>
    /// One-second pause before counting; when it runs out, sound clip 9 starts and counting begins
    /// on the same tick.
    /// </summary>
    private float fDelay;
    private bool bDoApplyLevelBonus;

    public GUIFishingBelsaFenActionState_End_SinglePoint()
    {
    }

    public override void FixedUpdate()
    {
        if (this.bDoApplyLevelBonus)
        {
            if (this.fDelay > 0f)
            {
                this.fDelay -= Time.deltaTime;
                if (this.fDelay <= 0f)
                {
                    SESoundManager.shared.PlayClip(enSoundType.OBJECT, 9);
                }
                else
                {
                    return;
                }
            }
            // Once the count has reached 0, this branch holds the final numbers until the value
            // drops below -1, a little over one second. It then stops the counting phase and
            // starts the star bonus label's 0.1-second fade-in.
            if (this.levelBonus_Progress <= 0f)
            {
                this.levelBonus_Progress -= Time.deltaTime;
                if (this.levelBonus_Progress < -1f)
                {
                    this.bDoApplyLevelBonus = false;
                    GUIPopupFishingBelsaFen.shared.textStarSingleBonus.gameObject.SetActive(true);
                    PlayObjectTransitionColor.CreateTransitionFadeIn(GUIPopupFishingBelsaFen.shared.textStarSingleBonus, 0.1f, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate_StarSingleBonusFadeIn));
                }
            }
            else
            {
                // Each step lowers progress by one regardless of frame time. With
                // singlePoint_Original 1000 and singlePoint_LevelBonus 1300, progress 10 of 15
                // shows a total of 1300 - 300 * 10/15 = 1100 and a bonus of 300 * 10/15 = 200. The
                // bonus drains into the total until progress 0 shows 1300 and 0.
                this.levelBonus_Progress--;
                int shownTotal = (int) (GUIPopupFishingBelsaFen.shared.singlePoint_LevelBonus + ((GUIPopupFishingBelsaFen.shared.singlePoint_Original - GUIPopupFishingBelsaFen.shared.singlePoint_LevelBonus) * (this.levelBonus_Progress / this.levelBonus)));
                int shownBonus = (int) ((GUIPopupFishingBelsaFen.shared.singlePoint_LevelBonus - GUIPopupFishingBelsaFen.shared.singlePoint_Original) * (this.levelBonus_Progress / this.levelBonus));
                GUIPopupFishingBelsaFen.shared.textLevelBonus_No.textMesh.SetAppendFormatInTable(0, new object[] { shownBonus });
                GUIPopupFishingBelsaFen.shared.textSingle_No.textMesh.SetAppendFormatInTable(0, new object[] { shownTotal });
                // The looping count sound stops here when the count ends; StateOff stops it as
                // well in case the state is left mid-count.
                if (this.levelBonus_Progress <= 0f)
                {
                    SESoundManager.shared.StopClip(enSoundType.OBJECT, 9);
                }
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        if (!GUIPopupFishingBelsaFen.shared.bPlaySingleResultSync_Success)
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_AchievementComplete());
        }
        else
        {
            Vector2 position = GUIPopupFishingBelsaFen.shared.textBonusPoints.GetPosition();
            // The bonus text slides out to x = -960 over 0.4 seconds and is deactivated when it
            // arrives. Meanwhile the single-points text fades in after a 0.3-second delay, and
            // only that fade-in's end callback continues the sequence.
            position.x = -960f;
            PlayObjectTransitionPosition.CreateTransition(GUIPopupFishingBelsaFen.shared.textBonusPoints, position, 0.4f, 0x3e8, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate_BonusPointsOut));
            GUIPopupFishingBelsaFen.shared.textSinglePoints.SetActiveRecursively(true);
            PlayObjectTransitionColor.CreateTransitionFadeIn(GUIPopupFishingBelsaFen.shared.textSinglePoints, 0.3f, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate_SinglePointsFadeIn)).fDelay = 0.3f;
        }
    }

    public void PlayObjectTransitionEndDelegate_BonusPointsOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIPopupFishingBelsaFen.shared.textBonusPoints.gameObject.SetActive(false);
    }

    public void PlayObjectTransitionEndDelegate_SinglePointsFadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // Arms FixedUpdate's counting phase: a one-second delay, then fifteen steps from
        // singlePoint_Original to singlePoint_LevelBonus.
        this.bDoApplyLevelBonus = true;
        this.fDelay = 1f;
        this.levelBonus_Progress = 15f;
        this.levelBonus = 15f;
    }

    public void PlayObjectTransitionEndDelegate_StarSingleBonusFadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // The label moves over 0.5 seconds to 20 units right of the total's world position.
        PlayObjectTransitionWorldPosition.CreateTransition(GUIPopupFishingBelsaFen.shared.textStarSingleBonus, GUIPopupFishingBelsaFen.shared.textSingle_No.GetWorldPosition() + new Vector2(20f, 0f), 0.5f, -1000, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate_StarSingleBonusMoveEnd));
    }

    public void PlayObjectTransitionEndDelegate_StarSingleBonusFadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_End_ShowRankChanged());
    }

    public void PlayObjectTransitionEndDelegate_StarSingleBonusMoveEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        PlayObjectTransitionColor.CreateTransitionFadeOut(GUIPopupFishingBelsaFen.shared.textStarSingleBonus, 0.2f, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate_StarSingleBonusFadeOut));
        // The displayed total becomes singlePoint_Final while the label fades out over 0.2
        // seconds; the fade-out's end moves on to the rank-change state.
        GUIPopupFishingBelsaFen.shared.textSingle_No.textMesh.SetAppendFormatInTable(0, new object[] { GUIPopupFishingBelsaFen.shared.singlePoint_Final });
    }

    public override void StateOff()
    {
        SESoundManager.shared.StopClip(enSoundType.OBJECT, 9);
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) => 
        false;
}

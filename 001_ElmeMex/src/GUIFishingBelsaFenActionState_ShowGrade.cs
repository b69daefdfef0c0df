/*
 * Clamps the final star score to 1..6, converts it to a stage grade and shows it through
 * GUIFishingGrade. FixedUpdate polls that view each tick and moves to
 * GUIFishingBelsaFenActionState_End_SinglePoint once it is no longer shown.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_ShowGrade : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_ShowGrade()
    {
    }

    public override void FixedUpdate()
    {
        if (!GUIFishingGrade.shared.isShow())
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_End_SinglePoint());
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        int finalStarScore = GUIPopupFishingBelsaFen.shared.GetFinalStarScore();
        // This is the same clamp the achievement step uses, so both steps derive the grade from
        // the same 1..6 range.
        if (finalStarScore >= 6)
        {
            finalStarScore = 6;
        }
        if (finalStarScore <= 1)
        {
            finalStarScore = 1;
        }
        enSTAGE_GRADE stageGrade = UserStagePlayInfo.GetStageGrade(finalStarScore);
        GUIFishingGrade.shared.Show(stageGrade, 0, 0, 3f);
    }

    public override void StateOff()
    {
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) => 
        false;
}

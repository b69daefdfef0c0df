/*
 * Holds two steps of the shark-attack minigame's result screen. Title slides the title up and,
 * when it arrives, hands over to YourScore. Leaving Title starts the stage-clear music. End closes
 * the screen after three seconds, or on a touch after one second, and shows the grade for the
 * shark-attack point total.
 */
using UnityEngine;

public class GUIMinigameSharkResultAction_End : ActionStepStateBase
{
    /// <summary>
    /// Seconds the End step has been active, reset in StateOn.
    /// </summary>
    private float fEndTime = 0.0f;

    public override void FixedUpdate()
    {
        // Accumulates the fixed step. The step ends on its own at 3.0 s.
        fEndTime += Time.deltaTime;
        if (3.0f <= fEndTime)
        {
            End();
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        fEndTime = 0.0f;
    }

    public override void StateOff()
    {
    }

    /// <summary>
    /// Only touches from 1.0 s onward end the step. The method always returns false.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (1.0f <= fEndTime)
        {
            End();
        }

        return false;
    }

    /// <summary>
    /// Grades the shark-attack point total against this stage's user info and shows it. It then
    /// installs a bare ActionStepStateBase so this step stops triggering End.
    /// </summary>
    private void End()
    {
        enMINIGAME_GRADE grade = UserStageInfo.shared.GetStageInfo(((TableStageElementData)StageManager.shared.tableStage).UIID).
            GetMinigameGrade(GUIStageMinigameSharkAttack.shared.GetPoint());

        GUIStageMinigameGrade.shared.Show(grade);
        GUIStageMinigameSharkResult.shared.SetActionState(new ActionStepStateBase());
    }
}

public class GUIMinigameSharkResultAction_Title : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameSharkResult.shared.SetActionState(new GUIMinigameSharkResultAction_YourScore());
    }

    public override void StateOn()
    {
        GUIStageMinigameSharkResult.MoveToUp(GUIStageMinigameSharkResult.shared.textTitle, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
        // Plays the stage-clear clip at pitch 1.0 with a 0.5 s fade-in as the title step gives
        // way.
        BGMScript.shared.audio.clip = ((AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/STAGE_CLEAR02"));
        BGMScript.shared.audio.pitch = 1.0f;
        BGMScript.shared.audio.Play();

        BGMScript.shared.SetFadeIn(0.5f);
    }
}

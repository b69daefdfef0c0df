/*
 * Plays the casting minigame's result screen as a chain of steps. Each step slides one text up or
 * fades it in, and its transition-end callback hands the screen to the next step: Title,
 * YourScore, Reward, YourBestScore, NewRecord, End. Leaving Title starts the stage-clear music at
 * normal pitch. End waits for a timeout or a late touch, then shows the grade for the casting
 * point total.
 */
using UnityEngine;

public class GUIMinigameCastingResultAction_End : ActionStepStateBase
{
    /// <summary>
    /// Seconds since End became active. It is reset in StateOn, so a reused instance starts again
    /// from zero.
    /// </summary>
    private float fEndTime = 0.0f;

    public override void FixedUpdate()
    {
        // Time.deltaTime read inside FixedUpdate gives the fixed step. After 3.0 seconds End fires
        // with no input.
        fEndTime += Time.deltaTime;
        if (3.0f <= fEndTime)
        {
            End();
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    /// <summary>
    /// Reset here, not only at construction, so the 1 s and 3 s thresholds count from activation.
    /// </summary>
    public override void StateOn()
    {
        fEndTime = 0.0f;
    }

    public override void StateOff()
    {
    }

    /// <summary>
    /// A touch before the first second is ignored, so a tap left over from the earlier steps can't
    /// skip the grade. A touch at 1.2 s ends the screen at once. Returns false whatever happens.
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
    /// Looks up the grade for this stage's UIID from the casting point total, then swaps in a bare
    /// ActionStepStateBase so this step's timer and touch handling no longer call End.
    /// </summary>
    private void End()
    {
        enMINIGAME_GRADE grade = UserStageInfo.shared.GetStageInfo(((TableStageElementData)StageManager.shared.tableStage).UIID).
            GetMinigameGrade(GUIStageMinigameCasting.shared.GetPoint());

        GUIStageMinigameGrade.shared.Show(grade);
        GUIStageMinigameCastingResult.shared.SetActionState(new ActionStepStateBase());
    }
}

public class GUIMinigameCastingResultAction_NewRecord : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameCastingResult.shared.SetActionState(new GUIMinigameCastingResultAction_End());
    }

    /// <summary>
    /// The new-record text is activated before its fade-in is built. The fade lasts 2.0 s after a
    /// 0.5 s delay, and its end callback moves on to End.
    /// </summary>
    public override void StateOn()
    {
        GUIStageMinigameCastingResult.shared.textNewRecord.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMinigameCastingResult.shared.textNewRecord, 2.0f, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameCastingResultAction_Reward : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameCastingResult.shared.SetActionState(new GUIMinigameCastingResultAction_YourBestScore());
    }

    public override void StateOn()
    {
        // The returned transition gets a 0.5 s delay before textReward starts sliding. Its end
        // moves on to YourBestScore.
        GUIStageMinigameCastingResult.MoveToUp(GUIStageMinigameCastingResult.shared.textReward, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameCastingResultAction_Title : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameCastingResult.shared.SetActionState(new GUIMinigameCastingResultAction_YourScore());
    }

    public override void StateOn()
    {
        GUIStageMinigameCastingResult.MoveToUp(GUIStageMinigameCastingResult.shared.textTitle, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    /// <summary>
    /// Runs as this step is left, so the clear music starts just as the score lines begin. Pitch is
    /// set back to 1.0 before Play, then faded in over 0.5 s.
    /// </summary>
    public override void StateOff()
    {
        BGMScript.shared.audio.clip = ((AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/STAGE_CLEAR02"));
        BGMScript.shared.audio.pitch = 1.0f;
        BGMScript.shared.audio.Play();

        BGMScript.shared.SetFadeIn(0.5f);
    }
}

public class GUIMinigameCastingResultAction_YourBestScore : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameCastingResult.shared.SetActionState(new GUIMinigameCastingResultAction_NewRecord());
    }

    public override void StateOn()
    {
        GUIStageMinigameCastingResult.MoveToUp(GUIStageMinigameCastingResult.shared.textYourBestScore, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameCastingResultAction_YourScore : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameCastingResult.shared.SetActionState(new GUIMinigameCastingResultAction_Reward());
    }

    public override void StateOn()
    {
        GUIStageMinigameCastingResult.MoveToUp(GUIStageMinigameCastingResult.shared.textYourScore, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

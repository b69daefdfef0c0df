/*
 * Runs the long-cast minigame's result screen through the same chain of steps as the casting
 * result. Each step animates one text, and its transition-end callback installs the next: Title,
 * YourScore, Reward, YourBestScore, NewRecord, End. The grade at the end is taken from the best
 * cast record rather than a point total. Leaving Title restarts the music with the stage-clear
 * clip.
 */
using UnityEngine;

public class GUIMinigameLongCastResultAction_End : ActionStepStateBase
{
    /// <summary>
    /// Elapsed seconds in the End step. StateOn sets it back to zero on each activation.
    /// </summary>
    private float fEndTime = 0.0f;

    public override void FixedUpdate()
    {
        // Adds the fixed step every physics tick. Once it reaches 3.0 s, End runs without any
        // touch.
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
    /// Touches are ignored until one second has passed. After that, any touch ends the step
    /// immediately. Always returns false.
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
    /// The grade comes from the stage's user info for this UIID, scored with GetBestRecord(). A
    /// bare ActionStepStateBase then replaces this step, so End is not reached again through this
    /// instance.
    /// </summary>
    private void End()
    {
        enMINIGAME_GRADE grade = UserStageInfo.shared.GetStageInfo(((TableStageElementData)StageManager.shared.tableStage).UIID).
            GetMinigameGrade(GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord());

        GUIStageMinigameGrade.shared.Show(grade);
        GUIStageMinigameLongCastResult.shared.SetActionState(new ActionStepStateBase());
    }
}

public class GUIMinigameLongCastResultAction_NewRecord : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameLongCastResult.shared.SetActionState(new GUIMinigameLongCastResultAction_End());
    }

    public override void StateOn()
    {
        // textNewRecord is activated first. Then it fades in over 2.0 s, starting 0.5 s late, and
        // the fade's end switches to End.
        GUIStageMinigameLongCastResult.shared.textNewRecord.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMinigameLongCastResult.shared.textNewRecord, 2.0f, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameLongCastResultAction_Reward : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameLongCastResult.shared.SetActionState(new GUIMinigameLongCastResultAction_YourBestScore());
    }

    public override void StateOn()
    {
        // Slides textReward up after 0.5 s. When it arrives, YourBestScore takes over.
        GUIStageMinigameLongCastResult.MoveToUp(GUIStageMinigameLongCastResult.shared.textReward, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameLongCastResultAction_Title : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameLongCastResult.shared.SetActionState(new GUIMinigameLongCastResultAction_YourScore());
    }

    public override void StateOn()
    {
        GUIStageMinigameLongCastResult.MoveToUp(GUIStageMinigameLongCastResult.shared.textTitle, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    /// <summary>
    /// Called as the title step is replaced. It loads the stage-clear clip, resets pitch to 1.0,
    /// plays it and fades it in over 0.5 s.
    /// </summary>
    public override void StateOff()
    {
        BGMScript.shared.audio.clip = ((AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/STAGE_CLEAR02"));
        BGMScript.shared.audio.pitch = 1.0f;
        BGMScript.shared.audio.Play();

        BGMScript.shared.SetFadeIn(0.5f);
    }
}

public class GUIMinigameLongCastResultAction_YourBestScore : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameLongCastResult.shared.SetActionState(new GUIMinigameLongCastResultAction_NewRecord());
    }

    public override void StateOn()
    {
        GUIStageMinigameLongCastResult.MoveToUp(GUIStageMinigameLongCastResult.shared.textYourBestScore, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

public class GUIMinigameLongCastResultAction_YourScore : ActionStepStateBase
{
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMinigameLongCastResult.shared.SetActionState(new GUIMinigameLongCastResultAction_Reward());
    }

    public override void StateOn()
    {
        GUIStageMinigameLongCastResult.MoveToUp(GUIStageMinigameLongCastResult.shared.textYourScore, PlayObjectTransitionEndDelegate).fDelay = 0.5f;
    }

    public override void StateOff()
    {
    }
}

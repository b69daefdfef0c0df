/*
 * Second half of the opening fade. On entry it hides the angler's animation, and the assistant's
 * when one exists, resets the popup background and the current map to white, and starts a
 * one-second fade to white on the root. FixedUpdate does not wait for that fade: after 0.2 seconds
 * of accumulated deltaTime it moves to GUIFishingBelsaFenActionState_BelsaFenText.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_FadeIn : ActionStepStateBase
{
    private float fDelayTime;

    public GUIFishingBelsaFenActionState_FadeIn()
    {
    }

    public override void FixedUpdate()
    {
        this.fDelayTime += Time.deltaTime;
        if (this.fDelayTime >= 0.2f)
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_BelsaFenText());
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public override void StateOn()
    {
        ProAngler.shared.GetAnimationPlay().gameObject.SetActive(false);
        if (ProAssistant.shared != null)
        {
            ProAssistant.shared.animationPlay.gameObject.SetActive(false);
        }
        GUIPopupFishingBelsaFen.shared.aniBG.SetColor(Color.white);
        BF2Stage.shared.GetCurrentMap().stageTransform.SetColor(Color.white);
        PlayObjectTransitionColor.CreateTransitionFadeWhite(PlayObjectRoot.shared, 1f, null);
    }

    public override void StateOff()
    {
    }
}

/*
 * Starts the sequence by fading the whole play-object root to dark over one second; the fade's end
 * callback switches to GUIFishingBelsaFenActionState_FadeIn, and nothing else advances the state.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_FadeOut : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_FadeOut()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_FadeIn());
    }

    public override void StateOn()
    {
        PlayObjectTransitionColor.CreateTransitionFadeDark(PlayObjectRoot.shared, 1f, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate));
    }

    public override void StateOff()
    {
    }
}

/*
 * Animates the popup's textBelsaFen upward with MoveToUp on entry and switches to
 * GUIFishingBelsaFenActionState_GoodGauge when that transition ends; FixedUpdate is empty, so only
 * the transition callback advances the sequence.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_BelsaFenText : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_BelsaFenText()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_GoodGauge());
    }

    public override void StateOn()
    {
        GUIPopupFishingBelsaFen.MoveToUp(GUIPopupFishingBelsaFen.shared.textBelsaFen, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate));
    }

    public override void StateOff()
    {
    }
}

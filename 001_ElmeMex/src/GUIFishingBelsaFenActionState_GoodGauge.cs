/*
 * Moves the popup's sprGoodGaugeBase up with MoveToUp on entry and hands over to
 * GUIFishingBelsaFenActionState_BadGauge once that transition ends; FixedUpdate is empty, so the
 * callback is the only way forward.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_GoodGauge : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_GoodGauge()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_BadGauge());
    }

    public override void StateOn()
    {
        GUIPopupFishingBelsaFen.MoveToUp(GUIPopupFishingBelsaFen.shared.sprGoodGaugeBase, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate));
    }

    public override void StateOff()
    {
    }
}

/*
 * Plays the record animation once and picks the next state from its end callback:
 * GUIFishingBelsaFenActionState_CaughtFishesText when isNewRecord is true, otherwise
 * GUIFishingBelsaFenActionState_RecordStar.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_RecordText : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_RecordText()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayEndDelegate(PlayObjectBase obj)
    {
        // RecordStar also checks isNewRecord and comes here when it is true, so on a new record
        // the flow runs stars, then this text, then the caught-fish text.
        if (GUIPopupFishingBelsaFen.shared.isNewRecord())
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_CaughtFishesText());
        }
        else
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_RecordStar());
        }
    }

    public override void StateOn()
    {
        GUIPopupFishingBelsaFen.shared.aniRecord.SetActiveRecursively(true);
        GUIPopupFishingBelsaFen.shared.aniRecord.bEndAnimation = false;
        GUIPopupFishingBelsaFen.shared.aniRecord.playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate);
        GUIPopupFishingBelsaFen.shared.aniRecord.SetMaxLoopCnt(1);
    }

    public override void StateOff()
    {
    }
}

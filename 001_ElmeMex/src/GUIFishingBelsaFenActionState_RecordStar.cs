/*
 * Plays every record-star animation with a 0.1-second stagger per index and waits for all of them
 * to end. It then moves to GUIFishingBelsaFenActionState_RecordText on a new record, otherwise to
 * GUIFishingBelsaFenActionState_CaughtFishesText.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_RecordStar : ActionStepStateBase
{
    /// <summary>
    /// Starts at the number of stars and drops by one per end callback; the switch happens only
    /// when it reaches exactly 0, so with an empty star array no callback arrives and the state
    /// stays put.
    /// </summary>
    private int waitingPlayEndCount;

    public GUIFishingBelsaFenActionState_RecordStar()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayEndDelegate(PlayObjectBase obj)
    {
        this.waitingPlayEndCount--;
        if (this.waitingPlayEndCount == 0)
        {
            if (GUIPopupFishingBelsaFen.shared.isNewRecord())
            {
                GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_RecordText());
            }
            else
            {
                GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_CaughtFishesText());
            }
        }
    }

    public override void StateOn()
    {
        this.waitingPlayEndCount = GUIPopupFishingBelsaFen.shared.aniRecordStars.Length;
        for (int i = 0; i < GUIPopupFishingBelsaFen.shared.aniRecordStars.Length; i++)
        {
            GUIPopupFishingBelsaFen.shared.aniRecordStars[i].SetActiveRecursively(true);
            GUIPopupFishingBelsaFen.shared.aniRecordStars[i].SetbAnimtionEndFalseWithDelay(i * 0.1f);
            GUIPopupFishingBelsaFen.shared.aniRecordStars[i].playEndDelegate = new PlayEndDelegate(this.PlayEndDelegate);
        }
    }

    public override void StateOff()
    {
    }
}

/*
 * Fades in each fish and its star panel from transparent to opaque over one second, staggered 0.1
 * seconds per index, and starts any new-record animation for that fish. Once every fade has ended,
 * it moves to GUIFishingBelsaFenActionState_ShowGrade.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_ShowFishes : ActionStepStateBase
{
    private int waitingShowCount;

    public GUIFishingBelsaFenActionState_ShowFishes()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        this.waitingShowCount--;
        if (this.waitingShowCount == 0)
        {
            GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_ShowGrade());
        }
    }

    public override void StateOn()
    {
        // Each fish has two fades, panel and fish, and each fade decrements the count once, so
        // three fish give 6 callbacks. panelFishStar and aniFishNewRecord share the index i and
        // need at least as many entries as aniFishes. The new-record animations are not counted
        // and are not awaited.
        this.waitingShowCount = GUIPopupFishingBelsaFen.shared.aniFishes.Length * 2;
        for (int i = 0; i < GUIPopupFishingBelsaFen.shared.aniFishes.Length; i++)
        {
            GUIPopupFishingBelsaFen.shared.panelFishStar[i].SetActiveRecursively(true);
            GUIPopupFishingBelsaFen.shared.panelFishStar[i].SetColor(new Color(1f, 1f, 1f, 0f));
            PlayObjectTransitionColor.CreateTransition(GUIPopupFishingBelsaFen.shared.panelFishStar[i], new Color(1f, 1f, 1f, 1f), 1f, 0, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate)).fDelay = ((float) i) * 0.1f;
            GUIPopupFishingBelsaFen.shared.aniFishes[i].SetActiveRecursively(true);
            GUIPopupFishingBelsaFen.shared.aniFishes[i].SetColor(new Color(1f, 1f, 1f, 0f));
            PlayObjectTransitionColor.CreateTransition(GUIPopupFishingBelsaFen.shared.aniFishes[i], new Color(1f, 1f, 1f, 1f), 1f, 0, new PlayObjectTransitionEndDelegate(this.PlayObjectTransitionEndDelegate)).fDelay = ((float) i) * 0.1f;
            AnimationPlay play = GUIPopupFishingBelsaFen.shared.aniFishNewRecord[i];
            // A null entry is skipped, so only some fish need a new-record animation.
            if (play != null)
            {
                GUIPopupFishingBelsaFen.shared.aniFishNewRecord[i].SetActiveRecursively(true);
                GUIPopupFishingBelsaFen.shared.aniFishNewRecord[i].SetbAnimtionEndFalseWithDelay(((float) i) * 0.1f);
            }
        }
    }

    public override void StateOff()
    {
    }
}

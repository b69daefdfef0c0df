/*
 * Shows the casting-timing effect at the center of the angler's collision box 200, with the
 * animation chosen by accuracy level. An animation custom event whose custumData1 is 1 sets
 * bNowCastingEnable, which ShowTiming clears before each play. The effect hides itself when its
 * play ends, and the shared static points to the one instance.
 */
using UnityEngine;


public class EffectTimingEffect : MonoBehaviour 
{
	public AnimationPlay aniEff;
    public bool bNowCastingEnable = false;
	
	public static EffectTimingEffect shared = null;

    void Awake() 
	{
        EffectTimingEffect.shared = this;

        aniEff = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "UI_CASTING_TIMING.ANI");
		aniEff.gameObject.SetActive(false);
        aniEff.playEndDelegate = PlayEndDelegate;
		aniEff.eventOccurDelegate = EventOccurDelegate;
    }
	
    public void PlayEndDelegate(PlayObjectBase obj)
    {
        aniEff.gameObject.SetActive(false);
    }

    public void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
    {
        if (eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
        {
            if ((eventBase as AnimationEventCustum).custumData1 == 1)
            {
                bNowCastingEnable = true;
            }
        }
    }
	
	public void ShowTiming(int accLevel)
	{
		aniEff.SetPosition(ProAngler.shared.GetAnimationPlay().getCollisionBoxWithID(200).GetBoundaryRect().center);
		
		// Levels 0 and 1 pick animations 0 and 1. Any other value, negatives included, picks 2.
		if (accLevel == 0)
		{
			aniEff.SetAnimation(0);
		}
		else if (accLevel == 1)
		{
			aniEff.SetAnimation(1);
		}
		else
		{
			aniEff.SetAnimation(2);
		}

        // Cleared first so the flag turns true only after this play's custom event fires.
        bNowCastingEnable = false;
		aniEff.gameObject.SetActive(true);
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}

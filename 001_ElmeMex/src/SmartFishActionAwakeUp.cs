/*
 * Awake-up action for a SmartFish. Entering it zeroes a timer and sets the fishing gut to SWIM.
 * Each FixedUpdate adds the step time, and from 0.5 onward, if the fish has no multi item, it
 * switches the fish to TUTORIAL_SWIM in tutorial mode or SWIM otherwise. ControlFocusRect runs on
 * every step, including the one that switches.
 */
using UnityEngine;

public class SmartFishActionAwakeUp : SmartFishActionBase
{
    //--------------------------------------------------------------------------
    private SmartFish_BehaviourDecision behaviourDecision = new SmartFish_BehaviourDecision();  
    /// <summary>
    /// Reset in StateOn. With a 0.02 step and no multi item, the switch comes on the 25th step.
    /// </summary>
    private float fWakeUpIdle = 0.0f;

    public SmartFishActionAwakeUp(SmartFish smartFish_) : base(smartFish_)
    {
    }

    public override enSMART_FISH_ACTION_STATE GetState()
    {
        return enSMART_FISH_ACTION_STATE.AWAKEUP;
    }

    public override void FixedUpdate()
    {
        fWakeUpIdle += Time.deltaTime;

        // 물고기 약간 기다렸다가 움직이도록.
        if (fWakeUpIdle >= 0.5f && smartFish.multiItem == enMULTI_ITEM.NONE)
        {
            if(StageManager.shared.bTutorialMode == true)
            {
                smartFish.SetState(enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM);
            }
            else
            {
                smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
            }
        }

        smartFish.ControlFocusRect();

    }

    public override void StateOn(enSMART_FISH_ACTION_STATE prevState)
    {
        fWakeUpIdle = 0.0f;

        WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.SWIM);
    }
    
    public override void StateOff(enSMART_FISH_ACTION_STATE newState)
    {

    }

    public override void PlayEnd(PlayObjectBase obj)
    {

    }

    public override void EventOccur(AnimationEventBase eventBase)
    {
    }

    public override void FishingGutStateChange(enFISHING_GUT_STATE prevState, enFISHING_GUT_STATE newState)
    {
    }

    public override void AddAccelerometer(Vector3 vAcc, float fDelta)
    {
    }
}

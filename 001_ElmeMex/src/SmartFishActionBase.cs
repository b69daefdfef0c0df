/*
 * Base for SmartFish action states. It holds the owning fish and gives empty defaults for updates,
 * state entry and exit, animation end, events, fishing gut changes and accelerometer input.
 * GetState returns NONE.
 */
using UnityEngine;

public class SmartFishActionBase
{
    //----------------------------------------------------------------------
    public SmartFish smartFish;

    public SmartFishActionBase(SmartFish smartFish_)
    {
        smartFish = smartFish_ ;
    }

    //----------------------------------------------------------------------
    public virtual enSMART_FISH_ACTION_STATE GetState()
    {
        // Subclasses return their own value; NONE identifies the base.
        return enSMART_FISH_ACTION_STATE.NONE;
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void StateOn(enSMART_FISH_ACTION_STATE prevState)
    {
    }

    public virtual void StateOff(enSMART_FISH_ACTION_STATE newState)
    {
    }

    public virtual void PlayEnd(PlayObjectBase obj)
    {
    }

    public virtual void EventOccur(AnimationEventBase eventBase)
    {
    }

    //----------------------------------------------------------------------
    public virtual void FishingGutStateChange(enFISHING_GUT_STATE prevState, enFISHING_GUT_STATE newState)
    {
    }

    public virtual void AddAccelerometer(Vector3 vAcc, float fDelta)
    {
    }
}

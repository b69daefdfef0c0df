/// <summary>
/// Tutorial fish action. On entry it switches the fishing gut to swimming. Each FixedUpdate eases
/// the fish's swim speed halfway toward the minimum speed for its rampage difficulty: from 4 toward
/// a minimum of 2, it goes 3, 2.5, 2.25. It moves the fish only while SetbSwim has enabled
/// swimming, and it updates the focus rect on every call. Its other callbacks do nothing.
/// </summary>
public class SmartFishActionTutorialSwim : SmartFishActionBase
{
    private bool bSwim;

    private SmartFish_BehaviourDecision behaviourDecision = new SmartFish_BehaviourDecision();

    public SmartFishActionTutorialSwim(SmartFish smartFish_)
        : base(smartFish_)
    {
    }

    public override enSMART_FISH_ACTION_STATE GetState()
    {
        return enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM;
    }

    public void SetbSwim(bool bSwim_)
    {
        bSwim = bSwim_;
    }

    public override void FixedUpdate()
    {
        float fTargetSpeed = FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficultRampage()].Min;
        smartFish.fSwimSpeed = UnityEngine.Mathf.Lerp(smartFish.fSwimSpeed, fTargetSpeed, 0.5f);
        if (bSwim)
        {
            smartFish.Swim(UnityEngine.Time.deltaTime, smartFish.fSwimSpeed, false);
        }
        smartFish.ControlFocusRect();
    }

    public override void StateOn(enSMART_FISH_ACTION_STATE prevState)
    {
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

    public override void AddAccelerometer(UnityEngine.Vector3 vAcc, float fDelta)
    {
    }
}

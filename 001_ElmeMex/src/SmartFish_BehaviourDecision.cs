/*
 * Counts down a decision period for a fish and reports which behaviour should start. Init sets the
 * period. FixedUpdate, called each frame, returns SWIM when the period runs out and may return
 * GROGGY earlier when the angler's control count has fallen far enough.
 */
using System;

public class SmartFish_BehaviourDecision
{
	private SmartFish smartFish;

	private float fRemainPeriod;

	private float fPrevLength;

	public SmartFish_BehaviourDecision()
	{
	}

	public void Init(SmartFish smartFish_)
	{
		this.Init(smartFish_, false);
	}

	public void Init(SmartFish smartFish_, bool bImmediateDecision)
	{
		this.smartFish = smartFish_;
		if (bImmediateDecision)
		{
			// Leaves 0.01 s so the decision fires within about a frame. Warm-up uses 1 s;
			// otherwise the period is drawn at random for the play mode and difficulty.
			this.fRemainPeriod = 0.01f;
		}
		else if (this.smartFish.IsWarmingUp())
		{
			this.fRemainPeriod = 1f;
		}
		else
		{
			this.fRemainPeriod = FishDifficultInfo.shared.GetActionPeriod_Random(StageManager.shared.playMode, this.smartFish.GetDifficult());
		}
	}

	public enSMART_FISH_BEHAVIOUR FixedUpdate(enSMART_FISH_BEHAVIOUR exceptBehaviour)
	{
		// Once the period is used up, FixedUpdate returns NONE until Init runs again.
		if (this.fRemainPeriod > 0f)
		{
			this.fRemainPeriod -= UnityEngine.Time.deltaTime;
			if (this.fRemainPeriod <= 0f)
			{
				return enSMART_FISH_BEHAVIOUR.SWIM;
			}
			// If the count is at or below minus groggyCheckByBad, that amount is added back;
			// threshold 5 turns a count of -7 into -2. A 0-99 roll at or below the equipment
			// groggy value then gives GROGGY, so a value of 30 succeeds 31% of the time.
			if (this.smartFish.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE && ProAngler.shared.controlCount <= -FishDifficultInfo.shared.groggyCheckByBad && exceptBehaviour != enSMART_FISH_BEHAVIOUR.GROGGY)
			{
				ProAngler.shared.controlCount += FishDifficultInfo.shared.groggyCheckByBad;
				float fGroggyChance = StageInvenItem.shared.GetTableEquipFeatureMerge().Groggy;
				if (fGroggyChance >= UnityEngine.Random.Range(0, 100))
				{
					return enSMART_FISH_BEHAVIOUR.GROGGY;
				}
			}
		}
		return enSMART_FISH_BEHAVIOUR.NONE;
	}
}

/*
 * Runs the fish's groggy state. StateOn sets how long it lasts, FixedUpdate counts that time down
 * each physics step while the fish swims slowly, and StateOff clears the on-screen markers. A
 * drained fish (stamina 0 and knockOutCount above 1), tutorial mode or an active multi-item sets
 * the timer to 99999 seconds, so this class never ends the state by timeout in those cases.
 * bKnockOut is set in StateOn only on an earlier zero-stamina knockout and is cleared again in
 * StateOff.
 */
using UnityEngine;

public class SmartFishActionGroggy : SmartFishActionBase
{
	/// <summary>
	/// Marks a knockout groggy: it shows the countdown text and earns a 30% stamina refund in
	/// StateOff.
	/// </summary>
	public bool bKnockOut;

	private float fGroggyTime;

	public SmartFishActionGroggy(SmartFish smartFish_)
		: base(smartFish_)
	{
	}

	public override enSMART_FISH_ACTION_STATE GetState()
	{
		return enSMART_FISH_ACTION_STATE.GROGGY;
	}

	public override void FixedUpdate()
	{
		// Re-pins the timer every step while drained, so the countdown below can never reach zero
		// and the fish stays groggy.
		if (smartFish.stamina == 0f && 1 < smartFish.knockOutCount)
		{
			FishingSilhouetteAni.shared.SetKnockOut();
			fGroggyTime = 99999f;
		}
		// Only on the first or second knockout: adds points from the current reeling rate, negated
		// and scaled by the groggy reeling bonus.
		if (smartFish.stamina == 0f && smartFish.knockOutCount < 2 && GUIStageSinglePoint.shared != null)
		{
			GUIStageSinglePoint.shared.AddSinglePoint((0f - GUIFishingReel.shared.GetfCurrentReelingRate()) * PlaySinglePointInfo.shared.groggyReeling_Bonus, true);
		}
		smartFish.ControlFocusRect();
		fGroggyTime -= Time.deltaTime;
		// Swims at speed 35; when Swim returns false the direction is reversed so the fish turns
		// back.
		if (!smartFish.Swim(Time.deltaTime, 35f, false))
		{
			smartFish.direction = (enSMART_FISH_DIRECTION)(-1 * (int)SmartFish.shared.direction);
		}
		if (fGroggyTime <= 0f)
		{
			smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
		}
		// The under-100 check hides the countdown for the pinned 99999 timer. Example: fGroggyTime
		// 2.4 shows "3", so the text reaches "1" just before the switch to SWIM.
		if (bKnockOut && SmartFish.shared.multiItem == enMULTI_ITEM.NONE && fGroggyTime < 100f)
		{
			smartFish.textCount.textMesh.SetText(((int)fGroggyTime + 1).ToString());
			smartFish.textCount.SetPosition(FishingStaminaSpr.shared.GetPosition() + new Vector2(0f, -15f));
			smartFish.textCount.gameObject.SetActive(true);
		}
	}

	public override void StateOn(enSMART_FISH_ACTION_STATE prevState)
	{
		smartFish.bNeedGroggyIntoGroggyState = false;
		FishingSilhouetteAni.shared.SetNormal();
		StageVibrate.shared.VibrateCancel();
		(smartFish.actions[2] as SmartFishActionSwim).bRampage = false;
		// Random duration from the difficulty's groggy range; the branches below may replace it.
		fGroggyTime = FishDifficultInfo.shared.groggyTime.GetfRandom();
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH && prevState == enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
		{
			fGroggyTime = 3f;
		}
		float fLureFeet = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
		// Drained fish, tutorial mode or a multi-item all make the state last until changed from
		// outside, and end any swimming or stealing Toby.
		if ((smartFish.stamina == 0f && 1 < smartFish.knockOutCount) || StageManager.shared.bTutorialMode || smartFish.multiItem != 0)
		{
			if (smartFish.multiItem == enMULTI_ITEM.NONE && StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.SWIM)
			{
				StageTobySteal.shared.SetState(enTOBY_STEAL_STATE.OUT);
			}
			fGroggyTime = 99999f;
			if (StageTobySteal.shared != null)
			{
				if (StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
				{
					StageTobySteal.shared.SetState(enTOBY_STEAL_STATE.STEALING_FAIL);
				}
				else
				{
					StageTobySteal.shared.SetState(enTOBY_STEAL_STATE.OUT);
				}
			}
		}
		else if (smartFish.stamina == 0f)
		{
			bKnockOut = true;
			fGroggyTime = FishDifficultInfo.shared.GetKnockOutTime(SmartFish.shared.GetDifficult());
		}
		if (smartFish.multiItem == enMULTI_ITEM.NONE)
		{
			if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH && prevState == enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
			{
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GROGGY, false);
			}
			else
			{
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GROGGY, true);
			}
			if (GUIFishingTension.shared != null)
			{
				if (smartFish.stamina == 0f && 1 < smartFish.knockOutCount)
				{
					GUIFishingTension.shared.ShowFishState_Drained();
				}
				else
				{
					GUIFishingTension.shared.ShowFishState_Groggy();
				}
				if (FishingStateAni.shared != null)
				{
					FishingStateAni.shared.SetGroggy();
				}
			}
		}
		if (ProAssistant.shared != null)
		{
			(ProAssistant.shared.actions[1] as AssistantActionStand).PlaySpecial();
		}
	}

	public override void StateOff(enSMART_FISH_ACTION_STATE newState)
	{
		if (GUIFishingTension.shared != null)
		{
			GUIFishingTension.shared.HideFishState();
		}
		if (FishingStateAni.shared != null)
		{
			FishingStateAni.shared.SetNormal();
		}
		if (FishingStaminaSpr.shared != null)
		{
			FishingStaminaSpr.shared.HideRecoverEffect();
		}
		if (bKnockOut)
		{
			// Refunds 30% of max stamina after a knockout. For example, a max of 200 adds 60.
			smartFish.AddStamina(smartFish.GetfMaxStamina() * 0.3f);
		}
		GUIFishingReel.shared.SetfReelingStopTime(0f);
		GUIFishingReel.shared.SetfShortTouchTime(0f);
		smartFish.textCount.gameObject.SetActive(false);
		bKnockOut = false;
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

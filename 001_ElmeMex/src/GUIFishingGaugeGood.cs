/*
 * Drives the good gauge from the current good value. SetGaugeWithValue divides that value by the
 * stage's clear experience, hands the fraction to the base gauge and restarts the icon animation.
 * On a rise it starts a scale transition whose end callbacks scale up, then down, then clear
 * bScaleEffectOn.
 */
using UnityEngine;

/// <summary>
/// Good bar: the stage's progress toward its clear experience. A gain that is not immediate pulses
/// the bar; bScaleEffectOn stays true until the pulse is over.
/// </summary>
public class GUIFishingGaugeGood : GUIFishingGaugeBase
{
	public static GUIFishingGaugeGood	shared;

	float								fPrevGood;
	protected internal bool				bScaleEffectOn = false;

	protected override void Awake()
	{
		shared		= this;

		strGaugeName	= "GOOD GAGE";
		gaugeType		= enFISHING_GAUGE_TYPE.GOOD;
		base.Awake();

		// The gauge is set immediately at start, which also records the first fPrevGood without a
		// pulse.
		SetGaugeWithValue(UserStagePlayingData.shared.GetPlayingData().good, true, false);
	}

	public void SetGaugeWithValue(float fGood, bool bImmediate, bool bProgressSound)
	{
		float fClearExp = StageManager.shared.GetClearExp();
		// A clear experience of 0 gives 0 instead of a division by zero. Good 30 with clear
		// experience 120 gives 0.25.
		float fNormalize = fClearExp > 0 ? fGood / fClearExp : 0f;

		if(bImmediate == false && fGood > fPrevGood && bScaleEffectOn == false)
		{
			bScaleEffectOn = true;
			PlayObjectTransitionScale.CreateTransition(trackGauge, new Vector2(1.15f, 1.15f), 0.2f, 0, PlayObjectTransitionEndDelegate_ScaleUp);
		}
		fPrevGood = fGood;

		aniIcon.SetFrameZero();
		aniIcon.bEndAnimation = false;
		aniIcon.bLoopEndToFirstFrame = true;
		aniIcon.SetMaxLoopCnt(1);

		SetGauge(fNormalize, bImmediate, bProgressSound);
	}

	void PlayObjectTransitionEndDelegate_ScaleUp(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		PlayObjectTransitionScale.CreateTransition(trackGauge, Vector2.one, 0.2f, 0, PlayObjectTransitionEndDelegate_ScaleDown);
	}

	void PlayObjectTransitionEndDelegate_ScaleDown(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bScaleEffectOn = false;
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;

		base.OnDestroy();

		shared		= null;
	}
}

/*
 * Waits for the hook during a nibble. StateOn plays the bite animation, may show an assistant line
 * and shows the one-touch hook button in that mode. A sensor sample with magnitude 1.5 or more
 * switches the angler to HOOKING.
 */
using UnityEngine;

public class AnglerActionNibble : AnglerActionBase
{
	public AnglerActionNibble(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.NIBBLE;
	}

	public override void FixedUpdate()
	{
	}

	public override void PlayEnd()
	{
	}

	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
		float fAccPower = vAcc.magnitude;
		// This threshold is lower than the 1.8 that the treasure state needs for a forward/back
		// shake.
		if (fAccPower >= 1.5f)
		{
			this.proAngler.SetState(enANGLER_ACTION_STATE.HOOKING);
		}
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		this.proAngler.SetAnimation(enANGLER_ANI.FISHING_BITE);
		this.proAngler.GetAnimationPlay().bEndAnimation = false;
		this.proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		if (StageManager.shared.GetbEnable_SpecialSpeech(enPLAYER_LEVEL_STEP.STEP_1))
		{
			ProAssistant.Speech(407310070u);
		}
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			GUIFishingHookingOneTouch.shared.Show();
		}
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
	}
}

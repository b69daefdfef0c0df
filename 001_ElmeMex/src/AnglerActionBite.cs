using UnityEngine;

/// <summary>
/// Strong bite. The float has gone under; a shake (or the one-touch hook button) sets the hook. If
/// nobody hooks in time the float sends the angler to MISSING.
/// </summary>
public class AnglerActionBite : AnglerActionBase
{
	public AnglerActionBite(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.BITE;
	}

	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
		// Same threshold as the nibble.
		if(vAcc.magnitude >= 1.5f)
		{
			proAngler.SetState(enANGLER_ACTION_STATE.HOOKING);
		}
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		proAngler.SetAnimation(enANGLER_ANI.FISHING_BITE);
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		// HOOKING turns the call off again when it follows a bite.
		if(EffectSpecial.shared != null)
		{
			EffectSpecial.shared.ShowHookIt();
		}
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH && GUIFishingHookingOneTouch.shared != null)
		{
			GUIFishingHookingOneTouch.shared.Show();
		}
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
		if(newState != enANGLER_ACTION_STATE.HOOKING && EffectSpecial.shared != null)
		{
			EffectSpecial.shared.OffHookIt();
		}
	}
}

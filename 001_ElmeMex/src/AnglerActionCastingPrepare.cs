using UnityEngine;

/// <summary>
/// The angler holds the rod back while the casting gauge runs. The gauge calls SetGoFishing when
/// power and accuracy are set, and sends the angler back to stand when the cast fails. It is an
/// AnglerActionCasting so the stand state can read the tube aimed at here.
/// </summary>
public class AnglerActionCastingPrepare : AnglerActionCasting
{
	public AnglerActionCastingPrepare(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.CASTING_PREPARE;
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		lastTouch_TubeSize = StageCellTouch.shared != null ? StageCellTouch.shared.aimTubeSize : enEFFECT_TUBE_SIZE.NONE;

		// The casting minigame has already raised the rod while standing.
		int aniIdx = proAngler.GetAnimationPlay().CurrAniIdx;
		if(aniIdx != (int)enANGLER_ANI.CASTING_PREPARE && aniIdx != (int)enANGLER_ANI.CASTING_PREPARE_STAY)
		{
			proAngler.SetAnimation(enANGLER_ANI.CASTING_PREPARE);
			proAngler.GetAnimationPlay().bEndAnimation = false;
			proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
		}
	}

	public override void FixedUpdate()
	{
	}

	public override void EventOccur(AnimationEventBase eventBase)
	{
	}

	public override void PlayEnd()
	{
		if(proAngler.GetAnimationPlay().CurrAniIdx == (int)enANGLER_ANI.CASTING_PREPARE)
		{
			proAngler.SetAnimation(enANGLER_ANI.CASTING_PREPARE_STAY);
			proAngler.GetAnimationPlay().bEndAnimation = false;
			proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
	}

	public void SetGoFishing()
	{
		proAngler.SetState(enANGLER_ACTION_STATE.CASTING);
	}
}

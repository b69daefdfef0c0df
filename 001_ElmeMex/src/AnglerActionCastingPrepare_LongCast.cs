using UnityEngine;

/// <summary>
/// Long-cast wind-up. A 3-2-1 countdown runs, then the swing window opens for 1.5 s: the hardest
/// shake in it (a touch counts as a shake of (2,2,2)) sets the power, and the angler throws along
/// the diagonal of the water.
/// </summary>
public class AnglerActionCastingPrepare_LongCast : AnglerActionBase
{
	const float COUNT_DOWN_TIME = 3.99f;
	const float SWING_TIME = 1.5f;

	// Top-left screen position the line is cast to.
	public Vector2 vCastingPoint;
	float fTime;
	float fMaxAcc;

	public AnglerActionCastingPrepare_LongCast(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.CASTING_PREPARE_LONGCAST;
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		fTime = 0f;
		fMaxAcc = 0f;
		proAngler.SetAnimation(enANGLER_ANI.LONGCAST_CASTING_PREPARE);
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		GUIStageMinigameLongCast_CountDown.shared.DoCountDown();
	}

	public override void FixedUpdate()
	{
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
		{
			return;
		}
		fTime += Time.deltaTime;
		if(fTime >= COUNT_DOWN_TIME + SWING_TIME)
		{
			// Power 0..1 from the shake, 4 g or more being full, thrown along the grid's diagonal.
			// Full power reaches 0.62 of the diagonal, about 290 ft.
			float fPower = Mathf.Clamp(fMaxAcc / 4f, 0.1f, 1f);
			vCastingPoint = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(new Vector2(fPower * 0.62f, fPower * 0.62f));
			proAngler.SetState(enANGLER_ACTION_STATE.CASTING_LONGCAST);
		}
	}

	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
		if(fTime >= COUNT_DOWN_TIME)
		{
			fMaxAcc = Mathf.Max(fMaxAcc, vAcc.magnitude);
		}
	}

	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(fTime < COUNT_DOWN_TIME)
		{
			return false;
		}
		AddAccelerometer(Vector3.one * 2.0f, 0f);
		return true;
	}
}

using UnityEngine;

/// <summary>
/// Throw. The landing point comes from the aimed point and the gauge: a power off the expected
/// mark changes the distance, a worse accuracy grade turns the throw aside. The line leaves on the
/// animation's release event (or at its end) and, once it lands, the angler waits for a bite (the
/// tutorial goes on to its casting success), or in the casting and treasure minigames scores the
/// landing.
/// </summary>
public class AnglerActionCasting : AnglerActionBase
{
	// Tube aimed at when the cast was prepared; NONE when the aim was not on a tube.
	public enEFFECT_TUBE_SIZE	lastTouch_TubeSize = enEFFECT_TUBE_SIZE.NONE;
	// View the stage is focused on after the throw; finger zoom widens it.
	public SERect				rcFocusRect = new SERect(0, 0, 960, 640);
	protected Vector2			vCastingPoint;
	bool						bThrown;
	bool						bLanded;

	public AnglerActionCasting(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.CASTING;
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		bThrown = false;
		bLanded = false;
		vCastingPoint = GetLandingPoint();

		// The side-arm throw.
		proAngler.SetAnimation(enANGLER_ANI.CASTING_ASIDE);
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
	}

	public override void EventOccur(AnimationEventBase eventBase)
	{
		if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM && (eventBase as AnimationEventCustum).custumData1 == 1)
		{
			Throw();
		}
	}

	public override void PlayEnd()
	{
		// An animation without a release event lets the line go at its end.
		Throw();
	}

	public override void FixedUpdate()
	{
		if(bThrown && bLanded == false && WellMadeFishingGut.shared.state == enFISHING_GUT_STATE.WAITING)
		{
			Land();
		}
	}

	/// <summary>
	/// Aimed point (top-left screen position) changed by the gauge result, moved back toward the
	/// aim until it lies on a castable cell.
	/// </summary>
	Vector2 GetLandingPoint()
	{
		Vector2 vAim = StageCellTouch.shared != null ? StageCellTouch.shared.vCastingPoint : WellMadeFishingGut.shared.vCastingPoint;
		GUICastingGauge gauge = GUICastingGauge.shared;
		if(gauge == null)
		{
			return vAim;
		}

		Vector2 vPower = CELL_CASTING_POWER.GetCastingPower(vAim);
		float fAimPower = vPower.x + vPower.y;
		if(gauge.IsExpectPower() == false && fAimPower > 0)
		{
			vPower *= gauge.GetfCastingPower() / fAimPower;
		}
		// Grade 0 lands straight, grade 1 up to 5 degrees aside, grade 2 up to 12.
		float fSpread = gauge.accSetLevel == 0 ? 0f : (gauge.accSetLevel == 1 ? 5f : 12f);
		if(fSpread > 0)
		{
			BF2Math.v2Rotate(ref vPower, Random.Range(-fSpread, fSpread));
		}
		Vector2 vPoint = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(vPower);

		BF2Stage_Cell cell = BF2Stage.shared.GetCellInfo();
		Vector2 vToAim = vAim - vPoint;
		float fDistance = vToAim.magnitude;
		for(float f = 0; f < fDistance; f += 1f)
		{
			Vector2 vTry = vPoint + vToAim.normalized * f;
			BF2Stage_Cell_Info info = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vTry));
			if(info != null && info.bCastingEnable)
			{
				return vTry;
			}
		}
		return vAim;
	}

	void Throw()
	{
		if(bThrown)
		{
			return;
		}
		bThrown = true;

		WellMadeFishingGut.shared.DoCasting(vCastingPoint);
		FishingFloatAni.shared.SetThrow();

		// The treasure's stage keeps its whole view: a box is caught where it is drawn.
		if(StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
		{
			return;
		}

		// The view grows from the landing point to a 3:2 rect anchored at the left and bottom edges,
		// with 120 to the right and 80 above, as the long cast does.
		Vector2 vFocusPoint = BF2Screen.FlipY(vCastingPoint);
		if(vFocusPoint.x / 3.0f < vFocusPoint.y / 2.0f)
		{
			vFocusPoint.x = vFocusPoint.y / 2.0f * 3.0f;
		}
		else
		{
			vFocusPoint.y = vFocusPoint.x / 3.0f * 2.0f;
		}
		vFocusPoint = BF2Screen.FlipY(vFocusPoint);
		rcFocusRect = new SERect(0.0f, vFocusPoint.y - 80.0f, vFocusPoint.x + 120.0f, 640.0f);
		if(rcFocusRect.top < 0)
		{
			rcFocusRect.top = 0;
		}
		if(rcFocusRect.right > 960)
		{
			rcFocusRect.right = 960;
		}
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(rcFocusRect, -1000, 1.5f);
	}

	void Land()
	{
		bLanded = true;
		FishingFloatAni.shared.SetCastingDrop();
		if(GUICastingGauge.shared != null)
		{
			GUICastingGauge.shared.Hide();
		}

		if(StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING)
		{
			// Tubes are hit in screen space, where the focused stage is drawn.
			Vector2 vScreen = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B2).stageTransform.aniMatrix.MultiplyVector2(vCastingPoint);
			GUIStageMinigameCasting.shared.AddPoint(EffectTube.shared.CollisionCheck(vScreen));
			WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
			proAngler.SetState(enANGLER_ACTION_STATE.STAND);
		}
		else if(StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
		{
			// A caught box is reeled in on a tight line; a miss goes back to stand.
			if(StageMinigameTreasureBox.shared.CheckCollision(vCastingPoint) != enTREASURE_BOX_TYPE.NONE)
			{
				FishingFloatAni.shared.Hide();
				WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.BITE);
				proAngler.SetState(enANGLER_ACTION_STATE.FISHING_TREASURE);
			}
			else
			{
				WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
				proAngler.SetState(enANGLER_ACTION_STATE.STAND);
			}
		}
		else
		{
			proAngler.SetState(enANGLER_ACTION_STATE.WAITING_BITE);
			// The tutorial's cast has landed: its next step tells how it went.
			if(StageManager.shared.bTutorialMode)
			{
				GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_CastingSuccess());
			}
		}
	}
}

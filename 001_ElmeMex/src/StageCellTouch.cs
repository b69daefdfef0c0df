/*
 * Turns touches on the stage into a fishing cast target. Begin, move and end handlers, registered
 * with InputControl under id 235, each check IsTouchEnable, mirror x for left-handed play and call
 * CastingPointSearch. That search gets a point from GetNearCastingEnablePoint, which clamps it to
 * the valid cell area, caps it at the angler's maximum casting distance and nudges it onto a
 * castable cell. The search may then snap the point to a reachable fish group centre, and leaves
 * it in vCastingPoint and castingCell for the handlers to pass to the depth gauge and casting
 * target effect.
 */
using UnityEngine;

#region Assets [RULE] : ROOT 기준 상대적인 경로 사용
/// 비비비
/// 주석 영문으로 작성
/// classes, structs - UpperCamelCase
/// variables,functions - lowerCamelCase
/// add comments [/// for doc comment language][// for inline comment]
#endregion

public class StageCellTouch : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other code reaches the single instance through it.
	/// </summary>
	public static StageCellTouch shared;
	
	/// <summary>
	/// Rewritten by every CastingPointSearch call; Vector2.zero there means no castable cell was
	/// found.
	/// </summary>
	public Vector2 vCastingPoint; // 캐스팅 할 타겟의 위치
	/// <summary>
	/// Cell under vCastingPoint from the last successful search; when it is null the handlers leave
	/// the water depth gauge unchanged.
	/// </summary>
	BF2Stage_Cell_Info castingCell;
	
	/// <summary>
	/// Set only in the branch where no fish group effect exists and a tube effect does; otherwise
	/// it keeps its previous value.
	/// </summary>
	protected internal enEFFECT_TUBE_SIZE aimTubeSize;

	/// <summary>
	/// Makes the auto-target limit notice in CastingPointSearch show at most once per instance.
	/// </summary>
	bool bNoticeAutoTarget_Limited;
	
	void Awake()
	{
		StageCellTouch.shared = this;
		// The id 235 must match the one passed to DEL_DelegateMethod in RemoveDelegate and
		// OnDestroy, or the handlers stay registered.
		InputControl.shared.ADD_DelegateMethod (TouchBegin, TouchMove, TouchEnd, 235);
	}

	public void RemoveDelegate()
	{
		InputControl.shared.DEL_DelegateMethod(235);
	}

	/// <summary>
	/// 낚시 포인트 위치를 설정합니다.
	/// </summary>
	public Vector2 GetNearCastingEnablePoint(Vector2 vPosition, out bool bPowerLimited)
	{
		bPowerLimited = false;
		// A point at or below both minimum edges is shifted by the rect's minimums before
		// clamping; with minimums (100,50), (20,10) becomes (120,60).
		if( vPosition.x <= CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMin && vPosition.y <= CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMin )
		{
			vPosition.x = vPosition.x + CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMin;
			vPosition.y = vPosition.y + CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMin;
		}
		
		// Clamp into the valid cell rect with a one-unit inset on each side, so the point ends
		// strictly inside it.
		if( vPosition.x < CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMin )
			vPosition.x = CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMin+1;

		if( vPosition.x > CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMax )
			vPosition.x = CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMax-1;
		
		if( vPosition.y < CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMin )
			vPosition.y = CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMin+1;

		if( vPosition.y > CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMax )
			vPosition.y = CELL_SIZE.VALID_CELL_ENTIRE_RECT.yMax-1;
		
		Vector2 hotSpot = new Vector2(CELL_SIZE.VALID_CELL_ENTIRE_RECT.x, CELL_SIZE.VALID_CELL_ENTIRE_RECT.y);
		Vector2 touchingPoint = new Vector2(190,-20);
		float radius = 305;

		// A point inside the circle around touchingPoint is pushed out along the ray from the rect
		// corner hotSpot: the ray is extended 1000 units and the second line-circle intersection
		// replaces the point.
		if( Vector2.Distance(touchingPoint, vPosition) < radius )
		{
			Vector2 touchVector = hotSpot + (vPosition - hotSpot).normalized * 1000.0f;
			
			Vector2 intersection1;
			Vector2 intersection2;
			BF2Math.FindLineCircleIntersections(touchingPoint, radius,  hotSpot, touchVector, out intersection1, out intersection2);
			
			vPosition = intersection2;
		}
		

		
		#region 캐스팅 파워로 셀 위치 계산
		{
			// If horizontal plus vertical casting power exceeds the angler's maximum distance
			// divided by 100, both parts are scaled so their sum equals it; power (3,2) with a
			// maximum of 4 gives rate 0.8 and (2.4,1.6), and bPowerLimited is set.
			Vector2 castingPower = CELL_CASTING_POWER.GetCastingPower(BF2Screen.FlipY(vPosition));
			float fMaxDistance = StageManager.shared.proAngler.GetfMaxDistance()/100.0f;
			if( (castingPower.x + castingPower.y) > fMaxDistance )
			{
			    float fRate = fMaxDistance / (castingPower.x + castingPower.y);
			    castingPower = castingPower * fRate;
				bPowerLimited = true;
			}
			
			// The possibly reduced power is turned back into a point and flipped back into the
			// coordinates the rest of this method uses.
			vPosition = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(castingPower);
			vPosition = BF2Screen.FlipY(vPosition);
		}
		#endregion
		
		#region 캐스팅 가능한 셀을 찾기 위해 셀 위치에 보정
		{	
			BF2Stage_Cell_Info cellInfo = BF2Stage.shared.GetCellInfo().GetCellInfoFromScreenPos(vPosition);
			Vector2 direct = (CELL_SIZE.VALID_CELL_ENTIRE_RECT.center - vPosition).normalized;
			// Walk one unit per step toward the rect centre until the cell allows casting; if a
			// step lands where no cell exists, Vector2.zero is returned as the no-target signal.
			while( cellInfo == null || cellInfo.bCastingEnable == false )
			{
				vPosition += direct;
				cellInfo = BF2Stage.shared.GetCellInfo().GetCellInfoFromScreenPos(vPosition);
				if( cellInfo == null ) return Vector2.zero;
			}
			
			// The y axis is mirrored about 640 before returning, so 100 becomes 540.
			vPosition.y = 640.0f - vPosition.y;
		}
		#endregion
		

		return vPosition;
	}

	/// <summary>
	///  낚시 포인트  위치용
	/// </summary>
	bool CastingPointSearch( Vector2 vPosition )
	{
	    // Checked at the raw touch position, before the point is moved, to know whether the finger
	    // was over a fish group.
	    bool isCaughtFish = false;
        if (EffectFishGroup.shared != null)
	    {
	        isCaughtFish = (EffectFishGroup.shared.GetFishGroupCellInfoAtPos(BF2Screen.FlipY(vPosition)) != null);
	    }

	    bool bPowerLimited = false;
		vCastingPoint = GetNearCastingEnablePoint(vPosition, out bPowerLimited);
		// A zero point means no castable cell, so the handlers skip all target and gauge feedback.
		if(vCastingPoint == Vector2.zero) return false;
		
		Vector2 vFishGroupCenter = Vector2.zero;
		// The fish group effect takes precedence; the tube effect is consulted only when no fish
		// group effect exists.
		if(EffectFishGroup.shared != null)
		{
			BF2Stage_Cell_Info cellInfo = EffectFishGroup.shared.GetFishGroupCellInfoAtPos(vCastingPoint);
			if (cellInfo != null)
			{
				vFishGroupCenter = BF2Screen.FlipY(cellInfo.CellCenterPosition());
			}
		}
		else if( EffectTube.shared != null )
		{
			aimTubeSize = EffectTube.shared.GetTubeSizeAtPosition(vCastingPoint);			
			if( aimTubeSize != enEFFECT_TUBE_SIZE.NONE )
			{
				BF2Stage_Cell mapCell = BF2Stage.shared.GetCurrentMap().GetGameData().GetCell();
				// For a tube hit, the centre comes from the fish group area centre cell of the map
				// cell under the casting point.
				BF2Stage_Cell_Info cellInfo = mapCell.GetCellInfoFromScreenPos( BF2Screen.FlipY(vCastingPoint) ).GetFishGroupAreaCenterCell(false);
				vFishGroupCenter = BF2Screen.FlipY(cellInfo.CellCenterPosition());
			}
		}
		
		
		// Off Focus Point 에 낚시 가능 포인트가 대충 가깝게 표시되는 문제 수정
  	    if(!bNoticeAutoTarget_Limited && isCaughtFish && bPowerLimited && vFishGroupCenter == Vector2.zero)
  	    {
  	    	// Shown once: the finger was over a fish group, the cast was shortened, and no group
  	    	// centre was found at the resulting point.
  	    	GUIGlobalDialog dlg = GUIGlobalDialog.Create_Confirm(null);
  	    	dlg.Show(402060230);
  	    	bNoticeAutoTarget_Limited = true;
  	    }
		
		
		// A found group centre replaces the casting point only if its own casting power fits
		// within the maximum distance, which also clears the limited flag so no limit marker is
		// drawn.
		if (vFishGroupCenter != Vector2.zero)
		{
			Vector2 castingPower = CELL_CASTING_POWER.GetCastingPower(BF2Screen.FlipY(vFishGroupCenter));
			float fMaxDistance = StageManager.shared.proAngler.GetfMaxDistance()/100.0f;
			if( (castingPower.x + castingPower.y) <= fMaxDistance )
			{
				vCastingPoint = BF2Screen.FlipY(vFishGroupCenter);
				bPowerLimited = false;
			}
		}
		
		// The limit marker is drawn at the shortened point, rotated by the angle from the flipped
		// left-bottom reference position.
		if( bPowerLimited )
		{
			Vector2 refPos = BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM);
			float angle= BF2Math.GetAngle(vCastingPoint-refPos);
			EffectCastingTarget.shared.ShowCastingLimit(vCastingPoint, angle);
		}
		

		// Looked up last so castingCell matches the final vCastingPoint, including a snap to a
		// group centre.
		castingCell = BF2Stage.shared.GetCellInfo().GetCellInfoFromScreenPos( vCastingPoint );
		return true;
	}
	
	/// <summary>
	/// 터치 가능 유무
	/// </summary>
	bool IsTouchEnable()
	{
		// Touch is refused while the result popup's inventory tutorial blink exists, a cast is in
		// progress, the angler is not standing, one of four experience or mastery fonts is
		// showing, or the lighting animation is active.
		if(GUIPopupFishingResult.shared != null && GUIPopupFishingResult.shared.blinkInvenTut_Character != null)
		{
			return false;
		}
		
		// 낚시 시전중에 터치 불가
		if(GUICastingGauge.shared.isCastingProgress())
		{
			return false;
		}
		
		if(ProAngler.shared.state != enANGLER_ACTION_STATE.STAND)
		{
			return false;
		}

		if(GUIFishingFont.shared.IsShowFont())
		{
			// 낚시 새싹 숙련 도달 폰트때 터치 불가
			if(GUIFishingFont.shared.currentFontData.fontAni == enGUI_FISHING_FONT_ANI.EXP_ADEPT || GUIFishingFont.shared.currentFontData.fontAni == enGUI_FISHING_FONT_ANI.EXP_NOVICE
				|| GUIFishingFont.shared.currentFontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_ADEPT || GUIFishingFont.shared.currentFontData.fontAni == enGUI_FISHING_FONT_ANI.MASTERY_EXPERT)
			{
				return false;
			}
		}

		if (ProAngler.shared.animationLightingPlay.gameObject.activeSelf)
			return false;
		
		return true;
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(IsTouchEnable() == false) return false;
		Vector2 vScreenPosition = touch.GetScreenPositionRate();

		// Left-handed mode mirrors x across 960 so the same casting geometry serves both hands.
		if(StageManager.shared.bRightHand == false )
			vScreenPosition.x = 960.0f-vScreenPosition.x;
		
		bool res= CastingPointSearch(vScreenPosition);
		if(res == true)
		{
			// A found point can still have no cell info; then only the depth gauge update is
			// skipped.
			if(castingCell != null)
			if(GUIWaterDepth.shared != null)
			{
				GUIWaterDepth.shared.SetMaxWaterLevel(castingCell.deepLevel);
				GUIWaterDepth.shared.SetWaterLevel(castingCell.deepLevel, false);
			}
			// Begin passes false here while move and end pass true.
			EffectCastingTarget.shared.CastingTargetOn(vCastingPoint, false);
			GUICastingGauge.shared.Show();
			
			// 캐스팅 게이지에서 레벨바 지워지게..
			if(null != GUIGlobalLevelExpBar.shared)
			{
				GUIGlobalLevelExpBar.shared.Hide_InGame();
			}
			
			// The assistant line is held for 99999 seconds and differs between simulation and
			// normal play.
			if(StageManager.shared.GetbEnable_SpecialSpeech(enPLAYER_LEVEL_STEP.STEP_1))
			{
				if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
				{
					ProAssistant.Speech(407310030, 99999.0f);
				}
				else
				{
					ProAssistant.Speech(407310020, 99999.0f);
				}
			}
		}

		// In the treasure minigame true is returned even when no casting point was found.
		if(StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE) return true;
		return res;
	}

	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if(IsTouchEnable() == false) return;
		Vector2 vScreenPosition = touch.GetScreenPositionRate();
		
		if(StageManager.shared.bRightHand == false )
			vScreenPosition.x = 960.0f-vScreenPosition.x;
		// Each move reruns the search so the target follows the finger; the gauge, level bar and
		// speech steps of begin are not repeated.
		bool res = CastingPointSearch(vScreenPosition);
		if (res == true)
		{
			if (castingCell != null)
			if(GUIWaterDepth.shared != null)
			{
				GUIWaterDepth.shared.SetMaxWaterLevel(castingCell.deepLevel);
				GUIWaterDepth.shared.SetWaterLevel(castingCell.deepLevel, false);
			}
			EffectCastingTarget.shared.CastingTargetOn(vCastingPoint, true);
		}
	}

	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if(IsTouchEnable() == false) return;
		Vector2 vScreenPosition = touch.GetScreenPositionRate();
		
		if(StageManager.shared.bRightHand == false )
			vScreenPosition.x = 960.0f-vScreenPosition.x;
		// Only after a successful search does end show the depth gauge in simulation mode and
		// switch the casting button to CAST_IN.
		bool res = CastingPointSearch(vScreenPosition);
		
		if (res == false)
		{
			return;
		}
		if (castingCell != null)
		if(GUIWaterDepth.shared != null) 
		{
			GUIWaterDepth.shared.SetMaxWaterLevel(castingCell.deepLevel);
			GUIWaterDepth.shared.SetWaterLevel(castingCell.deepLevel, false);
		}
		EffectCastingTarget.shared.CastingTargetOn(vCastingPoint, true);

		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
		if(GUIWaterDepth.shared != null) 
			GUIWaterDepth.shared.Show();

		GUICastingButton.shared.SetState(enCASTING_BUTTON_STATE.CAST_IN);
	}
	
	void Update() 
	{

	}

	void OnDestroy()
	{
		// Skipped while BF2Global.bOnApplicationQuit is set, so InputControl is not touched during
		// quit.
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(235);
		StageCellTouch.shared = null;
	}
}

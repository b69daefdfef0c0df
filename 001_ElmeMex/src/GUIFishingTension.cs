/*
 * Drives the tension gauge: a needle rotated across the layout's tension bar, line-out and length
 * labels, a break-point counter and a fish-state animation. SetTension stores a target fToTension
 * clamped to 0..1 and may latch bEnd when the unclamped target leaves its allowed band.
 * FixedUpdate eases fTension toward that target, feeds alternating jitter from the angry gauge
 * into later targets, and rotates and recolours the needle through SetTensionPosition.
 * AttachToLayout must run before the needle can move, because SetTensionPosition returns early
 * while the indicator has no parent. The fish-state methods swap the state animation in place of
 * the two text labels.
 */
using UnityEngine;


public class GUIFishingTension : MonoBehaviour
{
	public static GUIFishingTension shared;
	
	protected internal AnimationPlay aniIndicator;		//스크롤막대(따라옴)
	AnimationPlay aniFishState;

	SETextMesh_Play textMeshPlay_LineOut;				//라인아웃 진행도
	SETextMesh_Play textMeshPlay_Length;
	protected internal SETextMesh_Play textMeshPlay_RemainingBreakPointCount;
	
	/// <summary>
	/// fToTension is the target, clamped by SetTension. fTension is the value shown, which
	/// FixedUpdate moves toward the target.
	/// </summary>
	protected internal float fTension;
	protected internal float fToTension;
	
	/// <summary>
	/// Once set, SetTension ignores every non-immediate call. Only AttachToLayout or an immediate
	/// SetTension clears it.
	/// </summary>
	protected internal bool bEnd;
	
	/// <summary>
	/// This accumulates fixed-step time; each 0.1 s it flips AngryGaugeApplyDir and recomputes
	/// fAngryVariTension.
	/// </summary>
	float fAngryGaugeApplyTime;					//flag. 텐션변경에 플러스마이너스 주기 주는타겟
	float fAngryVariTension;					//flag. 텐션변경에 플러스마이너스 주기 주는값
	int AngryGaugeApplyDir = 1;					//flag. 텐션변경에 플러스마이너스 주기 주는방향<--->
	
	
	void Awake()
	{
		shared = this;
		
		
		aniIndicator = AnimationPlay.CreateAnimationPlay( BF2FilePath.EFFECT + "UI_TENSION_INDICATOR.ANI" );
		// The needle stays hidden until AttachToLayout reparents and shows it.
		aniIndicator.gameObject.SetActive(false);
		aniIndicator.playEndDelegate = PlayEndDelegate;

		textMeshPlay_LineOut = SETextMesh_Play.CreateTextMeshPlay( 401040010 );
		textMeshPlay_LineOut.textMesh.SetAnchor( TextAnchor.UpperRight );
		textMeshPlay_LineOut.SetPosition( 36, -28 );
		textMeshPlay_LineOut.gameObject.SetActive(false);
		textMeshPlay_Length = SETextMesh_Play.CreateTextMeshPlay( 401040020 );
		textMeshPlay_Length.textMesh.SetAnchor( TextAnchor.UpperRight );
		textMeshPlay_Length.SetPosition( 36, -4 );
		textMeshPlay_Length.gameObject.SetActive(false);
		textMeshPlay_RemainingBreakPointCount = SETextMesh_Play.CreateTextMeshPlay( 401040380 );
		textMeshPlay_RemainingBreakPointCount.SetCenterAlignment();
		textMeshPlay_RemainingBreakPointCount.SetPosition( 83, -79 );

		// In left-hand mode the two labels are mirrored and re-anchored to the upper left.
		if( !StageManager.shared.bRightHand )
		{
			textMeshPlay_LineOut.bXFlip = true;
			textMeshPlay_Length.bXFlip = true;
			
			textMeshPlay_LineOut.textMesh.SetAnchor( TextAnchor.UpperLeft );
			textMeshPlay_Length.textMesh.SetAnchor( TextAnchor.UpperLeft );
		}

		aniFishState = AnimationPlay.CreateAnimationPlay( BF2FilePath.EFFECT + "UI_FISH_RAMPAGE_GROGGY.ANI", 4 );
		aniFishState.SetPosition( 0, 0 );
		aniFishState.gameObject.SetActive(false);
	}
	
	void PlayEndDelegate(PlayObjectBase obj)
	{
		// After blink indices 1–3 finish their single loop, index 2 or 3 is picked at random (the
		// int Range upper bound is exclusive) and played once more. This keeps the blinking going
		// until SetTensionPosition chooses another state.
		if( aniIndicator.CurrAniIdx == 1 ||		//4시방향 깜빡
			aniIndicator.CurrAniIdx == 2 ||		//3시방향 깜빡
			aniIndicator.CurrAniIdx == 3 )		//2시방향 깜빡
		{
			aniIndicator.SetAnimation(Random.Range(2, 4));
			aniIndicator.bEndAnimation = false;
			aniIndicator.SetMaxLoopCnt(1);
		}
	}
	
	public void UpdateLengthText()
	{
		// Converts the lure position to a localised length, divides it by the stage ratio, and
		// writes it through format entry 0 of the label.
		float fLength = CELL_SIZE.GetLocalizeLengthFromLB( WellMadeFishingGut.shared.vLure ) / StageManager.shared.GetfStageRatio();
		textMeshPlay_Length.textMesh.SetAppendFormatInTable( 0, fLength );
	}
	
	public void ShowFishState_Fury()		//분노
	{
		aniFishState.SetAnimation(3);
		aniFishState.gameObject.SetActive(true);
		
		textMeshPlay_LineOut.gameObject.SetActive(false);					
		textMeshPlay_Length.gameObject.SetActive(false);
	}	
	public void ShowFishState_Rampage()
	{
		aniFishState.SetAnimation(0);
		aniFishState.gameObject.SetActive(true);
		
		textMeshPlay_LineOut.gameObject.SetActive(false);					
		textMeshPlay_Length.gameObject.SetActive(false);
	}
	public void ShowFishState_Drained()
	{
		aniFishState.SetAnimation(2);
		aniFishState.gameObject.SetActive(true);
		
		textMeshPlay_LineOut.gameObject.SetActive(false);					
		textMeshPlay_Length.gameObject.SetActive(false);
	}
	public void ShowFishState_Groggy()
	{
		aniFishState.SetAnimation(1);
		aniFishState.gameObject.SetActive(true);
		
		textMeshPlay_LineOut.gameObject.SetActive(false);					
		textMeshPlay_Length.gameObject.SetActive(false);
	}
	public void HideFishState()
	{
		aniFishState.SetAnimation(4);
		aniFishState.gameObject.SetActive(false);
		
		textMeshPlay_LineOut.gameObject.SetActive(true);					
		textMeshPlay_Length.gameObject.SetActive(true);
	}
	
	
	
	public void AttachToLayout()
	{
		bEnd = false;
		
		
		// The five objects move under the "TENSION BAR" track only when the needle is not already
		// its child, so repeated calls don't insert them again.
		PlayObjectBase newLayout = GUIFishingGaugeBase.aniLayout_Tension.GetAniTrackPlayObjectBaseForName("TENSION BAR");
		if( aniIndicator.parentPlayObject != newLayout )
		{
			newLayout.playObjectManager.InsertToLast( aniIndicator );
			newLayout.playObjectManager.InsertToLast( textMeshPlay_LineOut );
			newLayout.playObjectManager.InsertToLast( textMeshPlay_Length );
			newLayout.playObjectManager.InsertToLast( textMeshPlay_RemainingBreakPointCount );
			newLayout.playObjectManager.InsertToLast( aniFishState );
		}
		
		UpdateLengthText();
		aniIndicator.gameObject.SetActive(true);
		aniFishState.gameObject.SetActive(false);
		textMeshPlay_LineOut.gameObject.SetActive(true);					
		textMeshPlay_Length.gameObject.SetActive(true);
	}
	
	public void SetTension( float fTension_, bool bImmediate )
	{
		// An immediate call clears the latch first, so a forced value always applies.
		if( bImmediate )
		{
			bEnd = false;
		}
		
		if( bEnd ) 
		{
			return;
		}
		
		// Jitter is left out while the tension freeze timer runs or while the fish is
		// head-shaking.
		if( WellMadeFishingGut.shared.fDontChangeTensionTime > 0 )
		{
			fToTension = fTension_;
		}
		else if( SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE )
		{
			fToTension = fTension_ + fAngryVariTension;		//flag. 분노게이지의 변동가능성을 열식 만들어줌
		}
		else
			fToTension = fTension_;
		
		// Outside tutorials the latch limits are 0 and 1 during head shake, and −0.1 and 1.1
		// otherwise, which leaves room for up to ±0.1 of jitter. For example, 1.0 plus 0.08 of
		// jitter gives 1.08, which does not latch and clamps to 1. A latching call still stores
		// its clamped value.
		if( !StageManager.shared.bTutorialMode )
		{
			if( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE )
			{
				if( fToTension <= 0 )
				{
					bEnd=true;
				}
				if( fToTension >= 1 )
				{
					bEnd=true;
				}
			}
			else
			{
				if( fToTension <= -0.1f )
				{
					bEnd=true;
				}
				if( fToTension >= 1.1f )
				{
					bEnd=true;
				}
			}
		}
			
		
		if( fToTension <= 0 ) fToTension = 0;
		if( fToTension >= 1 ) fToTension = 1;
		
		// Immediate mode snaps the displayed value and the needle, skipping the easing in
		// FixedUpdate.
		if( bImmediate )
		{
			fTension = fToTension;
			SetTensionPosition( fTension );
		}
	}
	
	void SetTensionPosition( float fTempTension )
	{
		if( aniIndicator.parentPlayObject == null ) return;
		if( fTempTension >= 1 ) fTempTension = 1;
		
		// Collision box 100 on the parent defines the arc. The p[2] corner, measured from the box
		// centre, gives the start angle. The sweep is the sum of the unsigned angles of p[2] and
		// p[0] from +x. Rotation is −(start + sweep × tension); for example, a start of 200, a
		// sweep of 140 and a tension of 0.5 give −270.
		OrientedRect cboxBase = aniIndicator.parentPlayObject.getCollisionBoxWithID(100);
		if( cboxBase != null ) {

			Vector2 vCenter = cboxBase.GetBoundaryRect().center;
			
			float fStart = BF2Math.GetAngle(cboxBase.p[2]-vCenter);
			float fVari = Vector2.Angle(Vector2.right, cboxBase.p[2]-vCenter) + Vector2.Angle(Vector2.right, cboxBase.p[0]-vCenter);

			aniIndicator.SetRotate( -fStart - fVari*fTempTension );

			// The high-tension bar is a percentage measured from the top. For example, a bar of 30
			// puts the break threshold at 0.7.
			float fBreakTension = (100f-ProAngler.shared.GetfHightensionBar())/100f;
			
			// Above 0.85 the needle always loops red. Below that, at or past the threshold, it
			// uses the blink chain or, in one-touch mode, WHITE_TO_RED. Otherwise it uses
			// WHITE_TO_RED. The CurrAniIdx checks stop the animation from restarting every step.
			if( fTempTension > 0.85f ) {		//끊기직전 뻘겋게하기
				if( aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.RED ) {
					aniIndicator.SetAnimation((int)enTENSION_INDICATOR_STATE.RED);
					aniIndicator.bEndAnimation = false;
					aniIndicator.SetMaxLoopCnt(0);
				}
			}
			else if( fTempTension >= fBreakTension )
			{
				// This starts the chain with BLINK_BY_4 played once, and PlayEndDelegate continues
				// it. While a blink is already running outside one-touch mode, neither branch
				// fires.
				if( aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.BLINK_BY_4          &&
				    aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.BLINK_BY_3          &&
					aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.BLINK_BY_2          &&
					StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH				
				   ) {
					
					aniIndicator.SetAnimation((int)enTENSION_INDICATOR_STATE.BLINK_BY_4);
					aniIndicator.bEndAnimation = false;
					aniIndicator.SetMaxLoopCnt(1);
				}
				else if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH &&
					aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.WHITE_TO_RED ) {
			        
					aniIndicator.SetAnimation((int)enTENSION_INDICATOR_STATE.WHITE_TO_RED);
					aniIndicator.bEndAnimation = false;
					aniIndicator.SetMaxLoopCnt(0);
				}
			}
			else {
				if ( aniIndicator.CurrAniIdx != (int)enTENSION_INDICATOR_STATE.WHITE_TO_RED ) {
					aniIndicator.SetAnimation((int)enTENSION_INDICATOR_STATE.WHITE_TO_RED);
					aniIndicator.bEndAnimation = false;
					aniIndicator.SetMaxLoopCnt(0);
				}
			}
		}
	}
	
	public void FixedUpdate()
	{
		// While the stage is paused, easing, jitter and label updates all stop.
		if( BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0 ) return;

		if( GUIFishingAngryGauge.shared != null )
		{
			fAngryGaugeApplyTime += Time.deltaTime;
			if( fAngryGaugeApplyTime >= 0.1f )
			{
				// Subtracting 0.1 keeps any leftover time. For example, a normalised step of 0.5
				// gives +0.05, then −0.05, alternating. Without an angry gauge, the last value
				// stays.
				fAngryGaugeApplyTime -= 0.1f;
				AngryGaugeApplyDir *= -1;
				fAngryVariTension = GUIFishingAngryGauge.shared.GetfStepByNormalize() * 0.1f * AngryGaugeApplyDir;
			}
		}
		
		
		textMeshPlay_Length.SetColor( StageManager.shared.aniColor );
		textMeshPlay_LineOut.SetColor( StageManager.shared.aniColor );
		// Each fixed step closes a third of the gap. For example, 0.2 heading to 0.8 becomes
		// 0.398, then 0.531.
		fTension = Mathf.Lerp(fTension, fToTension, 0.33f);
		if( fTension >= 1 ) fTension = 1;
		
		SetTensionPosition(fTension);
		UpdateLengthText();
		// The needle's sounds play only while the angler is FISHING.
		aniIndicator.bSoundDisable = !( ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING );
	}

	void OnDestroy()
	{
		shared = null;
	}
}

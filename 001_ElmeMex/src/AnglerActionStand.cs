/*
 * Runs the angler's idle standing state between casts. Entering it updates the streak-based fever
 * and assistant reaction, shows at most one pending escape, break or stamina dialog, picks the
 * cancel or stand animation and restores the stage view. Each fixed update does nothing until the
 * play-info popup says its show has ended. After that it either starts the casting-prepare
 * animation in the casting minigame and replays the previous aim touch, or schedules assistant
 * speech. PlayEnd chains cancel into the default stand, aside into a stamina- or
 * minigame-dependent stand, and prepare into the looping prepare-stay animation. The fields keep
 * their values between entries into the state.
 */
using UnityEngine;

public class AnglerActionStand : AnglerActionBase
{
	/// <summary>
	/// Seconds left before the idle assistant speech repeats. It starts at 0, so the first eligible
	/// frame speaks, and is then reset to 3.
	/// </summary>
	public float	fAssistant_SpeechDelay = 0;
	/// <summary>
	/// Good value recorded at a streak's first success. StateOn compares later good values against
	/// it as fractions of the clear exp, and 0 forces a fresh snapshot.
	/// </summary>
	public float	fStateOn_ContinuesFishingSuccess1_Good = 0;
	/// <summary>
	/// Once set, the break explanation dialog is not shown again by StateOn. bEscapeNoticed does
	/// the same for the escape dialog.
	/// </summary>
	public bool		bBreakNoticed = false;
	public bool		bEscapeNoticed = false;
	public AnglerActionStand( ProAngler proAngler_ ) : base( proAngler_ ) { }
	public override enANGLER_ACTION_STATE GetState() { return enANGLER_ACTION_STATE.STAND; }
	public override void FixedUpdate()
	{
		bool showPlayInfoEnd = false;
		// If the regular popup does not exist, showPlayInfoEnd stays false and the whole update is
		// skipped.
		if( StageManager.shared.bMinigame )
		{
			showPlayInfoEnd = GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd();
		}
		else if( GUIPopupFishingPlayInfo.shared != null )
		{
			showPlayInfoEnd = GUIPopupFishingPlayInfo.shared.IsPlayInfoShowEnd();
		}
		if( showPlayInfoEnd )
		{
			if( StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING )
			{
				//동시요청 방지.
				if( 	proAngler.GetAnimationPlay().CurrAniIdx != (int)enANGLER_ANI.CASTING_PREPARE
					&& 	proAngler.GetAnimationPlay().CurrAniIdx != (int)enANGLER_ANI.LONGCAST_CASTING_PREPARE )
				{
					// It plays a single loop, so PlayEnd sees CASTING_PREPARE finish and switches
					// to the looping prepare-stay animation.
					proAngler.SetAnimation( enANGLER_ANI.CASTING_PREPARE );
					proAngler.GetAnimationPlay().bEndAnimation = false;
					proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
					EffectTube.shared.SetupTube();
					// The size of the tube last touched in the casting state is reused to replay a
					// touch at the nearest tube, so the aim carries over to the next cast. NONE
					// skips the replay.
					AnglerActionCasting casting		= ((AnglerActionCasting)proAngler.actions[(int)enANGLER_ACTION_STATE.CASTING_PREPARE]);
					if( casting.lastTouch_TubeSize != enEFFECT_TUBE_SIZE.NONE )
					{
						BF2Touch	tm              = new BF2Touch();
						tm.position 				= BF2Touch.GetLTScreenToTouchPos( EffectTube.shared.NearTubePosition() );
						StageCellTouch.shared.TouchBegin( Vector2.zero, tm );
						// If the first touch did not register a tube, it is retried 15 units off
						// on y.
						if( StageCellTouch.shared.aimTubeSize == enEFFECT_TUBE_SIZE.NONE )
						{
							tm.position	+= new Vector2(0,-15);
							StageCellTouch.shared.TouchBegin( Vector2.zero, tm );
						}
						// The touch is ended whether or not either begin registered a tube.
						StageCellTouch.shared.TouchEnd( Vector2.zero, tm );
					}
				}
			}
			else if( ProAngler.shared.state == enANGLER_ACTION_STATE.STAND && UserProfileInfo.shared.LevelType == enPLAYER_LEVEL_TYPE.NOVICE )
			{
				// For novices this repeats the speech on every frame it is not already speaking,
				// with no delay.
				if( ProAssistant.IsSpeechON() == false )
				{
					ProAssistant.Speech( 407310016, 10 );	
				}
			}
			else if ( ProAssistant.shared != null
				&& StageManager.shared.bTutorialMode == false
				&& ProAssistant.shared.IsSpeechOn()== false
				&& GUIFishingFont.shared.IsShowFont() == false 
				&& GUIAchievementReward.shared.IsShow() == false 
				&& StageManager.shared.tableStage.UIID != 301010090 )
			{
				// The countdown only runs while every gating condition holds, so time with a
				// dialog, font or reward shown does not count. With the delay at 3, the speech
				// repeats about every 3 seconds of eligible time.
				fAssistant_SpeechDelay -= Time.deltaTime;
		      	if( fAssistant_SpeechDelay <= 0 )
			    {
			    	ProAssistant.Speech( 407210010, 10 );	                    
			    	fAssistant_SpeechDelay = 3;
			    }
			}
		}
	}
	/// <summary>
	/// The first two checks are exclusive. The third reads the index again, but neither earlier
	/// branch sets CASTING_PREPARE, so it only fires when that animation is the one that finished.
	/// </summary>
	public override void PlayEnd()
	{
		if( proAngler.GetAnimationPlay().CurrAniIdx == (int)enANGLER_ANI.CASTING_CANCEL )
		{
			proAngler.SetAnimation( enANGLER_ANI.STAND_DEFAULT );
		}
		else if( proAngler.GetAnimationPlay().CurrAniIdx == (int)enANGLER_ANI.CASTING_ASIDE )
		{
			SetStandAnimation();
		}
		if( proAngler.GetAnimationPlay().CurrAniIdx == (int)enANGLER_ANI.CASTING_PREPARE )
		{
			proAngler.SetAnimation( enANGLER_ANI.CASTING_PREPARE_STAY );
			proAngler.GetAnimationPlay().bEndAnimation = false;
			proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
	}
	/// <summary>
	/// The long-cast minigame always uses its own stand. Otherwise low stamina picks the tired
	/// stand.
	/// </summary>
	public void SetStandAnimation()
	{
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST)
        {
            proAngler.SetAnimation(enANGLER_ANI.LONGCAST_STAND);
        }
        else
        {
            if (proAngler.isLowStamina())
            {
                proAngler.SetAnimation(enANGLER_ANI.STAND_TIRED);
            }
            else
            {
                proAngler.SetAnimation(enANGLER_ANI.STAND_DEFAULT);
            }
        }
	}
	/// <summary>
	/// Yes-callback of the food dialog: it equips the lowest-id food item, consumes one and applies
	/// it if that use succeeds. It returns true even when nothing was consumed.
	/// </summary>
	bool DoEquiqStaminaItemAndUse()
	{
		UserInventoryInfo.shared.EqualTableEquipSubItem_Equip_MinimumID(enTABLE_EQUIP_SUB.FOOD_USER);
		BF2TableElementEquip eq = UserInventoryInfo.shared.GetActiveEquipItemID( enTABLE_EQUIP_SUB.FOOD_USER );
		if( UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.FOOD_USER) )
		{
			StageInvenItem.shared.ApplyItem(eq);
		}
		return true;
	}
	
	/// <summary>
	/// Confirm-callback of the escape and break dialogs. StateOn skips the stamina check in those
	/// branches, so it runs here once the explanation is dismissed.
	/// </summary>
	bool EscapeReasonExplainOK()
	{
		CheckStaminaNoti();
		return true;
	}
	/// <summary>
	/// Below 10 stamina, equipped food is used automatically. If no food is equipped but the
	/// inventory holds some, a yes/no dialog offers it. With none at all, a dialog appears only at
	/// 0 or less; at stamina 5 with no food, nothing is shown.
	/// </summary>
	void CheckStaminaNoti()
	{
		BF2TableElementEquip eq = UserInventoryInfo.shared.GetActiveEquipItemID( enTABLE_EQUIP_SUB.FOOD_USER );
		if( UserStagePlayingData.shared.GetPlayingData().stamina < 10f )		// 10 는 예측치.
		{
			if( eq != null )
			{
				if( StageInvenItem.shared != null &&  UserInventoryInfo.shared != null && UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.FOOD_USER) )
				{
					 StageInvenItem.shared.ApplyItem(eq);
				}
			}
			else if( UserInventoryInfo.shared.isContainEqualTableEquipSubItem(enTABLE_EQUIP_SUB.FOOD_USER) )
			{
				GUIGlobalDialog.Create_YesNo( DoEquiqStaminaItemAndUse, null).Show(401070300);
			}
			else if ( UserStagePlayingData.shared.GetPlayingData().stamina <= 0f )	// 실제 확인은 이게 된다
			{
				GUIGlobalDialog.Create_Confirm(null).Show(402060010);
			}
		}
	}
	public override void StateOn( enANGLER_ACTION_STATE prevState )
	{
		// This only runs after a success, outside fever time and with no fail in the current
		// streak.
		if( prevState == enANGLER_ACTION_STATE.SUCCESS && proAngler.IsFeverTime() == false && UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount == 0 )
		{
			if( UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount == 1 || fStateOn_ContinuesFishingSuccess1_Good == 0 )
			{
				fStateOn_ContinuesFishingSuccess1_Good = UserStagePlayingData.shared.GetPlayingData().good;
			}
			else if( UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount > 1 )
			{
				// For example, with clear exp 1000 and a snapshot of 200, addPer is 0.2. A current
				// good of 400 gives curPer 0.4, which meets 0.2 + 0.2 and triggers the 40% roll.
				float addPer = fStateOn_ContinuesFishingSuccess1_Good / StageManager.shared.GetClearExp();
				float curPer = UserStagePlayingData.shared.GetPlayingData().good / StageManager.shared.GetClearExp();
				if( addPer + 0.2f <= curPer )
				{
					if( Random.Range(0,100) < 40 )
					{
						// A hit clears the snapshot, so the next success takes a new one.
						fStateOn_ContinuesFishingSuccess1_Good = 0f;
						if( MultiplayData.shared.MultiplayActive == false )
						{
							proAngler.SetFeverTime( false );
						}
						if( ProAssistant.shared != null )
						{
							((AssistantActionStand)ProAssistant.shared.actions[(int)enASSISTANT_ACTION_STATE.STAND]).PlaySpecial();
						}
					}
					else
					{
						// A missed roll moves the snapshot to the current good, so the next
						// trigger needs another 0.2 of clear exp.
						fStateOn_ContinuesFishingSuccess1_Good = UserStagePlayingData.shared.GetPlayingData().good;
					}
				}
			}
		}
		
		// No dialog is shown on entry from NONE or while another dialog is open. Escape outranks
		// break, and only one of the three checks runs per entry.
		if( prevState != enANGLER_ACTION_STATE.NONE && GUIGlobalDialog.bIsShowingDialog() == false )
		{
			if( WellMadeFishingGut.shared.bEscape && bEscapeNoticed == false )
			{
				GUIGlobalDialog.Create_Confirm(EscapeReasonExplainOK).Show(402060170);
				WellMadeFishingGut.shared.bEscape = false;
				bEscapeNoticed = true;
			}
			else if( WellMadeFishingGut.shared.bBreak && bBreakNoticed == false )		// bBreak는 릴조작실패일때도 중복체크 되는데.. 테스트에서 플레이어가 그런 이유로 롱캐스팅 실패하진 않을거 같아서 그냥 둔다
			{
				GUIGlobalDialog.Create_Confirm(EscapeReasonExplainOK).Show(402060180);
				WellMadeFishingGut.shared.bBreak = false;
				bBreakNoticed = true;
			}
			else
			{
				CheckStaminaNoti();
			}
		
		}
		// 캐스팅 중 취소 되면..
		if( prevState == enANGLER_ACTION_STATE.CASTING_PREPARE )
		{
			// PlayEnd turns this cancel animation into the default stand once it finishes.
			proAngler.SetAnimation( enANGLER_ANI.CASTING_CANCEL );
		}
		else
		{
            SetStandAnimation();
		}		
		// These loop settings apply to whichever animation was just chosen.
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		proAngler.GetAnimationPlay().UpdateAnimationRecursively();
		
		BF2Stage.shared.GetCurrentMap().stageTransform.UnFocus( 1000, 1f );
		if( ProAssistant.shared != null )
		{
			ProAssistant.shared.SetState( enASSISTANT_ACTION_STATE.STAND );
		}
		On_StageEnviroment_Block();

		// On these two stages the boss fish event shows after three or more straight successes,
		// while good is still below clear exp and bad is below 100.
		if( StageManager.shared.tableStage.UIID == 301010090 || StageManager.shared.tableStage.UIID == 301010091 )
		{
			if( 	UserStagePlayingData.shared.GetPlayingData().good < StageManager.shared.GetClearExp()
				&&	UserStagePlayingData.shared.GetPlayingData().bad < 100
				&& 	UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount >= 3 )
			{
				StageBossFishEvent.shared.Show();
			}
		}
		
		if( EffectFishGroup.shared != null && EffectFishGroup.shared.bShowFishGroup == false )
		{
			EffectFishGroup.shared.ShowFishGroup();
		}
		
		// The applied rod id is cleared once the active pole no longer matches it, for example
		// after swapping poles in the inventory.
		if( UserStagePlayingData.shared.applyItem_FishingRod != 0 )
		{
			BF2TableElementEquip eq = UserInventoryInfo.shared.GetActiveEquipItemID( enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE );
			if( 	eq == null 
				||	eq.UIID != UserStagePlayingData.shared.applyItem_FishingRod )
			{
				UserStagePlayingData.shared.applyItem_FishingRod = 0;
			}
		}
		
		if( GUIStageOfflineIcon.shared != null )
		{
			GUIStageOfflineIcon.shared.Show();
		}
	}
	
	void On_StageEnviroment_Block()
	{
		if( StageManager.shared.tableStage.UIID == 301010070 ) // in sea temple
		{
			foreach( PlayObjectBase transBase in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B3).stageTransform.playObjectManager.listPlayObjectManager )
			{
				// Equals(object, object) also compares types, so only objects whose custumData is
				// a boxed uint of this value are skipped. All others fade in over 3 seconds.
				if( !Equals( transBase.custumData, 110610010u ) )
				{
					PlayObjectTransitionColor.CreateTransitionFadeIn(transBase, 3f, null);
				}
			}
		}
	}
	
	public override void StateOff( enANGLER_ACTION_STATE newState )
	{}
	
	/// <summary>
	/// The hit area is 68 wide and 100 tall, centred horizontally on the angler and ending at its
	/// position. A hit opens this angler's inventory and returns true; any other touch returns
	/// false.
	/// </summary>
	public override bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if( proAngler != null )
		{
			UnityEngine.Vector2 gaugePos = proAngler.GetAnimationPlay().GetPosition();
			SERect gaugeTouchArea = new SERect(gaugePos.x-34, gaugePos.y-100, gaugePos.x+34, gaugePos.y);
			if( gaugeTouchArea.PtInRect(touch.GetLTScreenPositionRate()) )
			{
				BF2Sound.PlayButtonPush();
				GUIInventory guiInventory = GUIInventory.CreateInventory(proAngler.angler);
				guiInventory.SetActiveTabOnlyCurrentAngler(proAngler.angler);
				guiInventory.Show();
				return true;
			}
		}
		return false;
	}
}

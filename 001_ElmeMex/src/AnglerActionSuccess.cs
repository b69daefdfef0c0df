/*
 * Runs the catch-success sequence. StateOn updates the success and fail counters, awards the
 * capped good and points, hides the fishing UI, releases the fish and starts the tail-clip
 * animation, or calls PlayEnd directly for multi-item catches. PlayEnd unfocuses the stage and
 * starts a one-second wait, and FocusEnd marks that the focus has ended. FixedUpdate waits for
 * both and for the good gauge's scale effect to stop, then switches to result mode once. In
 * multiplayer that means returning to STAND; otherwise angler and assistant are moved under the
 * root manager over a static stage image. StateOff reverses that move and restores the BGM.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnglerActionSuccess : AnglerActionBase
{
	/// <summary>
	/// Index of the angler's play object in its layer, saved before it moves to the root. StateOff
	/// reinserts the angler there and the assistant at index + 10.
	/// </summary>
	int		layerInManager;
	float	fWaitingTime = 0;
	bool	bFocusEnd = false;
	bool	bSetResultMode = false;
	bool	bGainMultiItem = false;
	public AnglerActionSuccess( ProAngler proAngler_ ) : base( proAngler_ ) { }
	public override enANGLER_ACTION_STATE GetState() { return enANGLER_ACTION_STATE.SUCCESS; }
	public override void FixedUpdate()
	{
		fWaitingTime -= Time.deltaTime;
		
		bool bEffectScaleOn = false;
		if( GUIFishingGaugeGood.shared != null )
		{
			bEffectScaleOn = GUIFishingGaugeGood.shared.bScaleEffectOn;
		}
		// bSetResultMode makes the switch happen only once per entry.
		if( bSetResultMode == false && fWaitingTime <= 0 && bFocusEnd && bEffectScaleOn == false )
		{
			bSetResultMode = true;
			GUIFishingGaugeBase.Hide_Tension();
			GUIFishingGaugeBase.Hide();
			
			if( GUIStageSinglePoint.shared != null )
			{
				GUIStageSinglePoint.shared.Hide();
			}
			
			if( MultiplayData.shared.MultiplayActive )
			{
				proAngler.SetState(enANGLER_ACTION_STATE.STAND);
			}
			else
			{
				proAngler.GetAnimationPlay().gameObject.SetActive( false );
				if( ProAssistant.shared != null )
				{
					ProAssistant.shared.animationPlay.gameObject.SetActive( false );
				}
				BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode(1f,proAngler);			// 이펙트는 합쳐질때 PlayObject가 생성됨
				proAngler.GetAnimationPlay().gameObject.SetActive( true );
				if( ProAssistant.shared != null )
				{
					ProAssistant.shared.animationPlay.gameObject.SetActive( true );
				}
				// This must be read before Detach, while the object is still in its layer.
				layerInManager = proAngler.GetAnimationPlay().GetLayerInManager();
				proAngler.GetAnimationPlay().Detach();
				PlayObjectRoot.shared.playObjectManager.InsertToLastBefore(proAngler.GetAnimationPlay());
				if( ProAssistant.shared != null )
				{
					ProAssistant.shared.animationPlay.Detach();
					PlayObjectRoot.shared.playObjectManager.InsertToLastBefore(ProAssistant.shared.animationPlay);
				}
			}
		}
	}
	/// <summary>
	/// Runs when the tail-clip animation ends, or directly from StateOn for multi-item catches. The
	/// 1-second wait starts here.
	/// </summary>
	public override void PlayEnd()
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.UnFocus( -1000, 1f );
		fWaitingTime = 1f;
		proAngler.SetAnimation( enANGLER_ANI.STAND_DEFAULT );
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
	}
	
	public override void StateOn( enANGLER_ACTION_STATE prevState )
	{
		MultiplayData.shared.SetBlockingRequestMatching( true );
		if( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY 
			&& SmartFish.shared.knockOutCount < 2 
			&& GUIStageSinglePoint.shared != null )	// 3번째 넉아웃부터는 pointGroggy_Catch 포인트가 없음
		{
			GUIStageSinglePoint.shared.CreateBigBonusEffect( PlaySinglePointInfo.shared.groggyCatch_Bonus, new Vector2(440, 350) );
		}
		StageVibrate.shared.VibrateScratch(1f);
		// This large value blocks the result switch until PlayEnd sets the wait to 1 second.
		fWaitingTime = 999999;
		bFocusEnd = false;
		bSetResultMode = false;
		// The stand state reads these counters for its fever and boss-event checks, so fail
		// streaks reset here.
		UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount++;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby++;
		UserStagePlayingData.shared.GetPlayingData().fishingSuccessCount++;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount = 0;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCountForFishGroup = 0;

		if( SmartFish.shared.multiItem != enMULTI_ITEM.NONE )
		{
			PlayEnd();
		}
		else
		{
			PlayObjectRoot.dicPlayEndDelegate.Remove(proAngler.GetAnimationPlay());
			if( StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT )
			{
				// Clip index = base + (silhouetteKind - 1), and the ancient theme also subtracts
				// 4. For silhouetteKind 3, that is A_FISH_TAIL_CILP + 2, or
				// DEEP_SEA_FISH_TAIL_CILP - 2 in the ancient theme.
				proAngler.SetAnimation( (enANGLER_ANI)((int)(enANGLER_ANI.DEEP_SEA_FISH_TAIL_CILP)+(SmartFish.shared.userFishInfo.GetTable().silhouetteKind-1)-4 ) );			
			}
			else
			{
				proAngler.SetAnimation( (enANGLER_ANI)((int)(enANGLER_ANI.A_FISH_TAIL_CILP)+(SmartFish.shared.userFishInfo.GetTable().silhouetteKind-1) ) );
			}
			proAngler.GetAnimationPlay().bEndAnimation = false;
			proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
			if( StageTobySteal.shared != null )	// 도둑 넉아웃 또는 도둑 순두부.
			{
				if( StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING || StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING_FAIL )
				{
					StageTobySteal.shared.SetState( enTOBY_STEAL_STATE.STEALING_FAIL );
				}
				else
				{
					StageTobySteal.shared.SetState( enTOBY_STEAL_STATE.OUT );
				}
			}
		}
		WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
		if( GUIFishingRodControl.shared != null )
		{
			GUIFishingRodControl.shared.Hide();
		}
		if( GUIFishingStickControl.shared != null )
		{
			GUIFishingStickControl.shared.Hide();
		}
		
		GUIFishingReel.shared.Hide();
		
		if( GUIFishingComboBase.shared != null )
		{
			GUIFishingComboBase.shared.Hide();
		}

		FishingSilhouetteAni.shared.Hide();

		bGainMultiItem = SmartFish.shared.multiItem != enMULTI_ITEM.NONE;	// for slot effect
		if( bGainMultiItem == false )
		{
			float fGoodValue = SmartFish.shared.fWeight;
			
			// The good added is capped at the value this returns. If it returns 300, a fish
			// weighing 450 adds 300.
			if(fGoodValue>= StageManager.shared.GetfExpValueBy100Per_Original(30) )			// 물고기 무게 제한은 만렙의 30%
			{
				fGoodValue= StageManager.shared.GetfExpValueBy100Per_Original(30);
			}
			
			proAngler.AddGood(fGoodValue,false,true);
			
			if( GUIStageSinglePoint.shared != null )
			{
				float resultPoint = BF2TableElementFish.GetFishPoint(  SmartFish.shared.userFishInfo.fishID, SmartFish.shared.grade, SmartFish.shared.fWeight );
				// The displayed bonus is capped at 5000 points.
				if( resultPoint >= 5000 )	// 심해는 10000 점수가 나올수 있으니..
					resultPoint = 5000;
				GUIStageSinglePoint.shared.CreateBigBonusEffect( (float)resultPoint, new Vector2(440, 440) );
			}
		}
		SmartFish.shared.GoodBye();
		BGMScript.shared.SetFadeOut(2f);
		// StateOff removes this handler, so each entry must be paired with an exit or the handler
		// would be added twice.
		BF2Stage.shared.GetCurrentMap().stageTransform.focusEndDelegate += proAngler.FocusEndDelegate;
		SESoundManager.shared.PlayClip(enSoundType.ETC,4);		// fishArrive

		if( UserStagePlayingData.shared.GetPlayingData().good >= StageManager.shared.GetClearExp() )	//세이브 포인트로 존 이동한 상태일때 이펙트가 붙을수 있어 제거
		{
			if( GUIFishingFeverTime.shared != null )
			{
				GUIFishingFeverTime.shared.Hide();
			}
		}
		
		if( GUIStageLightTutorial.shared != null )
		{
			GUIStageLightTutorial.shared.OffTutorial_ReelingFinger();
		}
	}
	public override void FocusEnd()
	{
		bFocusEnd = true;
	}
	public override void StateOff( enANGLER_ACTION_STATE newState )
	{
		// In single play the angler and assistant go back to layer C. In multiplayer, the
		// indicator for this player's own nickname is cleared instead.
		BF2Stage.shared.GetCurrentMap().stageTransform.focusEndDelegate -= proAngler.FocusEndDelegate;
		if( MultiplayData.shared.MultiplayActive == false )
		{
			proAngler.GetAnimationPlay().Detach();
			BF2Stage.shared.GetCurrentMap().GetStageMapLayer( BF2STAGE_LAYER.C ).stageTransform.playObjectManager.Insert( layerInManager, proAngler.GetAnimationPlay() );
			if( ProAssistant.shared != null )
			{
				ProAssistant.shared.animationPlay.Detach();
				BF2Stage.shared.GetCurrentMap().GetStageMapLayer( BF2STAGE_LAYER.C ).stageTransform.playObjectManager.Insert( layerInManager +10, ProAssistant.shared.animationPlay );	// 어새는 캐릭터 위에 있어야해서..
			}
		}
		else if( MultiplayData.shared.MultiplayActive )
		{
			GUIStageMultiUser indicatorOff = GUIStageMultiUserInfo.shared.GetGUIMultiUser( MultiplayData.shared.GetMyUser().serverUserInfo.Nickname );
			if( indicatorOff != null )
			{
				indicatorOff.SetIndicator(enMULTI_USER_INDICATOR.NONE);
			}
		}
		BF2Stage.shared.SetBGM();
		BGMScript.shared.SetDelayFadeIn(5f, 2f);
		SmartFish.shared.FishResourceUnLoad();
	}
}

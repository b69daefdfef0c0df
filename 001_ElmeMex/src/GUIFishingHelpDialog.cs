/*
 * Shows the fishing HUD's help dialogs, either once each when play reaches a matching moment or
 * again whenever the player touches a gauge. The field blink holds a blinking highlight of the
 * explained UI element and stays non-null while a help is open. While it is set, FixedUpdate only
 * animates it and returns, so no second help can stack on top. Opening a help pauses the stage
 * transform and shows a confirm dialog whose callback is Close, which unpauses and releases the
 * highlight and any arrow. Automatic helps clear their UserProfileInfo flag and save locally so
 * they appear once; touch-opened helps leave the flags alone and can repeat.
 */
using UnityEngine;

public class GUIFishingHelpDialog : MonoBehaviour
{
	public static GUIFishingHelpDialog shared;

	/// <summary>
	/// Non-null exactly while a help is open; FixedUpdate treats it as the "dialog open" state and
	/// Close resets it.
	/// </summary>
	PlayObjectBlink blink = null;
	/// <summary>
	/// Arrow animation created only by the two tension helps and destroyed in Close.
	/// </summary>
	AnimationPlay aniArrow = null;
	/// <summary>
	/// Public flag read by the reel help; cleared in FixedUpdate's early-exit branch and at its
	/// end.
	/// </summary>
	public bool bRepeatedlyTouchReel = false;

	// Use this for initialization
	void Awake()
	{
		shared = this;
		// Routes touches on the help-dialog input layer to TouchBegin; OnDestroy removes the
		// registration.
		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, (int)enINPUT_LAYER.INGAME_HELPDIALOG );
	}
	
	void FixedUpdate()
	{
		// While a help is open, advance the blink and its animation, then stop so no further help
		// is considered.
		if ( blink != null ) {
			blink.FixedUpdate();
			if ( blink.objBlinker != null ) {
				blink.objBlinker.UpdateAnimationRecursively();
			}
			return;
		}

		// Outside active fishing and the missing state, or when the fish is shaking, in a head shake, or at zero stamina
		// after more than one knockout, the only help that can open is the casting-gauge one.
		if(
			StageManager.shared.bTutorialMode || SmartFish.shared.IsShaking() || SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE || (ProAngler.shared.state != enANGLER_ACTION_STATE.FISHING && ProAngler.shared.state != enANGLER_ACTION_STATE.MISSING) ||
			(SmartFish.shared.stamina == 0.0f && SmartFish.shared.knockOutCount > 1)
		  ) {
			// Cleared here because the reel help below is never reached in these states.
			bRepeatedlyTouchReel = false;

			// The casting-gauge help needs the gauge to exist and be in its POWER phase.
			if ( UserProfileInfo.shared.bNeedHelpDialog_CastingGauge && GUICastingGauge.shared != null && GUICastingGauge.shared.State == enCASTING_GAUGE_STATE.POWER ) {
				blink = new PlayObjectBlink( GUICastingGauge.shared.aniGaugeExpectPower, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060250 );
				UserProfileInfo.shared.bNeedHelpDialog_CastingGauge = false;
				UserProfileInfo.shared.SaveToLocal();
			}
			return;
		}

		// Fires once the good value reaches half the clear experience, e.g. clear exp 200 means
		// good >= 100. Unlike the helps below, it does not return by itself; the next check stops
		// the pass.
		if ( UserProfileInfo.shared.bNeedHelpDialog_Good && ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING && UserStagePlayingData.shared.GetPlayingData().good >= StageManager.shared.GetClearExp()*0.5f ) {
			blink = new PlayObjectBlink( GUIFishingGaugeGood.shared.sprGauge.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( Close ).Show( 402060130 );
			UserProfileInfo.shared.bNeedHelpDialog_Good = false;
			UserProfileInfo.shared.SaveToLocal();
		}

		// The checks run in a fixed priority order and each stops the pass once a blink exists, so
		// at most one help opens per fixed step.
		if ( blink != null )
			return;

		if ( ProAngler.shared.state == enANGLER_ACTION_STATE.MISSING ) {
			// The bad-gauge help only opens while the missing action's fWaitingTime is at most
			// 1.0.
			if ( UserProfileInfo.shared.bNeedHelpDialog_Bad && (ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.MISSING] as AnglerActionMissing).fWaitingTime <= 1.0f ) {
				blink = new PlayObjectBlink( GUIFishingGaugeBad.shared.sprGauge.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060140 );
				UserProfileInfo.shared.bNeedHelpDialog_Bad = false;
				UserProfileInfo.shared.SaveToLocal();
			}

			if ( blink != null )
				return;
		}

		if ( ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING ) {
			// Low-tension help at tension <= 0.1; the high-tension one below needs >= 0.9, so
			// values in between open neither.
			if ( UserProfileInfo.shared.bNeedHelpDialog_LowTension && WellMadeFishingGut.shared.fTension <= 0.1f ) {
				blink = new PlayObjectBlink( GUIFishingTension.shared.aniIndicator, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060170 );
				SERect rt;
				GUIFishingTension.shared.aniIndicator.GetBoundaryRectThisOnly( out rt );
				// The arrow is placed at a fixed screen coordinate, and Close destroys it along
				// with the blink.
				aniArrow = AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.EFFECT + "UI_INVENTORY_ARROW.ANI" );
				aniArrow.linkTrackIndex = -1;
				aniArrow.SetPosition( new Vector2( 930.0f, 145.0f ) );
				UserProfileInfo.shared.bNeedHelpDialog_LowTension = false;
				UserProfileInfo.shared.SaveToLocal();
			}

			if ( blink != null )
				return;
			
			// Same shape as the low-tension help, with its own dialog and arrow position.
			if ( UserProfileInfo.shared.bNeedHelpDialog_HighTension && WellMadeFishingGut.shared.fTension >= 0.9f ) {
				blink = new PlayObjectBlink( GUIFishingTension.shared.aniIndicator, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060180 );
				SERect rt;
				GUIFishingTension.shared.aniIndicator.GetBoundaryRectThisOnly( out rt );
				aniArrow = AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.EFFECT + "UI_INVENTORY_ARROW.ANI" );
				aniArrow.linkTrackIndex = -1;
				aniArrow.SetPosition( new Vector2( 823.0f, 40.0f ) );
				UserProfileInfo.shared.bNeedHelpDialog_HighTension = false;
				UserProfileInfo.shared.SaveToLocal();
			}

			if ( blink != null )
				return;

			if ( UserProfileInfo.shared.bNeedHelpDialog_Fury ) {
                SmartFishActionSwim act = SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim;
				// Waits until the fury has lasted at least 1.0 on fFuryTime_Flow before
				// interrupting.
				if ( SmartFish.shared != null && SmartFish.shared.IsFury() && act.fFuryTime_Flow >= 1.0f ) {
					blink = new PlayObjectBlink( FishingStateAni.shared, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
					GUIGlobalDialog.Create_Confirm( Close ).Show( 402060200 );
					UserProfileInfo.shared.bNeedHelpDialog_Fury = false;
					UserProfileInfo.shared.SaveToLocal();
				}
			}

			if ( blink != null )
				return;

            // Needs bRepeatedlyTouchReel to be true in this very pass, since every pass that gets
            // this far clears it.
            if (UserProfileInfo.shared.bNeedHelpDialog_RepeatedlyTouchReel
                && StageManager.shared.tableStage.UIID != 301010010 // 장안매립지는 얼라들이 많이 보는 관계로 제외
				&& bRepeatedlyTouchReel) {
				blink = new PlayObjectBlink( GUIFishingReel.shared.aniReel, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060240 );
				UserProfileInfo.shared.bNeedHelpDialog_RepeatedlyTouchReel = false;
				UserProfileInfo.shared.SaveToLocal();
			}

			if ( blink != null )
				return;
			
			if ( UserProfileInfo.shared.bNeedHelpDialog_Rampage ) {
				// Opens only after the rampage action has been playing for at least 1.0.
				if ( SmartFish.shared != null && SmartFish.shared.IsRampage() && SmartFish.shared.fActionPlayingTime >= 1.0f ) {
					blink = new PlayObjectBlink( FishingStateAni.shared, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
					GUIGlobalDialog.Create_Confirm( Close ).Show( 402060210 );
					UserProfileInfo.shared.bNeedHelpDialog_Rampage = false;
					UserProfileInfo.shared.SaveToLocal();
				}
			}

			if ( blink != null )
				return;
			
			if ( UserProfileInfo.shared.bNeedHelpDialog_Groggy ) {
				if ( SmartFish.shared != null && SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY && SmartFish.shared.fActionPlayingTime >= 1.0f ) {
					blink = new PlayObjectBlink( FishingStateAni.shared, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
					GUIGlobalDialog.Create_Confirm( Close ).Show( 402060220 );
					UserProfileInfo.shared.bNeedHelpDialog_Groggy = false;
					UserProfileInfo.shared.SaveToLocal();
				}
			}

			if ( blink != null )
				return;

			if ( UserProfileInfo.shared.bNeedHelpDialog_Angry ) {
				// Needs the angry gauge at step 5 or higher; this help blinks slower (0.5) and in
				// red instead of grey.
				if ( GUIFishingAngryGauge.shared != null && GUIFishingAngryGauge.shared.GetStep() >= 5 && StageManager.shared.tableStage.UIID != 301010010 ) { // 장안매립지는 얼라들이 많이 보는 관계로 제외
					blink = new PlayObjectBlink( GUIFishingAngryGauge.shared.sprBG, 0.5f, new Color( 1.0f, 0.2f, 0.2f, 1.0f ) );
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
					GUIGlobalDialog.Create_Confirm( Close ).Show( 402060190 );
					UserProfileInfo.shared.bNeedHelpDialog_Angry = false;
					UserProfileInfo.shared.SaveToLocal();
				}
			}
		}

		// Reset at the end of each pass, so a true value only counts for the pass that first sees
		// it.
		bRepeatedlyTouchReel = false;
	}

	/// <summary>
	/// Confirm callback for every help: undoes the pause, ends the blink and removes the arrow;
	/// once blink is null, FixedUpdate can open the next help.
	/// </summary>
	bool Close()
	{
        BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		if ( blink != null ) {
			blink.End( true );
			blink = null;
		}
		if ( aniArrow != null ) {
			aniArrow.Destroy();
			aniArrow = null;
		}
		return true;
	}

	/// <summary>
	/// Hit-tests the touch against stamina, good, bad, depth and tension in that order; the first
	/// hit opens its help and returns true, no hit returns false.
	/// </summary>
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if ( GUIFishingGaugeStamina.shared != null && GUIFishingGaugeStamina.shared.sprGauge.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
			blink = new PlayObjectBlink( GUIFishingGaugeStamina.shared.sprGauge.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( Close ).Show( 402060120 );
			return true;
		}

		if ( GUIFishingGaugeGood.shared != null && GUIFishingGaugeGood.shared.sprGauge.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
			blink = new PlayObjectBlink( GUIFishingGaugeGood.shared.sprGauge.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( Close ).Show( 402060130 );
			return true;
		}

		if ( GUIFishingGaugeBad.shared != null && GUIFishingGaugeBad.shared.sprGauge.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
			blink = new PlayObjectBlink( GUIFishingGaugeBad.shared.sprGauge.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( Close ).Show( 402060140 );
			return true;
		}

		// The depth help is only offered in simulation play mode.
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION &&
		     GUIFishingDepth.shared != null && GUIFishingDepth.shared.aniDepth.parentPlayObject != null && GUIFishingDepth.shared.aniDepth.parentPlayObject.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
			blink = new PlayObjectBlink( GUIFishingDepth.shared.aniDepth.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( Close ).Show( 402060150 );
			return true;
		}
		
		// The tension indicator is tested with its own boundary rect via PtInRect, not with
		// checkBoundaryRectWithPoint like the other gauges.
		if ( GUIFishingTension.shared != null && GUIFishingTension.shared.aniIndicator.parentPlayObject != null ) {
			SERect rt;
			GUIFishingTension.shared.aniIndicator.parentPlayObject.GetBoundaryRectThisOnly( out rt );
			if ( rt.PtInRect( touch.GetLTScreenPositionRate() ) ) {
				blink = new PlayObjectBlink( GUIFishingTension.shared.aniIndicator.parentPlayObject, 0.1f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				GUIGlobalDialog.Create_Confirm( Close ).Show( 402060160 );
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Clears the singleton and unregisters the help-dialog input layer added in Awake.
	/// </summary>
	void OnDestroy()
	{
		shared = null;
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.INGAME_HELPDIALOG );
	}
}

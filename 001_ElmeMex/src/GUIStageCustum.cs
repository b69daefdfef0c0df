/*
 * Builds and owns the stage's GUI layer. Awake publishes this object as the static shared instance
 * and registers it with the root play-object manager. It then attaches GUI components chosen from
 * the minigame type, the minigame and tutorial flags, the play mode and the multiplayer state.
 * FixedPlay updates this object's animation matrix and then steps its own child manager. The
 * IPlayObjectManager methods expose its game object, manager and layer, and the static instance is
 * cleared on destroy unless the application is quitting.
 */
using UnityEngine;

public class GUIStageCustum : PlayObjectBase, IPlayObjectManager {
	public PlayObjectPanel panelController = null;
		
	public static GUIStageCustum shared = null;
	
	protected internal AnimationPlay aniWaterDrop;
	
	public GUIStageCustum() {
	}
	
	protected override void Awake() {
		base.Awake();
		
		// Set before any AddComponent call, because Unity runs each added component's Awake at
		// once and several of them parent their panels to GUIStageCustum.shared.
		shared = this;
		
		PlayObjectRoot.shared.playObjectManager.Insert( 100000, this );
		
    panelController = PlayObjectPanel.CreatePanel_Template<GUILeftMode>( this, "Controller" );

    // The casting button is skipped for SHARK, the casting gauge for LONGCAST and SHARK, and the
    // full fishing GUI is added only outside minigames.
    if ( StageManager.shared.minigameType != enMINIGAME_TYPE.SHARK ) {
      gameObject.AddComponent<GUICastingButton>();
    }
    if( MultiplayData.shared.MultiplayActive == true ) {
      gameObject.AddComponent<GUIStageMultiUserInfo>();
      gameObject.AddComponent<GUIStageMultiItem>();
    }
    if ( StageManager.shared.minigameType != enMINIGAME_TYPE.LONGCAST
      && StageManager.shared.minigameType != enMINIGAME_TYPE.SHARK ) {

			gameObject.AddComponent<GUICastingGauge>();
		}
		if ( !StageManager.shared.bMinigame ) {
			gameObject.AddComponent<GUIWaterDepth>();

			gameObject.AddComponent<GUIFloatCamera>();
			gameObject.AddComponent<GUIFishingReel>();

			// In multiplayer the stamina gauge, the good and bad gauges and the depth readout are
			// not added.
			if ( MultiplayData.shared.MultiplayActive == false ) {
				gameObject.AddComponent<GUIFishingGaugeStamina>();
				gameObject.AddComponent<GUIFishingGaugeGood>();
				gameObject.AddComponent<GUIFishingGaugeBad>();
				gameObject.AddComponent<GUIFishingDepth>();
			}
			gameObject.AddComponent<GUIFishingTension>();
			// The rod control appears in SIMULATION mode, or in ARCADE mode when two-hand play is
			// set.
			if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION
			  || ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE && SettingInfo.shared.bTwoHandPlay == true ) ) {
				gameObject.AddComponent<GUIFishingRodControl>();
			}
			gameObject.AddComponent<GUIFishingFeverTime>();

			gameObject.AddComponent<GUIPopupFishingResult>();

			int expLvUp = UserProfileInfo.GetLevelUpNeedExpByLevelType( UserProfileInfo.shared.LevelType );

			// Float division gives the filled fraction of the level, e.g. 30 of 120 is 0.25. At
			// 150 of 100 it would be 1.5, so it is capped at 1 before it goes to the bar.
			float percent = (float)UserProfileInfo.shared.currentLevelExp / (float)expLvUp;
			if( 1.0f <= percent ) { //パーセントが100を超えないように制御
				percent = 1.0f;
			}
			gameObject.AddComponent<GUIGlobalLevelExpBar>().Setup( shared, percent );

			if ( MultiplayData.shared.MultiplayActive == true ) {
				gameObject.AddComponent<GUIStageMultiResult>();
			}
		}
		gameObject.AddComponent<GUIStageSystemBtn>();
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH ) {
			gameObject.AddComponent<GUIFishingShakeOneTouch>();
			gameObject.AddComponent<GUIFishingHookingOneTouch>();
			gameObject.AddComponent<GUIFishingWaveShakeOneTouch>();
		}
		gameObject.AddComponent<GUIFishingAngryGauge>();
		
		gameObject.AddComponent<GUIFishingFont>();
		// Minigames get their own play-info popup and grade widgets, while normal stages get the
		// single-player or multiplayer popups instead.
		if ( StageManager.shared.bMinigame == true ) {
      gameObject.AddComponent<GUIPopupFishingPlayInfo_Minigame>();
      gameObject.AddComponent<GUIStageMinigameGrade>();
      gameObject.AddComponent<GUIStageMinigameGoodEffect>();

      gameObject.AddComponent<GUIAchievementReward>();
		}
		else {
			if ( StageManager.shared.bTutorialMode == false && MultiplayData.shared.MultiplayActive == false ) {
				gameObject.AddComponent<GUIPopupFishingPlayInfo>();
			}
			if ( MultiplayData.shared.MultiplayActive == false ) {
				gameObject.AddComponent<GUIStageSinglePoint>();
			}
			if ( MultiplayData.shared.MultiplayActive == false ) {
				gameObject.AddComponent<GUIPopupFishingBelsaFen>();
			}
			else {
				gameObject.AddComponent<GUIStageMultiWaiting>();
			}
			gameObject.AddComponent<GUIPopupFishingEnding>();
			gameObject.AddComponent<GUIPopupFishingLevelUp>();

			gameObject.AddComponent<GUIAchievementReward>();

			gameObject.AddComponent<GUIFishingStaminaFont>();
      gameObject.AddComponent<GUIFishingGrade>();
		}

		// Adds the widgets for each minigame; NONE matches no case and adds nothing here.
		switch ( StageManager.shared.minigameType ) {
		case enMINIGAME_TYPE.CASTING:
			gameObject.AddComponent<GUIStageMinigameCasting>();
			gameObject.AddComponent<GUIStageMinigameCastingResult>();
			break;
		case enMINIGAME_TYPE.LONGCAST:
			gameObject.AddComponent<GUIStageMinigameLongCast_CountDown>();
			gameObject.AddComponent<GUIStageMinigameLongCast_CastingLength>();
			gameObject.AddComponent<GUIStageMinigameLongCast_CastingRecord>();
			gameObject.AddComponent<GUIStageMinigameLongCastResult>();
			break;
		case enMINIGAME_TYPE.TREASURE:
			gameObject.AddComponent<GUIStageMinigameTreasure>();
			gameObject.AddComponent<GUIStageMinigameTreasure_GetCount>();

			gameObject.AddComponent<GUIFishingReel>();

			gameObject.AddComponent<GUIStageMinigameTreasureResult>();
			break;
		case enMINIGAME_TYPE.SHARK:
			gameObject.AddComponent<GUIStageMinigameSharkKeyboardTutorial>();
			gameObject.AddComponent<GUIStageMinigameSharkAttack>();
			gameObject.AddComponent<GUIStageMinigameSharkStamina>();
			gameObject.AddComponent<GUIStageMinigameSharkResult>();
			break;
		}

		if ( StageManager.shared.bTutorialMode == true ) {
			gameObject.AddComponent<GUIStageTutorial>();
		}
		
		gameObject.AddComponent<GUIStagePause>();
		gameObject.AddComponent<GUIStageOfflineIcon>();
		gameObject.AddComponent<EffectSpecial>();
		
		if ( MultiplayData.shared.MultiplayActive == false && StageManager.shared.minigameType == enMINIGAME_TYPE.NONE ) {
			gameObject.AddComponent<GUIFishingHelpDialog>();
		}
		
		// Random.Range with ints excludes the upper bound, so 2, 3 or 4 is passed. The animation
		// starts hidden, and PlayEndDelegate_WaterDrop hides it again after each playback.
		aniWaterDrop = AnimationPlay.CreateAnimationPlay( this, BF2FilePath.BUILTIN + "EFFECT/EFFECT_WATER_DROP.ANI", Random.Range( 2, 5 ) );
		aniWaterDrop.gameObject.SetActive( false );
		aniWaterDrop.SetPosition( BF2Screen.center );
		aniWaterDrop.playEndDelegate = this.PlayEndDelegate_WaterDrop;
		
		
		// Added only if no light tutorial exists yet, so the component is never added twice.
		if ( StageManager.shared.bTutorialMode == true && GUIStageLightTutorial.shared == null ) {
			shared.gameObject.AddComponent<GUIStageLightTutorial>();
		}
		
		// Restores fever time on the angler when the saved playing data still holds some.
		if ( UserStagePlayingData.shared.GetPlayingData().fFeverTime > 0f ) {
			ProAngler.shared.SetFeverTime( true );
		}
	}
	
	private void PlayEndDelegate_WaterDrop( PlayObjectBase obj ) {
		aniWaterDrop.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// In single-player, checks on every fixed step whether a matching request should be shown.
	/// </summary>
	void FixedUpdate() {
    if( MultiplayData.shared.MultiplayActive == false ) {
      MultiplayData.shared.CheckRequestMatchingAndShow();
    }
	}
	
	/// <summary>
	/// Updates this object's animation matrix before the children in its manager play.
	/// </summary>
	public void FixedPlay() {
		UpdateAniMatrix();
		playObjectManager.FixedPlay();
	}
  
	protected override void OnDestroy() {
		// During application quit the teardown is skipped; otherwise the base teardown runs and
		// shared is cleared.
		if ( BF2Global.bOnApplicationQuit ) {
			return;
		}
		base.OnDestroy();
		shared = null;
	}
  
	public GameObject GetGameObject() {
		return gameObject;
	}
	public PlayObjectManager GetPlayObjectManager() {
		return playObjectManager;
	}
	
	public void SetLayerInManager( int nLayer ) {
		nLayerInManager = nLayer;
	}
	public int GetLayerInManager() {
		return nLayerInManager;
	}
	
  public override enPlayObjectType GetPlayObjectType() {
    return enPlayObjectType.GUI_CUSTUM;
  }
  
	public void Destroy() {
}

}

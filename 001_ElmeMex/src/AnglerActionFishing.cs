/*
 * Drives the angler while a hooked fish is fought. The pose has three parts, direction,
 * forward/back and reeling, set through SetFishingDirection, SetFishingForward and SetbReeling;
 * each of these recomputes the animation through SetFishingAnimation. Requests come from the
 * accelerometer in AddAccelerometer, from the fish's state in one-touch mode in LateUpdate, and
 * from other callers. FixedUpdate uses food when stamina is low, drains stamina on a timer and
 * ends reeling 0.5 seconds after the last reel input. StateOn prepares counters, GUI, music and
 * the fish from the float's bite data, and StateOff tears the fight GUI and effects down again.
 */
using UnityEngine;

public class AnglerActionFishing : AnglerActionBase 
{
	/// <summary>
	/// Direction actually shown, after confusion and left-hand mirroring; fishingTryingDirection
	/// holds the request before mirroring.
	/// </summary>
	public enANGLER_FISHING_DIRECTION fishingDirection;
	public enANGLER_FISHING_FORWARD fishingForward;
	public bool bReeling;
	public float fReelingEndTime;
	public float vibrationTime = 1.0f;
	/// <summary>
	/// Time built up toward the next one-point stamina loss.
	/// </summary>
	public float fStaminaFishingTime;
    private AudioClip clipBGM_big;
    private AudioClip clipBGM_small;
	
	/// <summary>
	/// Cooldown before another control failure can be penalised. It is set to 3 seconds after a
	/// failure and to 1 second for input during the fish's shaking swim, and counts down in
	/// FixedUpdate.
	/// </summary>
	private float fRodControlBadIgnoreTime;
	/// <summary>
	/// How long the tilt has pointed at fishingTryingDirection; a weak change must hold for 0.1
	/// seconds before it is applied.
	/// </summary>
	private float fDirectionTryingTime;
	public enANGLER_FISHING_DIRECTION fishingTryingDirection;
	
	/// <summary>
	/// Tilt angles in degrees: more than 6 off 180 turns the angler, 15 or more turns at once, and
	/// under 3 returns to center. Between 3 and 6 nothing changes, so the pose does not flicker at
	/// a threshold.
	/// </summary>
	private float BITE_DIRECTION_CENTER_DEGREE = 180.0f;
	private float BITE_DIRECTION_CHANGE_DEGREE_FAST = 15.0f;
	private float BITE_DIRECTION_CHANGE_DEGREE = 6.0f;
	private float BITE_DIRECTION_NONE_DEGREE = 3.0f;
	
	
	
	public AnglerActionFishing(ProAngler proAngler_) : base(proAngler_) {
        // Both fight music clips are fetched once, at construction; StateOn picks one at each
        // fight start.
        clipBGM_big = (AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/FISHFIGHTING_BIG");
        clipBGM_small = (AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/FISHFIGHTING_SMALL");
	}
	
    public override enANGLER_ACTION_STATE GetState()
    {
        return enANGLER_ACTION_STATE.FISHING;
    }
    public override void FixedUpdate()
    {
        
        // add food stamina
        if( UserStagePlayingData.shared.GetPlayingData().stamina < 10.0f ){
            BF2TableElementEquip foodItem = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.FOOD_USER);
            if( foodItem != null
             && StageInvenItem.shared != null
             && UserInventoryInfo.shared != null
             && UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.FOOD_USER) == true
            ){
                StageInvenItem.shared.ApplyItem(foodItem);
            }
        }
        
        
        {//controlng for rodControl,stickControl,reelControl
			
            fRodControlBadIgnoreTime -= Time.deltaTime;
            
			if( StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING ){
				// Stamina time runs 1.5 times faster while the toby is stealing.
				fStaminaFishingTime += Time.deltaTime * 1.5f;
			}else{
				fStaminaFishingTime += Time.deltaTime;
			}
			
			// Stamina drains only for difficulties with a positive period.
			if( FishGaugeInfo.shared.staminaReducePeriod[SmartFish.shared.GetDifficult()] > 0.0f ){
				
				//if all equips time bonus equiped,stamina reduce speed is slower
				float fTimeRate = 1 + StageInvenItem.shared.GetTableEquipFeatureMerge().StaminaReducePeriodTime;
				// Equipment lengthens the period. E.g. a 2 s period with a 0.5 bonus gives 3 s, so
				// one point is lost every 3 s, or every 2 s of real time while stealing. At most
				// one point is lost per frame, and the remainder is kept.
				float fReducePeroid = fTimeRate * FishGaugeInfo.shared.staminaReducePeriod[SmartFish.shared.GetDifficult()];
				
				if( fStaminaFishingTime >= fReducePeroid ){
					fStaminaFishingTime -= fReducePeroid;
					proAngler.AddStamina(-1);
				}
			}
			
			{
                // Once the timer reaches zero, SetbReeling(false) runs every frame; this does not
                // restart the animation, because SetFishingAnimation only sets a changed index.
                fReelingEndTime -= Time.deltaTime;
                if( fReelingEndTime <= 0.0f ){
                    fReelingEndTime = 0.0f;
                    SetbReeling(false);
                }
			}
			
			// In one-hand arcade play, the forward/back pose that AddAccelerometer sets during a
			// shake is cleared as soon as the fish leaves HEAD_SHAKE.
			if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE && SettingInfo.shared.bTwoHandPlay == false ){
				
				if( SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE && fishingForward != enANGLER_FISHING_FORWARD.NONE ){
					SetFishingForward(enANGLER_FISHING_FORWARD.NONE);
				}
			}
		}
    }
	
    public override void LateUpdate()
    {
		// One-touch mode sets the pose from the fish every frame, with the angler always facing
		// against the fish's direction.
		if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH ){
			if( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM ){
				SetFishingForward(enANGLER_FISHING_FORWARD.NONE);
				if( SmartFish.shared.direction == enSMART_FISH_DIRECTION.RIGHT ){
					SetFishingDirection(enANGLER_FISHING_DIRECTION.LEFT);
				}else{
					SetFishingDirection(enANGLER_FISHING_DIRECTION.RIGHT);
				}
				
			}else if( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE ){
				
				SmartFishActionHeadShake actionHeadShake = SmartFish.shared.actions[(int)SmartFish.shared.state] as SmartFishActionHeadShake ;
				if( actionHeadShake.bOneTouchTimingShow == true ){
					// Forward/back is shown only when the timing cue is shown and succeeded, and
					// follows the shake direction.
					if( actionHeadShake.bOneTouchTimingResult == true ){
						if( SmartFish.shared.fishShake == enSMART_FISH_SHAKE.UP ){
							SetFishingForward(enANGLER_FISHING_FORWARD.FORWARD);
						}else{
							SetFishingForward(enANGLER_FISHING_FORWARD.BACK);
						}
					}else{
						SetFishingForward(enANGLER_FISHING_FORWARD.NONE);
					}
				}else{
					SetFishingForward(enANGLER_FISHING_FORWARD.NONE);
				}
				
				if( SmartFish.shared.direction == enSMART_FISH_DIRECTION.RIGHT ){
					SetFishingDirection(enANGLER_FISHING_DIRECTION.LEFT);
				}else{
					SetFishingDirection(enANGLER_FISHING_DIRECTION.RIGHT);
				}
			}else{
				SetFishingForward(enANGLER_FISHING_FORWARD.NONE);
				SetFishingDirection(enANGLER_FISHING_DIRECTION.CENTER);
			}
		}
    }
    public override void PlayEnd()
    {
    }
	
	/// <summary>
	/// Turns one accelerometer sample into direction requests held for 0.1 seconds and, in one-hand
	/// arcade play, into a forward/back request during a head shake.
	/// </summary>
	public override void AddAccelerometer(Vector3 vAcc,float fDelta)
	{//if called Every frame,value is always differ slightly
		
		//for swim immediately action.add current acc then reduce gradualy.it makes fake swimming if not so
		Vector3 vOldValue = vAcc;
		// Each axis moves 0.06 toward zero and is zeroed if it crosses its sign. E.g. x = 0.05
		// becomes −0.01 and so 0; x = −0.5 becomes −0.44.
		if( vAcc.x != 0.0f ){
			vAcc.x -= 0.06f * (Mathf.Abs(vAcc.x)/vAcc.x);
			if( ( vOldValue.x > 0.0f && vAcc.x < 0.0f ) || ( vOldValue.x < 0.0f && vAcc.x > 0.0f ) ){
				vAcc.x = 0.0f;
			}
		}
		if( vAcc.y != 0.0f ){
			vAcc.y -= 0.06f * (Mathf.Abs(vAcc.y)/vAcc.y);
			if( ( vOldValue.y > 0.0f && vAcc.y < 0.0f ) || ( vOldValue.y < 0.0f && vAcc.y > 0.0f ) ){
				vAcc.y = 0.0f;
			}
		}
		if( vAcc.z != 0.0f ){
			vAcc.z -= 0.06f * (Mathf.Abs(vAcc.z)/vAcc.z);
			if( ( vOldValue.z > 0.0f && vAcc.z < 0.0f ) || ( vOldValue.z < 0.0f && vAcc.z > 0.0f ) ){
				vAcc.z = 0.0f;
			}
		}
		if( vAcc.z > 0.0f ){
			vAcc.z = -vAcc.z;
		}
		
		float fDeg = 0.0f;
		// Which axis to measure the angle against is decided from the values before reduction; the
		// angle is then folded into 0–360.
		if( Mathf.Abs(vOldValue.y) > Mathf.Abs(vOldValue.z) && Mathf.Abs(vOldValue.y) > Mathf.Abs(vOldValue.x) ){
			fDeg = Mathf.Atan2(vAcc.x,vAcc.y)*Mathf.Rad2Deg;
		}else{
			fDeg = Mathf.Atan2(vAcc.x,vAcc.z)*Mathf.Rad2Deg;
		}
		
		if( fDeg < 0 ){
			fDeg += 360;
		}
		// E.g. x = −0.2 and z = −1 give about −168.7, folded to 191.3, an error of 11.3. That is
		// above 6, so LEFT becomes the candidate; being under 15, it must hold 0.1 s before it is
		// applied.
		float fError = fDeg - BITE_DIRECTION_CENTER_DEGREE;
		if( Mathf.Abs(fError) > BITE_DIRECTION_CHANGE_DEGREE ){
            if (fError < 0) {
                // A change of candidate restarts the hold timer.
                if (fishingTryingDirection != enANGLER_FISHING_DIRECTION.RIGHT) {
                    fDirectionTryingTime = 0.0f;
                    fishingTryingDirection = enANGLER_FISHING_DIRECTION.RIGHT;
                }
                if (Mathf.Abs(fError) < BITE_DIRECTION_CHANGE_DEGREE_FAST && fDirectionTryingTime < 0.1f) {
                    fDirectionTryingTime += Time.deltaTime;
                }
                else {
                    SetFishingDirection(enANGLER_FISHING_DIRECTION.RIGHT);
                }
            }
            else {
                if (fishingTryingDirection != enANGLER_FISHING_DIRECTION.LEFT) {
                    fDirectionTryingTime = 0.0f;
                    fishingTryingDirection = enANGLER_FISHING_DIRECTION.LEFT;
                }
                if (Mathf.Abs(fError) < BITE_DIRECTION_CHANGE_DEGREE_FAST && fDirectionTryingTime < 0.1f) {
                    fDirectionTryingTime += Time.deltaTime;
                }
                else {
                    SetFishingDirection(enANGLER_FISHING_DIRECTION.LEFT);
                }
			}
		}else if( Mathf.Abs(fError) < BITE_DIRECTION_NONE_DEGREE ){
			if( fishingTryingDirection != enANGLER_FISHING_DIRECTION.CENTER ){
				fDirectionTryingTime = 0.0f;
				fishingTryingDirection = enANGLER_FISHING_DIRECTION.CENTER;
			}
			// Center has no fast path and always needs the hold.
			if( fDirectionTryingTime < 0.1f ){
				fDirectionTryingTime += Time.deltaTime;
			}else{
				SetFishingDirection(enANGLER_FISHING_DIRECTION.CENTER);
			}
		}
		
		if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE && SettingInfo.shared.bTwoHandPlay == false ){
		
			// The magnitude is taken after the reduction, so a shake must still reach 1.8 after
			// losing 0.06 per axis.
			float fAccMag = vAcc.magnitude;
            if (fAccMag >= 1.8f && SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
            {
				if( SmartFish.shared.fishShake == enSMART_FISH_SHAKE.UP ){
					SetFishingForward(enANGLER_FISHING_FORWARD.FORWARD);
				}else{
					SetFishingForward(enANGLER_FISHING_FORWARD.BACK);
				}
			}
				
		}
		
	}
	
	
	private void SetFishingAnimation()
	{
		enANGLER_ANI eANI = enANGLER_ANI.FISHING_CENTER;
		if( bReeling == true ){
			if( fishingForward == enANGLER_FISHING_FORWARD.FORWARD ){
				switch( fishingDirection ){
					case enANGLER_FISHING_DIRECTION.CENTER : eANI = enANGLER_ANI.FISHING_F_REEL_CENTER;break;
					case enANGLER_FISHING_DIRECTION.RIGHT : eANI = enANGLER_ANI.FISHING_F_REEL_RIGHT;break;
					case enANGLER_FISHING_DIRECTION.LEFT : eANI = enANGLER_ANI.FISHING_F_REEL_LEFT;break;
				}
			}else if( fishingForward == enANGLER_FISHING_FORWARD.BACK ){
				switch( fishingDirection ){
					case enANGLER_FISHING_DIRECTION.CENTER : eANI = enANGLER_ANI.FISHING_B_REEL_CENTER;break;
					case enANGLER_FISHING_DIRECTION.RIGHT : eANI = enANGLER_ANI.FISHING_B_REEL_RIGHT;break;
					case enANGLER_FISHING_DIRECTION.LEFT : eANI = enANGLER_ANI.FISHING_B_REEL_LEFT;break;
				}
			}else{
                switch (fishingDirection) {
                    case enANGLER_FISHING_DIRECTION.CENTER: eANI = enANGLER_ANI.FISHING_REEL_CENTER; break;
                    case enANGLER_FISHING_DIRECTION.RIGHT: eANI = enANGLER_ANI.FISHING_REEL_RIGHT; break;
                    case enANGLER_FISHING_DIRECTION.LEFT: eANI = enANGLER_ANI.FISHING_REEL_LEFT; break;
                }
			}
		}else{
			if( fishingForward == enANGLER_FISHING_FORWARD.FORWARD ){
				switch( fishingDirection ){
					case enANGLER_FISHING_DIRECTION.CENTER : eANI = enANGLER_ANI.FISHING_F_CENTER;break;
					case enANGLER_FISHING_DIRECTION.RIGHT : eANI = enANGLER_ANI.FISHING_F_RIGHT;break;
					case enANGLER_FISHING_DIRECTION.LEFT : eANI = enANGLER_ANI.FISHING_F_LEFT;break;
				}
			}else if( fishingForward == enANGLER_FISHING_FORWARD.BACK ){
				switch( fishingDirection ){
					case enANGLER_FISHING_DIRECTION.CENTER : eANI = enANGLER_ANI.FISHING_B_CENTER;break;
					case enANGLER_FISHING_DIRECTION.RIGHT : eANI = enANGLER_ANI.FISHING_B_RIGHT;break;
					case enANGLER_FISHING_DIRECTION.LEFT : eANI = enANGLER_ANI.FISHING_B_LEFT;break;
				}
			}else{
				switch( fishingDirection ){
					case enANGLER_FISHING_DIRECTION.CENTER : eANI = enANGLER_ANI.FISHING_CENTER;break;
					case enANGLER_FISHING_DIRECTION.RIGHT : eANI = enANGLER_ANI.FISHING_RIGHT;break;
					case enANGLER_FISHING_DIRECTION.LEFT : eANI = enANGLER_ANI.FISHING_LEFT;break;
				}
			}
		}
		
		// Fast reeling overrides every pose when the fish has no stamina after more than one
		// knock-out, or when a multiplayer item is on the fish.
		if( SmartFish.shared.stamina == 0.0f && SmartFish.shared.knockOutCount > 1 ){
			eANI = enANGLER_ANI.FISHING_FAST_REELING;
		}
		
		if( MultiplayData.shared.MultiplayActive == true && SmartFish.shared.multiItem != enMULTI_ITEM.NONE ){
			eANI = enANGLER_ANI.FISHING_FAST_REELING;
		}
		
		// The animation is set only when its index changes, so frequent setter calls do not
		// restart it.
		if( proAngler.GetAnimationPlay().CurrAniIdx != (int)eANI ){
			proAngler.SetAnimation(eANI);
			proAngler.GetAnimationPlay().bEndAnimation = false;
			proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
	}
	public void SetFishingForward(enANGLER_FISHING_FORWARD fishingForward_)
	{
		// While animationLightingPlay's object is active, requests are dropped and the stored pose
		// stays unchanged.
		if( ProAngler.shared.animationLightingPlay.gameObject.activeSelf == true ){
			return;
		}
		
		// When confused in simulation mode, FORWARD becomes BACK and BACK becomes
		// FORWARD.
		if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION && proAngler.IsConfuse() == true ){
			if( fishingForward_ == enANGLER_FISHING_FORWARD.FORWARD ){
				fishingForward_ = enANGLER_FISHING_FORWARD.BACK;
			}else if( fishingForward_ == enANGLER_FISHING_FORWARD.BACK ){
				fishingForward_ = enANGLER_FISHING_FORWARD.FORWARD;
			}
		}
		
		
		SmartFishActionSwim actionSwim = SmartFish.shared.actions[2] as SmartFishActionSwim;
		// Input during the fish's shaking swim is never penalised and leaves a 1-second grace
		// period.
		if( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM && actionSwim.fShakingMovingRemainTime > 0.0f ){
			fRodControlBadIgnoreTime = 1.0f;
		}
		
		// Any non-NONE input fails here when the fish is not head-shaking or groggy, the cooldown
		// has expired and this is not a tutorial. A failure costs tension and blocks further
		// penalties for 3 seconds.
		if( SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE && SmartFish.shared.state != enSMART_FISH_ACTION_STATE.GROGGY ){
			if( !( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM && actionSwim.fShakingMovingRemainTime > 0.0f ) ){
				if( fishingForward_ != enANGLER_FISHING_FORWARD.NONE && fRodControlBadIgnoreTime <= 0.0f && !StageManager.shared.bTutorialMode ){
					fRodControlBadIgnoreTime = 3.0f;
					
					ProAngler.shared.ControlFailed();
                   
					WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.GetSwimReactionFailed(SmartFish.shared.GetDifficultRampage()));
				}
			}
		}
		
        fishingForward = fishingForward_;
		SetFishingAnimation();
	}
	public void SetFishingDirection(enANGLER_FISHING_DIRECTION fishingDirection_)
	{
		if( ProAngler.shared.animationLightingPlay.gameObject.activeSelf == true ){
			return;
		}
		// The candidate is stored before mirroring, so AddAccelerometer's hold compares unmirrored
		// requests.
		fDirectionTryingTime = 0.0f;
		fishingTryingDirection = fishingDirection_;
		
		fishingDirection = fishingDirection_;
		
		// Each flip negates the enum's integer value, so confusion outside one-touch mode combined
		// with left-hand play cancel out.
		if( proAngler.IsConfuse() == true && StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH ){
			fishingDirection = (enANGLER_FISHING_DIRECTION)((int)fishingDirection * -1);
		}
		if( StageManager.shared.bRightHand == false ){
			fishingDirection = (enANGLER_FISHING_DIRECTION)((int)fishingDirection * -1);
		}
		SetFishingAnimation();
	}
	public void SetbReeling(bool bReeling_)
	{
		if( bReeling_ == true ){
			// Only a true call refreshes the timer; false ends reeling at once.
			fReelingEndTime = 0.5f;
		}
		bReeling = bReeling_;
		
		SetFishingAnimation();
	}
	
    public override void StateOn(enANGLER_ACTION_STATE prevState)
    {
		WellMadeFishingGut.shared.fDontChangeTensionTime = 1.5f;

		if (MultiplayData.shared.MultiplayActive) {
			if (StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.ATTACK_TOBY)) {
				StageTobySteal.Create();
			}
		}
		else {
            // After three or more catches in a row, each fight start has a 50% chance to reset
            // that count, start a toby steal and save the playing data.
            if (!StageManager.shared.bTutorialMode && UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby >= 3) {
				if( Random.Range(0,100) < 50 ){
					
					UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby = 0;
                    StageTobySteal.Create();
					
					UserStagePlayingData.shared.SaveToLocal();
				}
			}
		}
		
		// Per-fight counters and the pose are reset before the first SetFishingAnimation call.
		fStaminaFishingTime = 0.0f;
		{//init combo
			proAngler.bNeedCheckComboRampage = false;
			proAngler.comboCount = 0;
			proAngler.controlCount = 0;
            proAngler.shakeControlCount = 0;
            proAngler.currentFish_badCount = 0;
		}
		
        {
			fishingDirection = enANGLER_FISHING_DIRECTION.CENTER;
			fishingForward = enANGLER_FISHING_FORWARD.NONE;
			bReeling = false;
		}

		SetFishingAnimation();
		
        GUIFishingGaugeBase.Show_Tension();
        if (GUIFishingRodControl.shared != null) GUIFishingRodControl.shared.Show();
        if (GUIFishingStickControl.shared != null) GUIFishingStickControl.shared.Show();
        if (GUIFishingReel.shared != null) GUIFishingReel.shared.Show();
		
		// The fish is woken with the float's bite data; SmartFish.table and grade are read only
		// after this call.
		SmartFish.shared.Hooking_Awakeup(FishingFloatAni.shared.tableBiteFish,FishingFloatAni.shared.gradeFish,FishingFloatAni.shared.fFishLength,FishingFloatAni.shared.fFishWeight,FishingFloatAni.shared.treasureBoxType);
		
		if( FishingSilhouetteAni.shared != null ) FishingSilhouetteAni.shared.Show();
		
        // Big-fight music plays for big grades and for the two table IDs that also schedule
        // BossFishNotice.
        if (FishGrade.isBigFish(FishingFloatAni.shared.gradeFish) || SmartFish.table.UIID == 201010430u || SmartFish.table.UIID == 201010440u)
        {
			BGMScript.shared.audio.clip = clipBGM_big;
        }
		else
		{
			BGMScript.shared.audio.clip = clipBGM_small;
		}
        BGMScript.shared.audio.Play();
		StageVibrate.shared.VibrateScratch(2.0f);
		
		if(SmartFish.table.UIID == 201010430u || SmartFish.table.UIID == 201010440u){
			proAngler.Invoke("BossFishNotice",0.1f);
		}
		
		if(!StageManager.shared.bTutorialMode)
		{
			if(FishGrade.isBigFish(SmartFish.shared.grade))
			{
				ProAssistant.Speech(407310140);
			}
			else
			{
				ProAssistant.HideSpeech();
			}
		}
		
		if( MultiplayData.shared.MultiplayActive == true ){
			GUIStageMultiUser guiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(MultiplayData.shared.GetMyUser().serverUserInfo.Nickname);
			if( guiUser != null ){
				guiUser.SetIndicator(enMULTI_USER_INDICATOR.FISHING);
			}
		}
		
		if( SmartFish.shared.multiItem == enMULTI_ITEM.NONE ){
			if( SmartFish.shared.grade == enFISH_GRADE.MONSTER ){
				EffectSpecial.shared.ShowBurning();
			}
		}
		
		// PauseFightingAni in StateOff pairs with this call.
		StageManager.shared.PlayFightingAni();
    }

    public override void StateOff(enANGLER_ACTION_STATE newState)
    {
		if( GUIStageSinglePoint.shared != null )
			GUIStageSinglePoint.shared.SetReelingBonusRate( 1 );
			
		EffectBonusFishGroup.shared.HideAllFishGroup();

		StageLeftMode.shared.SetFlashEffectForEscapeOff(false);
		
        // The wave-shake hide and the font shaking object are touched only when the fishing font
        // GUI exists.
        if (GUIFishingFont.shared != null)
        {
            if (GUIFishingWaveShakeOneTouch.shared != null)
            {
                GUIFishingWaveShakeOneTouch.shared.Hide();
            }
            GUIFishingFont.shared.aniFontShaking.gameObject.SetActive(false);
        }
        if (GUIStageLightTutorial.shared != null)
        {
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE)
            {
                GUIStageLightTutorial.shared.OffTutorial_ReelingArcade();
             }
            else
            {
                GUIStageLightTutorial.shared.OffTutorial_ReelingSimulation();
            }
        }
        if (GUIStageShakingTutorial.shared != null) GUIStageShakingTutorial.shared.OffTutorial();
		
		// The max combo count is zeroed at the end of every fight.
		UserStagePlayingData.shared.GetPlayingData().comboMaxCount = 0;
		
		StageManager.shared.PauseFightingAni();
    }
}

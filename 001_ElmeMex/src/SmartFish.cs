/*
 * Runs the hooked fish in a fishing fight as a state machine over a fixed array of action objects,
 * one per state. SmartFish exposes a static shared instance and a static fish table. Awake loads
 * the HUD and effect objects once and builds the actions. Hooking_Awakeup resets all per-fish data
 * and starts the AWAKEUP action. FixedUpdate drives the current action and also tracks
 * stamina-recovery movement and fury build-up. The Swim helpers move the lure stored on
 * WellMadeFishingGut in small steps, and they commit the new position only when every step lands
 * on a cell that allows casting.
 */
using UnityEngine;
using System;


public class SmartFish : MonoBehaviour
{
	protected internal enSMART_FISH_ACTION_STATE	state;

	protected internal enSMART_FISH_SHAKE			fishShake;
	protected internal enMULTI_ITEM					multiItem = enMULTI_ITEM.NONE;
	
	public int								testFishID;
	public enFISH_GRADE						testGrade = enFISH_GRADE.MAX;
	
	public static BF2TableElementFish		table;
	protected internal stUserFishInfo		userFishInfo;
	protected internal enFISH_GRADE			grade;
	protected internal float						fLength;
	protected internal float						fWeight;
	protected internal enTREASURE_BOX_TYPE	treasureBoxType;
	protected internal enSMART_FISH_DIRECTION		direction = enSMART_FISH_DIRECTION.RIGHT;

	protected internal AnimationPlay		aniJumpFish = null;
	protected internal AnimationPlay		aniJumpSplash = null;

	protected internal AnimationPlay		aniMultiItem = null;

	protected internal float					fActionPlayingTime = 0;
	/// <summary>
	/// Indexed by the state enum's integer value; its length is that enum's MAX value, so each
	/// state has exactly one slot.
	/// </summary>
	internal SmartFishActionBase[] actions = new SmartFishActionBase[(int)enSMART_FISH_ACTION_STATE.MAX];

	protected internal float					stamina;
	protected internal float					fSwimSpeed = 0;

	protected internal float					fHighTensionHeadShakeRemainTime;
	protected internal float					fStableTensionHeadShakeRemainTime;

	/// <summary>
	/// Count of good controls toward stamina recovery. It is reset to 0 when a new fish is hooked
	/// or when the lure has moved 5 feet in total.
	/// </summary>
	protected internal int						goodControls_For_StaminaRecover = 0;
	protected internal float					goodControls_For_StaminaRecover_MoveLength = 0f;



	/// <summary>
	/// Lure distance in feet from the previous FixedUpdate, used to add up how far the lure moves
	/// from frame to frame.
	/// </summary>
	protected internal float					fPrev_FishingGutFeet = 0f;

	public static SmartFish					shared = null;

	protected internal SETextMesh_Play		textCount = null;
	protected internal int					knockOutCount = 0;

	/// <summary>
	/// Seconds built up toward the next step of the angry gauge. Any leftover is carried over after
	/// each step.
	/// </summary>
	protected internal float					fFuryUpTime;

	/// <summary>
	/// SetState must run only after every slot is filled, because it indexes actions by both the
	/// old state and the new state.
	/// </summary>
	private void Initialize_Action()
	{
		actions[(int)enSMART_FISH_ACTION_STATE.NONE]				= new SmartFishActionBase(this);
		actions[(int)enSMART_FISH_ACTION_STATE.AWAKEUP]				= new SmartFishActionAwakeUp(this);
		actions[(int)enSMART_FISH_ACTION_STATE.SWIM]				= new SmartFishActionSwim(this);
		actions[(int)enSMART_FISH_ACTION_STATE.HEAD_SHAKE]			= new SmartFishActionHeadShake(this);
		actions[(int)enSMART_FISH_ACTION_STATE.GROGGY]				= new SmartFishActionGroggy(this);
		actions[(int)enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM]			= new SmartFishActionTutorialSwim(this);

		SetState(enSMART_FISH_ACTION_STATE.NONE);
	}
	private void LoadResources()
	{
		FishingSilhouetteAni	aniSilhouette = null;
		// UI theme 302 uses its own silhouette animation file. All other themes share
		// FISH_FIGHTING.ANI.
		if(StageManager.shared.tableStage.UITheme == 302)
		{
			aniSilhouette = AnimationPlay.CreateAnimationPlay<FishingSilhouetteAni>(
				BF2FilePath.EFFECT + "FISH_FIGHTING_PRE.ANI" , 
				1);
		}
		else
		{
			aniSilhouette = AnimationPlay.CreateAnimationPlay<FishingSilhouetteAni>(
				BF2FilePath.EFFECT + "FISH_FIGHTING.ANI" , 
				1);
		}
		aniSilhouette.gameObject.name = "FishingSilhouetteAni";
		aniSilhouette.gameObject.SetActive( false );
		
		FishingStaminaSpr		sprStamina = SpritePlay.CreateSpritePlay<FishingStaminaSpr>(
			BF2FilePath.HUD + "UI_INGAME_FISH_STAMINA.ISP" , 
			0);
		sprStamina.gameObject.name = "FishingStaminaSpr";
		sprStamina.gameObject.SetActive( false );

		FishingStateAni			sprStatusBossFish = null;
		sprStatusBossFish = AnimationPlay.CreateAnimationPlay<FishingStateAni>(
			BF2FilePath.EFFECT + "EFFECT_FISH_STATUS.ANI" , 
			4);
		sprStatusBossFish.gameObject.name = "FishingStateAni";
		sprStatusBossFish.gameObject.SetActive( false );
		

		textCount = SETextMesh_Play.CreateTextMeshPlay(401040370);
		textCount.SetCenterAlignment();
		textCount.gameObject.SetActive(false);

		// Every HUD object is created hidden and added once to the current map's layers. Later
		// code only shows, hides or updates these objects.
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2 , aniSilhouette);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.F2 , sprStamina);
		if(sprStatusBossFish != null)
		{
			BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.F2 , sprStatusBossFish);
		}
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.F2 , textCount);

		// The multi-item star exists only in multiplayer. Hooking_Awakeup uses it only under the
		// same multiplayer check.
		if(MultiplayData.shared.MultiplayActive == true)
		{
			aniMultiItem = AnimationPlay.CreateAnimationPlay("DATA/08_EFFECT/UI_STAR.ANI" , 1);
			aniMultiItem.gameObject.SetActive( false );

			BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.F2 , aniMultiItem);
		}
	}
	/// <summary>
	/// Sets the singleton, hides the object until a fish is hooked, then loads resources and builds
	/// the actions. The static table is cleared so GetDifficult and GetfMaxStamina fall back to
	/// their defaults until a hook happens.
	/// </summary>
	void Awake()
	{
		shared = this;

		gameObject.SetActive(false);

		LoadResources();
		Initialize_Action();

		table = null;
	}

	/// <summary>
	/// Resets all per-fish data for a newly hooked fish. The fish's info is copied both into
	/// userFishInfo and into separate fields. Stamina starts at its maximum, then may be reduced by
	/// the hooking gauge. The action finally starts in AWAKEUP with bWarmingUp set on the swim
	/// action.
	/// </summary>
	public void Hooking_Awakeup(BF2TableElementFish table_, enFISH_GRADE grade_, float fLength_, float fWeight_ , enTREASURE_BOX_TYPE boxType_)
	{
		bNeedGroggyIntoGroggyState	= false;

		userFishInfo				= default(stUserFishInfo);
		userFishInfo.fishID			= table_.UIID;
		userFishInfo.grade			= grade_;
		userFishInfo.fWeight		= fWeight_;
		userFishInfo.fLength		= fLength_;
		treasureBoxType				= boxType_;
		
		fFuryUpTime					= 0;

		table						= table_;
		grade						= grade_;
		fLength						= fLength_;
		fWeight						= fWeight_;

		// Assigned after table and grade are set, because GetfMaxStamina reads both.
		stamina						= GetfMaxStamina();

		multiItem					= enMULTI_ITEM.NONE;
		// Range(0, 100) with int arguments returns 0 to 99, so this fires in 30 of 100 cases.
		// HELP_GUARD is rolled again while the player already holds one.
		if(MultiplayData.shared.MultiplayActive == true && UnityEngine.Random.Range(0, 100) < 30)
		{
			do
			{
				multiItem = MultiItemDropInfo.shared.GetRandom();
			}
			while(multiItem == enMULTI_ITEM.HELP_GUARD && GUIStageMultiItem.shared.HasItem(enMULTI_ITEM.HELP_GUARD) == true);

			// The four HELP_ items show star animation 1. Every other item shows animation 2.
			if(multiItem == enMULTI_ITEM.HELP_BIGFISH || multiItem == enMULTI_ITEM.HELP_FISHES || multiItem == enMULTI_ITEM.HELP_GROUNDBAIT || multiItem == enMULTI_ITEM.HELP_GUARD)
			{
				aniMultiItem.SetAnimation( 1 );
			}
			else
			{
				aniMultiItem.SetAnimation( 2 );
			}

			shared.SetState(enSMART_FISH_ACTION_STATE.GROGGY);
		}


		if(multiItem == enMULTI_ITEM.NONE)
		{
			if(GUIStageMultiUserInfo.shared != null)
			{
				GUIStageMultiUser		multiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser( MultiplayData.shared.GetMyUser().serverUserInfo.Nickname );
				// Weight is shown as a percentage of the stage's clear experience. For example,
				// weight 50 with clear experience 200 shows 25.
				multiUser.SetFishWeight( fWeight_*100 / StageManager.shared.GetClearExp() );
				multiUser.SetFishBonus( 0 );
			}
		}

		// Bonus and stamina cut apply only when hooking started from the BITE state. A gauge whose
		// stamina reduction is 0.2 turns a starting stamina of 100 into 80.
		if(((ProAngler.shared.actions[7]) as AnglerActionHooking).prevState == enANGLER_ACTION_STATE.BITE)
		{
			BF2Stage_Map_Layer			layer_C = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
			Vector2						vScreenPos = layer_C.stageTransform.aniMatrix.MultiplyVector2(
				WellMadeFishingGut.shared.vLure);
			int		gauge = (ProAngler.shared.actions[7] as AnglerActionHooking).gauge;
			int		bonus = AnglerActionHooking.GetBonusPoint(gauge);

			if(GUIStageSinglePoint.shared != null && bonus != 0)
				GUIStageSinglePoint.shared.CreateBigBonusEffect( bonus , vScreenPos );

			stamina *= 1 - AnglerActionHooking.GetfStaminaReduce(gauge);
		}
		
		// A new fish starts at a knockout count of 1 with a full stamina gauge. AddStamina raises
		// the count on each drop to zero.
		knockOutCount = 1;
		FishingStaminaSpr.shared.SetGauge(1, true);

		// A groggy state set above is switched off first. Then state is assigned directly so
		// SetState below calls StateOff on the NONE action.
		if(state == enSMART_FISH_ACTION_STATE.GROGGY)
			SetState(enSMART_FISH_ACTION_STATE.NONE);
		state = enSMART_FISH_ACTION_STATE.NONE;
		(actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).bWarmingUp = true;
		SetState(enSMART_FISH_ACTION_STATE.AWAKEUP);
		gameObject.SetActive(true);

		// Jump effects are created again for each fish and destroyed in FishResourceUnLoad. Under
		// theme 302 the file name is "FISH_JUMP_3" followed by silhouetteKind minus 5, so kind 6
		// gives FISH_JUMP_31.ANI. Other themes use silhouetteKind minus 1, so kind 3 gives
		// FISH_JUMP_2.ANI.
		if(StageManager.shared.tableStage.UITheme == 302)
		{
			aniJumpFish	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_3" + (table.silhouetteKind - 1 - 4) + ".ANI" , 0);
			aniJumpSplash	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_3" + (table.silhouetteKind - 1 - 4) + ".ANI" , 2);
		}
		else
		{
			aniJumpFish	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_" + (table.silhouetteKind - 1) + ".ANI" , 0);
			aniJumpSplash	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_" + (table.silhouetteKind - 1) + ".ANI" , 2);
		}

		// If the file for the silhouette kind fails to load, FISH_JUMP_0.ANI is used instead.
		if(aniJumpFish == null)
		{
			aniJumpFish	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_0.ANI" , 0);
		}
		if(aniJumpSplash == null)
		{
			aniJumpSplash	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_0.ANI" , 2);
		}

		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B0_5 , aniJumpFish);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B0_5 , aniJumpSplash);

		aniJumpFish.gameObject.SetActive( false );
		aniJumpSplash.gameObject.SetActive( false );

		fSwimSpeed = 200.0f;

		SetupHeadShakeRemainTime();
		
		goodControls_For_StaminaRecover					= 0;
		goodControls_For_StaminaRecover_MoveLength		= 0;

		// Only for this one stage ID and fish ID pair: the flag is cleared, the play time is
		// stamped, and the stage info is saved locally.
		if(StageManager.shared.tableStage.UIID == 301010090 && 
		   table.UIID == 201010440)
		{
			UserStageInfo.shared.theme1_CustumInfo.bAL_Opening	= false;

			UserStagePlayInfo		stagePlayInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
			stagePlayInfo.timeLastPlay	= SEDateTime.UtcNow;
			
			UserStageInfo.shared.SaveToLocal();
		}
	}
	/// <summary>
	/// Sets state directly without SetState, so no StateOff or StateOn runs for the action being
	/// left.
	/// </summary>
	public void GoodBye()
	{
		if(GUIStageLightTutorial.shared != null)
		{
			GUIStageLightTutorial.shared.OffTutorial();
		}

		state = enSMART_FISH_ACTION_STATE.NONE;
		gameObject.SetActive(false);

		textCount.gameObject.SetActive(false);
	}
	/// <summary>
	/// Destroys the per-fish jump animations, then unloads assets that are no longer referenced.
	/// Persistent HUD objects from LoadResources are kept.
	/// </summary>
	public void FishResourceUnLoad()
	{
		if(aniJumpFish != null)
			aniJumpFish.Destroy();
		aniJumpFish = null;

		if(aniJumpSplash != null)
		aniJumpSplash.Destroy();
		aniJumpSplash = null;

		
		BF2SceneLevel.shared.UnLoadUnUsedAssets("SmartFish-FishResourceUnLoad");
	}

	private int			stateCallCount = 0;
	/// <summary>
	/// stateCallCount handles nested calls. If StateOff or StateOn calls SetState itself, the
	/// counter moves past currentCallCount, so this outer call does not overwrite the state that
	/// the nested call chose. FixedUpdate resets the counter every step.
	/// </summary>
	public void SetState(enSMART_FISH_ACTION_STATE newState)
	{
		fActionPlayingTime = 0;

		stateCallCount ++;
		int				currentCallCount = stateCallCount;
		
		actions[(int)state].StateOff(newState);
		actions[(int)newState].StateOn(state);
		
		if(currentCallCount == stateCallCount)
			state = newState;
	}
	void FixedUpdate()
	{
		// The counter only has to tell nested calls apart within a single step, so it starts from
		// 0 on each physics step.
		stateCallCount = 0;

		// Nothing advances while the stage transform is paused or the angler's lighting animation
		// is showing. Fury timing and movement tracking stop as well.
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
			return;

		if(ProAngler.shared.animationLightingPlay.gameObject.activeSelf == true)
			return;
		
		fActionPlayingTime += Time.deltaTime;
		actions[(int)state].FixedUpdate();



		float			fCurrentFishingGutFeet = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);;


		// Lure movement is not counted while running away during rampage or while groggy. Once 5
		// feet have added up, the good-control streak is cleared.
		if(IsRampageAway() == false && state != enSMART_FISH_ACTION_STATE.GROGGY)
		{
			goodControls_For_StaminaRecover_MoveLength		+= Mathf.Abs(fPrev_FishingGutFeet - fCurrentFishingGutFeet);
			if(goodControls_For_StaminaRecover_MoveLength >= 5)
			{
				UnSet_GoodControls_For_StaminaRecover();
			}
		}
		fPrev_FishingGutFeet = fCurrentFishingGutFeet;



		// The angry gauge rises one step per threshold seconds for the fish's grade. Subtracting
		// the threshold instead of zeroing the timer keeps the remainder, so a 3-second threshold
		// still steps every 3 seconds whatever the frame length.
		fFuryUpTime += Time.deltaTime;
		if(fFuryUpTime >= FishDifficultInfo.shared.one_touch_fury[(int)grade])
		{
			fFuryUpTime -= FishDifficultInfo.shared.one_touch_fury[(int)grade];

			GUIFishingAngryGauge.shared.SetStep( GUIFishingAngryGauge.shared.GetStep() + 1 , false);
		}
	}
	public void UnSet_GoodControls_For_StaminaRecover()
	{
		goodControls_For_StaminaRecover					= 0;
		goodControls_For_StaminaRecover_MoveLength		= 0f;

		FishingStaminaSpr.shared.HideRecoverEffect();
	}
	void LateUpdate()
	{

	}

	public void ShowWaterSplash( Vector2 vPos )
	{
		aniJumpSplash.gameObject.SetActive( true );
		aniJumpSplash.SetAnimation( 2 );
		// Plays the splash once. PlayEndDelegate then hides it and passes the end event to the
		// current action.
		aniJumpSplash.playEndDelegate = this.PlayEndDelegate;
		aniJumpSplash.bEndAnimation = false;
		aniJumpSplash.SetMaxLoopCnt( 1 );
		aniJumpSplash.SetPosition( vPos );
	}
	public void PlayEndDelegate( PlayObjectBase obj )
	{
		actions[(int)state].PlayEnd( obj );

		if( obj == aniJumpSplash )
		{
			aniJumpSplash.gameObject.SetActive( false );
		}
	}
	private void EventOccurDelegate( PlayObjectBase obj , AnimationEventBase eventBase )
	{
		actions[(int)state].EventOccur( eventBase );
	}

	/// <summary>
	/// Adds 2 during rampage and 1 during fury. IsFury is true only in the SWIM state, but
	/// IsRampage reads the swim action in any state.
	/// </summary>
	public int GetDifficultRampage()
	{
		int		difficult = GetDifficult();

		if(IsRampage())
			return difficult + 2;
		else if(IsFury())
			return difficult + 1;

		return difficult;
	}
	/// <summary>
	/// The treasure box bonus and the stealing bonus are not added together: the larger one
	/// applies. For example, plusDifficult 1 with grade 2 and stealing active gives 1 + 2 + 3 = 6.
	/// </summary>
	public int GetDifficult()
	{
		if(table == null)
			return			1;

		int			addedDifficult = 0;
		if(FishingFloatAni.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE)
		{
			addedDifficult = Math.Max(addedDifficult , 2);
		}
		if(StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			addedDifficult = Math.Max(addedDifficult , 3);
		}

		return	table.plusDifficult + (int)grade + addedDifficult;
	}

	public SERect ControlFocusRect()
	{
		// Flips Y, then widens the shorter side so the lure point fits a 3:2 ratio. For example,
		// (90, 120) gives 30 < 60, so x becomes 180. Y is flipped back before the rectangle is
		// built.
		Vector2    vLure = BF2Screen.FlipY(WellMadeFishingGut.shared.vLure);
		if(vLure.x / 3 < vLure.y / 2)
			vLure.x = vLure.y / 2*3;
		else
			vLure.y = vLure.x/3*2;

		
		vLure		= BF2Screen.FlipY(vLure);

		float		fScreenX		= 140;
		float		fScreenY		= fScreenX/3*2;



		SERect		newCtrlRect = new SERect( 
			0 , 
			vLure.y - fScreenY , 
			vLure.x + fScreenX , 
			640);
		
		// The right edge is kept between 480 and 960, and the top edge between 0 and 320.
		if(newCtrlRect.right < 480)
			newCtrlRect.right = 480;
		if(newCtrlRect.top > 320)
			newCtrlRect.top = 320;
		if(newCtrlRect.top < 0)
			newCtrlRect.top = 0;
		if(newCtrlRect.right > 960)
			newCtrlRect.right = 960;

		float		fV1 = Vector2.Distance(BF2Stage.shared.GetCurrentMap().stageTransform.vFromPosition, BF2Stage.shared.GetCurrentMap().stageTransform.vFocusToPosition);
		float		fV2 = Vector2.Distance(BF2Stage.shared.GetCurrentMap().stageTransform.vFromScale, BF2Stage.shared.GetCurrentMap().stageTransform.vFocusToScale);

		
		float		f1 = fV1 * 0.001f;
		if(float.IsNaN(f1))
			f1 = 0;
		
		float		f2 = fV2 * 10.0f;
		if(float.IsNaN(f2))
			f2 = 0;

		float		fX = Mathf.Max(f2, f1);
		if(fX < 0.1f)
			fX = 0f;

		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(newCtrlRect , -1000 , 0.3f );

		return newCtrlRect;
	}

	public bool SwimToBack(float fSwimSpeed)
	{
		WellMadeFishingGut.shared.SwimToBackWithFeet(fSwimSpeed);

		return	true;
	}

	public bool Swim( float fDeltaTime , float fSwimSpeed )
	{
		return Swim(fDeltaTime , fSwimSpeed , false);
	}

	/// <summary>
	/// The step length is inversely proportional to fSwimSpeed and is halved for downward moves:
	/// speed 200 at dt 0.02 gives 0.02, then 0.01. The lure moves in steps of at most 10 units. If
	/// any step lands on a missing or non-casting cell, the method returns false and the lure stays
	/// where it was.
	/// </summary>
	public bool SwimToDown( float fDeltaTime , float fSwimSpeed )
	{
		float		fRemainLength = 1.0f / fSwimSpeed * 200 * fDeltaTime;
		fRemainLength /= 2.0f;
		
		if(fRemainLength <= 0f)
			return	false;
		
		Vector2		vCasting = WellMadeFishingGut.shared.vLure;
		
		for(;;)
		{
			float		fCheckLength = 0;
			if(fRemainLength < 10f)
				fCheckLength = fRemainLength;
			else
				fCheckLength = 10;
			
			vCasting.y += fCheckLength;
			BF2Stage_Cell			cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
			BF2Stage_Cell_Info		cellInfo = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vCasting));
			
			fRemainLength -= fCheckLength;
			
			if(cellInfo == null || cellInfo.bCastingEnable == false)
				return	false;
			
			if(fRemainLength <= 0f)
				break;
		}
		
		// Written only after every step has passed the check, so a failed move never leaves the
		// lure partway.
		WellMadeFishingGut.shared.vLure = vCasting;

		return	true;	
	}
	/// <summary>
	/// Same stepped walk as SwimToDown, along +x and without halving the length.
	/// </summary>
	public bool SwimToRight( float fDeltaTime , float fSwimSpeed )
	{
		float		fRemainLength = 1.0f / fSwimSpeed * 200 * fDeltaTime;
		
		if(fRemainLength <= 0f)
			return	false;
		
		Vector2		vCasting = WellMadeFishingGut.shared.vLure;
		
		for(;;)
		{
			float		fCheckLength = 0;
			if(fRemainLength < 10f)
				fCheckLength = fRemainLength;
			else
				fCheckLength = 10;
			
			vCasting.x += fCheckLength;
			BF2Stage_Cell			cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
			BF2Stage_Cell_Info		cellInfo = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vCasting));
			
			fRemainLength -= fCheckLength;
			
			if(cellInfo == null || cellInfo.bCastingEnable == false)
				return	false;
			
			if(fRemainLength <= 0f)
				break;
		}
		
		WellMadeFishingGut.shared.vLure = vCasting;

		return	true;
	}
	/// <summary>
	/// Same stepped walk as SwimToRight, along -x.
	/// </summary>
	public bool SwimToLeft( float fDeltaTime , float fSwimSpeed )
	{
		float		fRemainLength = 1.0f / fSwimSpeed * 200 * fDeltaTime;
		
		if(fRemainLength <= 0f)
			return	false;
		
		Vector2		vCasting = WellMadeFishingGut.shared.vLure;
		
		for(;;)
		{
			float		fCheckLength = 0;
			if(fRemainLength < 10f)
				fCheckLength = fRemainLength;
			else
				fCheckLength = 10;
			
			vCasting.x -= fCheckLength;
			BF2Stage_Cell			cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
			BF2Stage_Cell_Info		cellInfo = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vCasting));
			
			fRemainLength -= fCheckLength;
			
			if(cellInfo == null || cellInfo.bCastingEnable == false)
				return	false;
			
			if(fRemainLength <= 0f)
				break;
		}
		
		WellMadeFishingGut.shared.vLure = vCasting;

		return	true;
	}
	/// <summary>
	/// The lure is moved by rotating its casting-power vector instead of its screen position. Shoot
	/// power is at least 0.1. Speed is scaled by power / 0.5, and the remaining amount is 90 /
	/// speed * dt; power 0.5 at speed 200 and dt 0.02 gives 0.009. Each step of at most 1 is
	/// rotated by the step times the integer value of direction, then mapped back to a casting
	/// point. Cells are checked unless bIgnoreDistrict is true.
	/// </summary>
	public bool Swim( float fDeltaTime , float fSwimSpeed , bool bIgnoreDistrict )
	{
		Vector2				vShootPower = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);
		float				fShootPower = vShootPower.y;
		if(fShootPower <= 0.1f)
			fShootPower = 0.1f;


		#region
		fSwimSpeed *= fShootPower / 0.50f;
		
		float		fRemainLength = 90f  / fSwimSpeed * fDeltaTime;

		Vector2		vCastingPower = Vector2.zero;
		if(fRemainLength <= 0f)
			return	false;
		
		for(;;)
		{
			float		fCheckLength = 0;
			if(fRemainLength < 1f)
				fCheckLength = fRemainLength;
			else
				fCheckLength = 1;

			BF2Math.v2Rotate(ref vShootPower, fCheckLength * (int)shared.direction);
			vCastingPower	= CELL_CASTING_POWER.GetCastingPowerToCastingPoint(vShootPower);

			BF2Stage_Cell			cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
			BF2Stage_Cell_Info		cellInfo = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vCastingPower));
			
			fRemainLength -= fCheckLength;
			
			if(bIgnoreDistrict == false)
			{
				if(cellInfo == null || cellInfo.bCastingEnable == false)
					return	false;
			}
			
			if(fRemainLength <= 0f)
				break;
		}
		
		WellMadeFishingGut.shared.vLure = vCastingPower;
		#endregion

		return true;
	}

	public bool IsbCanMoveSwimReactionTime()
	{
		return	true;
	}
	public bool IsShaking()
	{
		if(shared.state != enSMART_FISH_ACTION_STATE.SWIM)
			return	false;

		return	(actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).fShakingMovingRemainTime > 0 ? true : false;
	}
	public bool IsFury()
	{
		if(shared.state != enSMART_FISH_ACTION_STATE.SWIM)
			return false;

		return	(actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).bFury;
	}
	public bool IsRampageAway()
	{
		if(IsRampage() == false)
			return	false;

		return (actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).fRampageAwayLength > 0;
	}
	public bool IsRampage()
	{
		return	(actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).bRampage;
	}
	public bool IsWarmingUp()
	{
		return	(actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).bWarmingUp;
	}
	/// <summary>
	/// Compares raw stamina with 10, not a fraction of the maximum.
	/// </summary>
	public bool IsLowStamina()
	{
		return	stamina < 10;
	}

    /// <summary>
    /// Falls back to 100 when there is no table or the table's maxStamina is 0. Otherwise each
    /// grade adds 10 percent, and multiplayer keeps 60 percent. For example, 200 at grade 2 gives
    /// 240, or 144 in multiplayer.
    /// </summary>
    public float GetfMaxStamina()
    {
        if (table == null)
            return 100;
        if (table.maxStamina == 0)
            return 100;

		float		fMaxStamina = table.maxStamina * (1 + 0.1f * (int)grade);

		if(MultiplayData.shared.MultiplayActive == true)
		{
			fMaxStamina *= 0.60f;
		}

        return fMaxStamina;
    }
	/// <summary>
	/// Has no effect in tutorial mode unless the groggy tutorial exists, and no effect once a
	/// knockout is pending. Stamina is clamped to the range 0 to max. Only a drop from above zero
	/// to zero sets the pending-groggy flag and raises knockOutCount, so repeated drains at zero
	/// count once.
	/// </summary>
	public void		AddStamina( float fValue )
	{
		if(StageManager.shared.bTutorialMode && GUITutorialActionState_Groggy.shared == null)
			return;
		
		if(bNeedGroggyIntoGroggyState == true)
			return ;
		
		bool	bChecked = stamina > 0;
		
		stamina += fValue;
		if(stamina <= 0)
			stamina = 0;
		if(stamina == 0 && bChecked == true)
		{		
			bNeedGroggyIntoGroggyState = true;
			knockOutCount ++;
		}
		
		if(stamina >= GetfMaxStamina())
			stamina = GetfMaxStamina();
		
		
		// The gauge receives a fraction of the maximum, for example 30 of 120 shows 0.25.
		FishingStaminaSpr.shared.SetGauge(stamina / GetfMaxStamina() , false);
	}
	/// <summary>
	/// The random shake time is shortened by the angler's headShakeEvent percent, and the
	/// stable-tension time is 1.5 times that result. For example, 10 with 20 percent gives 8 and
	/// 12. Tutorial mode sets both to 999999.
	/// </summary>
	public void SetupHeadShakeRemainTime()
	{
		fHighTensionHeadShakeRemainTime		= FishDifficultInfo.shared.GetShakeRandomTime(StageManager.shared.playMode , GetDifficultRampage()) ;
		fHighTensionHeadShakeRemainTime		-= fHighTensionHeadShakeRemainTime * (ProAngler.shared.anglerData.headShakeEvent / 100f);

		fStableTensionHeadShakeRemainTime		= fHighTensionHeadShakeRemainTime * 1.5f;

		if(StageManager.shared.bTutorialMode == true)
		{
			fHighTensionHeadShakeRemainTime = 999999;
			fStableTensionHeadShakeRemainTime = 999999;
		}
	}

	/// <summary>
	/// Set when AddStamina drains stamina to zero, and cleared in Hooking_Awakeup. While it is set,
	/// AddStamina ignores all changes.
	/// </summary>
	public bool					bNeedGroggyIntoGroggyState = false;
	/// <summary>
	/// During application quit the static reference is left as it is. Otherwise it is cleared so
	/// nothing reaches a destroyed fish.
	/// </summary>
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
		shared = null;
	}


}

/*
 * Shows the popup after a fish is caught, lets the player sell or keep it, and then does the
 * post-catch bookkeeping before handing control back to the stage. Show builds every widget and
 * starts the opening clip of basePlay. When that clip ends, PlayEndDelegate switches to the
 * looping clip and registers TouchBegin on the input layer. Selling or keeping leads to Hide,
 * which plays the closing clip, stores the catch and experience, and starts
 * Process_AfterFishingResultClose: a chain of flag-guarded steps that each resume it through a
 * callback. Popup_EndProcess runs only once three flags are set: the closing clip ended, the
 * stored-catch callback arrived and the chain finished. Alongside this, a treasure box request to
 * the server decides whether the box can be opened from the popup.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIPopupFishingResult : BFPacketHandler
{
	/// <summary>
	/// Frame animation that owns every other widget of the popup through its playObjectManager; its
	/// current clip index tells PlayEndDelegate which phase just ended.
	/// </summary>
	protected AnimationPlay  basePlay;		// cutsean wind6ow
	
	/// <summary>
	/// Treasure box icon; null when the catch has no box or Show skips it, and faded out once the
	/// box is opened.
	/// </summary>
	protected AnimationPlay  aniTreasure;	
	
	// GUI elements in popup
	protected SETextMesh_Play  textMeshPlay_FishName;
	protected SETextMesh_Play  textMeshPlay_FishInfo;	// show the length and weight
	protected SETextMesh_Play  textMeshPlay_FishPoint;	// show the caughted point of this fish
	protected SETextMesh_Play  textMeshPlay_Explain;
    protected SpritePlay sprAngler;
	protected SpritePlay sprAssistant;
	
	protected SpritePlay  sprBtnSell;
	/// <summary>
	/// Show creates the keep button only outside multiplay, so TouchBegin checks it for null.
	/// </summary>
	protected SpritePlay  sprBtnKeep;
	
	protected AnimationPlay  aniFireworks;
	protected AnimationPlay  aniBigFish;
    protected AnimationPlay aniFish;
	protected AnimationPlay[] aniStar;		// star marks
	
	// delay condition variables
    protected bool bIsForSelling;
	protected bool bAcquireTreasureBox_Success;	// wether acquire treasur box item is successeded from server or not

    /// <summary>
    /// Created on first use when every aquarium is full, then reused for later catches.
    /// </summary>
    private GUIPopUpFishingResult_KeepFishCheck keepFishCheck = null;
	
	/// <summary>
	/// One of three gates for Popup_EndProcess, with bActionCaughtFishSyncResult_Recv and
	/// bProcess_AfterFishingResultCloseEnd; set when the closing clip ends and cleared by Hide.
	/// </summary>
	private bool bPlayEndDelegate_PopOut;
	/// <summary>
	/// Set by the AddCaughtFish callback; Hide clears it just before that call so it reflects this
	/// catch.
	/// </summary>
	private bool bActionCaughtFishSyncResult_Recv;
	
	
	/// <summary>
	/// Step flags of Process_AfterFishingResultClose, handled in the order mastery font,
	/// achievements, show-off prompt, experience bar, end; Show resets all five to false.
	/// </summary>
	private bool bCheckPublishStoryForMonsterFish;
	private bool bCheckFishingFontForMastery;
	private bool bCheckAchievement;
	private bool bProcess_AfterFishingResultCloseEnd;
	private bool bExpShow;
	
	// inventory guide for treasure box
	protected internal PlayObjectBlink  blinkInvenTut_Character;
	/// <summary>
	/// Inventory guide built by ShowInventoryTut; FixedUpdate ticks the blink and removes the blink
	/// and the arrow once GUIInventory.shared exists.
	/// </summary>
	protected internal AnimationPlay  aniInvenTut_Arrow;
	
	/// <summary>
	/// Last instance whose Awake ran; cleared in OnDestroy.
	/// </summary>
	public static GUIPopupFishingResult shared = null;
	/// <summary>
	/// Counters advanced by FixedUpdate to animate the weight and length text; Show seeds them from
	/// the caught fish.
	/// </summary>
	protected SmoothSpeed  smoothWeight = new SmoothSpeed();
	protected SmoothSpeed  smoothLength = new SmoothSpeed();

    /// <summary>
    /// Creates the window animation once, parented to GUIStageCustum.shared, hidden until Show and
    /// centred at (480, 320); its end events drive the popup through PlayEndDelegate.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();
		shared = this;
		
		// create cutsean window
		basePlay = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN + "UI/UI_CUTSEEN_WINDOW_EFFECT.ANI", 0);
		basePlay.playEndDelegate	= PlayEndDelegate;
		basePlay.gameObject.SetActive(false);
		basePlay.SetPosition(480f, 320f);
	}
	
	/// <summary>
	/// Marks the catch as sold and closes. Returns true so it can be handed to Create_Confirm as a
	/// callback in deleFishSellOK.
	/// </summary>
	private bool Sell()
	{
        this.bIsForSelling = true;
        Hide();
		return true;
	}
	
	/// <summary>
	/// Callback from GUIInvenTreasureOpening. A successful open clears the box type, which turns
	/// off the treasure branch of TouchBegin, and fades the icon out over 1.
	/// </summary>
	private void TreasureOpenEnd(bool bOpenSuccess)
	{
		if( bOpenSuccess && SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE )
		{
			SmartFish.shared.treasureBoxType = enTREASURE_BOX_TYPE.NONE;
			PlayObjectTransitionColor.CreateTransitionFadeOut(aniTreasure, 1f);
		}
	}
	
    /// <summary>
    /// Handles a tap while the looping clip plays. The treasure check doesn't return, so the same
    /// tap is also tested against the buttons; the result is always true.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
		if( aniTreasure != null && SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE )
		{
			if( aniTreasure.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) )
			{
				BF2Sound.PlayButtonPush();
				
				// The server hasn't confirmed the box yet (only ServerEventHandler sets this
				// flag), so a notice dialog is all the player gets.
				if( bAcquireTreasureBox_Success == false )
				{
					GUIGlobalDialog.Create_Confirm().Show(401060400);
				}
				else 
				{
					// Each box type maps to its own inventory item ID, the same mapping
					// requestSend_AcquireItem uses when asking the server.
					UserInvenItem  _item = null;
					if( SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.WHITE )
                        _item = UserInventoryInfo.shared.GetInvenInfoItemByID(508010030);
					else if( SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.GRAY )
                        _item = UserInventoryInfo.shared.GetInvenInfoItemByID(508010020);
					else
                        _item = UserInventoryInfo.shared.GetInvenInfoItemByID(508010010);
					
					// An item missing from the inventory gives the same notice as an unconfirmed
					// box.
					if( _item != null )
					{
						GUIInvenTreasureOpening.Open(_item, TreasureOpenEnd);
					}
					else
					{
						GUIGlobalDialog.Create_Confirm().Show(401060400);
					}
				}
			}
		}
		
        // Sell button hit; checkCollisionWithPoint returns -1 on a miss.
        if (sprBtnSell.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
        {
            Sell();
            SESoundManager.shared.PlayClip(enSoundType.GUI, 33);
        }
		// because fishing result popup is accessed at a partial route, condtional judgement should be codes discriminally processable from result perparation.
        else if (sprBtnKeep != null && sprBtnKeep.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
        {
			// check how much empty slot in apuragium.
        	int iAquariumEmptySlot		= 0;
			int iMaxAquariumSlot		= 0;
			// iAquariumEmptySlot is summed from the fish already held in each aquarium,
			// iMaxAquariumSlot from each aquarium's capacity for its size level; null and disabled
			// aquariums count toward neither.
			foreach (AquariumInfo tempAquariumInfo in UserAquariumInfo.Shared ().GetAquariumData().aquariumAll)
			{
				if ( tempAquariumInfo == null )
					continue;
				
				if (!tempAquariumInfo.enabled)
					continue;
				
				iMaxAquariumSlot		+= AquariumFishObjectManager.GetAquaFishMax( tempAquariumInfo.sizeLevel );
				iAquariumEmptySlot		+= tempAquariumInfo.dicCatchedFishInfo.Count;
			}
			
			
			// check empty slot to keep or not to keep
			if (iAquariumEmptySlot < iMaxAquariumSlot)
			{
                // Room left, so the fish is kept directly. Example: two enabled aquariums with
                // capacity 10 each, holding 4 and 10 fish, give 14 < 20.
                bIsForSelling = false;
				Hide();
			}
			else
			{
                // All full: the check dialog offers keeping anyway (deleFishKeepOK) or selling
                // (deleFishSellOK).
                if (keepFishCheck == null)
                    keepFishCheck = new GUIPopUpFishingResult_KeepFishCheck();

                keepFishCheck.Check(deleFishKeepOK, deleFishSellOK);
			}
			
            BF2Sound.PlayButtonPush();
        }
        return true;
    }
    public void TouchMove(Vector2 vLTPos, BF2Touch touch)
    {
    }
    public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
    {
    }

    /// <summary>
    /// Keep chosen from the full-aquarium check; same effect as keeping with room left.
    /// </summary>
    private void deleFishKeepOK()
    {
        bIsForSelling = false;
        Hide();
    }
    /// <summary>
    /// Sell chosen from the full-aquarium check asks for one more confirmation, and Sell runs only
    /// if it is confirmed.
    /// </summary>
    private void deleFishSellOK()
    {
        GUIGlobalDialog.Create_Confirm(Sell).Show(402060030);
    }

	/// <summary>
	/// Moves every widget built by Show under basePlay in this list order, then refreshes the
	/// animation tree. Show, PlayEndDelegate and Hide all call it; the sprAssistant parent check
	/// turns every call after the first into a no-op. aniTreasure and aniBigFish are skipped when
	/// null.
	/// </summary>
	private void AttachToLayout()
	{
		if( sprAssistant.parentPlayObject != null )
			return;
		
		for( int i = 0; i < aniStar.Length; ++i )
            basePlay.playObjectManager.InsertToLast(aniStar[i]);
		
        basePlay.playObjectManager.InsertToLast(sprAngler);
		basePlay.playObjectManager.InsertToLast(sprAssistant);
		
		if( aniTreasure != null )
            basePlay.playObjectManager.InsertToLast(aniTreasure);
		
        basePlay.playObjectManager.InsertToLast(aniFish);
		basePlay.playObjectManager.InsertToLast(textMeshPlay_FishName);
		basePlay.playObjectManager.InsertToLast(textMeshPlay_Explain);
		basePlay.playObjectManager.InsertToLast(textMeshPlay_FishInfo);
		basePlay.playObjectManager.InsertToLast(textMeshPlay_FishPoint);
		
		basePlay.playObjectManager.InsertToLast(sprBtnSell);
		
        basePlay.playObjectManager.InsertToLast(sprBtnKeep);
		
		if( aniBigFish != null )
            basePlay.playObjectManager.InsertToLast(aniBigFish);
		
        basePlay.playObjectManager.InsertToLast(aniFireworks);
		
        basePlay.UpdateAnimationRecursively();
	}
	
    /// <summary>
    /// Reacts to basePlay finishing a clip and ignores end events from other objects. Index 0
    /// (normal) or 3 (big fish) is the opening clip and index 2 or 5 is the closing clip. Any other
    /// index does nothing.
    /// </summary>
    public void PlayEndDelegate(PlayObjectBase obj)
    {
        if (basePlay == obj)
        {
            if ((basePlay.CurrAniIdx == 0 && !FishGrade.isBigFish(SmartFish.shared.grade)) ||
				(basePlay.CurrAniIdx == 3 && FishGrade.isBigFish(SmartFish.shared.grade)))
            {
				// circuit of ANI animation
                if (FishGrade.isBigFish(SmartFish.shared.userFishInfo.grade))
					SESoundManager.shared.PlayClip(enSoundType.ETC, 8);
				else
					SESoundManager.shared.PlayClip(enSoundType.ETC, 2);
				
				// Switches to the looping clip, with loop count 0 here against 1 for the opening
				// and closing clips set in Show and Hide.
				if( FishGrade.isBigFish(SmartFish.shared.grade) )
					basePlay.SetAnimation(FISH_GRADE_ANI.BIG);
				else
					basePlay.SetAnimation(FISH_GRADE_ANI.NORMAL);
				
				basePlay.bEndAnimation = false;
				basePlay.SetMaxLoopCnt(0);
				
				AttachToLayout();
				
				// Taps are accepted only from here on, after the opening clip; Hide removes the
				// layer again.
				InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, (int)enINPUT_LAYER.FISHING_SUCCESS_RESULT);
				
				// Star i starts after i * 0.4, so three stars start at 0, 0.4 and 0.8.
				for( int i = 0; i < aniStar.Length; ++i )
				{
    				aniStar[i].SetbAnimtionEndFalseWithDelay(i * 0.4f);
				}
				
				// animation for big fish
				if( aniBigFish != null )
				{
					// Show created the jump text inactive, so it appears only now and plays one
					// loop.
					aniBigFish.SetMaxLoopCnt(1);
					aniBigFish.gameObject.SetActive(true);
				}
				
				if( aniFireworks != null )
				{
					aniFireworks.gameObject.SetActive(true);
				}
            }
			// ramp-down animation
			else if ((basePlay.CurrAniIdx == 2 && !FishGrade.isBigFish(SmartFish.shared.grade)) ||
				(basePlay.CurrAniIdx == 5 && FishGrade.isBigFish(SmartFish.shared.grade)))
            {
                // Closing clip done; this is one of the three gates for Popup_EndProcess.
                bPlayEndDelegate_PopOut = true;
                CheckAnd_Popup_EndProcessCall();
            }
        }
    }

    /// <summary>
    /// Called by each gate setter (PlayEndDelegate, ActionCaughtFishSyncResult, the last chain
    /// step), so whichever arrives last triggers Popup_EndProcess and the earlier calls do nothing.
    /// </summary>
    private void CheckAnd_Popup_EndProcessCall()
    {
        if (bActionCaughtFishSyncResult_Recv &&
            bProcess_AfterFishingResultCloseEnd &&
            bPlayEndDelegate_PopOut)
        {
            Popup_EndProcess();
        }
    }
    /// <summary>
    /// Tears the popup down and picks where play goes next: a special flow for two fish IDs, back
    /// to fishing when the stage isn't cleared or in multiplay, and otherwise the stage-end flow.
    /// </summary>
    private void Popup_EndProcess()
    {
        basePlay.gameObject.SetActive(false);
        // Destroys every widget attached by AttachToLayout. The fields are cleared so FixedUpdate
        // stops updating the info text and a later Show builds fresh widgets.
        basePlay.playObjectManager.DestroyAllObject();
		textMeshPlay_FishName = null;
		textMeshPlay_Explain = null;
		textMeshPlay_FishInfo = null;
		textMeshPlay_FishPoint = null;
		aniFireworks = null;
		sprAngler = null;
		aniTreasure = null;
		sprAssistant = null;
		sprBtnSell = null;
		sprBtnKeep = null;
        aniFish = null;
		aniStar = null;
		aniBigFish = null;

		BF2SceneLevel.shared.UnLoadUnUsedAssets();

		// The fish ID checks come first, so these two catches bypass the stage-cleared test below.
		// In the second branch the assistant is restored from
		// GUIPopupFishingBossResultDialog.bakAssistant, defaulting to AL when none was kept.
		if( SmartFish.shared.userFishInfo.fishID == 201010440 )
		{
			// to harpon
			GUIPopupFishingBossResultDialog.Success();
		}
		else if( SmartFish.shared.userFishInfo.fishID == 201010430 )
		{
			// to electra
			if( GUIPopupFishingBossResultDialog.bakAssistant == enASSISTANT.NONE )
				StageManager.s_assistant = enASSISTANT.AL;
			else
				StageManager.s_assistant	= GUIPopupFishingBossResultDialog.bakAssistant;
			
			StageManager.shared.assistant = StageManager.s_assistant;
			StageManager.shared.CreateAssistant();
			
			// Stage buttons and the fever-time display are hidden before the credits component is
			// added.
			GUIStageSystemBtn.shared.Hide();
			if( GUIFishingFeverTime.shared != null )
				GUIFishingFeverTime.shared.Hide();
			
			UserStagePlayInfo  _userStageInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
			int  iClearType		= _userStageInfo.GetStarRecord( StageManager.shared.playMode );
			// The star record target is the caught grade's int value, raised from GIANT to MONSTER
			// by the check below.
			int  iAchieveType	=  (int)SmartFish.shared.userFishInfo.grade;
			// harpoon grade consists monster, but star record consists giant. so monster decline
			if (iAchieveType == (int)enFISH_GRADE.GIANT && _userStageInfo.fishRecord.GetFishCatchInfo(201010440).maxFishInfo.grade == enFISH_GRADE.MONSTER)
				iAchieveType	= (int)enFISH_GRADE.MONSTER;
			
			// Only raises the record: a stored 2 with a grade value of 3 stores 3, while a stored
			// 4 stays.
			if( iClearType < iAchieveType )
				_userStageInfo.SetStarRecord(StageManager.shared.playMode, iAchieveType);
			
			// blow up all server via stage info
			UserStagePlayingData.shared.Init(StageManager.shared.tableStage.UIID, StageManager.bTournamentMode, true, false);

			// remove all equip item which is zero
			UserInventoryInfo.shared.RemoveEquipItemZeroCountAll();

			// Saved after the playing data was re-initialised and zero-count equipment removed, so
			// both saves hold that state.
			UserStagePlayingData.shared.SaveToLocal();
			UserStageInfo.shared.SaveToLocal();

			// The last boss is landed: the credits, whose tap leads back to the world map.
			GUIStageCustum.shared.gameObject.AddComponent<GUIPopupFishingCredit>();
		}
		else if (UserStagePlayingData.shared.GetPlayingData().good < StageManager.shared.GetClearExp() || MultiplayData.shared.MultiplayActive)
		{
			// Stage not yet cleared (playing data good below GetClearExp) or multiplay: return to
			// fishing by leaving the static image mode over 1, restoring the point display and
			// unblocking matching.
			BF2Stage.shared.GetCurrentMap().stageTransform.UnSetStaticImageMode(1f,this);
			
			if(GUIStageSinglePoint.shared != null)
				GUIStageSinglePoint.shared.Show();
			
			MultiplayData.shared.SetBlockingRequestMatching(false);

			int  iCatchTotalCount = UserFishRecord.shared.FishRecord.GetCatchTotalCount();

			// Show reads this record before ShowFishingFontForMastery adds the catch, and skips
			// the icon at a count of 2. Here, read after that add, a count of 3 together with a
			// box opens the inventory guide.
			if (SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE && iCatchTotalCount == 3)
				ShowInventoryTut();
		}
		else 
		{
			// Stage cleared: the system buttons are hidden for good and a boss failure dialog
			// follows for two stage IDs, GUIPopupFishingBelsaFen otherwise.
			GUIStageSystemBtn.shared.HideForever();
			GUIStagePause.shared.Hide();		

			if (StageManager.shared.tableStage.UIID == 301010090 || 
				StageManager.shared.tableStage.UIID == 301010091)
				GUIPopupFishingBossResultDialog.Failed();
			else if( MultiplayData.shared.MultiplayActive == false )
				GUIPopupFishingBelsaFen.shared.SetupBelsaFen();
		}
		
		// Tells the tutorial state the result is fully closed, whichever branch ran.
		if( GUITutorialActionState_Groggy.shared != null )
			GUITutorialActionState_Groggy.shared.FishingResultClosed();
    }

	/// <summary>
	/// Per-tick work: closes the popup when a multiplay game is closed, drives the inventory guide
	/// and animates the weight and length text.
	/// </summary>
	private void FixedUpdate()
	{
		// process from server result packet
		if( MultiplayData.shared.MultiplayActive && MultiplayData.shared.bNOTIFY_GAME_CLOSED )
		{
			// The layer is registered only between the opening clip ending and Hide, so the popup
			// is closed once instead of on every tick.
			if( InputControl.shared.IsContain_DelegateMethod((int)enINPUT_LAYER.FISHING_SUCCESS_RESULT) == true )
				Hide();
		}
		
		if( blinkInvenTut_Character != null )
		{
			// The blink isn't self-updating here; it is advanced by hand each tick.
			blinkInvenTut_Character.FixedUpdate();
			
			// Inventory opened: the blink, the arrow and the assistant's speech are removed.
			if( GUIInventory.shared != null )
			{
				blinkInvenTut_Character.End(true);
				blinkInvenTut_Character = null;
				
				aniInvenTut_Arrow.Destroy();
				aniInvenTut_Arrow = null;
				
				ProAssistant.HideSpeech();
			}
		}
		
		// The info text is null before Show and after Popup_EndProcess, which limits the counting
		// to the popup's lifetime.
		if( textMeshPlay_FishInfo != null  )
		{
			smoothWeight.Play();
			smoothLength.Play();
			
			// The counting sound started in Show stops once the weight counter reaches 0; Hide
			// also stops it in case the popup closes first.
			if( smoothWeight.GetfTotalLength() == 0 )
				SESoundManager.shared.StopClip(enSoundType.OBJECT, 9);
			
			// smooth update fish's state
			textMeshPlay_FishInfo.textMesh.SetAppendFormatInTable(0, smoothWeight.GetfTotalLength_Inverse(), smoothLength.GetfTotalLength_Inverse());
		}
	}
	
	/// <summary>
	/// Puts the angler back into the standing state.
	/// </summary>
	private void UnSetStaticImageModeComplete()
	{
		ProAngler.shared.SetState(enANGLER_ACTION_STATE.STAND);
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		// show popup background
		if( FishGrade.isBigFish(SmartFish.shared.grade) == true )
			basePlay.SetAnimation(FISH_GRADE_ANI.BIG_BEGIN);
		else
			basePlay.SetAnimation(FISH_GRADE_ANI.NORMAL_BEGIN);
		
		// The opening clip plays once, and its end reaches PlayEndDelegate, which starts the loop.
		basePlay.bEndAnimation = false;
		basePlay.SetMaxLoopCnt(1);
		
		basePlay.gameObject.SetActive(true);
		
		// Grade value g gives g + 1 stars, 55 apart and centred on x = 0; for g = 2, fCenterX is
		// 55 and the stars sit at -55, 0 and 55.
		aniStar	= new AnimationPlay[ (int)SmartFish.shared.grade + 1 ];
		// include small grade for a star, giving 1
		float  fSpaceX = 55;
		float  fCenterX = (float)((int)SmartFish.shared.grade * fSpaceX / 2f);
		
		for( int i = 0; i < (int)SmartFish.shared.grade + 1; ++i )
		{
			// Golden fish use clip 4 of the star animation, other fish clip 3.
			if( SmartFish.table.IsGoldenFish() == true )
                aniStar[i] = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 4);
			else
                aniStar[i] = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 3);
			
			// Stars are created finished with one loop; PlayEndDelegate restarts each with its
			// stagger delay.
			aniStar[i].bEndAnimation = true;
			aniStar[i].SetMaxLoopCnt(1);
			aniStar[i].SetPosition(-fCenterX + (fSpaceX * i), 60);
		}
		
		// create portrait image
        sprAngler = SpritePlay.CreateSpritePlay(BF2FilePath.CHARACTER + ProAngler.shared.anglerData.CutSceneFile, 0);
		
		// The ELECTRA portrait is used when it is the current assistant, or on either of the two
		// stage IDs when there is no assistant and the kept backup is ELECTRA; otherwise the AL
		// portrait.
		if( StageManager.shared.assistant == enASSISTANT.ELECTRA ||
			(
				(StageManager.shared.tableStage.UIID == 301010090 ||
    		 	 StageManager.shared.tableStage.UIID == 301010091 )
				&&
				(	StageManager.shared.assistant == enASSISTANT.NONE &&
				 	GUIPopupFishingBossResultDialog.bakAssistant == enASSISTANT.ELECTRA )
			)
		)
            sprAssistant = SpritePlay.CreateSpritePlay(BF2FilePath.CHARACTER + "ELECTRA/UI_CUTSEEN_SUCCESS_ELECTRA.ISP", 0);
		else
            sprAssistant = SpritePlay.CreateSpritePlay(BF2FilePath.CHARACTER + "AL/UI_CUTSEEN_SUCCESS_AL.ISP", 0);
		
		// Reset for every catch; only a successful ACQUIRE_ITEM reply in ServerEventHandler sets
		// it.
		bAcquireTreasureBox_Success = false;
		
		// create treasure box
		int  iCatchTotalCount = UserFishRecord.shared.FishRecord.GetCatchTotalCount();
		if( SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE && 
			iCatchTotalCount != 2 )
		{
			// White box uses clip 5, gray clip 4 and any other type clip 3.
			if( (int)(SmartFish.shared.treasureBoxType) == (int)(enTREASURE_BOX_TYPE.WHITE) ) 
				aniTreasure = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD + "MINI_BONUS.ANI", 5);
			else if( SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.GRAY ) 
				aniTreasure = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD + "MINI_BONUS.ANI", 4);
			else
				aniTreasure = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD + "MINI_BONUS.ANI", 3);
			
			aniTreasure.SetPosition(300,-160);
			
			// Marks the treasure in the playing data, which is saved near the end of Show.
			UserStagePlayingData.shared.GetPlayingData().bTreasure = true;
		}
		else
			aniTreasure = null;
		
		// create fish
        aniFish = AnimationPlay.CreateAnimationPlay(BF2FilePath.FISH + SmartFish.table.GetResName(), 0);
        aniFish.SetPosition(0, -50);
        // Scale grows 0.1 per grade step from 0.6, times the table's size ratio percentage, times
        // 1.5: grade value 2 with SizeRatio 100 gives 0.8 * 1 * 1.5 = 1.2.
        aniFish.SetScale(((0.6f + (int)SmartFish.shared.grade * 0.1f) * (SmartFish.table.SizeRatio / 100f))*1.5f);
		
		// Resize Image
		SERect	iRect;
		aniFish.GetBoundaryRect(out iRect);
		// An image 500 or more wide is rescaled to 500 pixels wide.
		if (iRect.width >= 500)
			aniFish.SetScalePixelByWidth(500);
		
		// fish name
		if( SmartFish.table.IsGoldenFish() == true )
			textMeshPlay_FishName = SETextMesh_Play.CreateTextMeshPlay(401050015);
		else
			textMeshPlay_FishName = SETextMesh_Play.CreateTextMeshPlay(401050010);
		
		textMeshPlay_FishName.textMesh.SetText(SmartFish.table.GetElementStrName().GetString());
		textMeshPlay_FishName.textMesh.SetAnchor(TextAnchor.MiddleCenter);
		textMeshPlay_FishName.textMesh.SetAlignment(TextAlignment.Center);
		textMeshPlay_FishName.SetPosition(0, -160);
		
		// explain
		textMeshPlay_Explain = SETextMesh_Play.CreateTextMeshPlay(401020010);
		textMeshPlay_Explain.textMesh.SetAnchor(TextAnchor.MiddleCenter);
		textMeshPlay_Explain.textMesh.SetAlignment(TextAlignment.Center);
		textMeshPlay_Explain.SetPosition(0, 263);
		
		// weight and length
		textMeshPlay_FishInfo = SETextMesh_Play.CreateTextMeshPlay(401040040);
		textMeshPlay_FishInfo.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		textMeshPlay_FishInfo.textMesh.SetAlignment(TextAlignment.Left);
		textMeshPlay_FishInfo.SetPosition(0, 110);
		// The real values are written first, so the widths measured below for centring come from
		// them and not from the zeros written later.
		textMeshPlay_FishInfo.textMesh.SetAppendFormatInTable(0, SmartFish.shared.userFishInfo.GetLocalizeWeight(), SmartFish.shared.userFishInfo.GetLocalizeLength());
		
		// smooth update fish weight
		bool  bPlaySmooth = false;
		// Counters seeded with weight and length; FixedUpdate writes their inverse readings into
		// this text each tick.
		smoothWeight.SetSmooth(90, SmartFish.shared.userFishInfo.GetLocalizeWeight(),-1000);
		smoothLength.SetSmooth(90, SmartFish.shared.userFishInfo.GetLocalizeLength(),-1000);

		SESoundManager.shared.PlayClip(enSoundType.OBJECT, 9);
		bPlaySmooth	= true;

		
		// point
		textMeshPlay_FishPoint = SETextMesh_Play.CreateTextMeshPlay(401040030);
		textMeshPlay_FishPoint.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		textMeshPlay_FishPoint.textMesh.SetAlignment(TextAlignment.Left);
		textMeshPlay_FishPoint.SetPosition(0,110);
		// Points come from fish ID, grade and weight.
		ulong _iPoint = BF2TableElementFish.GetFishPoint(SmartFish.shared.userFishInfo.fishID, SmartFish.shared.grade, SmartFish.shared.fWeight);
		textMeshPlay_FishPoint.textMesh.SetAppendFormatInTable(0, _iPoint);
		
		// Centres info and point text as a pair: with widths 200 and 100, fOffsetWidth is -150,
		// the info text sits at -150 and the point text at -150 + 200 + 30 = 80.
		float  fOffsetWidth = -(textMeshPlay_FishInfo.textMesh.GetRect().width + textMeshPlay_FishPoint.textMesh.GetRect().width)/2f;
		textMeshPlay_FishInfo.SetPosition(fOffsetWidth, textMeshPlay_FishInfo.GetPosition().y);
		textMeshPlay_FishPoint.SetPosition(fOffsetWidth + textMeshPlay_FishInfo.textMesh.GetRect().width + 30, textMeshPlay_FishInfo.GetPosition().y);
		
		// Layout is done, so the info text restarts at zero and FixedUpdate then overwrites it
		// from the counters.
		if( bPlaySmooth )
			textMeshPlay_FishInfo.textMesh.SetAppendFormatInTable(0, 0f, 0f);
		
        sprBtnSell = SEPlayButtonCreate.CreateCommonButton_NormalSize( enSEPLAY_BUTTON_STYLE.POSITIVE);
        sprBtnSell.SetScale(0.8f);

        // Multiplay shows only the sell button, centred; otherwise sell and keep sit at -103 and
        // 103.
        if( MultiplayData.shared.MultiplayActive == true )
            sprBtnSell.SetPosition(0, 170);
        else
            sprBtnSell.SetPosition(-103, 170);
			
		if( MultiplayData.shared.MultiplayActive == false ) // can not sell fish when multiplay is active
		{
			SETextMesh_Play  _textMesh = sprBtnSell.CreateText(404010170);
			// The sell price depends on the grade and is shown on the button.
			int  _iCoin = SmartFish.table.GetSellCoin(SmartFish.shared.grade);
			_textMesh.textMesh.SetAppendFormatInTable(0, _iCoin);

            sprBtnKeep = SEPlayButtonCreate.CreateCommonButton_NormalSize(enSEPLAY_BUTTON_STYLE.POSITIVE);
            sprBtnKeep.SetScale(0.8f);
            sprBtnKeep.SetPosition(103, 170);
            sprBtnKeep.CreateText(404010180);
		}
		else
		{
			sprBtnSell.CreateText(401010010);
		}
		
        // Effects by grade, highest first: BIG or above gets the jump text and fireworks clip 2,
        // MEDIUM clip 0, SMALL clip 1, and below SMALL no fireworks. All stay inactive until
        // PlayEndDelegate turns them on.
        if( (int)SmartFish.shared.grade >= (int)enFISH_GRADE.BIG )
		{
            aniBigFish = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", 30);
			aniBigFish.gameObject.SetActive(false);
            aniFireworks = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_FIREWORKS.ANI", 2);
		}
		else if( (int)SmartFish.shared.grade >= (int)enFISH_GRADE.MEDIUM )
		{
            aniFireworks = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_FIREWORKS.ANI", 0);
		}
		else if( (int)SmartFish.shared.grade >= (int)enFISH_GRADE.SMALL )
		{
            aniFireworks = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_FIREWORKS.ANI", 1);
		}

        if (aniFireworks != null)
        {
            aniFireworks.gameObject.SetActive(false);
            aniFireworks.SetMaxLoopCnt(1);
            // One loop, then deactivated, so the fireworks vanish after playing.
            aniFireworks.SetPlayEnd_InActivate();
        }

        AttachToLayout();
		
		UserStagePlayingData.shared.SaveToLocal();
		
		// In single play the login check leads to SyncResult, which asks the server for the
		// treasure box.
		if( MultiplayData.shared.MultiplayActive == false )
		{
			GUIGlobalLoginCheck.LoginCheck(SyncResult);
		}
		
		// Chain flags are reset here, so Process_AfterFishingResultClose runs every step for this
		// catch.
		bCheckPublishStoryForMonsterFish    	= false;
		bCheckFishingFontForMastery				= false;
		bCheckAchievement						= false;
		bProcess_AfterFishingResultCloseEnd		= false;
		bExpShow								= false;
	}
	
	/// <summary>
	/// Runs after the login check; only a catch with a box sends a request, through RequestIfLogin.
	/// </summary>
	private void SyncResult(bool bResult)
	{
		if( SmartFish.shared.treasureBoxType != enTREASURE_BOX_TYPE.NONE )
			RequestIfLogin(requestSend_AcquireItem);
	}
	
	/// <summary>
	/// When connected, registers a wait for ACQUIRE_ITEM and sends AcquireItem for the box type's
	/// item ID; returns whether the request went out.
	/// </summary>
	private bool requestSend_AcquireItem(bool bConnect)
	{
		if( bConnect )
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.ACQUIRE_ITEM);
			if( SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.WHITE ) 
				BFProxyServer.shared.Server.AcquireItem(508010030);
			else if( SmartFish.shared.treasureBoxType == enTREASURE_BOX_TYPE.GRAY )
				BFProxyServer.shared.Server.AcquireItem(508010020);
			else
				BFProxyServer.shared.Server.AcquireItem(508010010);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// ACQUIRE_ITEM is handled only while bWaitingResponse is set. retCode 0 marks the box as
	/// acquired; any other code leaves it false, so tapping the box shows the notice. A disconnect
	/// clears the wait so a later reply is ignored.
	/// </summary>
	protected override void ServerEventHandler( NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2 )
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch( code )
		{
		case NOTIFY_EVENT_CODE.ACQUIRE_ITEM:
			if( bWaitingResponse == false )
				break;
			
			bWaitingResponse = false;
			
			if( retCode == 0 )
			{
				bAcquireTreasureBox_Success = true;
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			bWaitingResponse = false;
			break;
		}
	}
	
	/// <summary>
	/// Callback from AddCaughtFish in Hide; sets its gate whatever bResult is.
	/// </summary>
	private void ActionCaughtFishSyncResult(bool bResult)
	{
		bActionCaughtFishSyncResult_Recv = true;
		CheckAnd_Popup_EndProcessCall();
	}

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        // Starts closing: plays the closing clip, stops taps, stores the catch, grants experience
        // and, in single play, records stage catches and achievements, then starts the follow-up
        // chain.
        bPlayEndDelegate_PopOut = false;
		
		if( MultiplayData.shared.MultiplayActive == true )
		{
			// This player's indicator in the multiplay user list is found by nickname and cleared.
			GUIStageMultiUser	_multiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(MultiplayData.shared.GetMyUser().serverUserInfo.Nickname);
			if( _multiUser != null )
				_multiUser.SetIndicator(enMULTI_USER_INDICATOR.NONE);
		}
		
		// between fish state process
		SESoundManager.shared.StopClip(enSoundType.OBJECT, 9);
		
		// The closing clip matches the opening one, and its end is caught in PlayEndDelegate at
		// index 2 or 5.
		if( FishGrade.isBigFish(SmartFish.shared.grade) == true )
			basePlay.SetAnimation(FISH_GRADE_ANI.BIG_END);
		else
			basePlay.SetAnimation(FISH_GRADE_ANI.NORMAL_END);
		
		basePlay.bEndAnimation = false;
		basePlay.SetMaxLoopCnt(1);
		AttachToLayout();
		
		// No taps after this; it also keeps FixedUpdate's multiplay close check from calling Hide
		// again.
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.FISHING_SUCCESS_RESULT);
		
		// Compared with the stored best before ShowFishingFontForMastery adds this catch to the
		// same record later in the chain.
		UserFishCatchInfo  _userFishCatch = UserFishRecord.shared.FishRecord.GetFishCatchInfo(SmartFish.shared.userFishInfo.fishID);
		bool  bBetterFish = SmartFish.shared.userFishInfo.isBetterFish(_userFishCatch.maxFishInfo);
		
		// caught fish store process
		bActionCaughtFishSyncResult_Recv = false;
		// Once the server accepted the box, the catch is stored with no box; otherwise the box
		// type goes with it.
		if( bAcquireTreasureBox_Success == true )
			UserStagePlayingData.shared.AddCaughtFish(SmartFish.shared.userFishInfo, bBetterFish, bIsForSelling, enTREASURE_BOX_TYPE.NONE, ActionCaughtFishSyncResult);
		else
			UserStagePlayingData.shared.AddCaughtFish(SmartFish.shared.userFishInfo, bBetterFish, bIsForSelling, SmartFish.shared.treasureBoxType, ActionCaughtFishSyncResult);
		
		// provide exp point
		float  fRatioAddExp = 1 + StageInvenItem.shared.GetTableEquipFeatureMerge().BonusExpPer / 100f;
		
		// Experience is (grade value + 1 + table bonus) times the equipment bonus ratio,
		// truncated: grade 2, bonus 3 and 50 percent give 6 * 1.5 = 9.
		UserProfileInfo.shared.currentLevelExp += (int)(((int)SmartFish.shared.userFishInfo.grade + 1 + SmartFish.shared.userFishInfo.GetTable().bonusExp) * fRatioAddExp);
		UserProfileInfo.shared.SaveToLocal();
		
		if( GUIStageSinglePoint.shared != null )
			GUIStageSinglePoint.shared.SaveToPlayingData();

		// offline acceptance of prize
		if( MultiplayData.shared.MultiplayActive == false )
		{
			// Stage-level record, separate from the UserFishRecord that ShowFishingFontForMastery
			// updates.
			UserStagePlayInfo  _userStageInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
			_userStageInfo.fishRecord.AddCatchInfo(SmartFish.shared.userFishInfo);

			// for tutorial
			if( StageManager.shared.bTutorialMode == false )
			{
                // Completed on every non-tutorial single-play catch.
                UserAchievement.shared.SetComplete(701010030);
				
				// The thresholds are nested, so a total of 150 completes the 10 and 100
				// achievements in one pass.
				if( _userStageInfo.fishRecord.GetCatchTotalCount() >= 10 )
				{
					UserAchievement.shared.SetComplete(701010090);
					if( _userStageInfo.fishRecord.GetCatchTotalCount() >= 100 )
					{
						UserAchievement.shared.SetComplete(701020140);
						if( _userStageInfo.fishRecord.GetCatchTotalCount() >= 500 )
						{
							UserAchievement.shared.SetComplete(701030060);
							if( _userStageInfo.fishRecord.GetCatchTotalCount() >= 1000 )
								UserAchievement.shared.SetComplete(701040030);
						}
					}
				}
				// rich
				if( UserProfileInfo.shared.singlePoint >= 1000000 )
					UserAchievement.shared.SetComplete(701020270);
				// all aquarium container full
				UserAquariumInfo.Shared().CheckAquariumFishFullStateAchievement();
				// all fish catch
				if( _userStageInfo.fishRecord.checkAllKindFishCatched() )
					UserAchievement.shared.SetComplete(701040020);
				// all fish expert
				if( _userStageInfo.fishRecord.checkAllExpert() )
					UserAchievement.shared.SetComplete(701040060);
				// all keyfish expert : @stage01:red carp, @stage02:tuna, @stage03:mola
				if( _userStageInfo.fishRecord.checkAnyoneKeyFishExpert() )
					UserAchievement.shared.SetComplete(701040050);
				// achievement : 100% salvation	1 in all from <small fish> to <monster fish>
				if( ProAngler.shared.currentFish_badCount == 0 )
				{
					// Only these five grades have an achievement here; any other grade completes
					// none.
					switch (SmartFish.shared.grade)
					{
					case enFISH_GRADE.SMALL:
						UserAchievement.shared.SetComplete(701010050);
						break;
					case enFISH_GRADE.MEDIUM:
						UserAchievement.shared.SetComplete(701010060);
						break;
					case enFISH_GRADE.BIG:
						UserAchievement.shared.SetComplete(701020010);
						break;
					case enFISH_GRADE.GIANT:
						UserAchievement.shared.SetComplete(701020020);
						break;
					case enFISH_GRADE.MONSTER:
						UserAchievement.shared.SetComplete(701030010);
						break;
					}
				}
			}
		}
		
		// The achievement step of this chain picks up what was completed above.
		Process_AfterFishingResultClose();
	}
	
	/// <summary>
	/// Reads mastery, adds the catch to UserFishRecord and saves, then shows a level-up font when
	/// mastery changed and a progress font otherwise. Re-tutorial and the two fish IDs show no
	/// font, but the catch is still recorded.
	/// </summary>
	private void ShowFishingFontForMastery()
	{
		UserFishCatchInfo  _userFishCatch				= UserFishRecord.shared.FishRecord.GetFishCatchInfo(SmartFish.shared.userFishInfo.fishID);
		enFISH_MASTERY  _i_fish_mastery_ingame_prev 	= _userFishCatch.GetMastery();
		UserFishRecord.shared.FishRecord.AddCatchInfo(SmartFish.shared.userFishInfo);
		UserFishRecord.shared.SaveToLocal();
		
		if (StageManager.bReTutorial == false && SmartFish.shared.userFishInfo.fishID != 201010440 
			&& SmartFish.shared.userFishInfo.fishID != 201010430) // failed
		{
			if (_i_fish_mastery_ingame_prev != _userFishCatch.GetMastery())
			{
				// show font for fish mastery
				if (_userFishCatch.GetMastery() == enFISH_MASTERY.ADEPT)
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.MASTERY_ADEPT, false);
				else if (_userFishCatch.GetMastery() == enFISH_MASTERY.EXPERT)
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.MASTERY_EXPERT, false);
				else if (_userFishCatch.GetMastery() == enFISH_MASTERY.MASTER)
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.MASTERY_MASTER, false);
			}
			else
			{
				// show font for progress
				if (_userFishCatch.GetMastery() == 0)
				{
					// The accent is the percent one catch adds within the current span: if NOVICE
					// needs 10 fish, each catch adds 10.
					int iFishCountForNext = UserFishCatchInfo.GetFishCountForMastery(enFISH_MASTERY.NOVICE);
					float fAccent = (100.0f / iFishCountForNext);
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.EXP_NOVICE, fAccent, false);
				}
				else if (_userFishCatch.GetMastery() == enFISH_MASTERY.ADEPT)
				{
					// The span is the difference of thresholds: ADEPT at 30 and NOVICE at 10 give
					// 20 fish, so 5 per catch.
					int iFishCountForNext = UserFishCatchInfo.GetFishCountForMastery(enFISH_MASTERY.ADEPT) - UserFishCatchInfo.GetFishCountForMastery(enFISH_MASTERY.NOVICE);
					float fAccent = (100.0f / iFishCountForNext);
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.EXP_ADEPT, fAccent, false);
				}
				else if (_userFishCatch.GetMastery() == enFISH_MASTERY.EXPERT)
				{
					int iFishCountForNext = UserFishCatchInfo.GetFishCountForMastery(enFISH_MASTERY.MASTER) - UserFishCatchInfo.GetFishCountForMastery(enFISH_MASTERY.ADEPT);
					float fAccent = (100.0f / iFishCountForNext);
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.EXP_EXPERT, fAccent, false);
				}
			}
		}
	}
    /// <summary>
    /// Each call handles the first step whose flag is false and sets that flag. It then either
    /// calls itself at once or registers itself as the end callback of what it opened. Returns true
    /// so it can serve as a dialog callback.
    /// </summary>
    public bool Process_AfterFishingResultClose()
	{     
        
		// show font of fishing
		if( bCheckFishingFontForMastery == false )
		{
			bCheckFishingFontForMastery = true;
			
			ShowFishingFontForMastery();
			
			// No font to wait for, so it moves straight to the next step.
			if( GUIFishingFont.shared.IsShowFont() == false )
			{
				this.Process_AfterFishingResultClose();
			}
			else
			{
				GUIFishingFont.shared.fishingFontEnd = Process_AfterFishingResultClose;
			}
		} // end of showing fishing font		
		else if( bCheckAchievement == false )
		{
			bCheckAchievement = true;
			
			bool  bRewardAchievement = false;
			
			// process to show acheivment popup
			if( StageManager.shared.bTutorialMode == false )
			{
				// Pops everything completed since the last pop, including what Hide just
				// completed, and sets up a reward popup for each.
				uint[]  uiAchieveComplete	= UserAchievement.shared.PopRecently_AchievementCompleteList();
				if( uiAchieveComplete.Length > 0 )
				{
					foreach( uint _uiItemID in uiAchieveComplete )
					{
						bRewardAchievement = true;
						GUIAchievementReward.shared.SetupReward(_uiItemID);
					}
				}
			}
			
			if( bRewardAchievement == true )
			{
				// The chain resumes when the reward popup ends.
				GUIAchievementReward.shared.delegate_rewardEnd = Process_AfterFishingResultClose;
			}
			else
			{
				Process_AfterFishingResultClose();
			}
		} // end of showing achievement reward pop
		else if( bCheckPublishStoryForMonsterFish == false )
		{
			bCheckPublishStoryForMonsterFish	= true;
			
			bool  bShowOffPopup = false;
			
			// The show-off prompt needs a MONSTER catch, a login, fewer than 5 show-offs and a
			// market other than the one excluded here.
			if( BFProxyServer.shared.Server.IsLogin && BFProxyServer.shared.Server.Me.CntShowOffFish < 5 &&
				BF2Global.serviceMarket != enSERVICE_MARKET.TSTORE && SmartFish.shared.userFishInfo.grade == enFISH_GRADE.MONSTER )
			{
                // The message formats weight and fish name into the string entry. Depending on
                // account type, Yes either publishes at once or logs in first; No resumes the
                // chain.
                string  strFishFightPopupMsg = BF2Table.shared.GetElement_STRING(411070070).AppendFormat(0, SmartFish.shared.userFishInfo.GetLocalizeWeight(), SmartFish.shared.userFishInfo.GetTable().GetElementStrName().GetString());
				// login to FB account
				if( AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK )
					GUIGlobalDialog.Create_YesNo(PublishFacebook, Process_AfterFishingResultClose).Show(411070070, strFishFightPopupMsg);
				else
					GUIGlobalDialog.Create_YesNo(FacebookLogin, Process_AfterFishingResultClose).Show(411070070, strFishFightPopupMsg);
				
				bShowOffPopup = true;
			}
			
			if( bShowOffPopup == false )
			{
				Process_AfterFishingResultClose();
			}
		}
		else if ( bExpShow == false )
		{
			bExpShow = true;
			// At level 0 the experience bar is skipped and the chain goes straight to its last
			// step.
			if ( UserProfileInfo.shared.Level != 0)
				GUIGlobalLevelExpBar.shared.Show_InGame();
			else
				this.Process_AfterFishingResultClose();
		}
		else if( bProcess_AfterFishingResultCloseEnd == false )
		{
			  // Last step: marks the chain finished and tries the end gate.
			  bProcess_AfterFishingResultCloseEnd	= true;
      		  CheckAnd_Popup_EndProcessCall();		
		}		
		
		return true;
	}
	
	/// <summary>
	/// Logs in and continues in FacebookLoginResult; returns true to act as a dialog callback.
	/// </summary>
	private bool FacebookLogin()
	{
		GUIGlobalLoginStateChange.Login(FacebookLoginResult);
		return true;
	}
	
	/// <summary>
	/// Success publishes; failure resumes the chain.
	/// </summary>
	private void FacebookLoginResult(bool bResult)
	{
		if( bResult == true )
			PublishFacebook();
		else
			Process_AfterFishingResultClose();
	}
	
	/// <summary>
	/// Builds the show-off message and posts a story with an image chosen by fish ID, continuing in
	/// PublishStoryResult.
	/// </summary>
	private bool PublishFacebook()
	{
		string  strMsg = BF2Table.shared.GetElement_STRING(411020100).AppendFormat(0, UserProfileInfo.shared.GetUserName(), SmartFish.shared.userFishInfo.GetLocalizeWeight(), SmartFish.shared.userFishInfo.GetTable().GetElementStrName().GetString());
		
		uint  uiFishID = SmartFish.shared.userFishInfo.fishID;
		// When the ten-thousands digit of the ID's last six digits is 2, the ID drops by 10000:
		// 123020456 becomes 123010456.
		if( ((uiFishID % 1000000)/10000) == 2 )
			uiFishID -= 10000;
		
		BF2FacebookHandler.shared.publishStory(PublishStoryResult, strMsg, "https://cdn.fishgame.example/mainasset/sns/fish_" + uiFishID + ".jpg" );
		
		return true;
	}
	
	private void PublishFacebook_ActionResult( bool bResult )
	{
		Process_AfterFishingResultClose();
	}
	
	private void PublishStoryResult(bool bResult)
	{
		// A posted story is reported as a SHOW_OFF_FISH action before the chain resumes; a failed
		// post resumes it directly.
		if( bResult == true )
			PacketHandler_Action.DoAction(PublishFacebook_ActionResult, (byte)ACTION_ID.SHOW_OFF_FISH, 1, 0, 0, 0);
		else
			Process_AfterFishingResultClose();
	}

	// guide to inventory for present treasure box
	private bool ShowInventoryTut()
	{
		// Blinks the angler and places an arrow at its x and y 540, with assistant speech and a
		// dialog; FixedUpdate removes the guide when the inventory opens.
		blinkInvenTut_Character = new PlayObjectBlink(ProAngler.shared.GetAnimationPlay(), 1, new Color(0,0,0,1));
		
		SERect	iRect;
		ProAngler.shared.GetAnimationPlay().GetBoundaryRect(out iRect);
		
        aniInvenTut_Arrow = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "UI_INVENTORY_ARROW.ANI", 0);
		aniInvenTut_Arrow.SetPosition(ProAngler.shared.anglerData.Position.x, 540);
		aniInvenTut_Arrow.SetMaxLoopCnt(0);
		aniInvenTut_Arrow.bEndAnimation = false;
		
		ProAssistant.Speech(407310160, 9999);
		
		GUIGlobalDialog.Create_Confirm().Show(402060060);
		
		return true;
	}
	
	/// <summary>
	/// False before Awake created basePlay.
	/// </summary>
	public bool IsShow()
	{
		if( basePlay == null )
			return false;
		
		return basePlay.gameObject.activeSelf;
	}

    protected override void OnDestroy()
    {
        // On application quit, base.OnDestroy is skipped and nothing is cleared or unregistered.
        if (BF2Global.bOnApplicationQuit)
            return;

        base.OnDestroy();
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.FISHING_SUCCESS_RESULT);
    }
}

using UnityEngine;
using System.Collections;

public class GUIWorldMapSelectDetail: MonoBehaviour, StageRanking_RequestInterface
{
	public bool bBuyedTournament;

	private AnimationPlay[] aniStageStars = new AnimationPlay[5];
	private PlayObjectPanel panel;
	private PlayObjectPanel panelFishes;

	private SETextMesh_Play textMapName;
	private SETextMesh_Play textRemainTime;
	private SETextMesh_Play textGameMode;
	private SETextMesh_Play textArcade;
	private SETextMesh_Play textSimulation;
	private AnimationPlay aniModeCursor;

	private SETextMesh_Play textCharacter;
	private SpritePlay[] sprCharacters = new SpritePlay[3];
	private SpritePlay sprCharacters_special;
	private SETextMesh_Play textAssistant;

	private SpritePlay[] sprAssistants = new SpritePlay[2];
	private SpritePlay sprAssistantNone;

	private SETextMesh_Play textYourFishing;
	private AnimationPlay aniGoFishing;

	private SpritePlay sprBack;

	private AnimationPlay aniSelectCharacter;

	private uint[] fishIDs = new uint[10];
	private AnimationPlay[] aniFishs = new AnimationPlay[10];
	private GUIWorldMapFishMasteryGaugeSpr[] sprMasteryGauge = new GUIWorldMapFishMasteryGaugeSpr[10];
	private int fishCount;

	private enANGLER angler = enANGLER.ARIEL;
	private enANGLER trySelectAngler = enANGLER.ARIEL;

	private enASSISTANT assistant;
	private enSTAGE_PLAY_MODE playMode;

	private AnimationPlay aniSelectAssistant;

	private AnimationPlay aniGrade;

	private AnimationPlay aniGuideBook;
	private AnimationPlay aniTournament;

	private GUIGlobalProfilePicture picBest = null;
	private GUIGlobalProfilePicture picMy = null;

	private SpritePlay sprFacebook = null;

	bool bWaitingReviewReward = false;

	void Awake()
	{
		shared = this;
		panel = PlayObjectPanel.CreatePanel( GUIWorldMapCustum.shared );
		panelFishes = PlayObjectPanel.CreatePanel( panel );
		panelFishes.SetPosition( 0, -50 );

		panel.gameObject.SetActive( false );

		
		textMapName = SETextMesh_Play.CreateTextMeshPlay( panel, 0 );
		textMapName.SetPosition( 37, 17 );

		LinePlay.CreateLinePlay(
			panel
			, new Vector3[] { new Vector2( 0, 90 ), new Vector2( 960, 90 ) }
			, new Color[] { new Color( 1, 1, 1, 1 ), new Color( 1, 1, 1, 0 ) } );

		
		for( int i = 0; i<aniStageStars.Length; i++ )
		{
			aniStageStars[i] = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI" );
			aniStageStars[i].SetScalePixelByWidth( 45f );
		}
	

		textGameMode = SETextMesh_Play.CreateTextMeshPlay( panel, 402040070 );
		textGameMode.SetPosition( 37, 108 );

		textArcade = SETextMesh_Play.CreateTextMeshPlay( panel, 402040080 );
		textArcade.SetPosition( 78, 148 );

		textSimulation = SETextMesh_Play.CreateTextMeshPlay( panel, 402040100 );
		textSimulation.SetPosition( 280, 148 );

		aniModeCursor = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 12);


		textCharacter = SETextMesh_Play.CreateTextMeshPlay( panel, 402040120 );
		textCharacter.SetPosition( 37, 216 );

		textAssistant = SETextMesh_Play.CreateTextMeshPlay( panel, 402040130 );
		textAssistant.SetPosition( 407, 216 );

		sprCharacters[(int)enANGLER.ARIEL] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 3 );
		sprCharacters[(int)enANGLER.BRANDEN] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 1 );
		sprCharacters[(int)enANGLER.JOE] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 5 );
		sprCharacters_special = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 13 );

		UpdateCharacters();
		
		sprCharacters[(int)enANGLER.ARIEL].SetPosition( 72, 294 );
		sprCharacters[(int)enANGLER.BRANDEN].SetPosition( 156, 294 );
		sprCharacters[(int)enANGLER.JOE].SetPosition( 240, 294 );
		sprCharacters_special.SetPosition(324,294);

		
		sprAssistants[0] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 7 );
		sprAssistants[1] = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 9 );

		UpdateAssistants();
		
		sprAssistants[0].SetPosition( 450, 294 );
		sprAssistants[1].SetPosition( 530, 294 );

		sprAssistantNone = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 10 );
		sprAssistantNone.SetPosition( 610, 294 );

		textYourFishing = SETextMesh_Play.CreateTextMeshPlay( panel, 402040140 );
		textYourFishing.SetPosition( 37, 364 );

	    if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
	    {
	        aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 2);
	    }
	    else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
	    {
	        aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 4);
	    }
	    else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
	    {
	        aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 6);
	    }
	    else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
	    {
	        aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 8);
	    }
	    else
	    {
	        aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 0);
	    }
		aniGoFishing.bEndAnimation = true;
		aniGoFishing.SetPosition( 790, 590);
		
		sprBack = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP" );
		sprBack.SetPosition( 885, 50);
		
		aniSelectCharacter = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 11);
		aniSelectAssistant = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 11);

		SetPlayMode( UserProfileInfo.shared.lastPlayedMode );
		SetAssistant( UserProfileInfo.shared.lastPlayedAssistant );

		if( !SetCharacter( UserProfileInfo.shared.lastPlayedAngler ) )
		{
			SetCharacter( UserProfileInfo.shared.startAngler );
		}

		aniGrade = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_MINI_GRADE.ANI" );
		aniGrade.gameObject.SetActive( false );

		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, 305 );
		InputControl.shared.ADD_DelegateMethod_BackPressed( BackPressed, 305 );

		textRemainTime = SETextMesh_Play.CreateTextMeshPlay( panel, 409040021 );
		textRemainTime.textMesh.SetAlignment( TextAlignment.Right );
		textRemainTime.textMesh.SetAnchor( TextAnchor.MiddleRight );
		textRemainTime.SetPosition( 835, 46 );
		textRemainTime.gameObject.SetActive( false );

		


		aniGuideBook = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_GUIDEBOOK.ANI", 0 );
		aniGuideBook.SetPosition( 875, 265 );


		aniTournament = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_TOURNAMENT_BOTTON.ANI", 0 );
		aniTournament.SetPosition( 875, 165 );
	}

	public void UpdateCharacters()
	{
		if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.ARIEL)) || UserProfileInfo.shared.startAngler == enANGLER.ARIEL)
		{
			sprCharacters[(int)enANGLER.ARIEL].SetMotion(3);
		}
		else
		{
			sprCharacters[(int)enANGLER.ARIEL].SetMotion(2);
		}

		if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.BRANDEN)) || UserProfileInfo.shared.startAngler == enANGLER.BRANDEN)
		{
			sprCharacters[(int)enANGLER.BRANDEN].SetMotion(1);
		}
		else
		{
			sprCharacters[(int)enANGLER.BRANDEN].SetMotion(0);
		}

		if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.JOE)) || UserProfileInfo.shared.startAngler == enANGLER.JOE)
		{
			sprCharacters[(int)enANGLER.JOE].SetMotion(5);
		}
		else
		{
			sprCharacters[(int)enANGLER.JOE].SetMotion(4);
		}
	}

	void UpdateAssistants()
	{
		if(UserAchievement.shared.GetAchievementState( 701010040 ) == enACHIEVEMENT_STATE.COMPLETE)
		{
			sprAssistants[(int)enASSISTANT.ELECTRA].SetMotion( 9 );
		}
		else
		{
			sprAssistants[(int)enASSISTANT.ELECTRA].SetMotion( 8 );
		}
	}

    bool ContinueWithNewData()
    {
        UserStagePlayingData.shared.Init(WorldMapSelect.shared.tableSelectedStage.UIID, false);
        UserInventoryInfo.shared.RemoveEquipItemZeroCountAll();

        UserStagePlayingData.shared.SaveToLocal();

        GoStage(false);

        return true;
    }

    bool ContinueWithSaveData()
    {
        StageManager.bTournamentMode = false;
        UserStagePlayingData.shared.SetStageManagerEnviroment(WorldMapSelect.shared.tableSelectedStage.UIID);
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoStage, SCENE_LEVEL_NAME.STAGE);

        return true;
    }

    void GoStage(bool bTournament)
	{
        StageManager.bTournamentMode = bTournament;
        if (bTournament)
        {
            UserStagePlayingData.shared.Init(0, true);
        }

		aniGoFishing.bEndAnimation = false;
		aniGoFishing.SetMaxLoopCnt( 1 );
		
		StageManager.s_playMode = playMode;
		StageManager.s_angler = angler;
		StageManager.s_assistant = assistant;
		StageManager.stageID = WorldMapSelect.shared.tableSelectedStage.UIID;

        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoStage, SCENE_LEVEL_NAME.STAGE);
    }

    void GotoStage(bool bPermit)
    {
        if (bPermit)
        {
            BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.STAGE);
        }
    }

    void IAPResult_ForTournamentTicket(bool buyItem)
    {
        if (buyItem)
        {
            ShowDialog_BuyTournamentTicket();
        }
    }

    void IAPResult_ForGuideBook(bool buyItem)
    {
        if (buyItem)
        {
            ShowDialog_BuyGuideBook();
        }
    }

	void BuyTournamentTicket( enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param )
	{
        if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
        {
            BF2Sound.PlayBuyItem();
            bBuyedTournament = true;
        }
        else
        {
            MultiplayData.shared.SetBlockingRequestMatching(false);
        }
	}

    void BuyGuideBookResult(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param)
    {
        if( nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS )
        {
	        BF2Sound.PlayBuyItem();
        }
    }

    bool BuyGuideBook()
    {
        if (UserInventoryInfo.shared.IsInvenFull())
        {
            GUIGlobalDialog.Create_Confirm(null).Show(401060240);
        }
        else if (UserProfileInfo.shared.coin < WorldMapSelect.shared.tableSelectedStage.GetTableGuideBook().ItemInfo.BuyPrice)
        {
            GUIGlobalCoinChargeNotice.DoNotice(this.IAPResult_ForGuideBook, enGUIGlobalCoinChargeNotice_Type.COIN);
        }
        else
        {
            PacketHandler_BuyGoods.BuyGoods( WorldMapSelect.shared.tableSelectedStage.GetTableGuideBook().ItemInfo.GoodsCode, 0, BuyGuideBookResult);
        }

        return true;
    }

	
	void ShowDialog_BuyCharacter()
	{
		BF2TableElementEquip eq = BF2Table.shared.GetElement_EQUIP( UserInventoryItemID.GetCharacterTableIDByAnglerType( trySelectAngler ) );
		
		GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo( BuyCharacter );
		if(eq.ItemInfo.BuyPrice > 0)
		{
			dialog.Show( 401070030 );
			dialog.text.textMesh.SetAppendFormatInTable( 0, eq.ItemInfo.BuyPrice );
		}
		else
		{
			dialog.Show( 401070031 );
			dialog.text.textMesh.SetAppendFormatInTable( 0, eq.ItemInfo.BuyTitanium );
		}
	}

    void ShowDialog_BuyTournamentTicket()
    {
        string strTicketName = BF2Table.shared.GetElement_STRING(402070040).AppendFormat( 0, WorldMapSelect.shared.tableSelectedStage.GetStringName().GetString(), WorldMapSelect.shared.tableSelectedStage.ItemInfo_Tournament.BuyPrice );
        GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(BuyAndEnterTournament);
        dialog.Show(402070040, strTicketName);
    }

    void ShowDialog_BuyGuideBook()
    {
        GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(BuyGuideBook);
        dialog.Show( 401070320 );
        BF2TableElementEquip tableGuideBook = WorldMapSelect.shared.tableSelectedStage.GetTableGuideBook();
        dialog.text.textMesh.SetAppendFormatInTable( 0, tableGuideBook.ItemInfo.BuyPrice );
    }

    bool BackPressed()
    {
        if (CheckInputEnable() == false) return false;

        BF2Sound.PlayButtonPush();

        Hide();
        WorldMapSelect.shared.UnSelect();

        return true;
    }

    bool CheckInputEnable()
    {
        if (bWaitingReviewReward)
            return false;

        if (panel.gameObject.activeSelf == false)
            return false;

        if (panel.aniColor.a < 1.0f)
            return false;

        return true;
    }

    void SyncToServer_ForEnterTournament_Result(bool bResult)
    {
        if (bResult)
        {
            UserInvenItem item = UserInventoryInfo.shared.GetInvenInfoItemByID(WorldMapSelect.shared.tableSelectedStage.GetTableTournamentTicket().UIID);
            if (item != null)
            {
                item.UseCount(true);
                GoStage(true);
            }
        }
        else
        {
            MultiplayData.shared.SetBlockingRequestMatching(false);
        }
    }

    public bool EnterTournament()
    {
        MultiplayData.shared.SetBlockingRequestMatching(true);
        GUIGlobalLoginCheck.LoginCheckWithRetryDialog(SyncToServer_ForEnterTournament_Result);

        return true;
    }

    bool BuyAndEnterTournament()
    {
        if (UserInventoryInfo.shared.IsInvenFull())
        {
            GUIGlobalDialog.Create_Confirm( null ).Show(401060240);
        }
        else if (UserProfileInfo.shared.coin < WorldMapSelect.shared.tableSelectedStage.GetTableTournamentTicket().ItemInfo.BuyPrice)
        {
            GUIGlobalCoinChargeNotice.DoNotice(this.IAPResult_ForTournamentTicket, enGUIGlobalCoinChargeNotice_Type.COIN);
        }
        else
        {
            MultiplayData.shared.SetBlockingRequestMatching(true);
            PacketHandler_BuyGoods.BuyGoods(WorldMapSelect.shared.tableSelectedStage.GetTableTournamentTicket().ItemInfo.GoodsCode, 0, BuyTournamentTicket);
        }
        return true;
    }	

	void ExtendCharacterSelect( enANGLER angler, bool bSelect )
	{
		if( bSelect )
		{
			SetCharacter( angler );
		}
	}

	void FacebookLoginResult_ForWorldRanking( bool bResult )
	{
		if( bResult )
		{
			BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.WORLD_MAP, true );
		}		
	}

	public static GUIWorldMapSelectDetail shared = null;
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if( CheckInputEnable() == false ) { return false; }

		if( aniGuideBook.gameObject.activeSelf && aniGuideBook.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ))
	    {
            BF2Sound.PlayButtonPush();

            ShowDialog_BuyGuideBook();
            return true;
		}

		if ((sprFacebook != null) && sprFacebook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) 
		{
			BF2Sound.PlayButtonPush();
			GUIGlobalLoginStateChange.Login( FacebookLoginResult_ForWorldRanking );
			return true;
		}

		if( aniTournament.gameObject.activeSelf && aniTournament.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) )
		{
			if( UserInventoryInfo.shared.isHasItem( WorldMapSelect.shared.tableSelectedStage.GetTableTournamentTicket().UIID ) )
			{
				GUIGlobalDialog.Create_YesNo( EnterTournament ).Show( 402070045 );
				BF2Sound.PlayButtonPush();
				return true;
			}
			else
			{
				ShowDialog_BuyTournamentTicket();
				BF2Sound.PlayButtonPush();
				return true;
			}
		}


		if( sprBack.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			this.BackPressed();
			return true;
		}

		if( aniGoFishing.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1)
		{
			BF2Sound.PlayButtonPush();
			
			if( WorldMapSelect.shared.tableSelectedStage.isMinigameMap() == false 
				&& UserStagePlayingData.shared.IsContinuesDataOn( WorldMapSelect.shared.tableSelectedStage.UIID ) )
			{
				GUIGlobalDialog dialog = GUIGlobalDialog.Create();
				dialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES, ContinueWithSaveData, 401010170 );
				dialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO, ContinueWithNewData, 401010180 );

				if( UserStagePlayingData.shared.GetPlayingData( WorldMapSelect.shared.tableSelectedStage.UIID, false ).playMode == enSTAGE_PLAY_MODE.SIMULATION )
				{
					dialog.Show( 402070015 );
				}
				else
				{
					dialog.Show(402070010);
				}
				
			}
			else
			{
				ContinueWithNewData();
			}
			
			return true;
		}

		if( textArcade.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			BF2Sound.PlayButtonPush();
			
			this.SetPlayMode( enSTAGE_PLAY_MODE.ONE_TOUCH );

			return true;
		}

		if( textSimulation.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			BF2Sound.PlayButtonPush();
			
			if (playMode != enSTAGE_PLAY_MODE.SIMULATION && UserProfileInfo.shared.LevelType < enPLAYER_LEVEL_TYPE.BRONZE)
			{
				GUIGlobalDialog.Create_Confirm( null ).Show(402060070);
			}

			this.SetPlayMode( enSTAGE_PLAY_MODE.SIMULATION );
			return true;
		}

		for( int i = 0; i<sprCharacters.Length; i++ )
		{
			if( sprCharacters[i].checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
			{
				BF2Sound.PlayButtonPush();
				
				if( SetCharacter( (enANGLER)i ) == false )
				{
					trySelectAngler = (enANGLER)i;

					ShowDialog_BuyCharacter();
				}
				return true;
			}
		}

		if( sprCharacters_special.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			BF2Sound.PlayButtonPush();

			GUIGlobalExtendCharacterSelect.Select( this.ExtendCharacterSelect );
		}

		for( int i = 0; i<sprAssistants.Length; i++ )
		{
			if( sprAssistants[i].checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
			{
				BF2Sound.PlayButtonPush();			
			
				SetAssistant( (enASSISTANT)i );
				return true;
			}
		}

		if( sprAssistantNone.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			BF2Sound.PlayButtonPush();			
			
			SetAssistant( enASSISTANT.NONE );
			return true;
		}

		for( int i = 0; i < fishCount; i++)
		{
			SERect aniRect;
			aniFishs[i].GetBoundaryRect( out aniRect );

			if( aniRect.PtInRect( touch.GetLTScreenPositionRate() ) )
			{
				GUIWallOfFishDetailInfo.Show( fishIDs[i] );
				break;
			}
		}

        if ((picBest != null) && picBest.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();

            UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
            GUIGlobalStageRanking.Show(stageInfo.stageID, false);

            return true;
        }
		return false;
	}

	void SetPlayMode( enSTAGE_PLAY_MODE mode )
	{
		if( mode == enSTAGE_PLAY_MODE.NONE || mode == enSTAGE_PLAY_MODE.ONE_TOUCH )
		{
			textArcade.textMesh.SetTable( 402040080 );
			textSimulation.textMesh.SetTable( 402040110 );

			aniModeCursor.SetPosition( 60, 165 );
		}
		else if( mode == enSTAGE_PLAY_MODE.SIMULATION )
		{
			textArcade.textMesh.SetTable( 402040090 );
			textSimulation.textMesh.SetTable( 402040100 );
			
			aniModeCursor.SetPosition( 265, 165 );
		}

		UserProfileInfo.shared.lastPlayedMode = playMode = mode;
		UserProfileInfo.shared.SaveToLocal();

		SetStarRecord();
		SetGrade();
	}

	void IAPResult_ForBuyCharacter( bool buyItem )
	{
		if(buyItem)
		{
			ShowDialog_BuyCharacter();
		}
	}

	void BuyGoodsCharacter_Result( enPACKET_HANDLER_BUY_GOODS_RESULT nResult, System.Object param1 )
	{
        if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
        {
			BF2Sound.PlayBuyItem();
			this.UpdateCharacters();
            SetCharacter(trySelectAngler);
		}
	}

	bool BuyCharacter()
	{
		BF2TableElement element = BF2Table.shared.GetElement( UserInventoryItemID.GetCharacterTableIDByAnglerType( trySelectAngler ) );
		if( element == null ) { return true;}
		if( element.ItemInfo == null ) { return true;}

		if( UserProfileInfo.shared.coin < element.ItemInfo.BuyPrice && element.ItemInfo.BuyPrice > 0)
		{
			GUIGlobalCoinChargeNotice.DoNotice( IAPResult_ForBuyCharacter, enGUIGlobalCoinChargeNotice_Type.COIN );
		}
		else if( UserProfileInfo.shared.titanium < element.ItemInfo.BuyTitanium && element.ItemInfo.BuyTitanium > 0)
		{
			GUIGlobalCoinChargeNotice.DoNotice( IAPResult_ForBuyCharacter, enGUIGlobalCoinChargeNotice_Type.TITANIUM );
		}
		else
		{
			PacketHandler_BuyGoods.BuyGoods_Character( element.ItemInfo.GoodsCode, 0, BuyGoodsCharacter_Result );
		}

		return true;
	}

	bool SetCharacter( enANGLER angler_ )
	{
		if( angler_ != UserProfileInfo.shared.startAngler && !UserInventoryInfo.shared.isHasCharacter( UserInventoryItemID.GetCharacterTableIDByAnglerType( angler_ ) )  )
		{
			return false;
		}

		aniSelectCharacter.Detach();

        if (angler_ == enANGLER.ARIEL || angler_ == enANGLER.BRANDEN || angler_ == enANGLER.JOE )
        {
            sprCharacters[(int)angler_].playObjectManager.InsertToLast(aniSelectCharacter);
        }
        else
        {
            sprCharacters_special.playObjectManager.InsertToLast(aniSelectCharacter);

            if (angler_ == enANGLER.ARIEL_HALLOWEEN)
            {
                sprCharacters_special.SetMotion(17);
            }
            else if (angler_ == enANGLER.BRANDEN_HALLOWEEN)
            {
                sprCharacters_special.SetMotion(15);
            }
            else if (angler_ == enANGLER.JOE_HALLOWEEN)
            {
                sprCharacters_special.SetMotion(19);
            }
        }

		UserProfileInfo.shared.lastPlayedAngler = angler = angler_;
		UserProfileInfo.shared.SaveToLocal();
		
		return true;
	}
	
	bool ElectraAchievementTry()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			GUIGlobalDialog.Create_Confirm( null ).Show(401060190);
			return true;
		}
		
		Application.OpenURL( BF2Global.shared.GetReviewURL() );
		UserAchievement.shared.SetComplete( 701010040 );
		StartCoroutine( MyCoroutine() );
		bWaitingReviewReward = true;
		UpdateAssistants();
		SetAssistant( enASSISTANT.ELECTRA );
		
		return true;
	}
	
	IEnumerator MyCoroutine()
	{
		yield return new WaitForSeconds(1.0f);
		GUIAchievementReward.shared.SetupReward( 701010040 );
		bWaitingReviewReward = false;
	}
	
	void GameServerConnected_TrySyncReviewAchievement( bool bConnected )
	{
	}

	void SetAssistant( enASSISTANT assistant_ )
	{
		if( assistant_ == enASSISTANT.ELECTRA && UserAchievement.shared.GetAchievementState( 701010040 ) != enACHIEVEMENT_STATE.COMPLETE )
		{
			GUIGlobalDialog.Create_YesNo( ElectraAchievementTry ).Show(402070020);
			return;
		}

		aniSelectAssistant.Detach();
		
		if( assistant_ == enASSISTANT.NONE )
		{
			sprAssistantNone.playObjectManager.InsertToLast( aniSelectAssistant );
		}
		else
		{
			sprAssistants[ (int)assistant_ ].playObjectManager.InsertToLast( aniSelectAssistant );
		}
		
		UserProfileInfo.shared.lastPlayedAssistant = assistant = assistant_;
		UserProfileInfo.shared.SaveToLocal();
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{		
		 panelFishes.playObjectManager.DestroyAllObject();
		panel.gameObject.SetActive( false );
	}

	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition( panel, new Color( 1, 1, 1, 0 ), 0.5f, 0
		                                           , PlayObjectTransitionEndDelegate );

        bBuyedTournament = false;
	}

	void SetGrade()
	{
		if (WorldMapSelect.shared == null)
			return;

		if (WorldMapSelect.shared.tableSelectedStage == null)
			return;

		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		enSTAGE_GRADE grade = stageInfo.GetStageBestGrade( playMode );
		
		float fX;
		if( grade == enSTAGE_GRADE.NONE )
		{
			fX = 37;
			textMapName.SetPosition( fX, 22 );
			aniGrade.gameObject.SetActive( false );
		}
		else
		{
			fX = 90;
			
			if( grade == enSTAGE_GRADE.BRONZE )
			{
				aniGrade.SetAnimation( 8 );
			}
			else if( grade == enSTAGE_GRADE.SILVER )
			{
				aniGrade.SetAnimation( 7 );
			}
			else
			{
				aniGrade.SetAnimation( 6 );
			}

			aniGrade.SetPosition( 45, 45 );
		
			aniGrade.gameObject.SetActive( true );

			textMapName.SetPosition( fX, 22 );
		}
		
		textMapName.UpdateAniMatrix();
		
		
		SERect rect;
		textMapName.GetBoundaryRect( out rect );
		
		for (int i = 0; i < aniStageStars.Length; i++)
		{
			aniStageStars[i].SetPosition(rect.right + 56 + i * 52, 44);
		}

		panel.UpdateAnimationRecursively();
	}
	
	public void Show()
	{
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets( "GUIWorldMapSelectDetail" );
		
		BF2Stage stage = gameObject.GetComponent<BF2Stage>();
		if( stage == null )
		{
			stage = gameObject.AddComponent<BF2Stage>();
		}

		BF2TableElementStage tableStage = WorldMapSelect.shared.tableSelectedStage;
		textMapName.textMesh.SetTable( tableStage.GetStringName() );

		SetGrade();
		
		stage.UnLoad();
		stage.Load( "Maps/STAGE_" + tableStage.UIID + "_0.BFS" );

		BF2Stage_Cell cell = stage.GetMap( 0 ).GetGameData().GetCell();
		float fPadding = 18;
		fishCount = 0;
        foreach (BF2CellFish fishInfo in cell.cellTotalFish.listFish)
        {
            BF2TableElementFish fish = BF2Table.shared.GetElement_FISH(fishInfo.fishID);

            if (fish == null)
            {
                continue;
            }

			// 10성을 찍으면 지도 8단계 모두 최고 단계가 아닌 8성 월척을 달성할 수 있어야 함.
			// 특수어 조건을 만족하지 않는 스테이지지만 강제로 달성 가능하기 때문에 여기서만 강제로 조건에 넣음.
			// 특수어는 죄다 최고 단계 고기 리소스를 사용하는 관계로 1성배경을 쓰면 자칫 정보를 알 수 없을 수 있기 때문 
			if( stageInfo.stageID == 301010090 && fish.UIID != 201010430 && fish.UIID != 201010440 )
			{
				continue;
			}

            if (fish.IsSpecialFish() && WorldMapManager.shared.theme == 301)
            {
                continue;
            }

            fishIDs[fishCount] = fish.UIID;

            UserFishCatchInfo fishRecord = UserFishRecord.shared.FishRecord.GetFishCatchInfo(fishInfo.fishID);

            if (fishRecord.catchCount > 0)
            {
                aniFishs[fishCount] = AnimationPlay.CreateAnimationPlay(panelFishes, BF2FilePath.FISH + fish.GetResName(), 0);
            }
            else
            {
                aniFishs[fishCount] = AnimationPlay.CreateAnimationPlay(panelFishes, BF2FilePath.FISH + fish.GetResName(), 4); // 고기 안 잡았을때 실루엣
            }

            aniFishs[fishCount].SetPosition(85f + 155 * (float)fishCount, 490f);
			aniFishs[fishCount].SetScalePixelByWidth(120);

			if (fishRecord.catchCount > 0 && (int)fishRecord.GetMastery() < 3)
			{
				sprMasteryGauge[fishCount] = SpritePlay.CreateSpritePlay<GUIWorldMapFishMasteryGaugeSpr>(panelFishes, BF2FilePath.WORLDMAP_BUTTONS + "UI_INGAME_FISH_MASTERY.ISP", 0);
				sprMasteryGauge[fishCount].SetPosition(85f + 155 * (float)fishCount, 565);
				sprMasteryGauge[fishCount].Set( fishRecord );
			}
			
			if (aniFishs[fishCount].CurrAniIdx == 0)
			{
				int nFishGrade = (int)fishRecord.GetMastery() + 1;
				float position = -((nFishGrade - 1) * fPadding) * 0.5f;
				for (int j = 0; j < nFishGrade; j++)
				{
                    AnimationPlay aniStar = AnimationPlay.CreateAnimationPlay(panelFishes, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 2);
					Vector2 pos = aniFishs[fishCount].GetPosition();
					pos.x += position + j * fPadding;
					pos.y += 50;
					aniStar.SetPosition(pos);
					aniStar.SetScalePixelByWidth(17);
				}
			}
			
			fishCount++;
		}

		BF2TableElementEquip item = WorldMapSelect.shared.tableSelectedStage.GetTableGuideBook();

		aniGuideBook.gameObject.SetActive( item != null );

		aniTournament.gameObject.SetActive( WorldMapSelect.shared.tableSelectedStage.GetTableTournamentTicket() != null );

		SetStarRecord();
		
		panel.SetColor( new Color( 1, 1, 1, 0 ));
		PlayObjectTransitionColor.CreateTransition( panel, new Color( 1, 1, 1, 1 ), 0.5f );

		SetCharacter( UserProfileInfo.shared.lastPlayedAngler );

		panel.gameObject.SetActive( true );

		if (picBest != null)
		{
			picBest.Destroy();
			picBest = null;
		}
		if (picMy != null)
		{
			picMy.Destroy();
			picMy = null;
		}
		
		bool bFacebookLinked = true;
#if UNITY_IOS && !UNITY_EDITOR
		bFacebookLinked = AccountInfo.shared.linkTYPE == (byte)ACCOUNT_LINK_TYPE.FACEBOOK;
#endif

		if( bFacebookLinked )
		{
            UserStageRankingInfo.shared.RequestStageRankingData(tableStage.UIID, false, (byte)FRIEND_RANKING_REQUEST_TYPE.SINGLE, this);

		}
		else
		{
			if( sprFacebook == null )
			{
				sprFacebook		= SpritePlay.CreateSpritePlay( panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_WORLD_RANKING.ISP" );
				sprFacebook.SetPosition( 150, 590 );
			}
		}
	}

	public void Result( bool bFromServer, StageRankingData stageRankingData )
	{
		if( stageRankingData.rankInfo.Length == 0 )
		{
			return;
		}
		
		picBest = GUIGlobalProfilePicture.Create( stageRankingData.rankInfo[ 0 ].m_param1, panel );
		picBest.SetPosition( 68, 590 );
		
		SETextMesh_Play textMesh = SETextMesh_Play.CreateTextMeshPlay( picBest, 402040570 );
		textMesh.textMesh.SetAppendFormatInTable( 0, stageRankingData.rankInfo[ 0 ].m_score.ToString( "n0" ) );
		textMesh.SetLeftCenterAlignment();
		textMesh.SetPosition( 55, 0 );
		
		if( stageRankingData.myInfo != stageRankingData.rankInfo[ 0 ] && stageRankingData.myInfo != null )
		{
			picMy = GUIGlobalProfilePicture.Create(AccountInfo.shared.GetAccountID(), panel, true, 50f, false);
			picMy.SetPosition( 68, 590 );
			
			textMesh = SETextMesh_Play.CreateTextMeshPlay(picMy, 402040580);
			textMesh.textMesh.SetAppendFormatInTable( 0, stageRankingData.myInfo.m_score.ToString( "n0" ) );
			textMesh.SetLeftCenterAlignment();
			textMesh.SetPosition( 55, 0 );
		}
	}

	void SetStarRecord()
	{
		if (WorldMapSelect.shared == null)
			return;

		if (WorldMapSelect.shared.tableSelectedStage == null)
			return;

		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		
		int nStar = stageInfo.GetStarRecord( playMode );
		bool bMyRecord = false;
		if( nStar == 6 )
		{
			bMyRecord = true;
			nStar -=1;
		}
		
		for (int i = 0; i < aniStageStars.Length; i++)
		{
			if( i < nStar )
			{
				if( bMyRecord )
				{
					aniStageStars[i].SetAnimation( 2 );
				}
				else
				{
					aniStageStars[i].SetAnimation( 1 );
				}
			}
			else
			{
				aniStageStars[i].SetAnimation( 0 );
			}
		}
	}
	
	float fPicShowTime = 0;
	void FixedUpdate()
	{
		if( picBest != null && picMy != null && picBest.bLoaded && picMy.bLoaded )
		{
			if( picBest.GetColor().a == 1f )
			{
				fPicShowTime += Time.deltaTime;
				if( fPicShowTime > 3 )
				{
					picBest.SetColor( new Color( 1f, 1f, 1f, 0.99f ) );
					PlayObjectTransitionColor.CreateTransition( picBest, new Color( 1, 1, 1, 0 ), 0.25f );
					PlayObjectTransitionColor et = PlayObjectTransitionColor.CreateTransition( picMy, new Color( 1, 1, 1, 1 ), 0.25f ); et.fDelay = 0.25f;
					fPicShowTime = 0;
				}
			}
			else if( picMy.GetColor().a == 1f )
			{
				fPicShowTime += Time.deltaTime;
				if( fPicShowTime > 3 )
				{
					picMy.SetColor( new Color( 1f, 1f, 1f, 0.99f ) );
					PlayObjectTransitionColor.CreateTransition( picMy, new Color( 1, 1, 1, 0 ), 0.25f );
					PlayObjectTransitionColor et = PlayObjectTransitionColor.CreateTransition( picBest, new Color( 1, 1, 1, 1 ), 0.25f ); et.fDelay = 0.25f;
					fPicShowTime = 0;
				}
			}
		}
	}

	void OnDestroy()
	{
		if( BF2Global.bOnApplicationQuit ) { return; }
		
		shared = null;

		InputControl.shared.DEL_DelegateMethod( 305 );
		InputControl.shared.DEL_DelegateMethod_BackPressed( 305 );
	}

}

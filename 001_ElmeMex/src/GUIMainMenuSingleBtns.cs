/*
 * Builds and drives the single-player main-menu controls: the go-fishing banner, the back
 * animation, the ranking, inventory and shop buttons, a social-login icon and a shortcut to the
 * world map. Awake reads text objects from GUIMainMenuSingleInfos.shared, so that component's
 * Awake must already have run. Show fades and slides the controls in and registers TouchBegin at
 * priority 112. The back-press handler is registered only once the back animation's first clip
 * ends. Hide reverses this, and both back paths also call GUIMainMenuSingleInfos.Hide so the two
 * panels leave together.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIMainMenuSingleBtns : MonoBehaviour
{
	static public GUIMainMenuSingleBtns	shared	= null;

	AnimationPlay	aniGoFishing, aniTobyBack, aniRanking, aniInven, aniMainShopCategory;
	AnimationPlay	aniGoFishing_LastPlayed;
    SpritePlay sprFacebook;

	void Awake()
	{
		shared	= this;

		// The back animation starts hidden. PlayEndDelegate moves it from clip 0 to clip 1 and
		// hides it after clip 2.
		aniTobyBack	= AnimationPlay.CreateAnimationPlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_MAIN_BACK.ANI", 0 );
		aniTobyBack.playEndDelegate	= PlayEndDelegate;
		aniTobyBack.gameObject.SetActive( false );

		aniGoFishing		= AnimationPlay.CreateAnimationPlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MAIN_GOFISHING.ANI", 0 );
		// bEndAnimation is set back to true in Show and cleared on touch so the button animation
		// plays once.
		aniGoFishing.bEndAnimation	= true;
		aniGoFishing.SetPosition( 195.0f, 560.0f );
		aniGoFishing.gameObject.SetActive( false );


        Vector2 size = GUIMainMenuSingleInfos.shared.textAccountInfo.GetSize();
        // The icon is parented to the account text, so its position below is local to that text's
        // origin.
        sprFacebook = SpritePlay.CreateSpritePlay(GUIMainMenuSingleInfos.shared.textAccountInfo, BF2FilePath.BUILTIN + "UI/SOCIAL_FACEBOOK.ISP", 0);
        // The icon is sized to a square a little taller than the text. For a text size of (200,
        // 30) it becomes 35 x 35 pixels.
        sprFacebook.SetScalePixel( size.y + 5.0f, size.y + 5.0f );
        // Places the icon to the right of the text, one text-height past its end and centred
        // vertically. For a size of (200, 30) it goes to (230, 15).
        sprFacebook.SetTRS(new Vector2(size.x + size.y, size.y / 2.0f), 0.0f, sprFacebook.GetScale());

        sprFacebook.CreateText(GUIMainMenuSingleInfos.shared.textAccountInfo.textMesh.GetTable().UIID);
        sprFacebook.GetTextMesh_Play().textMesh.SetText(")");
        sprFacebook.GetTextMesh_Play().SetLeftCenterAlignment();
        // Dividing by the parent scale cancels the icon's scaling, so the label keeps its normal
        // size. The x offset below is divided for the same reason.
        sprFacebook.GetTextMesh_Play().SetScale(1 / sprFacebook.GetScale().x);
        sprFacebook.GetTextMesh_Play().SetPosition(size.y / sprFacebook.GetScale().x, 1);



        aniGoFishing_LastPlayed = AnimationPlay.CreateAnimationPlay(GUIMainMenuSingleInfos.shared.textCurrentMap, BF2FilePath.BUILTIN + "UI/WORLDMAP_BUTTON_OBJ.ANI", 32);
        // Sits 10 units past the right edge of the current-map text, at y 10.
        aniGoFishing_LastPlayed.SetWorldPosition(GUIMainMenuSingleInfos.shared.textCurrentMap.GetSize().x + 10, 10);

		
		

		// Ranking, inventory and shop use the same animation file with clip indices 1, 0 and 2.
		// Show positions them.
		aniRanking	= AnimationPlay.CreateAnimationPlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SHOP_BOTTON.ANI", 1 );
		aniRanking.gameObject.SetActive( false );

		aniInven	= AnimationPlay.CreateAnimationPlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SHOP_BOTTON.ANI", 0 );
		aniInven.gameObject.SetActive( false );
		

		aniMainShopCategory	= AnimationPlay.CreateAnimationPlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SHOP_BOTTON.ANI", 2 );
		aniMainShopCategory.gameObject.SetActive( false );

		SETextMesh_Play	tm	= SETextMesh_Play.CreateTextMeshPlay( aniRanking, 401040490 );
		// Each label gets linkTrackIndex -1 and the same centred offset (0, 29) inside its button.
		tm.linkTrackIndex	= -1;
		tm.SetPosition( 0f, 29f );
		tm.SetCenterAlignment();

		tm	= SETextMesh_Play.CreateTextMeshPlay( aniInven, 401040480 );
		tm.linkTrackIndex	= -1;
		tm.SetPosition( 0f, 29f );
		tm.SetCenterAlignment();

		tm	= SETextMesh_Play.CreateTextMeshPlay( aniMainShopCategory, 401040470 );
		tm.linkTrackIndex	= -1;
		tm.SetPosition( 0f, 29f );
		tm.SetCenterAlignment();
	}

	/// <summary>
	/// Handles clip ends for the back animation. Clip 0 is the entrance set by Show; its end
	/// switches to clip 1 and only then enables the hardware back button. Clip 2 is the exit set by
	/// Hide; its end hides the object.
	/// </summary>
	public void PlayEndDelegate( PlayObjectBase obj )
	{
		if( aniTobyBack == obj )
		{
			if( aniTobyBack.CurrAniIdx == 0 )
			{
				aniTobyBack.SetAnimation(1);
				InputControl.shared.ADD_DelegateMethod_BackPressed( BackPressed, 112 );
			}else if( aniTobyBack.CurrAniIdx == 2 )
			{
				aniTobyBack.gameObject.SetActive(false);
			}
		}
	}

    void LoginResult(bool bSuccess)
    {
    }
	/// <summary>
	/// Returning true reports the back press as consumed.
	/// </summary>
	bool BackPressed()
	{
		TobyBackEvent();
		return true;
	}
	void TobyBackEvent()
	{
		BF2Sound.PlayButtonPush();

		GUIMainMenuSingleInfos.shared.Hide();
		Hide();
    }

    /// <summary>
    /// Hit tests run in a fixed order and the first match wins. The three shop buttons use boundary
    /// rectangles; go-fishing and back use collision checks. A back hit does not return, so
    /// execution continues to the icon tests. A hit on the last-played shortcut starts the download
    /// check but still reaches return false.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (aniInven.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            GUIInventory guiInventory = GUIInventory.CreateInventory( UserProfileInfo.shared.lastPlayedAngler );
            guiInventory.initMenuLevel = enMAINMENU_LEVEL.SINGLE;
            guiInventory.Show();
            BF2Sound.PlayButtonPush();
            return true;
        }
        else if (aniRanking.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // The ranking screen is created only if none exists. The next lines rely on
            // GUIRankingMain.shared being assigned while the new GameObject's component is added.
            if (GUIRankingMain.shared == null)
            {
                GameObject go = new GameObject("GUIRankingMain", typeof(GUIRankingMain));
                GUIRankingMain.shared.guiDetailPage.Show(enRANKING_KIND.SINGLE);
                GUIRankingMain.shared.guiTypeSelect.Hide();
            }
            BF2Sound.PlayButtonPush();
            return true;
        }
		else if( aniMainShopCategory.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// Opens the shop with four tabs and preselects BANK.
			MainShopCategoryUI	current	= MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption( null,
				SHOP_TAB_INDEX.ITEM, SHOP_TAB_INDEX.MAP, SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK
				);
			current.CategoryIndex	= SHOP_TAB_INDEX.BANK;
			BF2Sound.PlayButtonPush();
			return true;
		}
		
		if( aniGoFishing.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			// Clearing bEndAnimation with a loop count of 1 plays the pressed animation once. The
			// scene check here passes no callback, unlike the shortcut branch below.
			aniGoFishing.bEndAnimation  = false;
            aniGoFishing.SetMaxLoopCnt(1);
			BF2Sound.PlayButtonPush();
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
			return true;
		}else if( aniTobyBack.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1 )
		{
			TobyBackEvent();
		}

        if (sprFacebook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            GUIGlobalLoginStateChange.Login(LoginResult);
            return true;
        }
        else if (aniGoFishing_LastPlayed.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoWorldMap_ToFloat, SCENE_LEVEL_NAME.WORLD_MAP);
        }

		return false;
	}

    /// <summary>
    /// Download-check callback for the world-map shortcut. It does nothing unless bPermit is true.
    /// It picks the stage the map should preselect with the same rules GUIMainMenuSingleInfos.Awake
    /// uses for its stage text, so the two should be changed together.
    /// </summary>
    void GotoWorldMap_ToFloat(bool bPermit)
    {
        if (bPermit == false)
            return;

        // 0 stays the result if the theme's stage list has no playable stage.
        WorldMapManager.preSelectStageID = 0;
        if (UserProfileInfo.shared.theme == 301)
        {
            if (UserStageInfo.shared.GetStageInfo(301010090).clearCount == 0)
            {
                // The loop keeps overwriting, so the last playable non-minigame stage in folder
                // order wins. Its ID is rounded down to a multiple of 10, so 301010047 becomes
                // 301010040.
                foreach (BF2TableElementStage node in BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101).GetElements())
                {
                    if (node.isMinigameMap()) continue;
                    if (node.IsCanPlay_PrevStageCheck())
                    {
                        WorldMapManager.preSelectStageID = node.UIID - (node.UIID % 10);
                    }
                }
            }
            else
            {
                BF2TableElementStage stage = BF2Table.shared.GetElement_STAGE(UserProfileInfo.shared.lastPlayedStageID);
                // The last played stage is used only if it exists and belongs to the current
                // theme; otherwise the theme's default stage is used.
                if (stage == null || stage.UITheme != 301)
                {
                    WorldMapManager.preSelectStageID = 301010010;
                }
                else
                {
                    WorldMapManager.preSelectStageID = UserProfileInfo.shared.lastPlayedStageID;
                }
            }
            
        }
        else
        {
            if (UserStageInfo.shared.GetStageInfo(302010060).clearCount == 0)
            {
                foreach (BF2TableElementStage node in BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30201).GetElements())
                {
                    if (node.isMinigameMap()) continue;
                    if (node.IsCanPlay_PrevStageCheck())
                    {
                        WorldMapManager.preSelectStageID = node.UIID - (node.UIID % 10);
                    }
                }
            }
            else
            {
                BF2TableElementStage stage = BF2Table.shared.GetElement_STAGE(UserProfileInfo.shared.lastPlayedStageID);
                // This branch compares against THEME.ANCIENT, where the 301 branch compares
                // against a literal.
                if (stage == null || stage.UITheme != StaticUserData.THEME.ANCIENT)
                {
                    WorldMapManager.preSelectStageID = 302010010;
                }
                else
                {
                    WorldMapManager.preSelectStageID = UserProfileInfo.shared.lastPlayedStageID;
                }
            }
            
        }
        BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.WORLD_MAP);
    }


    /// <summary>
    /// End callback for the go-fishing fade in Hide. The exact alpha check means only a completed
    /// fade-out hides the banner and returns focus to the title.
    /// </summary>
    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if( playObjectBase.GetColor().a == 0.0f )
		{
			playObjectBase.gameObject.SetActive( false );
			MainMenuManager.shared.FocusToTitle();
		}
	}

    void FixedUpdate()
    {
        // Track 1 of the shortcut animation is set to fully transparent again on every fixed step,
        // not just once.
        aniGoFishing_LastPlayed.GetAniTrackPlayObjectBase(1).SetColor(new Color(0, 0, 0, 0));
    }


	/// <summary>
	/// Expects GUIMainMenuSingleInfos.Show to have run first. That call resets fMoveToInDelay to 0
	/// and advances it by 0.05 for each of its six items, so the banner's slide starts after them.
	/// </summary>
	public void Show()
	{
		GUIMainMenuCustum.shared.UpdateAnimationRecursively();
        // Each language picks its own clip of the go-fishing animation; any other language uses
        // clip 0.
        if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
        {
            aniGoFishing.SetAnimation(2);
        }
        else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
        {
            aniGoFishing.SetAnimation(4);
        }
        else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
        {
            aniGoFishing.SetAnimation(6);
        }
        else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
        {
            aniGoFishing.SetAnimation(8);
        }
        else
        {
            aniGoFishing.SetAnimation(0);
        }
		float	fLocalizationOffset	= 0f;
		// For Japanese, inventory moves 20 units left and shop 40, giving x 890, 780 and 670
		// instead of 890, 800 and 710.
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE ) fLocalizationOffset = 20f;
		aniRanking.SetWorldPosition( 870f +20f, 70f );
		// Each shop button starts at alpha 0 and fades to opaque over 1 second.
		aniRanking.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
		aniRanking.gameObject.SetActive( true );
		PlayObjectTransitionColor.CreateTransition( aniRanking, new Color( 1f, 1f, 1f, 1f ), 1 );
		
		aniInven.SetWorldPosition( 780f+20f - fLocalizationOffset, 70f );
		aniInven.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
		aniInven.gameObject.SetActive( true );
		PlayObjectTransitionColor.CreateTransition( aniInven, new Color( 1f, 1f, 1f, 1f ), 1 );
		
		aniMainShopCategory.SetWorldPosition( 690f +20f - fLocalizationOffset*2, 70f );
		aniMainShopCategory.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
		aniMainShopCategory.gameObject.SetActive( true );
		PlayObjectTransitionColor.CreateTransition( aniMainShopCategory, new Color( 1f, 1f, 1f, 1f ), 1 );

		aniGoFishing.bEndAnimation  = true;
        aniGoFishing.SetColor(Color.white);
		// Starts the banner off-screen at OutPosX and slides it so its centre ends at InPosX plus
		// half its width.
		aniGoFishing.SetPosition( GUIMainMenuSingleInfos.OutPosX, aniGoFishing.GetPosition().y);
        SERect rect;
        aniGoFishing.GetBoundaryRect(out rect);
        PlayObjectTransitionPosition transPos = PlayObjectTransitionPosition.CreateTransition(aniGoFishing, new Vector2( GUIMainMenuSingleInfos.InPosX + rect.width / 2, aniGoFishing.GetPosition().y ), 1f, -1000);
        transPos.fDelay = GUIMainMenuSingleInfos.fMoveToInDelay;
        // After the six info items the delay is 0.30, so the banner waits 0.30 and leaves 0.40
        // behind.
        GUIMainMenuSingleInfos.fMoveToInDelay += 0.1f;
		aniGoFishing.gameObject.SetActive( true );
		
		aniTobyBack.SetAnimation( 0 );
		aniTobyBack.gameObject.SetActive( true );
		aniTobyBack.SetWorldPosition( 850f + 25f, 600f );

		// Priority 112 is the key later used to remove both this handler and the back-press
		// handler.
		InputControl.shared.ADD_DelegateMethod( this.TouchBegin, null, null, 112 );
	}

	/// <summary>
	/// Only the banner's fade has an end callback, which hides it and refocuses the title. The shop
	/// buttons fade to alpha 0 but stay active.
	/// </summary>
	public void Hide()
	{			
		PlayObjectTransitionColor.CreateTransition( aniGoFishing, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		// Running transitions on the shop buttons are removed first, so a fade-in still in
		// progress cannot compete with the fade-out.
		PlayObjectTransitionManager.shared.Remove( aniRanking );
		PlayObjectTransitionManager.shared.Remove( aniInven );
		PlayObjectTransitionManager.shared.Remove( aniMainShopCategory );
		PlayObjectTransitionColor.CreateTransition( aniRanking, new Color(1f,1f,1f,0f), 0.5f, -1000 );
		PlayObjectTransitionColor.CreateTransition( aniInven, new Color(1f,1f,1f,0f), 0.5f, -1000 );
		PlayObjectTransitionColor.CreateTransition( aniMainShopCategory, new Color(1f,1f,1f,0f), 0.5f, -1000 );

		// Clip 2 is the exit; PlayEndDelegate hides the object when it ends.
		aniTobyBack.SetAnimation(2);

		InputControl.shared.DEL_DelegateMethod( 112 );
		InputControl.shared.DEL_DelegateMethod_BackPressed( 112 );
	}
    void OnDestroy()
    {
        // During application quit this returns at once, leaving shared and the registrations as
        // they are.
        if (BF2Global.bOnApplicationQuit == true) return;

        shared = null;

        InputControl.shared.DEL_DelegateMethod(112);
        InputControl.shared.DEL_DelegateMethod_BackPressed(112);
    }
}

/*
 * Shows the player summary on the single-player main menu: name, account line, current stage with
 * progress, coins and world rank. Awake builds every element hidden, with the text chosen by
 * language, account type and stage progress. Show slides them in one after another; Hide fades
 * them out and deactivates each one when its fade ends. The static fMoveToInDelay is a running
 * stagger that Show resets and GUIMainMenuSingleBtns.Show continues. A successful login event
 * refreshes the displayed name.
 */
using System.Text;
using UnityEngine;
using ElmeMex.Common.BInary;
using ElmeMex.Game.BigFish2;
using ElmeMex.Common.Thread;

public class GUIMainMenuSingleInfos : BFPacketHandler
{
	public	static	GUIMainMenuSingleInfos	shared;

	/// <summary>
	/// Show resets this to 0 and adds 0.05 per element. GUIMainMenuSingleBtns.Show reads it for its
	/// own delay and then adds to it.
	/// </summary>
	public	static	float				fMoveToInDelay;

	SpritePlay				sprSingle;
	SETextMesh_Play			textPlayer;
	SETextMesh_Play			textName;
    /// <summary>
    /// textAccountInfo and textCurrentMap are read by GUIMainMenuSingleBtns.Awake to attach the
    /// social icon and the world-map shortcut.
    /// </summary>
    protected internal SETextMesh_Play textAccountInfo;
    protected internal SETextMesh_Play textCurrentMap;
	SETextMesh_Play			textCoins;
	SETextMesh_Play			textWorldRecord;

    /// <summary>
    /// Elements slide from OutPosX, off-screen, to InPosX, where they rest.
    /// </summary>
    public static float InPosX = -422;
    public static float OutPosX = -1440;
    protected override void Awake()
    {

		// handleOrder is assigned before base.Awake, so any use of it there already sees 99999.
		handleOrder = 99999;
        base.Awake();

		shared = this;

		// Each language uses a different frame of the same sprite file; any other language uses
		// frame 0.
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
		{
			sprSingle		= SpritePlay.CreateSpritePlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SINGLE_MULTI.ISP", 9 );
		}
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
		{
			sprSingle		= SpritePlay.CreateSpritePlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SINGLE_MULTI.ISP", 14 );
		}
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
		{
			sprSingle		= SpritePlay.CreateSpritePlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SINGLE_MULTI.ISP", 18 );
		}
        else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
        {
            sprSingle = SpritePlay.CreateSpritePlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 22);
        }
		else
		{
			sprSingle		= SpritePlay.CreateSpritePlay( GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"MAIN/UI_SINGLE_MULTI.ISP", 0 );
		}
		sprSingle.SetPosition( 0f, 80f );
		sprSingle.gameObject.SetActive( false );

		textPlayer		= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040010 );
		textPlayer.SetPosition( 0f, 172f );
		textPlayer.gameObject.SetActive( false );

        float width = textPlayer.GetSize().x;


		// The name text is a child of the player label and starts at the label's width, so it
		// follows directly after it.
		textName		= SETextMesh_Play.CreateTextMeshPlay( textPlayer, 402040015 );
		textName.textMesh.SetAppendFormatInTable( 0, new object[] { UserProfileInfo.shared.GetUserNameForFont() } );
		textName.SetPosition( width, 0.0f );


		// Guest accounts get a different account-line string.
		if( AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST)
		{
			textAccountInfo	= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040025 );
		}
		else
		{
			textAccountInfo	= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040020 );
		}		
        textAccountInfo.SetPosition(0, 221);
        textAccountInfo.UpdateAniMatrix();
		textAccountInfo.gameObject.SetActive( false );


        // Picks the stage to show. If the theme's checked stage is not yet cleared, it takes the
        // last playable non-minigame stage in the folder. Otherwise it takes the last played stage
        // if that stage belongs to the theme. If neither applies, it uses the theme's default.
        // GUIMainMenuSingleBtns.GotoWorldMap_ToFloat uses the same rules but stores a rounded ID,
        // so the two should stay in step.
        BF2TableElementStage targetStage = null;
        if (UserProfileInfo.shared.theme == 301)
        {
            if (UserStageInfo.shared.GetStageInfo(301010090).clearCount == 0)
            {
                foreach (BF2TableElementStage node in BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101).GetElements())
                {
                    if (node.isMinigameMap()) continue;
                    if (node.IsCanPlay_PrevStageCheck())
                    {
                        targetStage = node;
                    }
                }
            }
            else
            {
                targetStage = BF2Table.shared.GetElement_STAGE(UserProfileInfo.shared.lastPlayedStageID);
                // A null lookup also ends at the default stage below, because of the targetStage
                // == null check.
                if (targetStage != null && targetStage.UITheme != 301)
                {
                    targetStage = null;
                }
            }
            if (targetStage == null)
            {
                targetStage = BF2Table.shared.GetElement_STAGE(301010010);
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
                        targetStage = node;
                    }
                }
            }
            else
            {
                targetStage = BF2Table.shared.GetElement_STAGE(UserProfileInfo.shared.lastPlayedStageID);
                if (targetStage != null && targetStage.UITheme != StaticUserData.THEME.ANCIENT)
                {
                    targetStage = null;
                }
            }
            if (targetStage == null)
            {
                targetStage = BF2Table.shared.GetElement_STAGE(302010010);
            }
        }

		textCurrentMap	= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040030 );
		// Formats the stage name, its position in the current world and the world's stage count
		// into the table string.
		textCurrentMap.textMesh.SetAppendFormatInTable( 0, new object[] { targetStage.GetStringName().GetString(), targetStage.GetCurrentWorldStage(), targetStage.GetCurrentWorldMaxStage() } );
		textCurrentMap.SetPosition( 0.0f, 296.0f );
		textCurrentMap.gameObject.SetActive( false );

		textCoins		= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040040 );
		textCoins.textMesh.SetAppendFormatInTable( 0, new object[] { UserProfileInfo.shared.GetCoin() } );
		textCoins.SetPosition( 0f, 366f );
		textCoins.gameObject.SetActive( false );

		textWorldRecord	= SETextMesh_Play.CreateTextMeshPlay( GUIMainMenuCustum.shared, 402040050 );
		textWorldRecord.SetPosition( 0f, 441f );
		textWorldRecord.gameObject.SetActive( false );
				

		// Sets the rank text once here; call it again whenever the rank changes.
		UpdateRank();
	}

	/// <summary>
	/// A rank of 0 switches to the alternate table string. Otherwise the label is followed by rank
	/// and user total, so rank 12 of 3400 gives the label text, then "12 / 3400".
	/// </summary>
	public void UpdateRank()
	{
		if( UserProfileInfo.shared.singleRank == 0 )
		{
			textWorldRecord.textMesh.SetTable(402040055);
		}
		else
		{
			textWorldRecord.textMesh.SetTable(402040050);
			
			string s = textWorldRecord.textMesh.GetTable().GetString() + UserProfileInfo.shared.singleRank + " / " + UserProfileInfo.shared.totalUser;
			
			textWorldRecord.textMesh.SetText(s);			
		}
	}

	/// <summary>
	/// Re-formats the coin text from the current coin count; call it after coins change.
	/// </summary>
	public void UpdateCoin()
	{
        textCoins.textMesh.SetAppendFormatInTable(0, new object[] { UserProfileInfo.shared.GetCoin() });
	}

	/// <summary>
	/// End callback for Hide's fades. Only a completed fade to alpha 0 deactivates the element, so
	/// an interrupted fade leaves it active.
	/// </summary>
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if( playObjectBase.GetColor().a == 0.0f )
		{
			playObjectBase.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Each element is reset to opaque white because Hide left it at alpha 0. It then slides from
	/// OutPosX to InPosX over 0.5 seconds. Delays run 0, 0.05, 0.10, 0.15, 0.20 and 0.25, leaving
	/// fMoveToInDelay at 0.30.
	/// </summary>
	public void Show()
	{
		const float DELAY_TIME = 0.05f;
		fMoveToInDelay = 0;
		sprSingle.SetColor( Color.white );
		sprSingle.SetPosition( OutPosX, sprSingle.GetPosition().y );
		PlayObjectTransitionPosition.CreateTransition( sprSingle, new Vector2( InPosX, sprSingle.GetPosition().y ), 0.5f, -1000 ).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		sprSingle.gameObject.SetActive( true );
		
		textPlayer.SetColor( Color.white );
		textPlayer.SetPosition( OutPosX, textPlayer.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition( textPlayer, new Vector2( InPosX, textPlayer.GetPosition().y ), 0.5f, -1000 ).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		textPlayer.gameObject.SetActive( true );
		
		textAccountInfo.SetColor( Color.white );
		textAccountInfo.SetPosition( OutPosX, textAccountInfo.GetPosition().y );
		PlayObjectTransitionPosition.CreateTransition( textAccountInfo, new Vector2( InPosX, textAccountInfo.GetPosition().y ), 0.5f, -1000 ).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		textAccountInfo.gameObject.SetActive( true );
		
		textCurrentMap.SetColor( Color.white );
		textCurrentMap.SetPosition( OutPosX, textCurrentMap.GetPosition().y );
		PlayObjectTransitionPosition.CreateTransition( textCurrentMap, new Vector2( InPosX, textCurrentMap.GetPosition().y ), 0.5f, -1000 ).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		textCurrentMap.gameObject.SetActive( true );

		textCoins.SetColor( Color.white );
		textCoins.SetPosition( OutPosX, textCoins.GetPosition().y );
        PlayObjectTransitionPosition.CreateTransition(textCoins, new Vector2(InPosX, textCoins.GetPosition().y), 0.5f, -1000).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		textCoins.gameObject.SetActive( true );

		textWorldRecord.SetColor( Color.white );
		textWorldRecord.SetPosition( OutPosX, textWorldRecord.GetPosition().y );
		PlayObjectTransitionPosition.CreateTransition( textWorldRecord, new Vector2( InPosX, textWorldRecord.GetPosition().y ), 0.5f, -1000 ).fDelay = fMoveToInDelay;
		fMoveToInDelay += DELAY_TIME;
		textWorldRecord.gameObject.SetActive( true );

	}

	public void Hide()
	{
		
		// All six fade to alpha 0 over 0.5 seconds. The end callback deactivates each one.
		PlayObjectTransitionColor.CreateTransition( sprSingle, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		PlayObjectTransitionColor.CreateTransition( textPlayer, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		PlayObjectTransitionColor.CreateTransition( textAccountInfo, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		PlayObjectTransitionColor.CreateTransition( textCurrentMap, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		PlayObjectTransitionColor.CreateTransition( textCoins, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
		PlayObjectTransitionColor.CreateTransition( textWorldRecord, new Color(1f,1f,1f,0f), 0.5f, -1000, PlayObjectTransitionEndDelegate );
	}

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        // The base handler runs first. Only LOGIN is handled here, and only a return code of 0
        // refreshes the name text.
        base.ServerEventHandler(code, retCode, param1, param2);
        switch (code)
        {
            case NOTIFY_EVENT_CODE.LOGIN:
                if (retCode == 0)
                {
                    textName.textMesh.SetAppendFormatInTable(0, new object[] { UserProfileInfo.shared.GetUserNameForFont() });
                }
                break;
        }
    }

    protected override void OnDestroy()
    {
        // During application quit this returns before base.OnDestroy, so shared is left set.
        if (BF2Global.bOnApplicationQuit == true) return;

        base.OnDestroy();
        
        shared = null;
    }
}

/*
 * Runs one dialog that shows a single caught fish in an aquarium and lets the player move it to
 * another tank, sell it, rename it, or trigger the time-machine dog bite. Start builds a
 * nine-slice frame and wires child EZGUI controls from the static SEUIDialogOption (text infos,
 * values and the fish reference, which it then clears). It also creates play-object text, the fish
 * image and level stars outside the EZGUI hierarchy; Update repositions the image and stars every
 * frame, and FixedUpdate refreshes the coin gauge and state icon. Server requests go through
 * packet handlers whose callbacks update AquariumPlay and close the dialog. Closing starts the
 * BringInBack transition, whose end destroys the object, and bFishBaitCreateState locks the taps
 * and buttons once a bite or close is under way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BF2Statics;
using BF2Errors;

public class AquariumFishInfo : SEUIBase
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it tracks only the most recently awakened
    /// instance.
    /// </summary>
    static public AquariumFishInfo shared = null; 

    //--------------------------------------------
    bool bStartOK = false;
    
    /// <summary>
    /// Parent panel of the play-object text meshes; it is reparented under this gameObject and
    /// destroyed explicitly in OnDestroy.
    /// </summary>
    PlayObjectPanel txtRootPanel;
    
    //--------------------------------------------
    UIPanel             panelFishInfo;
    /// <summary>
    /// Background of the tank selector; whether it is hidden is what bShowAquariums reports.
    /// </summary>
    UIButton            btnAquariumBase;
    UIButton            btnAquarium1;
    UIButton            btnAquarium2;
    UIButton            btnAquarium3;
    UIButton            btnFishInfoCoinNumber;     
    SETextMesh_Play     txtFishInfoCoinNumber;
    UIButton            btnFishInfoState;
    UIButton            btnFishInfoAquariumMove;
    UIButton            btnFishInfoSell;
    SETextMesh_EZ       txtFishInfoNotice;
    SETextMesh_Play     txtFishInfoNamePlay;
    SETextMesh_Play     txtFishInfoPointPlay;
    SETextMesh_EZ       txtFishInfoWeightLength;
    SETextMesh_EZ       txtFishCreateCoinLaterHour;
    UISlider            sdrFishInfoCoinGauge;
    
    /// <summary>
    /// Taken from SEUIDialogOption.catchedFishInfo in Init_SetUIs before Start clears that static,
    /// and used by every later move, sell, rename and bite action.
    /// </summary>
    CatchedFishInfo     catchedFishInfo = null;
    /// <summary>
    /// Play-object animation that is not a child of the panel, so Update has to move it with the
    /// panel every frame.
    /// </summary>
    AnimationPlay       fishInfoImage = null;
    
    /// <summary>
    /// Coin shop opened from the rename flow; it is non-null only while that shop is open.
    /// </summary>
    MainShopCategoryUI  categoryUI_CoinShop = null;
    /// <summary>
    /// Copied in Start from AquariumPlay.bOtherPlayerEnterAquarium; it moves the image and stars in
    /// Update and makes OnDestroy restore the give buttons.
    /// </summary>
    bool                bOtherPlayerFishObject = false;
    
    /// <summary>
    /// Border pieces of the nine-slice frame, laid out by AdjustMessageWindow; BackgroundAlpha is a
    /// separate full-screen tint.
    /// </summary>
    UIButton            Top;
    UIButton            TopLeft;
    UIButton            TopRight;
    UIButton            Bottom;
    UIButton            BottomLeft;
    UIButton            BottomRight;
    UIButton            Left;
    UIButton            Right;
    UIButton            Center;
    UIButton            BackgroundAlpha;
    
    AnimationPlay       aniTimeMachineDog = null;
    /// <summary>
    /// When true, CheckReleaseFishInfo, OnFishAquariumMove and OnFishSell return at once;
    /// deleCreateJURASSICBite and RemoveAllControlObject set it, and nothing in this class clears
    /// it.
    /// </summary>
    bool                bFishBaitCreateState = false;
    
    /// <summary>
    /// One animation per level star, created in Init_SetUIs and positioned in Update.
    /// </summary>
    List<AnimationPlay> aniLevelStars = new List<AnimationPlay>();

    public AnimationPlay GetAniTimeMachineDog() { return aniTimeMachineDog; }

    //--------------------------------------------
    public bool bIsBringInForwardEnd() { return bStartOK; }
    public CatchedFishInfo _CatchedFishInfo_
    {
        get { return catchedFishInfo; }
        set { catchedFishInfo = value; }
    } 
    public UIPanel PanelFishInfo
    {
        get { return panelFishInfo; }
        set { panelFishInfo = value; } 
    }
    public void 
    SetFishBaitState( bool bState ) { bFishBaitCreateState = bState; }
    public bool 
    GetFishBaitState() { return bFishBaitCreateState; }

    //--------------------------------------------------------------------------------------------------------------------------------------------------------------
    // 이름 변경 관련 

    public bool SetFishNameEditOK()
    {
        // Reads the rename goods price; if the element is missing nothing happens. With too few
        // coins it asks whether to open the coin shop, otherwise it opens the nickname input right
        // away. The BuyGoods request is sent only on the coin-shop return path in deleExitProcess.
        // The result is true either way.
        BF2TableElementObjEnv param = BF2Table.shared.GetElement_ENV(140600020);
        if(param != null)
        {
            if(UserProfileInfo.shared.GetCoin() < param.ItemInfo.BuyPrice)
            {
                GUIGlobalDialog dlg = GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK_AquariumFishInfo);
                dlg.Show(404070040); // 코인이 부족합니다, 코인충전화면으로 이동합니다.
            }
            else 
            {
                GUIGlobalNickNameInput.TryInput(EditFishNickName, string.Empty, enNICKNAME_INPUT_TYPE.EDIT_FISH_NAME);
            }
        }
        
        return true;
    }

    /// <summary>
    /// Callback of the BuyGoods request sent from deleExitProcess; only SUCCESS opens the nickname
    /// input, and any other result is dropped without a message.
    /// </summary>
    void ChangeFishNameResult(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, System.Object param1)
    {
        if( nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS )
        {
            GUIGlobalNickNameInput.TryInput(EditFishNickName, string.Empty, enNICKNAME_INPUT_TYPE.EDIT_FISH_NAME);
        }
    }
    
    /// <summary>
    /// Nickname input callback; it changes only the local fish record and the name text, with no
    /// packet sent here.
    /// </summary>
    public void EditFishNickName( string actionResult )
    {
        catchedFishInfo.strFishNickName = actionResult;
        txtFishInfoNamePlay.textMesh.SetText(actionResult);
    }
    // end
    //--------------------------------------------------------------------------------------------------------------------------------------------------------------

    //--------------------------------------------
    public bool OnOpenCoinShopOK_AquariumFishInfo()
    {
        // Opens the shop limited to the BANK tab and registers deleExitProcess as its exit
        // callback; the true result goes back to the yes/no dialog that called it.
        categoryUI_CoinShop = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(deleExitProcess, new SHOP_TAB_INDEX[] {SHOP_TAB_INDEX.BANK});
        categoryUI_CoinShop.CategoryIndex = SHOP_TAB_INDEX.BANK;

        return true;
    }
        
    /// <summary>
    /// Unregisters itself from the shop before destroying it, so the destroyed shop keeps no
    /// callback into this dialog. When buyItem is true it then sends the rename goods purchase,
    /// whose result arrives in ChangeFishNameResult.
    /// </summary>
    void deleExitProcess( bool buyItem )
    {
        if( categoryUI_CoinShop != null )
        {                    
            categoryUI_CoinShop.DelDelegateExitProcess(deleExitProcess);
            Destroy( categoryUI_CoinShop.gameObject );
            categoryUI_CoinShop = null;
        }

        if(buyItem)
        {
            BF2TableElementObjEnv param = BF2Table.shared.GetElement_ENV(140600020);
            if (param!=null)
            {
                //이름 변경좀 해볼까?
                PacketHandler_BuyGoods.BuyGoods(param.ItemInfo.GoodsCode, 0, ChangeFishNameResult);
            }
            // 아쿠아리움 낚시전리품 이름 변경
        }
    }

    //--------------------------------------------
    public void HideWindow( bool hide )
    {
        // Hides or shows the eight border pieces and the center; BackgroundAlpha is left as it is.
        Top.Hide( hide );
        TopLeft.Hide( hide );
        TopRight.Hide( hide );
        
        Bottom.Hide( hide );
        BottomLeft.Hide( hide );
        BottomRight.Hide( hide );
        
        Left.Hide( hide );
        Right.Hide( hide );
        
        Center.Hide( hide );
    }    
    
    /// <summary>
    /// EZGUI controls use Hide, while play-object texts use Active/InActive. The texts are
    /// null-checked because Init_SetUIs calls this before Init_SetUIs_TextMeshPlay creates them,
    /// and the coin text exists only when a fish was set. With other true, the move and sell
    /// buttons and the point text are left unchanged.
    /// </summary>
    public void Hide( bool hide, bool other )
    {
        btnFishInfoCoinNumber.Hide( hide );
        if( txtFishInfoCoinNumber != null )
        {
            if (hide)
                txtFishInfoCoinNumber.InActive( );
            else
                txtFishInfoCoinNumber.Active();
        }
        
        btnFishInfoState.Hide( hide );
        if( !other )
        {
            btnFishInfoAquariumMove.Hide( hide );
            btnFishInfoSell.Hide( hide ); 
            if( txtFishInfoPointPlay != null )
            {
                if (hide)
                    txtFishInfoPointPlay.InActive();
                else
                    txtFishInfoPointPlay.Active();
            }
        }
        
        txtFishInfoNotice.Hide( hide );
        
        if( txtFishInfoNamePlay != null )
        {
            if (hide)
                txtFishInfoNamePlay.InActive();
            else
                txtFishInfoNamePlay.Active();
        }
        
        txtFishCreateCoinLaterHour.Hide( hide );
        txtFishInfoWeightLength.Hide( hide );
        sdrFishInfoCoinGauge.Hide( hide );
    }
        
    public void ShowFishInfo( bool other ) 
    { 
        Hide( false, other );
        // Clears the hidden state first so the controls are visible while the panel slides in.
        panelFishInfo.StartTransition( UIPanelManager.SHOW_MODE.BringInForward ); 
    }
    public void CloseFishInfo( bool other ) 
    { 
        // Only starts the exit transition; its end delegate, registered in Init_SetUIs, destroys
        // the gameObject.
        panelFishInfo.StartTransition( UIPanelManager.SHOW_MODE.BringInBack );
    }

    //--------------------------------------------
    public bool IsCollisionAquariums( Vector2 pos )
    {
        // When the tank selector is hidden, taps never count as hitting it.
        if( !bShowAquariums() )
            return false;
        
        // The hit box has the selector background's size and a fixed center at (756, 320), in the
        // same space as the tap position given to CheckReleaseFishInfo.
        Rect rect = new Rect( 0, 0, btnAquariumBase.width, btnAquariumBase.height );
               rect.center = new Vector2( 756, 320 );
        
        return BF2Math.PtInRect( pos, rect );
    }
    public bool IsCollisionPanel( Vector2 pos )
    {
        // An 864 by 320 box centered at (432 + 48, 160) = (480, 160), so it spans x 48 to 912 and
        // y 0 to 320.
        Rect rect = new Rect( 0, 0, 864, 320 ); 
             rect.center = new Vector2( rect.width * 0.5f + 48, rect.height * 0.5f );
        
        return BF2Math.PtInRect( pos, rect );
    }
    /// <summary>
    /// Tap handler for the open dialog. It does nothing while a bite is under way or a global
    /// dialog is showing.
    /// </summary>
    public void CheckReleaseFishInfo( Vector2 pos )
    {
        if( bFishBaitCreateState )
            return;
        
        if( !GUIGlobalDialog.bIsShowingDialog() )
        {
            // The dog is checked first, so a tap on it asks for the bite confirmation instead of
            // closing the dialog.
            if( CheckBoundaryRectWithPointFromPlayObjectRootGUI(aniTimeMachineDog, pos) )
            {
                GUIGlobalDialog.Create_YesNo( deleCreateJURASSICBite ).Show( 404070140 );
                SESoundManager.shared.PlayClip( enSoundType.NPC, 51/* 아쿠아리움 와라라ㅏ */ );
            }
            else if( !IsCollisionPanel(pos) && (IsCollisionAquariums(pos) == false) && bIsBringInForwardEnd() )
            {
                SEUIManager.shared.RemoveAllControlObject( SEUIType.FishInfoDialog );
                AquariumPlay.shared.ShowAquariumMainUIs( false );
                
                // Resets the aquarium menu hide timer to 0 after the main UIs are hidden.
                AquariumPlay.shared.AquaMenuHideTime = 0;
            }
        }
    }
    
    //--------------------------------------------
    void AdjustMessageWindow( Vector2 pos, int width, int height )
    {
        // Sizes below 40 are raised to 40, so the 32 px border subtraction below leaves at least 8
        // px for the edges and center.
        if( width  < 40 )
            width  = 40;
        if( height < 40 )
            height = 40;
        
        // Corners and edge strips are 16 px thick and centered 8 px inside the outer edge. Edges
        // and the center lose 2 × 16 = 32 px. For example, 200×100 at the origin gives a 168×68
        // center, Top at (0, 42) sized 168×16, and TopLeft at (-92, 42).
        int border = 32;
        
        // The frame pieces sit at z -2 and the background at z -1, so the two layers never share a
        // depth.
        float positionBG   = -1;
        float position     = -2;
        
        Center.transform.localPosition = new Vector3( pos.x            , pos.y             , position );
        Center.SetSize              ( width - border, height - border );
        
        Bottom.transform.localPosition = new Vector3( 0 + pos.x  , -height   *0.5f + 8 + pos.y  , position );
        Bottom.SetSize              ( width - border, 16 );
    
        
        Top.transform.localPosition    = new Vector3( 0 + pos.x  , height    *0.5f - 8 + pos.y  , position );
        Top.SetSize                 ( width - border, 16 );
        
        
        Left.transform.localPosition   = new Vector3( -width  *0.5f + 8 + pos.x  , 0 + pos.y     , position );
        Left.SetSize                ( 16, height - border );
        
        
        Right.transform.localPosition  = new Vector3( width   *0.5f - 8 + pos.x  , 0 + pos.y     , position );
        Right.SetSize                  ( 16, height - border );
        
        
        TopLeft.transform.localPosition   = new Vector3( -width  *0.5f + 8 + pos.x  , height   *0.5f - 8  + pos.y, position );
        TopLeft.SetSize                 ( 16, 16 );
        
        
        TopRight.transform.localPosition  = new Vector3( width   *0.5f - 8 + pos.x  , height   *0.5f - 8  + pos.y, position );
        TopRight.SetSize                ( 16, 16 );
        
        
        BottomLeft.transform.localPosition = new Vector3( -width  *0.5f + 8 + pos.x  , -height  *0.5f + 8  + pos.y, position );
        BottomLeft.SetSize            ( 16, 16 ); 
        
        
        BottomRight.transform.localPosition = new Vector3( width   *0.5f - 8 + pos.x  , -height  *0.5f + 8  + pos.y, position );
        BottomRight.SetSize        ( 16, 16 );
        
        
        // The tint ignores pos and size; it is always 960×1280 and offset down by the screen
        // center's y.
        BackgroundAlpha.transform.localPosition = new Vector3( 0, -BF2Screen.center.y, positionBG );
        BackgroundAlpha.SetSize                     ( 960, 1280 );        
    }
        
    void Init_Window()
    {
        // Every named child under DialogBase/ImageBase must exist; a missing one makes FindChild
        // return null and the next call throws.
        Transform dialogBase = transform.FindChild(   "DialogBase" );
        Transform imageBase  = dialogBase.FindChild(  "ImageBase"  );

        Top            = ( imageBase.FindChild( "Top"            ).GetComponent<UIButton>() );
        TopLeft        = ( imageBase.FindChild( "TopLeft"        ).GetComponent<UIButton>() );
        TopRight       = ( imageBase.FindChild( "TopRight"       ).GetComponent<UIButton>() );

        Bottom         = ( imageBase.FindChild( "Bottom"         ).GetComponent<UIButton>() );
        BottomLeft     = ( imageBase.FindChild( "BottomLeft"     ).GetComponent<UIButton>() );
        BottomRight    = ( imageBase.FindChild( "BottomRight"    ).GetComponent<UIButton>() );

        Left           = ( imageBase.FindChild( "Left"           ).GetComponent<UIButton>() );
        Right          = ( imageBase.FindChild( "Right"          ).GetComponent<UIButton>() );

        Center         = ( imageBase.FindChild( "Center"         ).GetComponent<UIButton>() );
        BackgroundAlpha= ( imageBase.FindChild( "BG"             ).GetComponent<UIButton>() );

        Texture image = new Texture();
       
        // All pieces sample one texture. Going by the vector pairs, it is cut into a 0.4/0.2/0.4
        // grid: corners take outer 0.4 cells, edges take 0.2-wide middle strips, and the center
        // and background take the middle 0.2 square.
        image = (Texture)Resources.Load( "Data-BuiltIn/EZGUI_IMAGE/Dialog_UI_18" );

        Top.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.4f, 0.6f ), new Vector2( 0.2f, 0.4f ) );
        Top.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        TopLeft.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.0f, 0.6f ), new Vector2( 0.4f, 0.4f ) );
        TopLeft.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        TopRight.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.6f, 0.6f ), new Vector2( 0.4f, 0.4f ) );
        TopRight.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        Bottom.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.4f, 0.0f ), new Vector2( 0.2f, 0.4f ) );
        Bottom.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        BottomLeft.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.0f, 0.0f ), new Vector2( 0.4f, 0.4f ) );
        BottomLeft.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        BottomRight.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.6f, 0.0f ), new Vector2( 0.4f, 0.4f ) );
        BottomRight.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        Left.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.0f, 0.4f ), new Vector2( 0.4f, 0.2f ) );
        Left.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        Right.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.6f, 0.4f ), new Vector2( 0.4f, 0.2f ) );
        Right.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        Center.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.4f, 0.4f ), new Vector2( 0.2f, 0.2f ) );
        Center.SetUVs( new Rect(0f, 0f, 1f, 1f) );

        BackgroundAlpha.SetTextureByState_Fixed( UIButton.CONTROL_STATE.NORMAL, image, new Vector2( 0.4f, 0.4f ), new Vector2( 0.2f, 0.2f) );
        BackgroundAlpha.SetUVs(new Rect(0, 0, 1, 1));
        // Black at 40% alpha, so the tint darkens what lies behind the dialog.
        BackgroundAlpha.SetColor(new Color(0, 0, 0, 0.4f));
                                                                                                                                      
        // Initial layout at the local origin, using the dialog size from SEUIDialogOption.
        AdjustMessageWindow( Vector2.zero, (int)SEUIDialogOption.Size.x, (int)SEUIDialogOption.Size.y );
    }
    
    //--------------------------------------------
    void OnBtnAquarium1()
    {        
        // Called by name through methodToInvoke set in Init_SetUIs. The tank index is 0-based, and
        // the selector is hidden whatever MoveAquariumFish decides.
        MoveAquariumFish( 0 );
        ShowAquariumButtons( false );
    }
    
    void OnBtnAquarium2()
    {        
        MoveAquariumFish( 1 );
        ShowAquariumButtons( false );
    }
    
    void OnBtnAquarium3()
    {     
        MoveAquariumFish( 2 );
        ShowAquariumButtons( false );
    }
    
    /// <summary>
    /// On SUCCESS it applies the move, confirms, closes the dialog, checks the tank-full
    /// achievement and refreshes the fish count; any other result only shows an error dialog.
    /// </summary>
    void MoveFish_Result_FromServer(enPACKET_HANDLER_MOVE_FISH_RESULT nResult, byte fromAqua, byte toAqua, ulong sn)
    {
        if ( nResult == enPACKET_HANDLER_MOVE_FISH_RESULT.SUCCESS )
        {
            if( AquariumPlay.shared != null )
                AquariumPlay.shared.MoveFishResultApply( fromAqua, toAqua, sn );
            
            GUIGlobalDialog.Create_Confirm(null).Show(404060100);
            SEUIManager.shared.RemoveAllControlObject(SEUIType.FishInfoDialog);

            // 다 차 있는지 확인해서 업적 보상 받기
            UserAquariumInfo.Shared().CheckAquariumFishFullStateAchievement(false);

            AquariumPlay.shared.RefreshCurrentAquariumPlayTotalFishCount();
        }
        else
        {
            GUIGlobalDialog.Create_Confirm(null).Show(401060290);
        }
    }
    
    /// <summary>
    /// Choosing the current tank does nothing. Choosing the third tank while the second is disabled
    /// retargets the second; for example, from tank 0, pressing the third button with tank 1 locked
    /// checks tank 1's capacity and then takes the disabled-tank branch.
    /// </summary>
    void MoveAquariumFish( int index )
    {
        if( AquariumPlay.shared.CurrAquariumIndex == index )
            return;

        if( index == 2 && AquariumPlay.shared.GetAquariumInfo(1).enabled == false )
            index = 1;

        // The capacity check runs before the enabled check, so a full target reports full even
        // when it is also disabled.
        if( AquariumFishObjectManager.shared.Check_FishMoveOK(AquariumPlay.shared.GetAquariumInfo(index)) == false )
        {
            GUIGlobalDialog.Create_Confirm(null).Show(404060050); // 원하는 수조가 다 차 있습니다.
            return;
        }
        
        if( AquariumPlay.shared.GetAquariumInfo(index).enabled == false )
        {
            // Leaves this fish in the static option for the AddAquariumMessage call that follows,
            // in place of a move request.
            SEUIDialogOption.catchedFishInfo = this.catchedFishInfo;
            AquariumPlay.shared.AddAquariumMessage();
            return;
        }

        // Tank indices are sent as bytes together with the fish serial; the reply arrives in
        // MoveFish_Result_FromServer.
        PacketHandler_MoveFish.MoveFish( (byte)AquariumPlay.shared.CurrAquariumIndex, (byte)index, catchedFishInfo.sn, MoveFish_Result_FromServer );
    }
    
    //--------------------------------------------
    void Init_SetUIs()
    {
        // The forward end sets bStartOK and may add the dog. The back start fades the dog out, and
        // the back end destroys the dialog.
        panelFishInfo = GetComponent<UIPanel>();
        panelFishInfo.GetTransition( UIPanelManager.SHOW_MODE.BringInForward ).AddTransitionEndDelegate( AquariumFishInfoStartEnd  );
        panelFishInfo.GetTransition( UIPanelManager.SHOW_MODE.BringInBack    ).AddTransitionStartDelegate( UIPanelBringInBackStart );
        panelFishInfo.GetTransition( UIPanelManager.SHOW_MODE.BringInBack    ).AddTransitionEndDelegate( DestroyDelegate );
                
        Transform aquariumBase= transform.FindChild( "AquariumBase" );
        btnAquariumBase              = aquariumBase.GetComponent<UIButton>();        
        btnAquariumBase.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( "Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_10" ) as Texture );
        
        btnAquarium1        = aquariumBase.FindChild( "Aquarium1" ).GetComponent<UIButton>();        
        btnAquarium1.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load( "Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_05" ) as Texture );
        btnAquarium1.scriptWithMethodToInvoke = this;        
        btnAquarium1.methodToInvoke = "OnBtnAquarium1";
        
        btnAquarium2        = aquariumBase.FindChild( "Aquarium2" ).GetComponent<UIButton>();        
        
        // Tanks 2 and 3 each get one of two textures depending on whether that tank is enabled;
        // tank 1's texture is fixed.
        if( AquariumPlay.shared.GetAquariumInfo(1).enabled == true )
            btnAquarium2.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_07" ) as Texture );
        else
            btnAquarium2.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_06") as Texture );

        btnAquarium2.scriptWithMethodToInvoke = this;        
        btnAquarium2.methodToInvoke = "OnBtnAquarium2";
        
        btnAquarium3        = aquariumBase.FindChild( "Aquarium3" ).GetComponent<UIButton>();        
        
        if( AquariumPlay.shared.GetAquariumInfo(2).enabled == true )
            btnAquarium3.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_09" ) as Texture );
        else
            btnAquarium3.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_08") as Texture );

        btnAquarium3.scriptWithMethodToInvoke = this;        
        btnAquarium3.methodToInvoke = "OnBtnAquarium3";
        
        btnFishInfoState = transform.FindChild( "FishInfoState" ).GetComponent<UIButton>();
        
        // Picks the state icon from Values[0]: 0, 1, or anything else. FixedUpdate then replaces
        // it every physics step from the fish's actual state.
        if (SEUIDialogOption.Values[0] == 0)
            btnFishInfoState.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_03") as Texture);
        else if (SEUIDialogOption.Values[0] == 1)
            btnFishInfoState.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_02") as Texture);
        else
            btnFishInfoState.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_01") as Texture);
        
        // The state button is display-only: it is disabled and forced to white.
        btnFishInfoState.controlIsEnabled = false;
        btnFishInfoState.SetColor( Color.white );        

        btnFishInfoCoinNumber = transform.FindChild( "FishInfoCoinNumber" ).GetComponent<UIButton>();        
        btnFishInfoCoinNumber.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_11") as Texture );    
        
        btnFishInfoAquariumMove = transform.FindChild( "FishInfoAquariumMove" ).GetComponent<UIButton>();        
        
        // Shows the current tank's icon, using the same textures as the selector buttons; an index
        // outside 0 to 2 leaves the prefab's texture.
        if( AquariumPlay.shared.CurrAquariumIndex == 0 )
            btnFishInfoAquariumMove.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_05") as Texture );
        else if( AquariumPlay.shared.CurrAquariumIndex == 1 )
            btnFishInfoAquariumMove.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_07") as Texture );
        else if( AquariumPlay.shared.CurrAquariumIndex == 2 )
            btnFishInfoAquariumMove.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_09") as Texture );

        btnFishInfoAquariumMove.scriptWithMethodToInvoke = this;        
        btnFishInfoAquariumMove.methodToInvoke = "OnFishAquariumMove";

        btnFishInfoSell = transform.FindChild( "FishInfoSell" ).GetComponent<UIButton>();        
        btnFishInfoSell.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_04") as Texture );
        btnFishInfoSell.scriptWithMethodToInvoke = this;        
        btnFishInfoSell.methodToInvoke = "OnFishSell";
            
        txtFishInfoNotice = transform.FindChild( "FishInfoNotice" ).GetComponent<SETextMesh_EZ>();
        // TextInfos slots used here and below: 0 notice, 1 star level, 2 name, 3 point, 4 weight
        // and length, 5 coin timer. Positions are offsets from the panel's world position.
        txtFishInfoNotice.SetTable( SEUIDialogOption.TextInfos[0].eleStringForProperty );
        txtFishInfoNotice.transform.position = new Vector3(0 + base.transform.position.x + SEUIDialogOption.TextInfos[0].pos.x, 0 + base.transform.position.y + SEUIDialogOption.TextInfos[0].pos.y, -5f);

        txtFishInfoWeightLength = transform.FindChild( "FishInfoWeightLength" ).GetComponent<SETextMesh_EZ>();        
        txtFishInfoWeightLength.SetTable_PropertyOnly( SEUIDialogOption.TextInfos[4].eleStringForProperty );        
        txtFishInfoWeightLength.Text = SEUIDialogOption.TextInfos[4].Message;
        txtFishInfoWeightLength.transform.position = new Vector3( 0 + base.transform.position.x + SEUIDialogOption.TextInfos[4].pos.x, 0 + base.transform.position.y + SEUIDialogOption.TextInfos[4].pos.y, -5f);
        
        txtFishCreateCoinLaterHour = transform.FindChild( "FishCreateCoinLaterHour" ).GetComponent<SETextMesh_EZ>();        
        txtFishCreateCoinLaterHour.SetTable_PropertyOnly(SEUIDialogOption.TextInfos[5].eleStringForProperty);        
        txtFishCreateCoinLaterHour.Text = SEUIDialogOption.TextInfos[5].Message;
        txtFishCreateCoinLaterHour.transform.position = new Vector3(0 + base.transform.position.x + SEUIDialogOption.TextInfos[5].pos.x, 0 + base.transform.position.y + SEUIDialogOption.TextInfos[5].pos.y, -6f);
        txtFishCreateCoinLaterHour.SetAnchor(TextAnchor.MiddleCenter);
        txtFishCreateCoinLaterHour.SetAlignment(TextAlignment.Center);
        // The coin timer text starts inactive, and no code in this class turns it back on.
        txtFishCreateCoinLaterHour.gameObject.SetActive(false);
        
        sdrFishInfoCoinGauge = transform.FindChild( "FishInfoCoinGauge" ).GetComponent<UISlider>();
        
        catchedFishInfo = SEUIDialogOption.catchedFishInfo;                 

        // Runs before the play-object texts exist, so only the EZGUI controls are affected. The
        // next call hides the selector and shows the move button.
        ShowFishInfo( false );
        ShowAquariumButtons( false );
        
        sdrFishInfoCoinGauge.controlIsEnabled = false;
        sdrFishInfoCoinGauge.SetColor( Color.white );
        
        // The gauge maximum comes from a table row indexed by the fish grade; without the table
        // the gauge keeps its prefab value.
        BF2TableElementData tableEleData = BF2Table.shared.GetElement_DATA(603000060);
        
        if( tableEleData != null )
        {
            SetCoinGauge( catchedFishInfo.happyTime, (tableEleData.datas[(int)catchedFishInfo.userFishInfo.grade] as TableElementDataInt).iValue );
        }
                
        if (fishInfoImage != null)
            fishInfoImage.Destroy();
        
        if (aniTimeMachineDog != null)
            aniTimeMachineDog.Destroy();
        
        foreach (AnimationPlay ani in aniLevelStars)
        {
            if( ani != null )
                ani.Destroy();
        }

        // Still reads the static option here, since Start clears it only after this method
        // returns; the image is scaled to 160 px wide.
        BF2TableElementFish tableFish = BF2Table.shared.GetElement_FISH( SEUIDialogOption.catchedFishInfo.userFishInfo.fishID );
        if( tableFish != null )
        {
            fishInfoImage = AnimationPlay.CreateAnimationPlay(PlayObjectRootGUI.shared, BF2FilePath.FISH + tableFish.GetResName());
            fishInfoImage.SetScalePixelByWidth(160);
        }
        
        // Star count is the level text plus one, capped at 5: "2" gives 3 stars and "7" gives 5. A
        // non-numeric message throws FormatException, while a null string converts to 0 and gives
        // one star.
        int starNum = Convert.ToInt32(SEUIDialogOption.TextInfos[1].Message) + 1;
        if (starNum > 5)
        {
            starNum = 5;
        }

        // Golden fish get red stars and all others yellow, including when the fish table entry is
        // missing.
        enSTAR_TYPE starType = tableFish != null && tableFish.IsGoldenFish() == true ? enSTAR_TYPE.RED : enSTAR_TYPE.YELLOW;
        for ( int i = 0; i < starNum; ++i )
        {
            // Each star is 32 px wide and placed only in Update, not here.
            aniLevelStars.Add( AnimationPlay.CreateAnimationPlay( PlayObjectRootGUI.shared, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", (int)starType ) );
            aniLevelStars[i].SetScalePixelByWidth( 32 );
        }
    }

    void Init_SetUIs_TextMeshPlay()
    {        
        // Creates the panel under the play-object root, then parents it to this gameObject so it
        // sits in this dialog's hierarchy.
        txtRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRootGUI.shared, "txtRootPanel");
        txtRootPanel.transform.parent = gameObject.transform;
        
        txtFishInfoNamePlay = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, SEUIDialogOption.TextInfos[2].eleStringForProperty);
        txtFishInfoNamePlay.textMesh.SetText(SEUIDialogOption.TextInfos[2].Message);
        txtFishInfoNamePlay.SetPosition(-128,  -426);
        txtFishInfoNamePlay.SetCenterAlignment();
        
        txtFishInfoPointPlay = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, SEUIDialogOption.TextInfos[3].eleStringForProperty);
        txtFishInfoPointPlay.textMesh.SetText(SEUIDialogOption.TextInfos[3].Message);
        txtFishInfoPointPlay.SetPosition(-364,  -340);
        txtFishInfoPointPlay.SetLeftCenterAlignment();

        // The coin text is created only when a fish is set. Its value comes from another
        // grade-indexed table row and fills format slot 0 of the text's table string.
        if( SEUIDialogOption.catchedFishInfo != null )
        {
            BF2TableElementData tableEleData = BF2Table.shared.GetElement_DATA(603000070);
            int point = (tableEleData.datas[(int)SEUIDialogOption.catchedFishInfo.userFishInfo.grade] as TableElementDataInt).iValue;
            txtFishInfoCoinNumber = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, 404040060);
            txtFishInfoCoinNumber.textMesh.SetAppendFormatInTable(0, point);
            txtFishInfoCoinNumber.SetPosition(60,  -418);
            txtFishInfoCoinNumber.SetLeftCenterAlignment();
        }
        
        // Applies the new texts and positions once right away instead of waiting for the next
        // update.
        txtRootPanel.UpdateAnimationRecursively();
    }

    /// <summary>
    /// Used when visiting another player's aquarium: it hides the selector, move, sell, gauge and
    /// timer and shifts the remaining items. It needs txtFishInfoCoinNumber, which exists only when
    /// a fish was set.
    /// </summary>
    void SetUIsOtherFish()
    {   
        transform.FindChild( "AquariumBase" ).gameObject.SetActive( false );
        btnFishInfoAquariumMove.gameObject.SetActive( false );
        btnFishInfoSell.gameObject.SetActive( false );        
        sdrFishInfoCoinGauge.gameObject.SetActive( false );
        txtFishCreateCoinLaterHour.gameObject.SetActive( false );
        
        btnFishInfoState.         transform.localPosition = new Vector3(  316,  - 74, -5 );
        btnFishInfoCoinNumber.    transform.localPosition = new Vector3(  116,  - 86, -5 );
        txtFishInfoWeightLength.  transform.localPosition = new Vector3(  -72,  -138, -5 );
        
        txtFishInfoNamePlay.      SetPosition(-74,  -426);
        txtFishInfoPointPlay.     SetPosition(-364,  -340);
        txtFishInfoCoinNumber.    SetPosition(158,  -388);
    }    
    
    /// <summary>
    /// Maps the ratio into 0.1 to 0.94: happyTime 30 of 60 gives 0.5 × 0.84 + 0.1 = 0.52, and any
    /// overrun clamps to 0.94. A zero CreateCoinTime with nonnegative happyTime gives Infinity or
    /// NaN, which Mathf.Min turns into 1.
    /// </summary>
    void SetCoinGauge( int happyTime, int CreateCoinTime )
    {
        float gauge = happyTime / (float)CreateCoinTime;
        gauge = Mathf.Min(gauge, 1.0f);
        
        sdrFishInfoCoinGauge.Value = gauge * 0.84f + 0.1f;
    }

    //--------------------------------------------
    public bool bShowAquariums()
    {
        // The selector counts as shown exactly when its background is not hidden.
        return !btnAquariumBase.IsHidden();
    }
    
    /// <summary>
    /// The move button is always in the opposite state of the selector, so one takes the other's
    /// place.
    /// </summary>
    void ShowAquariumButtons( bool bShow )
    {
        btnAquariumBase.Hide( !bShow );                                
        btnAquarium1.Hide( !bShow );
        btnAquarium2.Hide( !bShow );
        btnAquarium3.Hide( !bShow );
        btnFishInfoAquariumMove.Hide( bShow );
    }
   
    //---------------------------------------------
    void OnFishAquariumMove()
    {
        // Opens the selector and clears the static dialog option; Start has already copied what it
        // needs from it.
        if( bFishBaitCreateState )
            return;
        
        ShowAquariumButtons(true);
        SEUIDialogOption.Clear();
    }
    
    bool OnFishCellOK()
    {
        // Yes-handler of the sell dialog. It sends the current tank, the true flag and the serial,
        // the result arrives in ItemSellFishResult_FromServer, and the true return goes to the
        // dialog.
        PacketHandler_SellItem.SellItem_AquaObj( (byte)AquariumPlay.shared.CurrAquariumIndex, true, catchedFishInfo.sn, ItemSellFishResult_FromServer );
        return true;
    }   
    void OnFishCellNO()
    {
        
    }
    void ItemSellFishResult_FromServer(enPACKET_HANDLER_SELL_GOODS_RESULT nResult, System.Object param1 )
    {
        if( nResult == enPACKET_HANDLER_SELL_GOODS_RESULT.SUCCESS )
        {
            // param1 is unboxed as the fish serial and throws if it is not a boxed ulong. 255 is
            // passed as the destination, the same value CreateJURASSICBiteResult uses when the
            // fish leaves.
            AquariumPlay.shared.MoveFishResultApply( (byte)AquariumPlay.shared.CurrAquariumIndex, 255, (ulong)param1 );
            SEUIManager.shared.RemoveAllControlObject( SEUIType.FishInfoDialog );
            BF2Sound.PlayBuyItem();

            AquariumPlay.shared.RefreshCurrentAquariumPlayTotalPoint();
            AquariumPlay.shared.RefreshCurrentAquariumPlayTotalFishCount();

        }
        else
        {
            GUIGlobalDialog.Create_Confirm(null).Show(401060290);
        }
    }
    
    void OnFishSell()
    {
        if( bFishBaitCreateState )
            return;
        
        // Looks the fish up by serial in the current tank's dictionary, which throws if it is no
        // longer there. The sell price for its grade fills slot 0 of the confirmation string.
        BF2TableElementFish tableEleFish = AquariumPlay.shared.GetAquariumInfo( AquariumPlay.shared.CurrAquariumIndex ).dicCatchedFishInfo[ catchedFishInfo.sn ].userFishInfo.GetTable();
        int         sellPoint       = tableEleFish.GetSellCoin( catchedFishInfo.userFishInfo.grade );
        string      szDialogMessage = BF2Table.shared.GetElement_STRING( 404070060 ).AppendFormat( 0, sellPoint );        
        GUIGlobalDialog.Create_YesNo( OnFishCellOK ).Show( 404070060, szDialogMessage );
        BF2Sound.PlayButtonPush();
    }
    
    //--------------------------------------------
    void AquariumFishInfoStartEnd( EZTransition transition )
    {
        // The dog appears only in the player's own aquarium and only for a fish that allows bait.
        // It starts fully transparent and fades in over 0.5 s.
        if (AquariumPlay.bOtherPlayerEnterAquarium == false && catchedFishInfo.bIsPermissionBaitFish() == true )
        {
            aniTimeMachineDog = AnimationPlay.CreateAnimationPlay( PlayObjectRootGUI.shared, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE_DOG/SHOP_TIMEMACHINE_DOG.ANI", 3 );//3: SHOP_TIMEMACHINE_DOG_STAY
            aniTimeMachineDog.SetPosition( 0, 134 );
            aniTimeMachineDog.SetScale( 0.75f );
            aniTimeMachineDog.SetColor( new Color( 1, 1, 1, 0 ) );
            aniTimeMachineDog.UpdateAnimationRecursively();
            PlayObjectTransitionColor.CreateTransitionFadeIn( aniTimeMachineDog, 0.5f );
        }
        
        // Set whether or not the dog was created, which enables closing on outside taps.
        bStartOK = true;
    }
    
    void UIPanelBringInBackStart( EZTransition transition )
    {
        // Fades the dog over 1 s while the panel leaves; OnDestroy destroys it afterwards.
        if( aniTimeMachineDog != null )
            PlayObjectTransitionColor.CreateTransitionFadeOut( aniTimeMachineDog, 1f );
    }
    
    public void DestroyDelegate(EZTransition transition)
    {
        // Destroying the gameObject runs OnDestroy, which cleans up the play objects and input
        // delegate.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Yes-handler of the bite dialog. It locks the dialog first, then plays the dog's animation 2
    /// once and waits for its end. Without a dog, the lock is all that happens.
    /// </summary>
    bool deleCreateJURASSICBite()
    {
        SetFishBaitState( true );
        
        if( aniTimeMachineDog != null )
        {
            aniTimeMachineDog.SetAnimation( 2 );//2: SHOP_TIMEMACHINE_DOG_MAGIC
            aniTimeMachineDog.SetMaxLoopCnt( 1 );
            aniTimeMachineDog.playEndDelegate = deleTimeMachineDogAni;
        }
        return true;
    }
    void deleTimeMachineDogAni(PlayObjectBase obj)
    {
        // Acts only when the finished animation is this dog still on animation 2. It sends one
        // bite request as two single-element lists pairing the current tank with this fish's
        // serial.
        if( obj == aniTimeMachineDog && aniTimeMachineDog != null && aniTimeMachineDog.CurrAniIdx == 2 )
        {        
            List<ulong> arrVisitID = new List<ulong>();
            List<byte> arrAquariumIndex = new List<byte>();
            arrVisitID.Add( catchedFishInfo.sn );
            arrAquariumIndex.Add( (byte)AquariumPlay.shared.CurrAquariumIndex );
            MakeFishBitePacket.Process( arrAquariumIndex, arrVisitID );
        }
    }
    
    /// <summary>
    /// Public entry for the bite result, called from outside this class. It removes the fish with
    /// destination 255, closes the dialog and refreshes the totals.
    /// </summary>
    public void CreateJURASSICBiteResult()
    {
        AquariumPlay.shared.MoveFishResultApply( (byte)AquariumPlay.shared.CurrAquariumIndex, 255, catchedFishInfo.sn );
        SEUIManager.shared.RemoveAllControlObject( SEUIType.FishInfoDialog );

        AquariumPlay.shared.RefreshCurrentAquariumPlayTotalPoint();
        AquariumPlay.shared.RefreshCurrentAquariumPlayTotalFishCount();
    }
    
    public override void RemoveAllControlObject()
    {
        // Closing goes through the exit transition, and the lock stops further taps or buttons
        // during it.
        PanelFishInfo.StartTransition( UIPanelManager.SHOW_MODE.BringInBack );
        SetFishBaitState( true );
    }
    
    //--------------------------------------------
    protected override void Awake() {
        // shared and type are assigned before base.Awake runs.
        shared = this;
        type = SEUIType.FishInfoDialog;
        
        base.Awake();
    }

    void Update()
    {
        // The panel's world position is converted into play-object space because the image and
        // stars are not EZGUI children.
        Vector2 vPos = new Vector2( transform.position.x, transform.position.y );
        BF2Screen.UIAniPosToAniPos( ref vPos );

        if( fishInfoImage != null )
        {
            // In another player's aquarium the image moves 24 px right, to x offset 166 instead of
            // 142.
            float fOriginX = bOtherPlayerFishObject ? 24 : 0;
            fishInfoImage.SetPosition( vPos.x + 142 + fOriginX, vPos.y - 248 );
            fishInfoImage.UpdateAnimationRecursively();
        }
                    
        // Centers the star row on 354 (or 408): three stars start at 354 − 2 × 18 = 318 and sit at
        // 318, 354 and 390, 36 px apart.
        float fStarOriginX = bOtherPlayerFishObject ? 408 : 354;
        fStarOriginX -= ( aniLevelStars.Count - 1 ) * 18;
        
        for ( int i = 0; i < aniLevelStars.Count; ++i )
        {            
            if ( aniLevelStars[i] != null )
            {
                aniLevelStars[i].SetPosition( vPos.x + fStarOriginX + i * 36, vPos.y - 231 + 8 );
                aniLevelStars[i].UpdateAnimationRecursively();
            }
        }
    }
    
    void FixedUpdate()
    {
        // Refreshes the gauge every physics step, because happyTime can change while the dialog is
        // open.
        BF2TableElementData tableEleData = BF2Table.shared.GetElement_DATA(603000060);
        
        if( tableEleData != null )
        {
            SetCoinGauge( catchedFishInfo.happyTime, (tableEleData.datas[(int)catchedFishInfo.userFishInfo.grade] as TableElementDataInt).iValue );
        }
        
        // Same icon mapping as Values[0] in Init_SetUIs: MORPH, NORMAL, or any other state.
        FISH_STATE state = catchedFishInfo.GetFishState();
        if( state == FISH_STATE.MORPH )
        {
            btnFishInfoState.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_03") as Texture );            
        }
        else if( state == FISH_STATE.NORMAL )
        {
            btnFishInfoState.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_02") as Texture );            
        }
        else
        {
            btnFishInfoState.SetTextureByState( UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/aqua_ui02_01") as Texture );            
        }
    }

    //------------------------------------------------
    public bool touchBegin( Vector2 vLTPos, BF2Touch touch )
    {
        return false; // 터치이후의 이벤트 체크로 변경
    }   

    //-------------------------------------
    bool CheckBoundaryRectWithPointFromPlayObjectRootGUI( PlayObjectBase obj, Vector2 touchPos )
    {
        // A null object never matches.
        if( obj == null )
            return false;
        
        SERect rect;
        obj.GetBoundaryRect( out rect );
        // Shifts the boundary by (480, 320) to convert from play-object space into the touch space
        // used by CheckReleaseFishInfo.
        rect.SetRect( rect.left + 480, rect.top + 320, rect.right + 480, rect.bottom + 320 );
        return rect.PtInRect( touchPos );
    }

    //-------------------------------------
    void Start()
    {
        // Game time is slowed to almost zero while the three init steps run and set back to 1 at
        // the end of Start. The steps must stay in this order, since the later ones read controls
        // created by the earlier ones.
        Time.timeScale = 0.000001f;        
        Init_Window();        
        Init_SetUIs();
        Init_SetUIs_TextMeshPlay();
        
        // Cleared only after both init methods have read it, so a later dialog does not pick up
        // this fish.
        SEUIDialogOption.catchedFishInfo = null;
        
        bOtherPlayerFishObject = AquariumPlay.bOtherPlayerEnterAquarium;
        
        if( bOtherPlayerFishObject == true )
        {
            SetUIsOtherFish();
            // The give buttons stay hidden while this dialog is open; OnDestroy shows them again.
            AquariumPlay.shared.AquariumUIShared.ShowGiveButtons( false );
        }
        
        // Routes all touches through touchBegin while the dialog is alive; OnDestroy removes the
        // delegate with the same state key.
        InputControl.shared.ADD_DelegateMethod_Override_GUI( touchBegin, null, null, (int)EGUIControlState.ReceivedInputEventAllTouch );
        
        Time.timeScale = 1f;
    }
    
    protected override void OnDestroy()
    {
        // During application quit the cleanup below is skipped entirely.
        if( BF2Global.bOnApplicationQuit ) return;
        
        // These play objects live outside the EZGUI hierarchy, so they are destroyed here
        // explicitly.
        if( fishInfoImage != null )
            fishInfoImage.Destroy();
        
        if( aniTimeMachineDog != null )
            aniTimeMachineDog.Destroy();
        
        foreach (AnimationPlay ani in aniLevelStars)
        {
            if( ani != null )
                ani.Destroy();
        }
        
        if( txtRootPanel != null )
            txtRootPanel.Destroy();
        
        if ( bOtherPlayerFishObject == true && AquariumPlay.shared != null )
            AquariumPlay.shared.AquariumUIShared.ShowGiveButtons(true);

        InputControl.shared.DEL_DelegateMethod_Override_GUI( (int)EGUIControlState.ReceivedInputEventAllTouch );
        
        base.OnDestroy();
        // Cleared after base.OnDestroy so the static no longer points at a destroyed dialog.
        shared = null;
    }
}

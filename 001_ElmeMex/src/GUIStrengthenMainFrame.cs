/*
 * Runs the equipment upgrade screen. Show either reuses an existing GUIStrengthenMainFrame object
 * or builds a new one; a new one freezes the stage background, lays out labels, balances, buttons
 * and the inventory tabs, and starts a tutorial on first use. A touch on the run button checks the
 * slot, titanium and level rules and opens a confirm dialog; accepting it starts the donut gauge,
 * whose end callback sends the UpgradeItem request. ServerEventHandler records the UPGRADE_ITEM
 * result, then on the matching NOTIFY_INVENTORY_SLOT_UPDATED shows the success or failure popup
 * and flags the items for refresh. Leaving the screen either restores the background and runs
 * deleExit, or switches to the gacha screen.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;
using System.Collections.Generic;

public class GUIStrengthenMainFrame : BFPacketHandler
{
    public	float		fAngle;

    private PlayObjectPanel playObjectRootPanel;

    private SpritePlay sprMainDialog;
    private SETextMesh_Play txtDialogTitle;
    private SETextMesh_Play txtUpgradeNotice;

    private SETextMesh_Play txtStrengthenLevel;
    private SETextMesh_Play txtStrengthenSuccessPersent;
    /// <summary>
    /// Last computed success rate, already capped at 100; kept apart from the label because the
    /// confirm dialog reads this value.
    /// </summary>
    private float strengthenSuccessPersent = 0f;
    private SETextMesh_Play txtStrengthenAbility;

    private SpritePlay sprCoinBalance;
    private SETextMesh_Play txtCoinBalance;
    private SpritePlay sprTitaniumBalance;
    private SETextMesh_Play txtTitaniumBalance;

    private SpritePlay sprBackButton;
    private SpritePlay sprStrengthenRun;

    private AnimationPlay aniSwitchToGacha;

    private int persentValue = 0;

    public delegateClickButton deleStrengthen_Result;
    
    private GUIInventory_Tabs_InStrengthen inventoryStrengthen = null;
    private GUIDonutGaugeMain donutGaugeMain = null;
    
    /// <summary>
    /// Called after the background is restored on a normal exit; when switching to the gacha screen
    /// it is passed on instead of being called.
    /// </summary>
    private delegateClickButton deleExit = null;
    
    /// <summary>
    /// Holds the exit confirmation opened by BackPressed; OnExitNO clears it.
    /// </summary>
    private GUIGlobalDialog closeDialog = null;
    
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy unless the application is quitting.
    /// </summary>
    public static GUIStrengthenMainFrame shared = null;
    
    /// <summary>
    /// Set by Show only when a new frame is built and the tutorial is still incomplete; the
    /// slot-update handler then moves the tutorial to its complete state.
    /// </summary>
    public bool bTutorialMode = false;
    public StrengthenTutorial strengthenTutorial = null;
    
    /// <summary>
    /// Set after each upgrade result popup; RefreshStrengthenItems(false) acts only while this is
    /// true, and clears it.
    /// </summary>
    public bool bNeedRefreshStrengthenItems = false;
	public bool bEffectStrengthenRun = false;

    /// <summary>
    /// Optional callback invoked each time the run button opens an upgrade confirmation dialog.
    /// </summary>
    public delegateClickButton deleClickRunButton;

    public PlayObjectPanel GetParentPanel()
    {
        return playObjectRootPanel;
    }

	public SpritePlay GetStrengthenRunButton()
	{
		return sprStrengthenRun;
	}

    public GUIInventory_Tabs_InStrengthen GetInventoryTabsInStrengthen()
    {
        return inventoryStrengthen;
    }
    
    #region [ Create & Destroy ]
    /// <summary>
    /// If an object named GUIStrengthenMainFrame already exists, only its exit delegate is replaced
    /// and it is returned as is, so the layout, sound and tutorial are not redone. Time.timeScale
    /// is reset to 1 in both cases.
    /// </summary>
    public static GUIStrengthenMainFrame Show(delegateClickButton deleExit_)
    {
        Time.timeScale = 1f;

        GUIStrengthenMainFrame returnUI = null;
        
        GameObject go_ = GameObject.Find("GUIStrengthenMainFrame");
        if(go_ != null)
        {
            returnUI = go_.GetComponent<GUIStrengthenMainFrame>();
            returnUI.deleExit = deleExit_;
            return returnUI;
        }
        
        go_ = new GameObject("GUIStrengthenMainFrame");
        returnUI = go_.AddComponent<GUIStrengthenMainFrame>();
        
        returnUI.Init_BackgroundStaticImage();
        returnUI.Init_UIs();
        returnUI.deleExit = deleExit_;

        SESoundManager.shared.PlayClip(enSoundType.NPC, 55);
        
        // SwitchShowTutorialStrengthen is evaluated only when the tutorial is still incomplete,
        // because && short-circuits.
        if(UserProfileInfo.shared.bIsTutorialComplete_STRENGTHEN == false
            && UserProfileInfo.shared.SwitchShowTutorialStrengthen() == true)
        {
            returnUI.strengthenTutorial = new GameObject("StrengthenTutorial").AddComponent<StrengthenTutorial>();
            
            returnUI.bTutorialMode = true;
        }
        
        return returnUI;
    }
    #endregion

    void Init_UIs()
    {		
        // The panel is offset from screen center by (12, 20); the widget positions below are set
        // with SetPosition under this panel.
        playObjectRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared, "playObjectRootPanel");
		playObjectRootPanel.SetWorldPosition(BF2Screen.center.x + 12f, BF2Screen.center.y + 20f);
		SpritePlay.CreateEntireImage(playObjectRootPanel);
        sprMainDialog = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ISP", 0);
		sprMainDialog.SetPosition(-13f, -19f);
		
		txtDialogTitle = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405040110U);
		txtDialogTitle.SetPosition(-4f, -260f);
		txtDialogTitle.SetCenterAlignment();

		txtUpgradeNotice = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020050U);
		txtUpgradeNotice.SetPosition(-177f, -176f);
		txtUpgradeNotice.SetCenterAlignment();

        txtStrengthenLevel = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020070U);
		txtStrengthenLevel.SetPosition(-280f, 74f);
		txtStrengthenLevel.SetCenterAlignment();
        // Each label gets a zero placeholder here and is then hidden by HideStrengthenEquipPole
        // until an item is shown.
        SetStrengthenLevel(0);

        txtStrengthenSuccessPersent = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020080U);
		txtStrengthenSuccessPersent.SetPosition(-86f, 74f);
		txtStrengthenSuccessPersent.SetCenterAlignment();
        SetStrengthenSuccessPersent(0f);

        txtStrengthenAbility = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020060U);
		txtStrengthenAbility.SetPosition(-177f, 176f);
		txtStrengthenAbility.SetCenterAlignment();
        SetStrengthenAbility(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE, 0, 0);

		aniSwitchToGacha = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "GACHA_ROBOT/SHOP_GACHA.ANI", 3);
		aniSwitchToGacha.bEndAnimation = true;
		aniSwitchToGacha.SetScale(-1f, 1f);
		aniSwitchToGacha.SetPosition(-382f, -240f);
		aniSwitchToGacha.CreateText(405040240U);
		aniSwitchToGacha.GetTextMesh_Play().SetPosition(0f, 55f);
		aniSwitchToGacha.GetTextMesh_Play().linkTrackIndex = -1;
		aniSwitchToGacha.GetTextMesh_Play().SetScale(-1f, 1f);

		sprBackButton = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ISP", 1);
		sprBackButton.SetPosition(352f, -254f);
		
        sprStrengthenRun = GUIHelperClass.CreateButton(playObjectRootPanel, enGUI_GLOBAL_DIALOG_BTN.YES, 405010030U);
		sprStrengthenRun.SetPosition(260f, 210f);
		sprStrengthenRun.SetScale(0.63f, 0.62f);
        // 버튼 크기를 줄였기 때문에 글씨를 크게 보이기 위해서 확대
        sprStrengthenRun.GetTextMesh_Play().SetScale(1.2f);
        
        sprCoinBalance = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 1);
		sprCoinBalance.SetPosition(12f, 201f);
        sprCoinBalance.SetScale(0.7f);

        txtCoinBalance = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405040070U);
		txtCoinBalance.SetLeftCenterAlignment();
		txtCoinBalance.SetPosition(48f, 203f); 
        SetRefreshInventoryCoin();
		
		sprTitaniumBalance = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 2);
		sprTitaniumBalance.SetPosition(8f, 227f);
        sprTitaniumBalance.SetScale(0.7f);

        txtTitaniumBalance = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405040070U);
		txtTitaniumBalance.SetLeftCenterAlignment();
		txtTitaniumBalance.SetPosition(48f, 227f);
        SetRefreshInventoryTitanium();
                
        Init_Infos(playObjectRootPanel);	// 값이 들어가는 UI
        // The level, rate and ability labels stay hidden until ShowStrengthenEquipPole is called
        // with a level of 0 or more.
        HideStrengthenEquipPole();

        playObjectRootPanel.UpdateAnimationRecursively();
    }

    void SetStrengthenLevel(int level)
    {
        txtStrengthenLevel.textMesh.SetAppendFormatInTable(0, new object[]{ level });
    }

    void SetStrengthenSuccessPersent(float persent)
    {
        txtStrengthenSuccessPersent.textMesh.SetAppendFormatInTable(0, new object[]{ persent });
    }

    /// <summary>
    /// Both strings receive the same two values in swapped order: the default string gets
    /// (tensionSubtract, throwLength), a reel's string gets (throwLength, tensionSubtract). The
    /// chosen result replaces the label text.
    /// </summary>
    void SetStrengthenAbility(enTABLE_EQUIP_SUB enTableEquip, int tensionSubtract, int throwLength)
    {
        string strParam = BF2Table.shared.GetElement_STRING(405020060U).AppendFormat(0, new object[]{ tensionSubtract, throwLength });
        if(enTableEquip == enTABLE_EQUIP_SUB.EQUIP_REEL)
            strParam = BF2Table.shared.GetElement_STRING(405020065U).AppendFormat(0, new object[]{ throwLength, tensionSubtract });

        txtStrengthenAbility.textMesh.SetText(strParam);
    }

    void Init_Infos(PlayObjectPanel parentPanel)
    {
        // The inventory tabs are built from the user's item tabs plus three buy tabs.
        inventoryStrengthen = new GUIInventory_Tabs_InStrengthen(parentPanel
            , UserInventoryInfo.shared.GetInvenInfoItemTabs()
            , UserInventoryInfo.shared.GetBuyTab2()
            , UserInventoryInfo.shared.GetBuyTab3()
            , UserInventoryInfo.shared.GetBuyTab4());

        inventoryStrengthen.SetInitTitanium();

        // 강화하는 그래프 표시
        donutGaugeMain = new GUIDonutGaugeMain();
    }
    
    void Init_BackgroundStaticImage()
    {
        BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode(0f, this);			
    }

    void SetStaticImageModeComplete()
    {
		// and do nothing
    }

    /// <summary>
    /// Serves as the Yes handler of the close dialog and is also called directly when switching to
    /// the gacha screen. On a normal exit it only starts restoring the background and stops NPC
    /// clip 55 if it is playing; the object is destroyed later in UnSetStaticImageModeComplete.
    /// When bSwitch is true it destroys the object at once instead.
    /// </summary>
    bool OnExit()
    {
        if(bSwitch == false)
        {
            BF2Stage.shared.GetCurrentMap().stageTransform.UnSetStaticImageMode(0f, this);
            
            SESoundInfo soundInfo = SESoundTable.shared.GetSoundInfo(enSoundType.NPC, 55);
            if(SESoundManager.shared.isPlaying(soundInfo) == true)
            {
                SESoundManager.shared.StopClip(enSoundType.NPC, 55);
            }

        }
        else
        {
            DestroyImmediate(gameObject);
        }
         
        if(strengthenTutorial != null)
            strengthenTutorial.DestroyTutorial();
        
        return true;
    }
    /// <summary>
    /// No handler of the close dialog; it only drops the dialog reference.
    /// </summary>
    bool OnExitNO()
    {
        closeDialog = null;
        return true;
    }
    
    void UnSetStaticImageModeComplete()
    {
        DestroyImmediate(gameObject);	// immediate로 안하면, shared 에 새로 만든 UI의 shared(GUIStrengthenMainFrame.Show)가 들어가고, 인벤토리, 링크 버튼이 동작 하지 않는다.
        
        // deleExit is skipped when switching, because TouchProcess already handed it to
        // GUIGachaMachine.Create.
        if(bSwitch == false && deleExit != null)
            deleExit();
    }
    
    /// <summary>
    /// Set only by the gacha switch in TouchProcess; it decides whether OnExit destroys the object
    /// at once and whether deleExit runs.
    /// </summary>
    bool bSwitch = false;
    
    public void SetRefreshInventoryCoin()
    {
        // Formatted with "n0", so 12345 shows as 12,345 under a culture that uses comma
        // separators.
        txtCoinBalance.textMesh.SetText(UserProfileInfo.shared.GetCoin().ToString("n0"));    
    }

    public void SetRefreshInventoryTitanium()
    {
        txtTitaniumBalance.textMesh.SetText(UserProfileInfo.shared.GetTitanium().ToString("n0"));
    }

    public void SetOnItemSlot(uint itemID_, int upgradeLevel_)
    {
        inventoryStrengthen.SetOnItemSlot(itemID_, upgradeLevel_);
    }

    /// <summary>
    /// The gauge starts from the slotted item's current enchant count, and the upgrade request is
    /// sent from the gauge's end callback.
    /// </summary>
    void OnStrengthenStart(bool bLuckyFeather, Color targetColor)
    {
        donutGaugeMain.OnStart(inventoryStrengthen.GetInvenStrengthenEquipSlot().invenItem.enchantCount, bLuckyFeather, targetColor, new CloseDialog_End(deleStrengthenDonutEnd));
    }

    void deleStrengthenDonutEnd()
    {
        // requestSend_UpgradeItemRun receives a connection flag and shows an error dialog when
        // that flag is false.
        Request(requestSend_UpgradeItemRun);
    }

    void OffStrengthenEnd()
    {
        donutGaugeMain.OnEnd();
    }

    /// <summary>
    /// While this is true, BackPressed swallows the back press without acting.
    /// </summary>
    public bool IsStrengthenState()
    {
        return donutGaugeMain.IsStrengthen();
    }
    
    /// <summary>
    /// Refreshes both balances after a purchase in a tab. In tutorial mode it also shows the robot
    /// and, in the EXPLAIN state, the drag-and-drop hint.
    /// </summary>
    public void deleBuyTab_InStrengthen(bool buyItem)
    {
        SetRefreshInventoryCoin();
        SetRefreshInventoryTitanium();
        
        if(bTutorialMode == true && strengthenTutorial != null)
        {
            strengthenTutorial.ShowStrengthenROBOT();
            
            if(GUIStrengthen_TutorialState_Base.enStateType == TUTORIAL_STRENGTHEN_STATE.EXPLAIN)
                (strengthenTutorial.GetGUIStrengthen_TutorialState_Base() as GUIStrengthen_TutorialState_ExplainStart).ShowAniDragAndDropItem();
        }
    }

    /// <summary>
    /// Checks the gacha switch, the back button and the run button in that order. A rejected run
    /// returns false even though a dialog was shown, and this includes the titanium-shortage
    /// branch, which falls through to the final return. The gacha switch is ignored while a
    /// strengthen tutorial exists.
    /// </summary>
    public bool TouchProcess(Vector2 vLTPos, BF2Touch touch)
    {
        // 게차머신 선택
       if(aniSwitchToGacha.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true && StrengthenTutorial.shared == null) 
        {
			// bSwitch must be set before OnExit runs, so that OnExit destroys the frame
			// immediately instead of restoring the background.
			bSwitch = true;
            OnExit();
            GUIGachaMachine.Create(deleExit);
			return true;
        }
        // 종료 버튼
        else if(sprBackButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true) 
        {
            BackPressed();
			return true;
        }
        else if(sprStrengthenRun.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
        {
            // 티타늄이 0개이고 슬롯이 비어 있음
            if(inventoryStrengthen.IsEmptyStrengthenEquipSlot() == true && UserProfileInfo.shared.GetTitanium() <= 0)
            {
                // 405060140	"장비 강화에는 @y_1번 슬롯과 티타늄이 모두 필요합니다"
                GUIGlobalDialog.Create_Confirm(null).Show(405060140U);
                return false;
            }
            // 슬롯이 비어 있음
            else if(inventoryStrengthen.IsEmptyStrengthenEquipSlot() == true)
            {
                // 405060150	"장비 강화에는 @y_1번 슬롯의 장비가 필요합니다"
                GUIGlobalDialog.Create_Confirm(null).Show(405060150U);
                return false;
            }
            // 티타늄이 0개임
            else if(UserProfileInfo.shared.GetTitanium() <= 0)
            {
                // 405060160	"장비 강화에는 티타늄이 필요합니다"
                GUIGlobalDialog.Create_Confirm(null).Show(405060160U);
                return false;
            }
            // 최대 레벨임
            int strengthenLevel = inventoryStrengthen.GetInvenStrengthenEquipSlot().invenItem.enchantCount;
            // The cap is checked against the current enchant count, so an item at 14 can still be
            // upgraded once more.
            if(strengthenLevel >= 15)
            {
                // 405060130	"장비 강화가 이미 최대로 진행되었습니다."
                GUIGlobalDialog.Create_Confirm(null).Show(405060130U);
                return false;
            }

            // The cost for the current level is looked up before the feather checks, but it is
            // used only in the shortage branch.
            int needTitanium = inventoryStrengthen.GetStrengthenNeedTitaniumCount(strengthenLevel);
            // 티타늄 10개, Lucky feather 사용시 10강 제한 경고 메시지
            if(strengthenLevel >= 10 && inventoryStrengthen.bIsLuckyFeather() == true)
            {
                // 405060170	"장비 강화가 10회 이상일 경우 1티타늄으로 강화 가능합니다."
                GUIGlobalDialog.Create_Confirm(null).Show(405060170U);
                // The feather slot is cleared after the warning and the upgrade does not start on
                // this press; the next press proceeds without a feather.
                inventoryStrengthen.GetInvenLuckyFeatherSlot().Clear();
            }
            // 금색 강화석, Gold Lucky Feather 사용시 10강 제한 경고 메시지
            else if(strengthenLevel < 10 && inventoryStrengthen.bIsGoldenFeather() == true)
            {
                // 405060180	"장비 강화가 10회 미만일 경우 10티타늄으로 강화 가능합니다."
                GUIGlobalDialog.Create_Confirm(null).Show(405060180U);
                inventoryStrengthen.GetInvenLuckyFeatherSlot().Clear();
            }
            // 가진 재화가 모자람
            else if(needTitanium > UserProfileInfo.shared.GetTitanium())
            {
                // itemLevel is the first level of the band the next upgrade falls in: enchant 0 to
                // 4 gives 1, 5 to 9 gives 6, 10 and above gives 11. For example, enchant 7 means
                // next level 8, so itemLevel is 6. Yes on the dialog opens the titanium category.
                int itemLevel = 1;
                if((strengthenLevel+1) >= 11)
                    itemLevel = 11;
                else if((strengthenLevel+1) >= 6)	// 등급 언락 체크
                    itemLevel = 6;
                
                // 405070110	"티타늄이 부족합니다.
                string strDialogParam = BF2Table.shared.GetElement_STRING(405070110U).AppendFormat(0, new object[]{itemLevel, needTitanium});
                GUIGlobalDialog.Create_YesNo(deleTitaniumCategoryOn, null).Show(405070110U, strDialogParam);
            }
            else
            {
                // 강화석, 강화석 Lv.15 사용시 강화하시겠습니까? 체크
                if(strengthenLevel > 10)
                {
                    // Above level 10, an empty feather slot gets a different confirmation without
                    // the success rate. At exactly 10, or with a feather present, the rate dialog
                    // below is used.
                    if(inventoryStrengthen.GetInvenLuckyFeatherSlot() == null
                        || inventoryStrengthen.GetInvenLuckyFeatherSlot().GetID() <= 0)
                    {
                        GUIGlobalDialog.Create_YesNo(deleStrengthenOK, deleStrengthenNO).Show(405070090U);
                        if(deleClickRunButton != null) 
                            deleClickRunButton();

                        return true;
                    }
                }
                // strengthenSuccessPersent is the value cached by ShowStrengthenEquipPole or
                // PlusFeatherStrengthenPersent.
                string strDialogParam = BF2Table.shared.GetElement_STRING(405070080U).AppendFormat(0, new object[]{strengthenSuccessPersent});
                GUIGlobalDialog.Create_YesNo(deleStrengthenOK, deleStrengthenNO).Show(405070080U, strDialogParam);
                if(deleClickRunButton != null) 
                    deleClickRunButton();
                
                return true;
            }
        }
        return false;
    }	
    
    bool deleTitaniumCategoryOn()
    {
        inventoryStrengthen.deleOpenCategoryTitanium();
		return true;
    }

    bool deleStrengthenOK()
    {
        // Only FULL (with a feather) and NOT_LUCKYFEATHER start the gauge; any other state does
        // nothing but still returns true.
        enSTRENGTHEN_STARTSTATE startState = inventoryStrengthen.CheckIsStrengthenItem();
        if(startState == enSTRENGTHEN_STARTSTATE.FULL)
            OnStrengthenStart(true, inventoryStrengthen.GetStrengthenEquipLevelColor());
        else if(startState == enSTRENGTHEN_STARTSTATE.NOT_LUCKYFEATHER)
            OnStrengthenStart(false, inventoryStrengthen.GetStrengthenEquipLevelColor());

		return true;
    }

    /// <summary>
    /// Clears the inventory's bStrengthenUITouchProcess flag, as the result handlers do after an
    /// upgrade finishes.
    /// </summary>
    bool deleStrengthenNO()
    {
        inventoryStrengthen.bStrengthenUITouchProcess = false;

		return true;
    }
    
	/// <summary>
	/// Returns false only when MainShopCategoryUI is open, leaving the back press to it. While the
	/// gauge runs or another dialog is showing, it returns true without acting; otherwise it opens
	/// the exit confirmation, whose Yes runs OnExit.
	/// </summary>
	bool BackPressed()
	{
        // 게차머신쪽이 최우선
        if(MainShopCategoryUI.shared != null)
            return false;

        // 강화 실행 중
        if(IsStrengthenState() == true)
			return true;
		
		if(GUIGlobalDialog.bIsShowingDialog() == false)
		{
            closeDialog = GUIGlobalDialog.Create_YesNo(OnExit, OnExitNO);
			closeDialog.Show(405070100U);
		}
		
        return true;
    }

    /// <summary>
    /// A negative nextStrengthenLevel leaves everything untouched. The level indexes both the
    /// item's range data and the rate table. The rate is the profile ItemUpgrade bonus plus the
    /// table value plus the feather bonus, capped at 100: 5 + 40 + 10 gives 55, while 60 + 50 + 0
    /// gives 100. The range's iMin and iMax become tensionSubtract and throwLength.
    /// </summary>
    public void ShowStrengthenEquipPole(enTABLE_EQUIP_SUB enTableEquip,  int nextStrengthenLevel, BF2TableElementData eleStrengthenData, int plusFeatherPersent)
    {
        if(nextStrengthenLevel >= 0)
        {
            txtStrengthenLevel.Active();
            txtStrengthenSuccessPersent.Active();
            txtStrengthenAbility.Active();

            TableElementDataRangeInt rangeData = eleStrengthenData.datas[nextStrengthenLevel] as TableElementDataRangeInt;

            TableElementDataInt persentData = BF2Table.shared.GetElement_DATA(603000130U).datas[nextStrengthenLevel] as TableElementDataInt;

            // The label shows the next level one-based, so index 3 displays as 4.
            SetStrengthenLevel(nextStrengthenLevel + 1);
            SetStrengthenSuccessPersent(Mathf.Min(UserProfileInfo.shared.GetBonusEquipValueByLevel().ItemUpgrade + persentData.iValue + plusFeatherPersent, 100f));
            strengthenSuccessPersent = Mathf.Min(UserProfileInfo.shared.GetBonusEquipValueByLevel().ItemUpgrade + persentData.iValue + plusFeatherPersent, 100f);

            SetStrengthenAbility(enTableEquip, rangeData.iMin, rangeData.iMax);
        }
    }

    public void HideStrengthenEquipPole()
    {
        txtStrengthenLevel.InActive();
        txtStrengthenSuccessPersent.InActive();
        txtStrengthenAbility.InActive();
    }

    /// <summary>
    /// Recomputes only the rate for a new feather bonus, using the same formula and cap as
    /// ShowStrengthenEquipPole; visibility, level and ability are left unchanged.
    /// </summary>
    public void PlusFeatherStrengthenPersent(int nextStrengthenLevel, int plusFeatherPersent)
    {
        TableElementDataInt persentData = BF2Table.shared.GetElement_DATA(603000130U).datas[nextStrengthenLevel] as TableElementDataInt;

        SetStrengthenSuccessPersent(Mathf.Min(UserProfileInfo.shared.GetBonusEquipValueByLevel().ItemUpgrade + persentData.iValue + plusFeatherPersent, 100f));
        strengthenSuccessPersent = Mathf.Min(UserProfileInfo.shared.GetBonusEquipValueByLevel().ItemUpgrade + persentData.iValue + plusFeatherPersent, 100f);
    }

    #region [ MonoBehaviour methods ]
    /// <summary>
    /// Runs inside AddComponent in Show, so shared points at the new frame before Init_UIs runs.
    /// The back handler is registered under a key that OnDestroy uses to remove it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        shared = this;
        
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, -59999);
    }

    override protected void OnDestroy()
    {
        // On application quit none of the teardown runs, base.OnDestroy included.
        if(BF2Global.bOnApplicationQuit == true)
			return;

        base.OnDestroy();

        // Stops the donut gauge before the panel is destroyed.
        OffStrengthenEnd();

        if(playObjectRootPanel != null)
        {
            playObjectRootPanel.Destroy();
            playObjectRootPanel = null;
        }

        // 강화에서 인벤은 GUIStrengthenMainFrame통하지 않아서 GUIInventoryMainFrame 처럼 소멸자 불려야 함.
        
        if(inventoryStrengthen != null)
        {
            inventoryStrengthen.Clear();
            inventoryStrengthen = null;
        }
        
        shared = null;
        
        InputControl.shared.DEL_DelegateMethod_BackPressed(-59999);
    }

    /// <summary>
    /// Redraws the gauge every physics step once Init_Infos has created it.
    /// </summary>
    void FixedUpdate()
    {
        // 강화시 도넛 그래프 회전
        if(donutGaugeMain != null)
            donutGaugeMain.DrawGauge();
    }
    #endregion

    #region [ Send Packet ]
    /// <summary>
    /// When bConnect is false, an error dialog is shown and false is returned. Otherwise a waiting
    /// indicator for UPGRADE_ITEM is pushed, and the equipment's real tab and slot are sent cast to
    /// bytes, together with the feather slot's tab and slot when a feather is present.
    /// </summary>
    bool requestSend_UpgradeItemRun(bool bConnect)
    {
        if(bConnect == true)
        {
            // 장비 강화

            // 1. 강화시킬 슬롯 정보
            InventoryItemSlot strengthenSlot = inventoryStrengthen.GetInvenStrengthenEquipSlot();
            InventoryItemSlot luckyFeatherSlot = inventoryStrengthen.GetInvenLuckyFeatherSlot();

            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.UPGRADE_ITEM);

            if(luckyFeatherSlot == null || luckyFeatherSlot.GetID() <= 0)
            {
                //강화시도 도구 슬롯이 비어있으면 255로 보낸다.
                BFProxyServer.shared.Server.Me.UpgradeItem(
                    (byte)strengthenSlot.invenItem.realTab
                    , (byte)strengthenSlot.invenItem.realSlot
                    , 255
                    , 255);
            }
            else
            {
                BFProxyServer.shared.Server.Me.UpgradeItem(
                    (byte)strengthenSlot.invenItem.realTab
                    , (byte)strengthenSlot.invenItem.realSlot
                    , (byte)luckyFeatherSlot.invenItem.realTab
                    , (byte)luckyFeatherSlot.invenItem.realSlot);
            }
            return true;
        }
        
        GUIGlobalDialog.Create_Confirm(null).Show(401060290U);
        
        return false;
    }
    #endregion
    
    #region [ Receive Packet ]
    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, System.Object param1, System.Object param2)
    {
        // Base handling runs first; bWaitingResponse, read and cleared below, belongs to the base
        // handler.
        base.ServerEventHandler(code, retCode, param1, param2);

        switch(code)
        {
            case NOTIFY_EVENT_CODE.UPGRADE_ITEM:
            {
                // Each waiting request is handled once. On success retCode is 0 and param1 holds
                // whether the upgrade worked; this is stored for the later slot update.
                if(bWaitingResponse == true)
                {
                    bWaitingResponse = false;
                    if(retCode == 0 && param1 != null)
                    {
                        bResponseUpgradeItem = true;
                        bSuccessUpgradeItem = (bool)param1;

                        UserInvenItem mainSlotItem = inventoryStrengthen.GetInvenStrengthenEquipSlot().invenItem;
                        // A failure at enchant 10 or below, or above 10 with item 505020010 in the
                        // feather slot, shows the failure popup right away with bKeepEnchant true.
                        // It also clears bResponseUpgradeItem, so the following slot update is
                        // ignored. Other outcomes wait for NOTIFY_INVENTORY_SLOT_UPDATED.
                        if(bSuccessUpgradeItem == false && mainSlotItem.enchantCount <= 10)
                        {
                            bResponseUpgradeItem = false;
                            OnFailedStrengthenImage(mainSlotItem.GetID(), mainSlotItem.enchantCount, true);

                            bNeedRefreshStrengthenItems = true;
                            inventoryStrengthen.bStrengthenUITouchProcess = false;
                        }
                        else if(bSuccessUpgradeItem == false && mainSlotItem.enchantCount > 10)
                        {
                            InventoryItemSlot luckyFeatherSlot = inventoryStrengthen.GetInvenLuckyFeatherSlot();
                            if(luckyFeatherSlot != null && luckyFeatherSlot.GetID() == 505020010U)
                            {
                                bResponseUpgradeItem = false;
                                OnFailedStrengthenImage(mainSlotItem.GetID(), mainSlotItem.enchantCount, true);

                                bNeedRefreshStrengthenItems = true;
                                inventoryStrengthen.bStrengthenUITouchProcess = false;
                            }
                        }
                    }
                    else
                    {
                        bResponseUpgradeItem = false;
                        GUIGlobalDialog.Create_Confirm(null).Show(401060290U);
                    }
                }
                break;
            }
            // 강화 연출 -> 강화 성공 / 실패
            case NOTIFY_EVENT_CODE.NOTIFY_INVENTORY_SLOT_UPDATED:
            {
                // Acts only when an UPGRADE_ITEM result left bResponseUpgradeItem set to true.
                if(param1 == null)
                    return;
				
				if(bResponseUpgradeItem == false)
					return;

                //GUIStrengthen_TutorialState_Complete Function을 사용하기 위함.
                if(bTutorialMode == true)
                    strengthenTutorial.SetActionState(new GUIStrengthen_TutorialState_Complete());

                List<InvenInfo> invenLists = param1 as List<InvenInfo>;

                UserInvenItem mainInvenSlot = inventoryStrengthen.GetInvenStrengthenEquipSlot().invenItem;

                // Only the entry whose tab and slot match the upgraded item counts. The popup uses
                // the server's item code and new level, with bKeepEnchant false on failure. If no
                // entry matches, the flag stays set for a later update.
                foreach(InvenInfo temp in invenLists)
                {
                    if(temp.m_invenNum == mainInvenSlot.realTab
                        && temp.m_slotNum == mainInvenSlot.realSlot)
                    {
                        bResponseUpgradeItem = false;
                        if(bSuccessUpgradeItem == true)
                        {
                            OnSuccessStrengthenImage(temp.m_itemCode, temp.m_upgradeLevel);
                        }
                        else
                        {
                            OnFailedStrengthenImage(temp.m_itemCode, temp.m_upgradeLevel, false);
                        }

                        bNeedRefreshStrengthenItems = true;
                        inventoryStrengthen.bStrengthenUITouchProcess = false;

                        return;
                    }
                }
                break;
            }

            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
            {
                // A dropped connection stops the wait, so a late UPGRADE_ITEM reply is ignored.
                bWaitingResponse = false;
                break;
            }
        }
    }
    
    /// <summary>
    /// True while a result still needs the slot update to show its popup; cleared once a popup is
    /// shown or on an error reply.
    /// </summary>
    bool bResponseUpgradeItem = false;
    bool bSuccessUpgradeItem = false;
    
    public void OnSuccessStrengthenImage(uint id_, int strengthenLevel)
    {
        GUISuccessStrengthen.Show(null, id_, strengthenLevel);
    }

    public void OnFailedStrengthenImage(uint id_, int strengthenLevel, bool bKeepEnchant)
    {
        GUIFailedStrengthen.Show(null, id_, strengthenLevel, bKeepEnchant);
    }

    #endregion
    
    public void RefreshStrengthenItems()
    {
        RefreshStrengthenItems(false);
    }

    /// <summary>
    /// The parameterless overload refreshes only when a result has set bNeedRefreshStrengthenItems;
    /// passing true forces a refresh. Either way the flag ends up false.
    /// </summary>
    public void RefreshStrengthenItems(bool bPassed)
    {
        if(bNeedRefreshStrengthenItems == true || bPassed == true)
        {
            inventoryStrengthen.RefreshStrengthenItems();
            bNeedRefreshStrengthenItems = false;
        }
    }
}

/*
 * Builds a fade-in panel for a locked world-map stage and offers two ways in: clear the previous
 * stage or buy the map. Awake creates every widget once, hides the panel and registers the touch
 * and back handlers under key 308, which OnDestroy removes. Show fills the widgets from
 * WorldMapSelect.shared.tableSelectedStage and fades alpha from 0 to 1, and input is ignored until
 * alpha reaches 1. If the map is not owned, a tap on the map sprite leads through dialogs either
 * to a premium in-app purchase after a login check or to BuyMap's currency checks and server
 * purchase. Both success paths hide the panel, unselect the stage and set
 * WorldMapManager.preSelectStageID.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using Facebook.MiniJSON;

public class GUIWorldMapLockInfos : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, except when the application is quitting.
    /// </summary>
    public static GUIWorldMapLockInfos shared = null;
    void Awake()
    {
        shared = this;

        // The panel is parented to GUIWorldMapCustum.shared, so that instance is expected to be
        // assigned before this Awake runs.
        panel = PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);

        textMapName = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
        textMapName.SetPosition(37, 17);

        // A divider from x 0 to 960 at y 90, opaque white at the left fading to transparent at the
        // right; the panel keeps it, so no field holds it.
        Vector3[] linePos = new Vector3[2];
        linePos[0] = new Vector2(0, 90);
        linePos[1] = new Vector2(960, 90);

        Color[] lineColor = new Color[2];
        lineColor[0] = new Color(1f, 1f, 1f, 1f);
        lineColor[1] = new Color(1f, 1f, 1f, 0f);
        
        LinePlay line = LinePlay.CreateLinePlay(panel, linePos, lineColor);


        // Star animations are only scaled here, because their x positions depend on the stage
        // name's width, which is known only in Show.
        for (int i = 0; i < aniStageStars.Length; i++)
        {
            aniStageStars[i] = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 0);
            aniStageStars[i].SetScalePixelByWidth(45);
        }

        // Frames 0, 1 and 2 of the same sprite file serve as the locker, the map and the check
        // mark; the check mark is placed over one of the first two in Show.
        sprLocker = SpritePlay.CreateSpritePlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_LOCAL_CHECKING.ISP", 0);
        sprLocker.SetPosition(275, 270);

        // A child of sprLocker, so (0, 110) is an offset from the sprite rather than a panel
        // position.
        textLock = SETextMesh_Play.CreateTextMeshPlay(sprLocker, 402040460);
        textLock.textMesh.SetAnchor(TextAnchor.MiddleCenter);
        textLock.textMesh.SetAlignment(TextAlignment.Center);
        textLock.SetPosition(0, 110);

        sprMap = SpritePlay.CreateSpritePlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_LOCAL_CHECKING.ISP", 1);
        sprMap.SetPosition(685, 270);

        textMap = SETextMesh_Play.CreateTextMeshPlay(sprMap, 402040480);
        textMap.textMesh.SetAnchor(TextAnchor.MiddleCenter);
        textMap.textMesh.SetAlignment(TextAlignment.Center);
        textMap.SetPosition(0, 110);

        sprCheck = SpritePlay.CreateSpritePlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_LOCAL_CHECKING.ISP", 2);
        sprCheck.gameObject.SetActive(false);

        textExplain1 = SETextMesh_Play.CreateTextMeshPlay(panel, 402020020);
        textExplain1.SetLeftUpAlignment();
        textExplain1.SetPosition(50, 442);
        textExplain2 = SETextMesh_Play.CreateTextMeshPlay(panel, 402020030);
        textExplain2.SetLeftUpAlignment();
        // Placed 15 below textExplain1's bottom edge, using textExplain1's size at creation; the
        // offset is computed only here.
        textExplain2.SetPosition(50, textExplain1.GetPosition().y + textExplain1.GetSize().y + 15);

        sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
        sprBack.SetPosition(885, 50);

        panel.gameObject.SetActive(false);

        // The key 308 is the same one OnDestroy passes to remove both handlers.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 308);
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 308);
    }

    PlayObjectPanel panel;

    SETextMesh_Play textMapName;

    SpritePlay sprLocker;
    SpritePlay sprMap;
    SpritePlay sprCheck;

    SETextMesh_Play textExplain1;
    SETextMesh_Play textExplain2;
    SpritePlay sprBack;

    SETextMesh_Play textLock;
    SETextMesh_Play textMap;

    AnimationPlay[] aniStageStars = new AnimationPlay[5];
    
    
    /// <summary>
    /// Yes runs BuyMap. The coin price is formatted into the message when it is above 0, otherwise
    /// the titanium price is, e.g. BuyPrice 0 and BuyTitanium 30 shows the second message with 30.
    /// It returns true, so it can also serve as the No callback of the premium dialog.
    /// </summary>
    bool ShowDialog_BuyMap()
    {
        GUIGlobalDialog messageBox = GUIGlobalDialog.Create_YesNo(BuyMap, null);
        if (WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyPrice > 0)
        {
            messageBox.Show(401070290);
            messageBox.text.textMesh.SetAppendFormatInTable(0, WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyPrice);
        }
        else
        {
            messageBox.Show(401070291);
            messageBox.text.textMesh.SetAppendFormatInTable(0, WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyTitanium);
        }

        return true;
    }

    /// <summary>
    /// Does nothing and returns false while the panel is inactive or still fading.
    /// </summary>
    bool BackPressed()
    {
        if (CheckInputEnable() == false)
            return false;

        BF2Sound.PlayButtonPush();

        Hide();
        WorldMapSelect.shared.UnSelect();

        return true;
    }

    /// <summary>
    /// True only when the panel is active and fully opaque, so input is blocked during both fades.
    /// </summary>
    bool CheckInputEnable()
    {
        if (!panel.gameObject.activeSelf)
            return false;

        if (panel.aniColor.a < 1)
            return false;

        return true;
    }

    /// <summary>
    /// Returns true only for the back button; map and locker taps return false even when they act.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (!panel.gameObject.activeSelf)
            return false;

        if (panel.aniColor.a < 1)
            return false;

        if (sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
        {
            BackPressed();
            return true;
        }

        if (sprMap.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // Only a map that is not owned reacts; taps on an owned map do nothing.
            if (WorldMapSelect.shared.tableSelectedStage.hasMapItem() == false)
            {
                BF2Sound.PlayButtonPush();

                // For this one stage ID and a non-paid user, a premium offer with its store price
                // in slot 0 comes first. Yes goes to purchasePremium and No to ShowDialog_BuyMap,
                // so declining still offers the map purchase.
                if( WorldMapSelect.shared.tableSelectedStage.UIID == 301010030 && !UserProfileInfo.shared.IsPaid )
                {
                    string itemPrice = UserInAppPurchaseInfo.GetPrice(UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010));
                    string message = BF2Table.shared.GetElement_STRING(402070070).AppendFormat(0, itemPrice);
                    GUIGlobalDialog messageBox = GUIGlobalDialog.Create_YesNo(purchasePremium, ShowDialog_BuyMap);
                    messageBox.Show(402070070, message);
                }
                else
                {
                    ShowDialog_BuyMap();
                }
            }
        }

        if (sprLocker.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // The locker acts only when a previous stage exists and has zero clears.
            BF2TableElementStage element = WorldMapSelect.shared.tableSelectedStage.GetPrevStageElement();
            if (element != null && UserStageInfo.shared.GetStageInfo(element.UIID).clearCount == 0)
            {
                BF2Sound.PlayButtonPush();
                Hide();
                WorldMapSelect.shared.UnSelect();

                // The target is the prerequisite's button, its ID with the last digit zeroed,
                // e.g. 105 gives 100.
                WorldMapManager.preSelectStageID = element.UIID - (element.UIID % 10);
            }
        }

        return false;
    }
    //----------------------- <프리미엄 구매> -----------------------------------

	bool purchasePremium()
	{
        // The purchase itself starts in LoginCheckResult_ForPremium, once the login check reports
        // its result.
        GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult_ForPremium);
		return true;
	}

	/// <summary>
	/// Null and other item IDs are ignored. After the premium purchase, preSelectStageID gets the
	/// selected stage's own ID, not the prerequisite's button ID the locker path uses.
	/// </summary>
	void InAppPurchaseCompleteDelegate( BF2TableElementEquip tableEquip )
	{
		if( tableEquip == null ) return;

		if( tableEquip.UIID == 506020010 )
		{
			// 정상적으로 구매 했을 경우.
			Hide();
			WorldMapSelect.shared.UnSelect();
			WorldMapManager.preSelectStageID = WorldMapSelect.shared.tableSelectedStage.UIID;
		}
	}

	void LoginCheckResult_ForPremium( bool bResult )
	{
		if(bResult)
		{
			// The completion delegate is registered before the purchase starts so it is in place
			// when the result arrives; OnDestroy removes it. A failed login does nothing.
			UserInAppPurchaseInfo.shared.AddDelegatePurchaseComplete(InAppPurchaseCompleteDelegate);

			string iapID = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010);
			SEInAppPurchase.shared.purchaseItem(iapID, 0);
		}
		else
		{
		}
	}

    //---------------------- <맵 구매> ----------------------
    public void IAPResult_BuyMap(bool buyItem)
    {
        // After the charge notice, a true result reopens the purchase dialog so the player can
        // retry with the new balance.
        if (buyItem)
        {
            ShowDialog_BuyMap();
        }
    }

    void BuyMapResult_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
    {
        // Any result other than SUCCESS shows a confirm-only dialog and leaves the panel open on
        // the same stage.
        if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
        {
            BF2Sound.PlayBuyItem();
            Hide();
            WorldMapSelect.shared.UnSelect();
            WorldMapManager.preSelectStageID = WorldMapSelect.shared.tableSelectedStage.UIID;
        }
        else
        {
            GUIGlobalDialog messageBox = GUIGlobalDialog.Create_Confirm(null);
            messageBox.Show(401060290);
        }
    }

    bool BuyMap()
    {
        // Titanium is checked before coins, and each check needs a price above 0, so a currency
        // the stage doesn't cost never blocks. E.g. titanium 10 against BuyTitanium 30 gives the
        // titanium notice; BuyTitanium 0 with coin 5 against BuyPrice 100 gives the coin notice.
        if (UserProfileInfo.shared.titanium < WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyTitanium && WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyTitanium > 0)
        {
            GUIGlobalCoinChargeNotice.DoNotice(IAPResult_BuyMap, enGUIGlobalCoinChargeNotice_Type.TITANIUM);
            return true;
        }
        if (UserProfileInfo.shared.coin < WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyPrice && WorldMapSelect.shared.tableSelectedStage.ItemInfo.BuyPrice > 0)
        {
            GUIGlobalCoinChargeNotice.DoNotice(IAPResult_BuyMap, enGUIGlobalCoinChargeNotice_Type.COIN);
            return true;
        }

        // Enough currency was found, so the purchase goes to the server by GoodsCode and the
        // result arrives in BuyMapResult_FromServer.
        PacketHandler_BuyGoods.BuyGoods(WorldMapSelect.shared.tableSelectedStage.ItemInfo.GoodsCode, 0, BuyMapResult_FromServer);

        return true;
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // Runs when Hide's fade ends; deactivating the panel makes CheckInputEnable and TouchBegin
        // reject input.
        panel.gameObject.SetActive(false);
    }

    public void Hide()
    {
        PlayObjectTransitionColor.CreateTransition(panel, new Color(1f, 1f, 1f, 0f), 0.5f, 0, PlayObjectTransitionEndDelegate);
    }

    public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public void Show()
    {
        UserStagePlayInfo userInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);

        // An owned map puts the check mark on the map sprite. Otherwise it sits on the locker and
        // shows only when there is no prerequisite or the prerequisite has at least one clear.
        if (WorldMapSelect.shared.tableSelectedStage.hasMapItem())
        {
            sprCheck.SetPosition(sprMap.GetPosition());
            sprCheck.gameObject.SetActive(true);
            textMap.textMesh.SetTable(402040485);
        }
        else
        {
            textMap.textMesh.SetTable(402040480);
            sprCheck.SetPosition(sprLocker.GetPosition());
            sprCheck.gameObject.SetActive(false);


            BF2TableElementStage element = WorldMapSelect.shared.tableSelectedStage.GetPrevStageElement();
            if (element != null)
            {
                if (UserStageInfo.shared.GetStageInfo(element.UIID).clearCount != 0)
                {
                    sprCheck.gameObject.SetActive(true);
                }
            }
            else
            {
                sprCheck.gameObject.SetActive(true);
            }

        }

        // The prerequisite's name fills slot 0 of textExplain1; without a prerequisite the line is
        // hidden.
        if (WorldMapSelect.shared.tableSelectedStage.GetPrevStageElement() != null)
        {
            textExplain1.textMesh.SetAppendFormatInTable(0, WorldMapSelect.shared.tableSelectedStage.GetPrevStageElement().GetStringName().GetString());
            textExplain1.gameObject.SetActive(true);
        }
        else
        {
            textExplain1.gameObject.SetActive(false);
        }

        if (WorldMapSelect.shared.tableSelectedStage.IsCanPlay(false))
            textLock.textMesh.SetTable(402040470);
        else
            textLock.textMesh.SetTable(402040460);

        // Alpha is reset to 0 first so the 0.5 s fade always starts from transparent, even if an
        // earlier Hide fade was cut short.
        panel.SetColor(new Color(1f, 1f, 1f, 0f));
        PlayObjectTransitionColor.CreateTransition(panel, new Color(1f, 1f, 1f, 1f), 0.5f, 0, PlayObjectTransitionEndDelegate_Show);

        panel.gameObject.SetActive(true);

        textMapName.SetPosition(37, 22);

        BF2TableElementStage tableElement = WorldMapSelect.shared.tableSelectedStage;
        textMapName.textMesh.SetTable(tableElement.GetStringName());
        // The matrix is updated before reading the boundary so the rect fits the new name. Stars
        // then start 56 past its right edge, 52 apart: with right 300 they sit at 356, 408, 460,
        // 512 and 564, all at y 44.
        textMapName.UpdateAniMatrix();
        SERect outBoundaryRect;
        textMapName.GetBoundaryRect(out outBoundaryRect);


        for (int i = 0; i < aniStageStars.Length; i++)
        {
            aniStageStars[i].SetPosition(outBoundaryRect.right + 56 + (i * 52), 44);
        }

        panel.UpdateAnimationRecursively();
    }

    void OnDestroy()
    {
        // Cleanup is skipped while the application quits. Otherwise shared is cleared and the 308
        // handlers are removed, and the purchase delegate is removed only if the purchase info
        // object still exists.
        if (BF2Global.bOnApplicationQuit)
            return;

        shared = null;

        InputControl.shared.DEL_DelegateMethod(308);
        InputControl.shared.DEL_DelegateMethod_BackPressed(308);

        if (UserInAppPurchaseInfo.shared != null)
        {
            UserInAppPurchaseInfo.shared.RemoveDelegatePurchaseComplete(InAppPurchaseCompleteDelegate);
        }
    }
}

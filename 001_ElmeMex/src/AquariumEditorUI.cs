/*
 * Runs the aquarium editor screen, with a shop where items are browsed and previewed, a cart that
 * collects chosen items before buying, and an inventory where placed items are selected, moved,
 * rescaled or sold. Start builds the controls, fills six per-item-type handler dictionaries and
 * fills the shop scroll lists from table folders. Clicks reach the shop, cart and inventory
 * handlers by method-name strings, and those handlers dispatch through the dictionaries keyed by
 * AQUA_ITEM_TYPE. Cart rows, listSlotInfo_Cart and dicAniPlay_Cart stay in step by index or
 * virtual serial until a server buy result moves an item into AquariumPlay's own dictionaries.
 * activeAniPlay, activeSlotInfo and bIsActiveCartItem track the item that the floating action
 * buttons act on. FixedUpdate and Update drive the rolling message, the blinking cart icon and the
 * layer-radio fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class AquariumEditorUI : SEUIBase 
{
    /// <summary>
    /// Static handle to the live editor. Awake sets it and OnDestroy clears it, except while the
    /// application is quitting.
    /// </summary>
    public static AquariumEditorUI shared = null;

	/// <summary>
	/// Source of temporary serial numbers for previews and cart items that have no server serial
	/// yet. Every use post-decrements it, so each preview or cart slot gets a distinct key for
	/// dicAniPlay_Cart and custumData. BuyGoodsFromServer_Result later swaps the temporary serial
	/// for the one the server returns.
	/// </summary>
	public static ulong virtualSN = 18446744073708551615;

	/// <summary>
	/// Root shop categories, sorted by UIID by SetItemScroll. The index of a clicked root item
	/// indexes this list, and OnItemScrollList maps that index to a sub-list.
	/// </summary>
	List<BF2TableElement> listEleRoot = new List<BF2TableElement>();
	/// <summary>
	/// One table list per theme sub folder of folder 1401, with 14019 skipped.
	/// SetQueryItemScrollList allocates it in the same order as scrollSubListThemes, so index i of
	/// both arrays refers to the same folder.
	/// </summary>
	List<BF2TableElement>[] listEleThemes;
	List<BF2TableElement> listEleActiveObject = new List<BF2TableElement>();
	List<BF2TableElement> listEleBG = new List<BF2TableElement>();
	List<BF2TableElement> listEleShine = new List<BF2TableElement>();
	List<BF2TableElement> listEleAquaManager = new List<BF2TableElement>();
	/// <summary>
	/// Filled from category 14019 with no scroll list of its own. GetItemTypeTableList returns it
	/// for ids whose value divided by 10000 is 14019 when no theme index is given.
	/// </summary>
	List<BF2TableElement> listEleEventTheme = new List<BF2TableElement>();

	/// <summary>
	/// Index of the theme sub-list opened from the root list. OnItemScrollList sets it to -1 first
	/// and only sets a real index when a theme range was hit.
	/// </summary>
	int scrollSubListThemesCurrentIndex = -1;

	/// <summary>
	/// Slot info for each cart row, kept in the same order as cartScrollItemList. A row's container
	/// Index is used directly as an index here, so every add, insert and remove must change both
	/// lists at the same position.
	/// </summary>
	List<ItemSlotInfo> listSlotInfo_Cart = new List<ItemSlotInfo>();
	/// <summary>
	/// Scene animations of object-type cart items, keyed by their temporary serial. Only
	/// QueryToCartObject adds entries, so background, lighting and manager cart slots have no
	/// animation here.
	/// </summary>
	Dictionary<ulong, AnimationPlay> dicAniPlay_Cart = new Dictionary<ulong, AnimationPlay>();
	
	/// <summary>
	/// Table-list index of the current object preview; -1 when nothing is previewed. OnItemInCart
	/// reads it first when deciding what to add.
	/// </summary>
	int activeObjTableIndex = -1;
	/// <summary>
	/// Table-list index of the background being previewed; -1 when none. The Backup field keeps the
	/// index that was last put in the cart, and QueryPreviewTheme restores it when a preview is
	/// toggled off.
	/// </summary>
	int activeThemeTableIndex = -1;
	/// <summary>
	/// Same role as activeThemeTableIndex, for the lighting item previewed on layer B0_5.
	/// </summary>
	int activeShineTableIndex = -1;
	int activeThemeTableIndex_Backup = -1;
	int activeShineTableIndex_Backup = -1;
	
	PlayObjectPanel txtRootPanel = null;

	UIButton btnTopMenuBase;
	UIRadioBtn radioCartTab;
	UIRadioBtn radioInvenTab;
	
	UIButton btnCartMenuBase;
	UIButton btnBuyAll;
	UIButton btnCancel;
	UIButton btnLeftScroll;
	UIButton btnRightScroll;
	
	UIButton btnItemExplain;
	UIButton btnItemInCart;
	
	SETextMesh_Play txtTotalCoinPlay = null;
	SETextMesh_Play txtMyCoinPlay = null;
	
	SETextMesh_EZ txtItemNotice = null;
	SETextMesh_EZ txtItemPrice = null;
	
	/// <summary>
	/// True while the cart tab is shown. OnClickCartTab and OnClickInvenTabOK return early when the
	/// tab they would switch to is already current, so the switch work runs once.
	/// </summary>
	bool activedCurrentCartTab = true;
	
	SETextMesh_EZ txtRollingMessage = null;

	UIButton cartBottomLayer;
	UIButton invenBottomLayer;

	UIRadioBtn radioLayer1;
	UIRadioBtn radioLayer2;
	
	/// <summary>
	/// Bounds of the two layer radios, captured in Start with z forced to 0 so that
	/// UpdateCheckLayerButton tests overlap in the xy plane only.
	/// </summary>
	Bounds layer1Bound;
	Bounds layer2Bound;
	
	/// <summary>
	/// Alpha of both layer radios. UpdateShowLayerButton moves it toward 1 or 0 depending on
	/// bShowLayerButton.
	/// </summary>
	float showLayerAlpha = 1.0f;
	bool bShowLayerButton = false;
	/// <summary>
	/// Blink state of the add-to-cart icon: NOT keeps it opaque and still, while SHOW and HIDE
	/// alternate as ProcessCartIconFlag fades the alpha.
	/// </summary>
	UI_ICON_FLAG cartIconFlag = UI_ICON_FLAG.NOT;
	float showCartIconAlpha = 1.0f;
	
	GameObject soundGOs = null;
	AudioSource adoCurrItemDeleteSound = null;
	AudioSource adoUIButtonInCart = null;

	/// <summary>
	/// Countdown in FixedUpdate steps for the current rolling message, and the row of table
	/// 404020010 shown next.
	/// </summary>
	int rollingMessageTime = 0;
	int progressIndex = 0;
	
	UIPanel itemListPanel;
	UIScrollList scrollItemList;
	UIScrollList[] scrollSubListThemes;
	UIScrollList scrollSubListActiveObject;
	UIScrollList scrollSubListBG;
	UIScrollList scrollSubListShine;
	UIScrollList scrollSubListAquaManager;
	UIScrollList cartScrollItemList;
	UIScrollList invenScrollItemList;
	/// <summary>
	/// The shop list currently shown. Only SetSelectActiveScrollList assigns it. OnItemInCart uses
	/// it to infer the item type, and the scroll buttons use it to pick the list to move.
	/// </summary>
	UIScrollList currScrollItemListLevel = null;
	MainShopCategoryUI CategoryUI = null;
	
	UIButton btnRootScrollList;
	
	SETextMesh_Play txtInvenMyCoinPlay = null;
	
	UIButton btnSet;
	UIButton btnElectraImage;
	
	/// <summary>
	/// Serial and type remembered when a SellBtn is pressed, so the yes/no dialog callback
	/// OnItemSellOK knows what to sell.
	/// </summary>
	ulong currSellSN = 0;
	AQUA_ITEM_TYPE currSellAquaItemType = AQUA_ITEM_TYPE.NONE;
	
	/// <summary>
	/// The animation the floating action buttons act on, and its slot info. When bIsActiveCartItem
	/// is false it is a preview owned only here, and DeleteActiveItem may destroy it. When true it
	/// also lives in dicAniPlay_Cart or AquariumPlay.dicAniPlay, so code only drops the reference.
	/// </summary>
	AnimationPlay activeAniPlay = null;
	ItemSlotInfo activeSlotInfo = null;
	GameObject activeButtonsObj;
	/// <summary>
	/// Index of the cursor-highlighted row in the cart or inventory list; -1 when none. It is
	/// cleared on tab switches and after a sale.
	/// </summary>
	int selectedActiveScrollListIndex = -1;
	int currentPressedInvenScrollIndex = -1;
	bool bIsActiveCartItem = false;
	bool InCartBGItem = false;
	bool InCartShineItem = false;
	/// <summary>
	/// Move_ActiveObject moves the active animation only while this is true.
	/// </summary>
	bool controlActiveObject = false;
	
	/// <summary>
	/// Running cart total shown by txtTotalCoinPlay. OnItemInCart adds to it, removal and purchase
	/// subtract from it, and tab switches or closing the editor reset it to 0.
	/// </summary>
	int totalCartCoin = 0;

	/// <summary>
	/// Handler tables keyed by item type, filled once in InitQueryItemMethod. OBJECT and
	/// PATTERN_OBJECT share handlers. Some values are null, and NONE is never a key, so looking up
	/// NONE throws KeyNotFoundException.
	/// </summary>
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByTable> DicAquaQueryPreviewMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByTable>();
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByTable> DicAquaQueryToCartMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByTable>();
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex> DicAquaQueryCartSelectMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex>();
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex> DicAquaQueryCartRemoveMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex>();
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex> DicAquaQueryInvenSelectMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex>();
	Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex> DicAquaQueryInvenSellMethod = new Dictionary<AQUA_ITEM_TYPE, Delegate_AquaItemQueryByScrollIndex>();
	
	/// <summary>
	/// Reads the named child AudioSource under the Sounds object and re-applies the current effect
	/// volume on every call, so volume setting changes take effect. Returns null when no child has
	/// that name; callers in this class call Play on the result directly, so the names they pass
	/// must exist.
	/// </summary>
	public AudioSource GetAquaEditorAudioSource(string name)
	{
		if (soundGOs.transform.FindChild(name))
		{
			AudioSource ado = soundGOs.transform.FindChild(name).GetComponent<AudioSource>();
			ado.volume = SettingInfo.shared.fEffectVolume;
			return ado;
		}
		return null;
	}
	
	public void SetControlActiveObject()
	{
		ControlActiveObject = true;
		GetAquaEditorAudioSource("UIButtonItemSelection").Play();
	}
	
	/// <summary>
	/// Exposes the cart scroll list read-only in effect: the setter body is empty, so assignments
	/// are ignored. ListSlotInfo_Cart and DicCartItemObject below behave the same way.
	/// </summary>
	public UIScrollList CartScrollItemList { get { return cartScrollItemList; } set { } }
	
	public void UnSetControlActiveObject()
	{
		ControlActiveObject = false;
	}
	
	/// <summary>
	/// NOT also resets the icon to opaque white, because ProcessCartIconFlag stops changing the
	/// color once the flag is NOT.
	/// </summary>
	public void SetCartIconFlag(UI_ICON_FLAG flag)
	{
		cartIconFlag = flag;
		if(cartIconFlag == UI_ICON_FLAG.NOT)
		{
			btnItemInCart.renderer.material.color = Color.white;
		}
	}
	
	/// <summary>
	/// Called every FixedUpdate. SHOW raises alpha by 0.07 per step until it reaches 1 and then
	/// switches to HIDE; HIDE lowers it to 0 and switches back. A fade from 0 to 1 takes 15 steps
	/// (15 × 0.07 = 1.05, clamped), so one full blink cycle is about 30 steps. Starting from the
	/// initial alpha of 1, SHOW flips to HIDE on its first step.
	/// </summary>
	public void ProcessCartIconFlag()
	{
		if(cartIconFlag == UI_ICON_FLAG.NOT)
		{
			return;
		}
		
		if(cartIconFlag == UI_ICON_FLAG.SHOW)
		{
			showCartIconAlpha += 0.07f;
			if(showCartIconAlpha >= 1.0f)
			{
				showCartIconAlpha = 1.0f;
				cartIconFlag = UI_ICON_FLAG.HIDE;
			}
		}
		else
		{
			showCartIconAlpha -= 0.07f;
			if(showCartIconAlpha <= 0.0f)
			{
				showCartIconAlpha = 0.0f;
				cartIconFlag = UI_ICON_FLAG.SHOW;
			}		
		}
		btnItemInCart.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, showCartIconAlpha);
	}
	
	/// <summary>
	/// Reports whether any action button under activeButtonsObj is visible. Every child is assumed
	/// to carry a UIButton.
	/// </summary>
	public bool bIsActiveButtonsObj()
	{
		UIButton btn = null;

		Transform root = activeButtonsObj.transform;
		for(int i = 0; i < root.childCount; i++)
		{
			btn = root.GetChild(i).GetComponent<UIButton>();
			if(btn.IsHidden() == false)
			{
				return true;
			}
		}
		return false;

	}
	
	/// <summary>
	/// Resets a placed item to its default slot values and moves it to the stage focus center at
	/// its rate scale. It does nothing when the serial is not in the current aquarium. The result
	/// is saved locally and the item becomes the active one.
	/// </summary>
	public void SetDefaultItemObjectTransform(ulong itemSN)
	{
		if(AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo.ContainsKey(itemSN))
		{
			activeSlotInfo = AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo[itemSN];
			activeSlotInfo.SetItemSlotInfoDefault();

			activeAniPlay = AquariumPlay.shared.dicAniPlay[itemSN];

			float rate = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
			int flipscale = 1;
			ActiveLayerRadioButton(activeSlotInfo.nLayer);
			HideActiveButtons(false);
			
			activeAniPlay.SetPosition(BF2Stage.shared.GetCurrentMap().stageTransform.GetFocusCenter());
			activeAniPlay.SetScale(rate);
			activeAniPlay.UpdateAnimationRecursively();
			
			SetActionButtonsPosition();
			
			// Same screen placement used throughout this class: the stage matrix maps the item
			// position to screen space, the boundary-rect center scaled by rate is added, and the
			// result is shifted by (480, 320) with y flipped into the button object's local frame
			// at z -2. Here flipscale is fixed at 1 because the slot was just reset.
			Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
			SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
			actionButtonPos.x += boundRect.center.x * rate * flipscale;
			actionButtonPos.y += boundRect.center.y * rate;
			activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);

			AquariumItemObject obj = activeAniPlay.gameObject.GetComponent<AquariumItemObject>();
			// Pattern objects restart their movement state with the slot's flip direction.
			if(obj != null && activeSlotInfo.Type == AQUA_ITEM_TYPE.PATTERN_OBJECT)
			{
				obj.InitSpeedState(activeSlotInfo.flip);
			}

			UserAquariumInfo.Shared().SaveToLocal();
			bIsActiveCartItem = true;
		}
	}
	
	/// <summary>
	/// Loads the next rolling message and restarts the countdown at 14 × GAME_FRAME steps. The text
	/// starts fully transparent so ProcessRollingMessage can fade it in. SetTable returns the
	/// number of rows, and progressIndex wraps to 0 at that count: with 3 rows the order is 0, 1,
	/// 2, 0.
	/// </summary>
	private void SetRollingMessage()
	{
		rollingMessageTime = BF2Global.GAME_FRAME * 14;
		int maxIndex = txtRollingMessage.SetTable(404020010, progressIndex);
		Color col = txtRollingMessage.GetColor();
		txtRollingMessage.SetColor(new Color(col.r, col.g, col.b, 0.0f));
		
		progressIndex++;
		if(maxIndex <= progressIndex)
		{
			progressIndex = 0;
		}
	}
	
	/// <summary>
	/// Both coin labels use the "n0" format, which adds group separators and no decimals, for
	/// example 12345 becomes "12,345" under an English culture.
	/// </summary>
	public void SetMyCoin(int coin)
	{
		if(txtInvenMyCoinPlay != null) txtInvenMyCoinPlay.textMesh.SetAppendFormatInTable(0, coin.ToString("n0"));
		if(txtMyCoinPlay != null) txtMyCoinPlay.textMesh.SetAppendFormatInTable(0, coin.ToString("n0"));
	}
	
	public void SetTotalCoin(int coin)
	{
		if(txtTotalCoinPlay != null) txtTotalCoinPlay.textMesh.SetAppendFormatInTable(0, coin.ToString("n0"));
	}
	
	public List<ItemSlotInfo> ListSlotInfo_Cart { get { return listSlotInfo_Cart; } set { } }

	public Dictionary<ulong, AnimationPlay> DicCartItemObject { get { return dicAniPlay_Cart; } set { } }
	
	public AnimationPlay ActiveAniPlay { get { return activeAniPlay; } set { activeAniPlay = value; } }
	
	public bool ControlActiveObject { get { return controlActiveObject; } set { controlActiveObject = value; } }

	/// <summary>
	/// Hides the action buttons and shows them again 0.2 seconds later. Invoke finds
	/// OnHideActionButtons by name, so renaming that method stops the re-show without a compile
	/// error.
	/// </summary>
	void SetFlashActiveButtons()
	{
		HideActiveButtons(true);
		Invoke("OnHideActionButtons", 0.2f);
	}

	void OnHideActionButtons()
	{
		HideActiveButtons(false);
	}

	public void OnEditorAllUI(bool hide)
	{
		HideBaseUI(hide);
		HideCartItem(hide);
	}

	/// <summary>
	/// base ui
	/// </summary>
	/// <param name="hide">If set to <c>true</c> hide.</param>
	void HideBaseUI(bool hide)
	{
		// Covers only the shared frame controls: tabs, layer radios and the two menu bases. Cart
		// and inventory contents are handled by HideCartItem and HideInventoryItem.
		btnTopMenuBase.Hide(hide);
		radioCartTab.Hide(hide);
		radioInvenTab.Hide(hide);

		radioLayer1.Hide(hide);
		radioLayer2.Hide(hide);

		btnCartMenuBase.Hide(hide);
	}

	void HideInventoryItem(bool hide)
	{
		// Hiding moves the list to Screen.height × 2 instead of deactivating it; showing puts it
		// back at y 48.
		if(hide)
		{
			invenScrollItemList.transform.localPosition = new Vector3(382.0f, Screen.height * 2, -1);
		}
		else
		{
			invenScrollItemList.transform.localPosition = new Vector3(382.0f, 48.0f, -1);
		}
		
		// The coin label is a text-mesh play object outside the EZGUI hierarchy, so it is switched
		// with InActive/Active rather than Hide.
		if(txtInvenMyCoinPlay != null)
		{
			if(hide)
			{
				txtInvenMyCoinPlay.InActive();
			}
			else
			{
				txtInvenMyCoinPlay.Active();
			}
		}
		
		btnSet.Hide(hide);

		invenBottomLayer.Hide(hide);
		btnElectraImage.Hide(hide);
		txtRollingMessage.Hide(hide);
	}
	
	void HideCartItem(bool hide)
	{
		// Both branches return the shop view to the root list. The cart list is parked off-screen
		// at Screen.height × 2 when hidden and sits at y 104 when shown.
		if(hide)
		{
			itemListPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
			cartScrollItemList.transform.localPosition = new Vector3(382.0f, Screen.height * 2, -1);
			
			SetSelectActiveScrollList(scrollItemList);
		}
		else
		{
			itemListPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			cartScrollItemList.transform.localPosition = new Vector3(382.0f, 104.0f, -1);
			
			SetSelectActiveScrollList(scrollItemList);
		}

		btnBuyAll.Hide(hide);
		btnCancel.Hide(hide);
		btnLeftScroll.Hide(hide);
		btnRightScroll.Hide(hide);
		
		btnItemExplain.Hide(hide);
		btnItemInCart.Hide(hide);
		
		if(txtTotalCoinPlay != null)
		{
			if(hide)
			{
				txtTotalCoinPlay.InActive();
			}
			else
			{
				txtTotalCoinPlay.Active();
			}	
		}

		if(txtMyCoinPlay != null)
		{
			if(hide)
			{
				txtMyCoinPlay.InActive();
			}
			else
			{
				txtMyCoinPlay.Active();
			}	
		}
		
		cartBottomLayer.Hide(hide);
		
		txtItemNotice.Hide(hide);
		txtItemPrice.Hide(hide);
	}

	/// <summary>
	/// Destroys the active animation and clears the reference. Callers check bIsActiveCartItem
	/// first and only come here when it is false, because otherwise the same animation is still
	/// held by the cart or aquarium dictionaries.
	/// </summary>
	public void DeleteActiveItem()
	{
		if(activeAniPlay != null)
		{
			activeAniPlay.Destroy();
			activeAniPlay = null;
		}
	}
	
	/// <summary>
	/// Adds one list item per table element that is a BF2TableElementObjEnv with ItemInfo. The icon
	/// comes from sprite atlas 0 at its original pixel size, and the item plays the selection sound
	/// on click. Click handlers index the table list with the scroll item's Index, so the two only
	/// line up while every element passes this check.
	/// </summary>
	void SetScrollListImage(List<BF2TableElement> eleInfos, UIScrollList scrollList)
	{
		BF2TableElementObjEnv envItemElem = null;
		UIListItem item = null;
		Vector2 offset = Vector2.zero;
		Vector2 size = Vector2.zero;
		Vector2 originSize = Vector2.zero;
		AudioSource ado = null;
		for(int i = 0; i < eleInfos.Count; i++)
		{
			envItemElem = eleInfos[i] as BF2TableElementObjEnv;
			if(envItemElem != null && envItemElem.ItemInfo != null)
			{
				GameObject itemGO = new GameObject();
				item = itemGO.AddComponent<UIListItem>();
				itemGO.name = envItemElem.GetResName();
				itemGO.transform.localPosition = new Vector3(0.0f, 12.0f, -1);
				
				Texture tex = new Texture();
				GetResourceFileTexture(ref tex, envItemElem.ItemInfo.IconPath, envItemElem.ItemInfo.IconIndex, ref offset, ref size, ref originSize);
				item.width = originSize.x;
				item.height = originSize.y;
				item.SetUVs(new Rect(0,0,1,1));
				item.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
				ado = soundGOs.transform.FindChild("UIButtonItemSelection").GetComponent<AudioSource>();
				ado.volume = SettingInfo.shared.fEffectVolume;
				item.soundOnClick = ado;

				scrollList.AddItem(itemGO);

				tex = null;
			}
		}
	}

	/// <summary>
	/// Fills listScroll and tableArrList with a compact index that skips folder 14019. For example,
	/// with five sub folders where the third is 14019, slots 0 to 3 receive folders 0, 1, 3 and 4.
	/// Both arrays must be sized to the sub folder count minus the skipped ones, as
	/// SetQueryItemScrollList does.
	/// </summary>
	public void SetItemScrollList(UIScrollList[] listScroll, int folderID, List<BF2TableElement>[] tableArrList)
	{
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.OBJ_ENV, (uint)folderID);
		BF2TableFolder[] folderArray = folder.GetSubFolders();
		int folderCount = folderArray.Length;
		int index = 0;
		for(int i = 0; i < folderCount; i++)
		{
			if(folderArray[i].FolderIdentity == 14019)
			{
				continue;
			}
			SetItemScroll(listScroll[index], (int)folderArray[i].FolderIdentity, out tableArrList[index]);
			index++;
		}
	}

	public void SetItemScroll(UIScrollList list, int categoryID, out List<BF2TableElement> tableList)
	{
		// Sorting by UIID fixes the on-screen order, and that order is the index space all click
		// handlers use.
		tableList = BF2Table.shared.GetTableItemsByCategory(categoryID);
		tableList.Sort((x, y) => x.UIID.CompareTo(y.UIID));
		
		SetScrollListImage(tableList, list);
	}

	/// <summary>
	/// Refills the caller's list in place rather than replacing it, so existing references to it
	/// stay valid. A null table result leaves the list empty.
	/// </summary>
	public void SetItemTableOnly(int categoryID, List<BF2TableElement> list, bool bAddEventItem)
	{
		List<BF2TableElement> tableList = BF2Table.shared.GetTableItemsByCategory(categoryID, bAddEventItem);
		list.Clear();
		if(tableList != null)
		{
			list.AddRange(tableList);
		}
	}
	
	/// <summary>
	/// Builds the shop lists in a fixed order: the root button first, then the theme sub-lists
	/// sized by the folder count, then the fixed sub-lists, then their contents. The method names
	/// passed here are the click handlers each list calls. It ends with the root list shown.
	/// </summary>
	public void SetQueryItemScrollList()
	{
		AddAquaShopRootButton();
		
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.OBJ_ENV, 1401);
		// Counts sub folders of 1401, minus 14019, so the array sizes match what SetItemScrollList
		// will fill.
		int itemCount = folder.GetSubFolders().Length;
		foreach(BF2TableFolder subFolder in folder.GetSubFolders())
		{
			if(subFolder.FolderIdentity == 14019)
			{
				itemCount--;
			}
		}

		scrollSubListThemes = new UIScrollList[itemCount];
		listEleThemes = new List<BF2TableElement>[itemCount];
		for(int i = 0; i < itemCount; i++)
		{
			AddScrollShopElementObject("scrollSubListThemes", "OnClickscrollSubListThemes", ref scrollSubListThemes[i]);
			listEleThemes[i] = new List<BF2TableElement>();
		}

		AddScrollShopElementObject("scrollSubListActiveObject", "OnClickscrollSubListActiveObject", ref scrollSubListActiveObject);
		AddScrollShopElementObject("scrollSubListBG", "OnClickscrollSubListBG", ref scrollSubListBG);
		AddScrollShopElementObject("scrollSubListShine", "OnClickscrollSubListShine", ref scrollSubListShine);
		AddScrollShopElementObject("scrollSubListAquaManager", "OnClickscrollSubListAquaManager", ref scrollSubListAquaManager);
		
		SetItemScroll(scrollItemList, 1400, out listEleRoot);
		SetItemScrollList(scrollSubListThemes, 1401, listEleThemes);		
		SetItemScroll(scrollSubListActiveObject, 1403, out listEleActiveObject);
		SetItemScroll(scrollSubListBG, 1402, out listEleBG);
		SetItemScroll(scrollSubListShine, 1405, out listEleShine);
		SetItemScroll(scrollSubListAquaManager, 1406, out listEleAquaManager);
		SetItemTableOnly(14019, listEleEventTheme, true);
		
		SetSelectActiveScrollList(scrollItemList);
	}
	
	/// <summary>
	/// Looks up a sprite in atlas 0 by name and returns its UV origin in offset, its UV extent in
	/// size, and its original pixel size in Image. tex is replaced by the atlas texture, so the
	/// Texture the caller creates beforehand is discarded.
	/// </summary>
	void GetResourceFileTexture(ref Texture tex, string resName, int index, ref Vector2 offset, ref Vector2 size, ref Vector2 Image)
	{
		int UI_ATLAS_IDX = 0;
		SPRITE_DATA.SpriteData spr = SprMotManager.GetSprPtr(UI_ATLAS_IDX, SprMotManager.GetSpriteDataIdx(UI_ATLAS_IDX, resName));
		SPRITE_DATA.SpriteInfo info = spr.GetSpriteInfo(index);
		offset.Set(info.textureX_U, info.textureY_V);
		size.Set(info.textureWidth_U, info.textureHeight_V);
		Image.Set(info.originWidth, info.originHeight);
		tex = spr.GetTexture(info.currentSprByTextureIdx);
	}

	/// <summary>
	/// Any shown list that is not one of the four named sub-lists, including the theme sub-lists
	/// and the root list, maps to OBJECT. Only a null current list gives NONE.
	/// </summary>
	AQUA_ITEM_TYPE GetCurrScrollItemToAquaItemType()
	{
		AQUA_ITEM_TYPE aquaType = AQUA_ITEM_TYPE.NONE;
		if(currScrollItemListLevel == scrollSubListActiveObject)
		{
			aquaType = AQUA_ITEM_TYPE.PATTERN_OBJECT;
		}
		else if(currScrollItemListLevel == scrollSubListAquaManager)
		{
			aquaType = AQUA_ITEM_TYPE.AQUA_MANAGER;
		}
		else if(currScrollItemListLevel == scrollSubListBG)
		{
			aquaType = AQUA_ITEM_TYPE.BG;
		}
		else if(currScrollItemListLevel == scrollSubListShine)
		{
			aquaType = AQUA_ITEM_TYPE.SHINE;
		}
		else if(currScrollItemListLevel != null)
		{
			aquaType = AQUA_ITEM_TYPE.OBJECT;
		}
		else
		{
			aquaType = AQUA_ITEM_TYPE.NONE;
		}

		return aquaType;
	}

	/// <summary>
	/// Deactivates every shop list, activates the given one and records it as current. The
	/// back-to-root button is visible only while a sub-list is shown. scrollSubListThemes must
	/// already exist, so this can only run after SetQueryItemScrollList.
	/// </summary>
	void SetSelectActiveScrollList(UIScrollList list)
	{
		scrollItemList.gameObject.SetActive(false);

		foreach(UIScrollList sublistItem in scrollSubListThemes)
		{
			sublistItem.gameObject.SetActive(false);
		}

		scrollSubListActiveObject.gameObject.SetActive(false);
		scrollSubListBG.gameObject.SetActive(false);
		scrollSubListShine.gameObject.SetActive(false);
		scrollSubListAquaManager.gameObject.SetActive(false);
		
		list.gameObject.SetActive(true);
		currScrollItemListLevel = list;
		
		if(scrollItemList.gameObject.activeSelf)
		{
			btnRootScrollList.gameObject.SetActive(false);
		}
		else
		{
			btnRootScrollList.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Creates a horizontal, non-snapping scroll list parented to this object on the GUI layer at
	/// local (-32, 272), with a 520 × 80 viewable area and 36 px spacing. InvokeMethod is a method
	/// name resolved at click time.
	/// </summary>
	void AddScrollShopElementObject(string nameGO, string InvokeMethod, ref UIScrollList list)
	{
		GameObject GOScrollShopElement = new GameObject(nameGO);
		GOScrollShopElement.layer = LayerMask.NameToLayer ("GUI");
		GOScrollShopElement.transform.parent = transform;
		list = GOScrollShopElement.AddComponent<UIScrollList>();
		list.transform.localPosition = new Vector3(-448 + 416, 272, -1);
		list.scriptWithMethodToInvoke = this;
		list.methodToInvokeOnSelect = InvokeMethod;
		list.ClearList(true);
		list.orientation = UIScrollList.ORIENTATION.HORIZONTAL;
		list.snap = false;
		list.activateWhenAdding = false;
		list.alignment = UIScrollList.ALIGNMENT.CENTER;	
		list.itemSpacing = 36.0f;
		list.spacingAtEnds = false;
		list.dragThreshold = 30.0f;
		list.viewableArea = new Vector2(520.0f, 80.0f);
	}

	/// <summary>
	/// Creates the back-to-root button at local (-360, 272), using table element 140900010 for its
	/// icon and OnClickRootScrollList as its click handler.
	/// </summary>
	void AddAquaShopRootButton()
	{
		Vector2 offset = Vector2.zero;
		Vector2 size = Vector2.zero;
		Vector2 Image = Vector2.zero;

		GameObject root = new GameObject("AquaShopRootBtn");
		root.layer = LayerMask.NameToLayer("GUI");
		root.transform.parent = transform;
		btnRootScrollList = root.AddComponent<UIButton>();
		btnRootScrollList.transform.localPosition = new Vector3(-448 + 88, 272, -1);
		btnRootScrollList.scriptWithMethodToInvoke = this;
		btnRootScrollList.methodToInvoke = "OnClickRootScrollList";
		
		BF2TableElementObjEnv env = BF2Table.shared.GetElement_ENV(140900010);
		Texture tex = new Texture();
		GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
		btnRootScrollList.width = Image.x;
		btnRootScrollList.height = Image.y;
		btnRootScrollList.SetUVs(new Rect(0, 0, 1, 1));
		btnRootScrollList.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
		
		AudioSource aoi = soundGOs.transform.FindChild("UIButtonItemSelection").GetComponent<AudioSource>();
		aoi.volume = SettingInfo.shared.fEffectVolume;
		btnRootScrollList.soundOnClick = aoi;
		
		tex = null;
	}
	
	/// <summary>
	/// Returns to the root list and cancels whatever was being previewed. An object owned by the
	/// cart or aquarium is only released, while a pure preview is destroyed and its slot cleared. A
	/// background or lighting preview that is not in the cart is replaced by the aquarium's saved
	/// background or lighting.
	/// </summary>
	void OnClickRootScrollList()
	{
		SetSelectActiveScrollList(scrollItemList);
		txtItemNotice.Hide(true);
		txtItemPrice.Hide(true);

		HideActiveButtons(true);
		if(activeObjTableIndex >= 0)
		{
			if(bIsActiveCartItem)
			{
				activeAniPlay = null;
			}
			else
			{
				DeleteActiveItem();
			}

			activeObjTableIndex = -1;
			if(bIsActiveCartItem)
			{
				activeSlotInfo = null;
			}
			else
			{
				if(activeSlotInfo != null)
				{
					activeSlotInfo.Clear();
				}
			}
		}
		
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}
		
		if(activeThemeTableIndex > -1 && InCartBGItem == false)
		{
			string idString = AquariumPlay.shared.GetBackgroundIDToString(AquariumPlay.shared.GetAquariumInfo().backgroundID);
			AquariumLayer.shared.SetAquariumStage(idString);
			BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
			activeThemeTableIndex = -1;
		}
		
		if(activeShineTableIndex > -1 && InCartShineItem == false)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
			activeShineTableIndex = -1;
		}

		SetCartIconFlag(UI_ICON_FLAG.NOT);
	}
	
	/// <summary>
	/// Returns the scroll step for one arrow press as a fraction of the list. Content width is
	/// spacing plus, per item, width plus spacing. The overflow is divided by the viewable width,
	/// and the step is 0.04 divided by that ratio. Example: 10 items 40 wide with spacing 36 give
	/// 796; (796 − 520) / 520 ≈ 0.531, and 0.04 / 0.531 ≈ 0.075. A non-UIListItem item throws
	/// inside the try, which logs it and returns 0.
	/// </summary>
	public float GetItemScrollListRate(UIScrollList list)
	{
		float rate = list.itemSpacing;
		try
		{
			for( int i = 0; i < list.Count; i++)
			{
				UIListItem item = (UIListItem)list.GetItem(i);

				rate += item.width;
				rate += list.itemSpacing;
			}
			rate -= list.viewableArea.x;
			rate /= list.viewableArea.x;
			rate = 1.0f / rate * 0.04f;

			return rate;
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Extra margin in pixels added to every side of the item's hit rectangle.
	/// </summary>
	public int AddItemArea = 0;
	/// <summary>
	/// Hit-tests a touch against the active item's collision rectangle after transforming it by the
	/// item's animation matrix and widening it by AddItemArea. On a hit, startPos receives the
	/// item's current position, which Move_ActiveObject later takes as aniStartPos.
	/// </summary>
	public bool IsActiveObjectTouch(Vector2 touchPos, ref Vector2 startPos)
	{
		if(ActiveAniPlay == null)
		{
			return false;
		}
		
		SERect bRect = ActiveAniPlay.GetAnimation().boundaryRect;
		bRect.MultplyMatrix_AquariumItemCollisionAreaOnly(ActiveAniPlay.aniMatrix, bRect.center);
		
		bRect.top -= AddItemArea;
		bRect.left -= AddItemArea;
		bRect.right += AddItemArea;
		bRect.bottom += AddItemArea;
		bool collision = bRect.PtInRect(touchPos);
		if(collision)
		{
			startPos = ActiveAniPlay.GetPosition();
			return true;
		}
			
		return false;
	}
	
	/// <summary>
	/// Copies an animation's current state back into its slot: layer, order in its manager,
	/// position, flip from the sign of x scale, and rateIndex. rateIndex is found as the first
	/// DicObjectRateLevel key whose value equals the y scale × 100 truncated to int, for example
	/// scale 0.8 looks for 80. When no value matches, rateIndex is left unchanged.
	/// </summary>
	public void SetItemInfoAni(ItemSlotInfo info, AnimationPlay ani)
	{
		info.nLayer = AquariumLayer.shared.GetBatchedLayerType(ani);
		info.sortOrder = ani.GetLayerInManager();
		info.posX = ani.GetPosition().x;
		info.posY = ani.GetPosition().y;
		float nScale = ani.GetScale().y * 100.0f;
		foreach(KeyValuePair<int, int> pairObjectRateLevel in AquariumPlay.shared.AquaData.DicObjectRateLevel)
		{
			if(pairObjectRateLevel.Value == (int)nScale)
			{
				info.rateIndex = pairObjectRateLevel.Key;
				break;
			}
		}
		info.flip = (sbyte)(ani.GetScale().x < 0? -1: 1);
	}
	
	/// <summary>
	/// Inverse of SetItemInfoAni for position and scale. The flip value (1 or -1) multiplies only
	/// the x scale, which mirrors the item.
	/// </summary>
	public void SetAniItemInfo(ref AnimationPlay ani, ItemSlotInfo info)
	{
		ani.SetPosition(info.posX, info.posY);
		float scale = AquariumPlay.shared.GetAquariumObjRate(info.rateIndex);
		ani.SetScale(scale*info.flip, scale);
		ani.UpdateAnimationRecursively();
	}
	
	/// <summary>
	/// Places the five action buttons relative to activeButtonsObj: Back, Front and Flip sit 40 px
	/// left of the item's transformed half-width, and ZoomIn and ZoomOut sit 40 px right. A
	/// 200-wide item puts them at x -140 and 140. Their y is kept, and the object's own position is
	/// set separately by the caller.
	/// </summary>
	void SetActionButtonsPosition()
	{
		if(activeButtonsObj != null && activeAniPlay != null && activeAniPlay.GetAnimation() != null)
		{
            SERect boundRect;
            activeAniPlay.GetBoundaryRect(out boundRect);
            boundRect.MultplyMatrix(activeAniPlay.aniMatrix);
			float boundRectWidth = boundRect.width;
			GameObject firstObj = activeButtonsObj.transform.FindChild("Back").gameObject;
			firstObj.transform.localPosition = new Vector3((-boundRectWidth * 0.5f) - 40, firstObj.transform.localPosition.y, 0.0f);
			
			firstObj = activeButtonsObj.transform.FindChild("Front").gameObject;
			firstObj.transform.localPosition = new Vector3((-boundRectWidth * 0.5f) - 40, firstObj.transform.localPosition.y, 0.0f);
			
			firstObj = activeButtonsObj.transform.FindChild("Flip").gameObject;
			firstObj.transform.localPosition = new Vector3((-boundRectWidth * 0.5f) - 40, firstObj.transform.localPosition.y, 0.0f);
			
			firstObj = activeButtonsObj.transform.FindChild("ZoomIn").gameObject;
			firstObj.transform.localPosition = new Vector3((boundRectWidth * 0.5f) + 40, firstObj.transform.localPosition.y, 0.0f);
			
			firstObj = activeButtonsObj.transform.FindChild("ZoomOut").gameObject;
			firstObj.transform.localPosition = new Vector3((boundRectWidth * 0.5f) + 40, firstObj.transform.localPosition.y, 0.0f);
		}
	}
	
	void HideActiveButtons(bool hide)
	{
		// Both the root and each child button are switched, because the children are EZGUI buttons
		// with their own hidden state that bIsActiveButtonsObj checks.
		activeButtonsObj.SetActive(!hide);
		
		UIButton btn = null;

		Transform root = activeButtonsObj.transform;
		for(int i = 0; i < root.childCount; i++)
		{
			btn = root.GetChild(i).GetComponent<UIButton>();
			btn.Hide(hide);
		}

	}
	
	/// <summary>
	/// Rebuilds the inventory list from the current aquarium. Background and lighting come first,
	/// skipping 0 and the default ids 140200010 and 140500010, and are followed by every placed
	/// item slot. Each row is an AquaInvenItemObject prefab with a 55 % icon, a sell button and a
	/// hidden cursor in radio group 10001.
	/// </summary>
	void LoadSetInvenObject()
	{
		invenScrollItemList.ClearList(true);
		AquariumInfo info = AquariumPlay.shared.GetAquariumInfo();
		GameObject invenImageObj = null;
		Texture tex = null;
		UIButton iconBtn = null;
		UIButton sellBtn = null;
		Vector2 offset = Vector2.zero;
		Vector2 size = Vector2.zero;
		Vector2 Image = Vector2.zero;

		BF2TableElementObjEnv env = null;
		uint[] objs = {info.backgroundID,
					info.lightingID};
		AQUA_ITEM_TYPE[] objsType = {AQUA_ITEM_TYPE.BG, AQUA_ITEM_TYPE.SHINE};
		for(int i = 0; i < 2; i++)
		{
			if(objs[i] > 0 && objs[i] != 140200010 && objs[i] != 140500010)
			{
				env = BF2Table.shared.GetElement_ENV(objs[i]);
				if(env != null && env.ItemInfo != null)
				{
					invenImageObj = MonoBehaviour.Instantiate(Resources.Load("Prefabs/AquaInvenItemObject", typeof(GameObject))) as GameObject;
					iconBtn = invenImageObj.transform.FindChild("ItemIcon").GetComponent<UIButton>();
					sellBtn = invenImageObj.transform.FindChild("SellBtn").GetComponent<UIButton>();
					UIRadioBtn itemCursor = invenImageObj.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
					itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor") as Texture2D);
					itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor_") as Texture2D);
					itemCursor.SetSize(48, 42);
					itemCursor.radioGroup = 10001;
					itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
					itemCursor.gameObject.SetActive(false);
					
					tex = new Texture();
					GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
					iconBtn.SetUVs(new Rect(0, 0, 1, 1));
					iconBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
					iconBtn.SetSize(Image.x * 0.55f, Image.y * 0.55f);
					sellBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_03") as Texture2D);

					// Background and lighting rows carry no Data. Their containers are stored in
					// AquariumPlay so OnInvenIconScrollList can recognise them by reference.
					// Background ids fall in 140200000–140201000 and lighting ids in
					// 140500000–140500100.
					if(objs[i] > 0 && objs[i] != 140200010 && BF2Math.InRange((float)objs[i], 140200000f, 140201000f))
					{
						AquariumPlay.shared.BGInvenUIObj = invenImageObj.GetComponent<UIListItemContainer>();
					}
					else if(objs[i] > 0 && objs[i] != 140500010 && BF2Math.InRange((float)objs[i], 140500000f, 140500100f))
					{
						AquariumPlay.shared.ShineInvenUIObj = invenImageObj.GetComponent<UIListItemContainer>();
					}

					invenScrollItemList.AddItem(invenImageObj);
					
				}
			}
		}

		foreach(ItemSlotInfo slotInfo in info.dicItemSlotInfo.Values)
		{
			env = BF2Table.shared.GetElement_ENV(slotInfo.id);
			if(env != null && env.ItemInfo != null)
			{
				tex = new Texture();
				GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
				invenImageObj = MonoBehaviour.Instantiate(Resources.Load("Prefabs/AquaInvenItemObject", typeof(GameObject))) as GameObject;
				UIListItemContainer imgObj = invenImageObj.GetComponent<UIListItemContainer>();
				// Placed items carry their serial in Data, which the select and sell handlers cast
				// back to ulong.
				imgObj.Data = slotInfo.sn;
				iconBtn = invenImageObj.transform.FindChild("ItemIcon").GetComponent<UIButton>();
				sellBtn = invenImageObj.transform.FindChild("SellBtn").GetComponent<UIButton>();
				UIRadioBtn itemCursor = invenImageObj.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
				itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor") as Texture2D);
				itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor_") as Texture2D);
				itemCursor.SetSize(48, 42);
				itemCursor.radioGroup = 10001;
				itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
				itemCursor.gameObject.SetActive(false);
				
				iconBtn.SetUVs(new Rect(0, 0, 1, 1));
				iconBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
				iconBtn.SetSize(Image.x * 0.55f, Image.y * 0.55f);
				sellBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_03") as Texture2D);

				invenScrollItemList.AddItem(invenImageObj);
			}
		}
	}
	
	/// <summary>
	/// Commits cart contents into the current aquarium without a server round trip. The first loop
	/// walks backwards so RemoveAt does not shift entries still to be visited. Background and
	/// lighting entries are written into the aquarium info and removed, while object entries stay
	/// for the second loop.
	/// </summary>
	void SaveSetInvenObject()
	{
		AquariumInfo info = AquariumPlay.shared.GetAquariumInfo();

		for(int i = listSlotInfo_Cart.Count - 1; i >= 0; i--)
		{	
			AQUA_ITEM_TYPE type = listSlotInfo_Cart[i].Type;
			if(type == AQUA_ITEM_TYPE.OBJECT || type == AQUA_ITEM_TYPE.PATTERN_OBJECT)
			{
				continue;
			}
			
			if(type == AQUA_ITEM_TYPE.BG)
			{
				info.backgroundID = listSlotInfo_Cart[i].id;
			}
			else if(type == AQUA_ITEM_TYPE.SHINE)
			{
				info.lightingID = listSlotInfo_Cart[i].id;
			}

			listSlotInfo_Cart.RemoveAt(i);
		}
		
		// Each remaining object becomes a virtual slot in the aquarium. When CreateVirtualItem
		// returns null the animation is destroyed. Otherwise the slot data is copied, the
		// animation is re-keyed to the new serial, marked as no longer a cart item and registered
		// in AquariumPlay.dicAniPlay.
		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			ItemSlotInfo newInfo = info.CreateVirtualItem(listSlotInfo_Cart[i].id, 0);
			AnimationPlay aniPlay = dicAniPlay_Cart[listSlotInfo_Cart[i].sn];
			if(newInfo == null)
			{
				aniPlay.Destroy();
				continue;
			}
			
			listSlotInfo_Cart[i].CopyTo(newInfo);
			aniPlay.custumData = newInfo.sn;
			newInfo.sortOrder = aniPlay.GetLayerInManager();
				
			AquariumItemObject obj = aniPlay.gameObject.GetComponent<AquariumItemObject>();
			obj.ItemInfo = newInfo;
			obj.CartItem = false;
			AquariumPlay.shared.dicAniPlay.Add(newInfo.sn, aniPlay);
		}

		
		dicAniPlay_Cart.Clear();
		ListSlotInfo_Cart.Clear();
	}

	/// <summary>
	/// Destroys every cart animation and clears all cart state, then releases the active item the
	/// same way other handlers do: it is only dropped when it belongs to the cart or aquarium, and
	/// destroyed and cleared when it is a preview.
	/// </summary>
	void ReleaseCartInfo()
	{
		foreach(AnimationPlay play in dicAniPlay_Cart.Values)
		{
			play.Destroy();
		}

		dicAniPlay_Cart.Clear();
		cartScrollItemList.ClearList(true);
		
		HideActiveButtons(true);
		listSlotInfo_Cart.Clear();
		if(bIsActiveCartItem)
		{
			activeAniPlay = null;
		}
		else
		{
			DeleteActiveItem();
		}

		if(activeSlotInfo != null && !bIsActiveCartItem)
		{
			activeSlotInfo.Clear();
		}
		
		activeObjTableIndex = -1;
	}
	
	/// <summary>
	/// Selects the radio matching F1 or B2 and leaves both radios as they are for any other layer.
	/// Alpha blending of layer C is enabled only for B2.
	/// </summary>
	void ActiveLayerRadioButton(BF2STAGE_LAYER nLayer)
	{
		if(nLayer == BF2STAGE_LAYER.F1)
		{
			radioLayer1.SetState((int)UIRadioBtn.CONTROL_STATE.True);
			radioLayer1.SetControlState(UIRadioBtn.CONTROL_STATE.True);
			radioLayer2.SetState((int)UIRadioBtn.CONTROL_STATE.False);
			radioLayer2.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		}
		else if(nLayer == BF2STAGE_LAYER.B2)
		{
			radioLayer1.SetState((int)UIRadioBtn.CONTROL_STATE.False);
			radioLayer1.SetControlState(UIRadioBtn.CONTROL_STATE.False);
			radioLayer2.SetState((int)UIRadioBtn.CONTROL_STATE.True);
			radioLayer2.SetControlState(UIRadioBtn.CONTROL_STATE.True);
		}

		bool alphablend = nLayer == BF2STAGE_LAYER.B2? true: false;
		AquariumLayer.shared.SetAlphaBlendLayerC(alphablend);
	}

	/// <summary>
	/// Highlights the row whose Data equals sn in the list of the current tab, then scrolls to it.
	/// Rows without a container or Data are skipped, and nothing changes when no row matches. The
	/// scroll position is index / (Count − 1), so row 3 of 7 scrolls to 0.5.
	/// </summary>
	public void CheckSelectedActiveItem(ulong sn)
	{
		UIScrollList list = null;
		if(GetActiveCartTab())
		{
			list = cartScrollItemList;
		}
		else
		{
			list = invenScrollItemList;
		}

		int lastIndex = -1;
		for(int i = 0; i < list.Count; i++)
		{
			UIListItemContainer imgObj = list.GetItem(i).transform.GetComponent<UIListItemContainer>();
			if(imgObj == null || imgObj.Data == null)
			{
				continue;
			}
			if((ulong)imgObj.Data == sn)
			{
				lastIndex = i;
				break;
			}
		}

		if(lastIndex == -1)
		{
			return;
		}

		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(list, selectedActiveScrollListIndex);
		}
		
		IUIListObject selectedItem = list.GetItem(lastIndex);
		if(selectedItem != null)
		{
			UIRadioBtn itemCursor = selectedItem.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
			itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.True);
			selectedActiveScrollListIndex = lastIndex;
		}

		float rate = (float)lastIndex / (float)(list.Count - 1);
		if(rate < 0.0f)
		{
			rate = 0.0f;
		}
		else if(rate > 1.0f)
		{
			rate = 1.0f;
		}
		
		list.ScrollListTo(rate);
	}

	/// <summary>
	/// Makes an existing scene animation the active item. A pending pure preview is destroyed
	/// first. Slot info comes from the animation's AquariumItemObject, the buttons are placed with
	/// the usual screen transform, and dragging is enabled. The object is treated as owned
	/// elsewhere from now on.
	/// </summary>
	public void SetActiveItem(AnimationPlay ani)
	{
		if(!bIsActiveCartItem)
		{
			DeleteActiveItem();
			ClearActiveItemIndex();
		}
		
		ActiveAniPlay = ani;
		AquariumItemObject obj = ActiveAniPlay.gameObject.GetComponent<AquariumItemObject>();
		if(obj)
		{
			activeSlotInfo = obj.ItemInfo;
			SetActionButtonsPosition();
		}
		
		Vector3 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(ActiveAniPlay.GetPosition());
		float rate = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		int flipscale = activeAniPlay.GetScale().x > 0? 1: -1;
		actionButtonPos.x += boundRect.center.x * rate * flipscale;
		actionButtonPos.y += boundRect.center.y * rate;
		actionButtonPos.Set(actionButtonPos.x - 480, -actionButtonPos.y + 320, -2);
		activeButtonsObj.transform.localPosition = actionButtonPos;
		
		ActiveLayerRadioButton(activeSlotInfo.nLayer);
		bIsActiveCartItem = true;

		HideActiveButtons(false);
		
		ControlActiveObject = true;
	}

	public bool GetActiveCartTab()
	{
		return radioCartTab.GetActivedState();
	}
	
	public void SetActiveCartTab(UIRadioBtn.CONTROL_STATE state)
	{
		radioCartTab.SetControlState(state);
	}
	
	public void SetActiveInvenTab(UIRadioBtn.CONTROL_STATE state)
	{
		radioInvenTab.SetControlState(state);
	}
	
	private int GetItemTypeTableListIndex(ItemSlotInfo info)
	{
		return GetItemTypeTableListIndex(info.Type, (int)info.ThemeIndex, info.id);
	}
	
	/// <summary>
	/// Returns the position of the element with this id in the matching table list, or -1 when no
	/// list matches or the element is not in it. IndexOf compares with the element's Equals.
	/// </summary>
	private int GetItemTypeTableListIndex(AQUA_ITEM_TYPE type, int themeIdx, uint id)
	{
		List<BF2TableElement> list = GetItemTypeTableList(type, themeIdx, id);
		if(list != null)
		{
			BF2TableElement itemEle = BF2Table.shared.GetElement_ENV(id);
			return list.IndexOf(itemEle);
		}
		
		return -1;
	}
	
	/// <summary>
	/// A non-negative theme index selects that theme list. Theme index -1 with an id whose value
	/// divided by 10000 is 14019 selects the event list; for example id 140190005 / 10000 = 14019.
	/// Otherwise the type decides, and OBJECT without a theme index gives null.
	/// </summary>
	private List<BF2TableElement> GetItemTypeTableList(AQUA_ITEM_TYPE type, int theme_idx, uint id)
	{
		if(theme_idx >= 0)
		{
			return listEleThemes[theme_idx];
		}
		else if(theme_idx == -1 && (id / 10000) == 14019)
		{
			return listEleEventTheme;
		}
		
		if(type == AQUA_ITEM_TYPE.BG)
		{
			return listEleBG;
		}
		else if(type == AQUA_ITEM_TYPE.SHINE)
		{
			return listEleShine;
		}
		else if(type == AQUA_ITEM_TYPE.PATTERN_OBJECT)
		{
			return listEleActiveObject;
		}
		else if(type == AQUA_ITEM_TYPE.AQUA_MANAGER)
		{
			return listEleAquaManager;
		}
		
		return null;
	}

	/// <summary>
	/// Same type-to-list mapping as GetItemTypeTableList with the theme cases removed.
	/// </summary>
	private List<BF2TableElement> GetItemTypeTableList_ExceptionTheme(AQUA_ITEM_TYPE type)
	{
		if(type == AQUA_ITEM_TYPE.BG)
		{
			return listEleBG;
		}
		else if(type == AQUA_ITEM_TYPE.SHINE)
		{
			return listEleShine;
		}
		else if(type == AQUA_ITEM_TYPE.PATTERN_OBJECT)
		{
			return listEleActiveObject;
		}
		else if(type == AQUA_ITEM_TYPE.AQUA_MANAGER)
		{
			return listEleAquaManager;
		}
		
		return null;
	}
	
	/// <summary>
	/// Turns off the cursor of every row. Each row must have a UIListItemContainer with an
	/// ItemCursor child.
	/// </summary>
	void SetUnSelectRadioBtn(UIScrollList list)
	{
		IUIListObject obj = null;
		UIListItemContainer itemContainer = null;
		UIRadioBtn itemCursor = null;
		for(int i = 0; i < list.Count; i++)
		{
			obj = list.GetItem(i);
			itemContainer = obj.transform.GetComponent<UIListItemContainer>();
			itemCursor = itemContainer.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
			itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		}
	}

	/// <summary>
	/// Turns off one row's cursor and does nothing when the index has no item.
	/// </summary>
	void SetUnSelectRadioBtn(UIScrollList list, int index)
	{
		IUIListObject obj = list.GetItem(index);
		if(obj == null)
		{
			return;
		}

		UIListItemContainer itemContainer = obj.transform.GetComponent<UIListItemContainer>();
		UIRadioBtn itemCursor = itemContainer.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
		itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
	}

	/// <summary>
	/// LastClickedControl is a child button of a cart row, so its parent's container Index is also
	/// the row's index in listSlotInfo_Cart. CloseBtn subtracts the slot's price and dispatches the
	/// type's remove handler. ItemIcon moves the cursor, which becomes visible only for object
	/// types, and dispatches the type's select handler.
	/// </summary>
	void OnCartIconScrollList()
	{
		IUIObject obj = cartScrollItemList.LastClickedControl;
		UIListItemContainer itemContainer = obj.transform.parent.GetComponent<UIListItemContainer>();
		int dataIndex = itemContainer.Index;
		AQUA_ITEM_TYPE aquaType = listSlotInfo_Cart[dataIndex].Type;
		if(obj.name == "CloseBtn")
		{
			totalCartCoin -= listSlotInfo_Cart[dataIndex].BuyPrice;
			SetTotalCoin(totalCartCoin);
			DicAquaQueryCartRemoveMethod[aquaType].Invoke(dataIndex);
			adoCurrItemDeleteSound.Play();
		}
		else if(obj.name == "ItemIcon")
		{
			if(selectedActiveScrollListIndex != -1)
			{
				SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
			}

			if(aquaType == AQUA_ITEM_TYPE.OBJECT || aquaType == AQUA_ITEM_TYPE.PATTERN_OBJECT)
			{
				UIRadioBtn itemCursor = itemContainer.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
				itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.True);
			}

			selectedActiveScrollListIndex = dataIndex;

			DicAquaQueryCartSelectMethod[aquaType].Invoke(dataIndex);
			GetAquaEditorAudioSource("UIButtonItemSelection").Play();
		}
	}
	
	/// <summary>
	/// UTC tick count of the last press on an inventory row, compared by
	/// CheckPressedItemObjectInitPosition.
	/// </summary>
	long currentPressedTimeTick = 0;
	/// <summary>
	/// Records which inventory row was pressed and when.
	/// </summary>
	void OnInvenIconScrollListPress()
	{
		IUIObject obj = invenScrollItemList.LastClickedControl;
		if(obj != null)
		{
			UIListItemContainer itemContainer = obj.transform.parent.GetComponent<UIListItemContainer>();
			currentPressedInvenScrollIndex = itemContainer.Index;
			currentPressedTimeTick = SEDateTime.UtcNow.Ticks;
		}
	}

	/// <summary>
	/// Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. A hold of at least 3
	/// seconds on the same row resets the item to its default transform; for example 35,000,000
	/// ticks becomes 3 and qualifies.
	/// </summary>
	void CheckPressedItemObjectInitPosition(int selectedIndex, ulong itemSN)
	{
		long seconds = SEDateTime.UtcNow.Ticks - currentPressedTimeTick;

		seconds /= 10000000;

		if(seconds >= 3 && currentPressedInvenScrollIndex == selectedIndex)
		{
			SetDefaultItemObjectTransform(itemSN);
		}
	}

	/// <summary>
	/// Ignored in tutorial mode. The item type comes from container identity for the background and
	/// lighting rows and from the slot dictionary for placed items. Background and lighting rows
	/// have no Data, so itemSN stays 0. Icon clicks select only object types, while SellBtn clicks
	/// remember the item and ask for confirmation with a message chosen by IsPaid.
	/// </summary>
	void OnInvenIconScrollList()
	{
		if(AquariumPlay.bTutorialMode)
		{
			return;
		}
		IUIObject obj = invenScrollItemList.LastClickedControl;
		UIListItemContainer itemContainer = obj.transform.parent.GetComponent<UIListItemContainer>();
		ulong itemSN = 0;
		if(itemContainer.Data != null)
		{
			itemSN = (ulong)itemContainer.Data;
		}

		AQUA_ITEM_TYPE aquaType = AQUA_ITEM_TYPE.NONE;
		if(itemContainer == AquariumPlay.shared.BGInvenUIObj)
		{
			aquaType = AQUA_ITEM_TYPE.BG;
		}
		else if(itemContainer == AquariumPlay.shared.ShineInvenUIObj)
		{
			aquaType = AQUA_ITEM_TYPE.SHINE;
		}
		else
		{
			aquaType = AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo[itemSN].Type;
		}

		if(obj.name == "ItemIcon")
		{
			if(aquaType == AQUA_ITEM_TYPE.OBJECT || aquaType == AQUA_ITEM_TYPE.PATTERN_OBJECT)
			{
				if(selectedActiveScrollListIndex != -1)
				{
					SetUnSelectRadioBtn(invenScrollItemList, selectedActiveScrollListIndex);
				}
				
				UIRadioBtn itemCursor = itemContainer.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
				itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.True);
				selectedActiveScrollListIndex = itemContainer.Index;

				ItemSlotInfo slotInfo = AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo[itemSN];

				DicAquaQueryInvenSelectMethod[aquaType].Invoke(itemContainer.Index);
				GetAquaEditorAudioSource("UIButtonItemSelection").Play();
			}
		}
		else if(obj.name == "SellBtn")
		{
			currSellSN = itemSN;
			currSellAquaItemType = aquaType;
			selectedActiveScrollListIndex = itemContainer.Index;
			if(UserProfileInfo.shared.IsPaid)
			{
				GUIGlobalDialog.Create_YesNo(OnItemSellOK).Show(404070080);
			}
			else
			{
				GUIGlobalDialog.Create_YesNo(OnItemSellOK).Show(404070085);
			}
			BF2Sound.PlayButtonPush();
		}
	}

	/// <summary>
	/// Server callback for a sale. On success the row chosen at SellBtn time is removed: background
	/// and lighting fall back to their defaults, and placed objects are removed from the slot
	/// dictionary and their animation destroyed. The selection index is cleared afterwards. On
	/// failure only an error dialog is shown.
	/// </summary>
	void SellItemFromServer_Result(enPACKET_HANDLER_SELL_GOODS_RESULT nResult, object param1)
	{
		if(nResult == enPACKET_HANDLER_SELL_GOODS_RESULT.SUCCESS)
		{
			BF2Sound.PlayBuyItem();
			ulong itemSN = (ulong)param1;
			if(selectedActiveScrollListIndex != -1)
			{
				SetUnSelectRadioBtn(invenScrollItemList, selectedActiveScrollListIndex);

				if(currSellAquaItemType == AQUA_ITEM_TYPE.BG)
				{
					QueryInvenSellTheme(selectedActiveScrollListIndex);
				}
				else if(currSellAquaItemType == AQUA_ITEM_TYPE.SHINE)
				{
					QueryInvenSellShine(selectedActiveScrollListIndex);
				}
				else
				{
					invenScrollItemList.RemoveItem(selectedActiveScrollListIndex, true);
					AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo.Remove(itemSN);
					AquariumPlay.shared.dicAniPlay[itemSN].Destroy();
					AquariumPlay.shared.dicAniPlay.Remove(itemSN);
				}

				if(bIsActiveCartItem)
				{
					HideActiveButtons(true);
				}

				if(UserProfileInfo.shared.IsPaid)
				{
					GUIGlobalDialog.Create_Confirm().Show(404060080);
				}

				AquariumPlay.shared.RefreshCurrentAquariumPlayTotalPoint();
			}
			
			selectedActiveScrollListIndex = -1;
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290);
		}
	}
	
	/// <summary>
	/// Confirmation callback for a sale. Background and lighting have no stored serial, so every
	/// positioned object in the server's aquarium whose ItemCode equals the equipped id gets its
	/// own sell request, and each reports back separately. Objects are sold by currSellSN. Nothing
	/// is sent when AquariumBox is null, and the method returns true in every case.
	/// </summary>
	bool OnItemSellOK()
	{
		if(BFProxyServer.shared.Server.AquariumBox != null)
		{
			ElmeMex.Game.BigFish2.Aquarium currAquarium = BFProxyServer.shared.Server.AquariumBox.Aquariums[(byte)AquariumPlay.shared.CurrAquariumIndex];
			AquariumInfo aquaInfo = AquariumPlay.shared.GetAquariumInfo();
			if(currSellAquaItemType == AQUA_ITEM_TYPE.BG)
			{
				foreach(ElmeMex.Game.BigFish2.PositionedObject posObj in currAquarium.PositionedItems.Values)
				{
					if(posObj.ItemCode == aquaInfo.backgroundID)
					{
						PacketHandler_SellItem.SellItem_AquaObj((byte)AquariumPlay.shared.CurrAquariumIndex, false, posObj.SN, SellItemFromServer_Result);
					}
				}
			}
			else if(currSellAquaItemType == AQUA_ITEM_TYPE.SHINE)
			{
				foreach(ElmeMex.Game.BigFish2.PositionedObject posObj in currAquarium.PositionedItems.Values)
				{
					if(posObj.ItemCode == aquaInfo.lightingID)
					{
						PacketHandler_SellItem.SellItem_AquaObj((byte)AquariumPlay.shared.CurrAquariumIndex, false, posObj.SN, SellItemFromServer_Result);
					}
				}
			}
			else
			{
				PacketHandler_SellItem.SellItem_AquaObj((byte)AquariumPlay.shared.CurrAquariumIndex, false, currSellSN, SellItemFromServer_Result);
			}
		}		
		
		return true;
	}

	/// <summary>
	/// Creates the scene animation for a table element from its resource folder and motion index.
	/// It is inserted last in the manager of activeSlotInfo's layer, placed at the stage focus
	/// center, tagged with the slot and cart flag, and started on a random frame. The one caller
	/// passes activeSlotInfo as info, so both layers agree. Returns null when the element is
	/// missing.
	/// </summary>
	AnimationPlay AddAquariumEditorItemImage(uint id, ItemSlotInfo info, bool bCart)
	{
		BF2TableElementObjEnv imgEnv = BF2Table.shared.GetElement_ENV(id);
		if(imgEnv != null)
		{
			string fn = AquariumPlay.shared.GetFolderResourceName(imgEnv);
			AnimationData aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, fn));
			AnimationPlay play = AnimationPlay.CreateAnimationPlay(aniData, (int)imgEnv.GetMotionIndex());
			AquariumLayer.shared.GetPlayObjectManagerByLayer(activeSlotInfo.nLayer).InsertToLast(play);
			play.SetPosition(BF2Stage.shared.GetCurrentMap().stageTransform.GetFocusCenter());
			
			AquariumItemObject itemObj = play.gameObject.AddComponent<AquariumItemObject>();
			itemObj.ItemInfo = info;
			itemObj.CartItem = bCart;
			play.custumData = info.sn;

			if(itemObj.ItemInfo.Type == AQUA_ITEM_TYPE.PATTERN_OBJECT)
			{
				itemObj.InitSpeedState(info.flip);
			}

			play.SeekFrameRandom();
			
			return play;
		}
		return null;
	}
	
	void ShowItemPriceInfo(BF2TableElementObjEnv eleEnv)
	{
		ShowItemPriceInfo(eleEnv, true);
	}

	void ShowItemPriceInfo(BF2TableElementObjEnv eleEnv, bool bShowPrice)
	{
		if(eleEnv != null && eleEnv.ItemInfo != null)
		{
			ShowItemPriceInfo(eleEnv.ItemInfo.EleStrExplain, bShowPrice, eleEnv.ItemInfo.BuyPrice);
		}
	}

	/// <summary>
	/// The notice starts 20 px after the price label's maxWidth: x = -448 + 42 + maxWidth + 20, so
	/// a maxWidth of 100 gives -286.
	/// </summary>
	void ShowItemPriceInfo(BF2TableElementString eleNotice, bool bShowPrice, int price)
	{
		if(bShowPrice)
		{
			ShowPrice(price);
		}
		
		txtItemNotice.Hide(false);			
		txtItemNotice.SetTable(eleNotice);
		txtItemNotice.transform.localPosition = new Vector3(-448 + 42 + txtItemPrice.maxWidth + 20, 224, -1);
	}

	/// <summary>
	/// Fills slot 0 of table text 404040070 with the plain price, without group separators.
	/// </summary>
	void ShowPrice(int price)
	{
		txtItemPrice.Hide(false);
		txtItemPrice.SetTable(404040070);
		txtItemPrice.SetAppendFormatInTable(0, price.ToString());		
	}

	/// <summary>
	/// Maps a root index to a sub-list using n, the number of theme sub-lists: indices 0 to n−1
	/// open themes, n the pattern objects, n+1 backgrounds, n+2 lighting, n+3 managers. With n = 4,
	/// index 6 opens lighting. The root element's notice is then shown without a price.
	/// </summary>
	void OnItemScrollList()
	{
		scrollSubListThemesCurrentIndex = -1;
        
		int nIndexItemScrollList = scrollItemList.SelectedItem.Index;
		int nItemCount1 = scrollSubListThemes.Length;
		int nItemCount2 = nItemCount1 + 1;
		int nItemCount3 = nItemCount2 + 1;
		int nItemCount4 = nItemCount3 + 1;
		int nItemCount5 = nItemCount4 + 1;
		
		if(nIndexItemScrollList >= 0 && nIndexItemScrollList < nItemCount1)
		{
			SetSelectActiveScrollList(scrollSubListThemes[nIndexItemScrollList]);
			scrollSubListThemesCurrentIndex = nIndexItemScrollList;
		}
		else if(nIndexItemScrollList >= nItemCount1 && nIndexItemScrollList < nItemCount2)
		{
			SetSelectActiveScrollList(scrollSubListActiveObject);
		}
		else if(nIndexItemScrollList >= nItemCount2 && nIndexItemScrollList < nItemCount3)
		{
			SetSelectActiveScrollList(scrollSubListBG);
		}
		else if(nIndexItemScrollList >= nItemCount3 && nIndexItemScrollList < nItemCount4)
		{
			SetSelectActiveScrollList(scrollSubListShine);
		}
		else if(nIndexItemScrollList >= nItemCount4 && nIndexItemScrollList < nItemCount5)
		{
			SetSelectActiveScrollList(scrollSubListAquaManager);
		}
		
		BF2TableElementObjEnv eleEnv = listEleRoot[nIndexItemScrollList] as BF2TableElementObjEnv;
		ShowItemPriceInfo(eleEnv, false);
	}
	
	/// <summary>
	/// Themed objects preview through the OBJECT handler with the current theme's table list. A
	/// successful preview starts the cart-icon blink, and a toggled-off preview stops it.
	/// </summary>
	void OnClickscrollSubListThemes()
	{
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}
		
		UIListItem item = (UIListItem)scrollSubListThemes[scrollSubListThemesCurrentIndex].SelectedItem;
		bool bPreview = DicAquaQueryPreviewMethod[AQUA_ITEM_TYPE.OBJECT].Invoke(listEleThemes[scrollSubListThemesCurrentIndex], item.Index);
		if(bPreview)
		{
			SetCartIconFlag(UI_ICON_FLAG.SHOW);
		}
		else
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}
		
		BF2TableElementObjEnv eleEnv = BF2Table.shared.GetElement_ENV(listEleThemes[scrollSubListThemesCurrentIndex][item.Index].UIID);
		ShowItemPriceInfo(eleEnv);
	}
	
	void OnClickscrollSubListActiveObject()
	{
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}
		
		UIListItem item = (UIListItem)scrollSubListActiveObject.SelectedItem;
		bool bPreview = DicAquaQueryPreviewMethod[AQUA_ITEM_TYPE.PATTERN_OBJECT].Invoke(listEleActiveObject, item.Index);
		if(bPreview)
		{
			SetCartIconFlag(UI_ICON_FLAG.SHOW);
		}
		else
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}
		
		BF2TableElementObjEnv eleEnv = BF2Table.shared.GetElement_ENV(listEleActiveObject[item.Index].UIID);
		ShowItemPriceInfo(eleEnv);
	}
	
	/// <summary>
	/// The price notice is shown only when the preview succeeds. The layer radio is forced to F1 in
	/// both cases, which also turns off layer C blending.
	/// </summary>
	void OnClickscrollSubListBG()
	{
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}

		UIListItem item = (UIListItem)scrollSubListBG.SelectedItem;
		if(DicAquaQueryPreviewMethod[AQUA_ITEM_TYPE.BG].Invoke(listEleBG, item.Index))
		{
			BF2TableElementObjEnv eleEnv = BF2Table.shared.GetElement_ENV(listEleBG[item.Index].UIID);
			ShowItemPriceInfo(eleEnv);
			SetCartIconFlag(UI_ICON_FLAG.SHOW);
		}
		else
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}
		
		ActiveLayerRadioButton(BF2STAGE_LAYER.F1);
	}
	
	void OnClickscrollSubListShine()
	{
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}
		
		UIListItem item = (UIListItem)scrollSubListShine.SelectedItem;
		if(DicAquaQueryPreviewMethod[AQUA_ITEM_TYPE.SHINE].Invoke(listEleShine, item.Index))
		{
			BF2TableElementObjEnv eleEnv = BF2Table.shared.GetElement_ENV(listEleShine[item.Index].UIID);
			ShowItemPriceInfo(eleEnv);
			SetCartIconFlag(UI_ICON_FLAG.SHOW);
		}
		else
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}
	}
	
	void OnClickscrollSubListAquaManager()
	{
		if(selectedActiveScrollListIndex != -1)
		{
			SetUnSelectRadioBtn(cartScrollItemList, selectedActiveScrollListIndex);
		}
		
		UIListItem item = (UIListItem)scrollSubListAquaManager.SelectedItem;
		bool bPreview = DicAquaQueryPreviewMethod[AQUA_ITEM_TYPE.AQUA_MANAGER].Invoke(listEleAquaManager, item.Index);
		if(bPreview)
		{
			SetCartIconFlag(UI_ICON_FLAG.SHOW);
		}
		else
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}
       
		BF2TableElementObjEnv eleEnv = BF2Table.shared.GetElement_ENV(listEleAquaManager[item.Index].UIID);
		ShowItemPriceInfo(eleEnv);
	}

	/// <summary>
	/// The left arrow scrolls by the negative step from GetItemScrollListRate, and the right arrow
	/// by the positive step.
	/// </summary>
	void OnClickLeftScroll()
	{
		currScrollItemListLevel.ScrollListTo_Auto(-GetItemScrollListRate(currScrollItemListLevel));
	}
	
	void OnClickRightScroll()
	{
		currScrollItemListLevel.ScrollListTo_Auto(GetItemScrollListRate(currScrollItemListLevel));
	}
	
	/// <summary>
	/// Yes-callback of the not-enough-coins dialog. It releases the active item, deactivates this
	/// editor and opens the shop on the bank tab. The exit and buy-coin callbacks registered here
	/// are removed again in OnExitCategoryUI.
	/// </summary>
	bool OnOpenCoinShopOK()
	{
		if(txtRootPanel != null)
		{
			txtRootPanel.InActive();
		}
		
		HideActiveButtons(true);
		if(bIsActiveCartItem)
		{
			activeAniPlay = null;
		}
		else
		{
			DeleteActiveItem();
		}
		activeObjTableIndex = -1;
		if(activeSlotInfo != null && !bIsActiveCartItem)
		{
			activeSlotInfo.Clear();
		}
		
		gameObject.SetActive(false);
		CategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, new SHOP_TAB_INDEX[]{SHOP_TAB_INDEX.BANK});
		CategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		CategoryUI.AddDelegateExitProcess(OnExitCategoryUI);
		CategoryUI.AddDelegateBuyCoinProcess(OnBuyItem_Coin);
		
		return true;
	}
	
	void OnExitCategoryUI(bool buyItem)
	{
		if(txtRootPanel != null)
		{
			txtRootPanel.Active();
		}
		
		gameObject.SetActive(true);
		SetCartIconFlag(UI_ICON_FLAG.NOT);
		CategoryUI.DelDelegateExitProcess(OnExitCategoryUI);
		CategoryUI.DelDelegateBuyCoinProcess(OnBuyItem_Coin);
	}
	
	/// <summary>
	/// Refreshes both coin labels after coins are bought in the shop.
	/// </summary>
	void OnBuyItem_Coin()
	{
		SetMyCoin(UserProfileInfo.shared.GetCoin());
	}

	/// <summary>
	/// Adds the current preview to the cart. The table index is taken from the object preview
	/// first, then from a background preview while the background list is shown, then from a
	/// lighting preview while the lighting list is shown. The list and item type come from the
	/// shown shop list.
	/// </summary>
	void OnItemInCart()
	{
		List<BF2TableElement> tableList = new List<BF2TableElement>();
		AQUA_ITEM_TYPE type = AQUA_ITEM_TYPE.NONE;
		int nFindIndex = -1;
		if(activeObjTableIndex > -1)
		{
			nFindIndex = activeObjTableIndex;
		}
		else if(activeThemeTableIndex > -1 && currScrollItemListLevel == scrollSubListBG)
		{
			nFindIndex = activeThemeTableIndex;
		}
		else if(activeShineTableIndex > -1 && currScrollItemListLevel == scrollSubListShine)
		{
			nFindIndex = activeShineTableIndex;
		}
		
		if(nFindIndex == -1)
		{
			return;
		}
		
		if(scrollSubListThemesCurrentIndex >= 0 && currScrollItemListLevel == scrollSubListThemes[scrollSubListThemesCurrentIndex])
		{
			type = AQUA_ITEM_TYPE.OBJECT;
			tableList = listEleThemes[scrollSubListThemesCurrentIndex];
		}
		else if(currScrollItemListLevel == scrollSubListActiveObject)
		{
			type = AQUA_ITEM_TYPE.PATTERN_OBJECT;
			tableList = listEleActiveObject;
		}
		else if(currScrollItemListLevel == scrollSubListBG)
		{
			type = AQUA_ITEM_TYPE.BG;
			tableList = listEleBG;
		}
		else if(currScrollItemListLevel == scrollSubListShine)
		{
			type = AQUA_ITEM_TYPE.SHINE;
			tableList = listEleShine;
		}
		else if(currScrollItemListLevel == scrollSubListAquaManager)
		{
			type = AQUA_ITEM_TYPE.AQUA_MANAGER;
			tableList = listEleAquaManager;
		}
		
		BF2TableElementObjEnv itemEle = tableList[nFindIndex] as BF2TableElementObjEnv;
		int cost = itemEle.ItemInfo.BuyPrice;
		//☆ 이미 테마나 이펙트를 장착 중이고 사용자가 장착 중인 테마나 이펙트로 다른 아이템을 교체할 시
		//   테마나 이펙트의 구입가격차이에 의해 계산이 잘못됨.
		//   >> 장착 목록의 리스트를 테이블 id의 비교를 통해서 해당 아이디 존재 유무를 확인. 존재하면 기존꺼에서 새로운 코스트를 뺀다!
		if(activeThemeTableIndex > -1 && BF2Math.InRange((float)itemEle.UIID, 140200000f, 140201000f))
		{
			ItemSlotInfo slotInfo = GetCartScrollBGItemIndex();
			if(slotInfo != null)
			{
				cost -= slotInfo.BuyPrice;
			}
		}
		else if(activeShineTableIndex > -1 && BF2Math.InRange((float)itemEle.UIID, 140500000f, 140500100f))
		{
			ItemSlotInfo slotInfo = GetCartScrollShineItemIndex();
			if(slotInfo != null)
			{
				cost -= slotInfo.BuyPrice;
			}
		}
		
		if(!CheckCartInMoney_Enough(cost))
		{
			return;
		}
		
		// For manager item 140600010 the cart icon keeps blinking.
		if(itemEle.UIID != 140600010)
		{
			SetCartIconFlag(UI_ICON_FLAG.NOT);
		}

		bool cart = DicAquaQueryToCartMethod[type].Invoke(tableList, nFindIndex);
		if(cart)
		{
			totalCartCoin += cost;
			SetTotalCoin(totalCartCoin);
			
			// Once the cart holds more than 5 rows, the cart list is nudged by 0.05 so new rows
			// come into view.
			if(listSlotInfo_Cart.Count > 5)
			{
				cartScrollItemList.ScrollListTo_Auto(0.05f);
			}
			adoUIButtonInCart.Play();
		}
	}

	/// <summary>
	/// Moves the active item to the front layer F1, turns off layer C blending and draws the item
	/// at full white.
	/// </summary>
	void OnSetLayer1()
	{
		AquariumLayer.shared.SetAlphaBlendLayerC(false);

		if(activeAniPlay != null)
		{
			activeSlotInfo.nLayer = BF2STAGE_LAYER.F1;
			AquariumLayer.shared.SetLayerObject(activeAniPlay, activeSlotInfo.nLayer, -1);
			activeAniPlay.SetColor(Color.white);
		}
	}
	
	/// <summary>
	/// Moves the active item to layer B2 and tints it halfway between the fish color and white,
	/// channel by channel: c + (1 − c) / 2. An alpha of 0.4 becomes 0.7, and a red of 0.2 becomes
	/// 0.6.
	/// </summary>
	void OnSetLayer2()
	{
		AquariumLayer.shared.SetAlphaBlendLayerC(true);

		if(activeAniPlay != null)
		{
			activeSlotInfo.nLayer = BF2STAGE_LAYER.B2;
			AquariumLayer.shared.SetLayerObject(activeAniPlay, activeSlotInfo.nLayer, -1);
			Color finalColor = AquariumFishObjectManager.shared.fishColor;
			finalColor.a = finalColor.a + (1.0f - finalColor.a)/2.0f;
			finalColor.r = finalColor.r + (1.0f - finalColor.r)/2.0f;
			finalColor.g = finalColor.g + (1.0f - finalColor.g)/2.0f;
			finalColor.b = finalColor.b + (1.0f - finalColor.b)/2.0f;
			activeAniPlay.SetColor(finalColor);
		}
	}
	
	/// <summary>
	/// Switches from inventory to cart. Placed items are saved locally first. The active references
	/// are only dropped, because in inventory mode they point at aquarium-owned objects. The two
	/// tab radios swap z, -1 for the current tab and 0 for the other.
	/// </summary>
	void OnClickCartTab()
	{
		if(AquariumPlay.bTutorialMode)
		{
			return;
		}
		
		if(activedCurrentCartTab == true)
		{
			return;
		}

		InvenSave();
		
		totalCartCoin = 0;
		SetTotalCoin(0);
		HideActiveButtons(true);
		activeAniPlay = null;
		activeSlotInfo = null;
		
		HideCartItem(false);
		HideInventoryItem(true);
		
		radioCartTab.transform.localPosition = new Vector3(382.92f, 290.74f, -1);
		radioInvenTab.transform.localPosition = new Vector3(382.92f, 290.74f, 0);
		
		activedCurrentCartTab = true;

		SetCartIconFlag(UI_ICON_FLAG.NOT);
		
		GetAquaEditorAudioSource("UIButtonEdit").Play();

		selectedActiveScrollListIndex = -1;
	}
	
	void OnClickInvenTab()
	{
		if(AquariumPlay.bTutorialMode)
		{
			return;
		}
		
		// Switching tabs empties the cart, so a non-empty cart asks for confirmation first.
		if(cartScrollItemList.Count > 0)
		{
			GUIGlobalDialog.Create_YesNo(OnClickInvenTabOK).Show(404070090);
			return;
		}
		
		OnClickInvenTabOK();
	}
	
	/// <summary>
	/// Switches from cart to inventory. Previewed background and lighting are restored, the cart is
	/// destroyed and the inventory rebuilt. Manager items left in the cart had lowered the camera
	/// level by aquaExtendItemCount, so that many levels are added back: two such items give a
	/// count of 2 and a restore of +2.
	/// </summary>
	public bool OnClickInvenTabOK()
	{
		if(activedCurrentCartTab == false)
		{
			return true;
		}
		
		totalCartCoin = 0;
		SetTotalCoin(0);

		SpecialItemTabCheck();

		activeThemeTableIndex = -1;
		ReleaseCartInfo();
		LoadSetInvenObject();
		
		HideCartItem(true);
		HideInventoryItem(false);

		if(aquaExtendItemCount > 0)
		{
			AquariumPlay aquaPlay = AquariumPlay.shared;
			aquaPlay.CurrAquaCameraLevel += aquaExtendItemCount;
			BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(aquaPlay.GetCurrentAquariumEditorRect(), aquaPlay.GetAquariumEditorScreenRect(), 0, 0.1f);
			aquaExtendItemCount = 0;
		}
		
		radioCartTab.transform.localPosition = new Vector3(382.92f, 290.74f, 0);
		radioInvenTab.transform.localPosition = new Vector3(382.92f, 290.74f, -1);
		
		activedCurrentCartTab = false;
		SetRollingMessage();
		
		GetAquaEditorAudioSource("UIButtonEdit").Play();

		selectedActiveScrollListIndex = -1;
		
		return true;
	}
	
	/// <summary>
	/// Checks or downloads the target scene's asset bundle before leaving. GotoAquariumToMainShop
	/// changes scene only when that check grants permission.
	/// </summary>
	bool MoveAquariumToMainShop()
	{
        if (BF2SceneLevel.shared.TargetScene != null)
	        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoAquariumToMainShop, BF2SceneLevel.shared.TargetScene);
		return true;
	}

    void GotoAquariumToMainShop(bool bPermit)
    {
        if (bPermit == false)
            return;
        BF2SceneLevel.shared.GotoNextScene_Target();
    }

	/// <summary>
	/// Server callback for a bulk buy: param1 is the new serial and param2 is matched against cart
	/// ids. Only one cart slot is handled per call. With param2 absent or 0 the last manager slot
	/// is taken, otherwise the last slot whose id equals param2. Unmatched calls still refresh the
	/// total and save.
	/// </summary>
	void BuyGoodsFromServer_Result(enPACKET_HANDLER_BUY_MULTIPLES_RESULT nResult, object param1, object param2)
	{
		if(nResult == enPACKET_HANDLER_BUY_MULTIPLES_RESULT.SUCCESS)
		{
			uint couponCode = 0;
			if(param2 != null)
			{
				couponCode = (uint)param2;
			}
			
			ulong itemSN = 0;
			if(param1 != null)
			{
				itemSN = (ulong)param1;
			}
			
			ItemSlotInfo firstItemInfo = null;
			foreach(ItemSlotInfo info in listSlotInfo_Cart)
			{
				if(couponCode == 0)
				{
					if(info.Type == AQUA_ITEM_TYPE.AQUA_MANAGER)
					{
						firstItemInfo = info;
					}
				}
				else
				{
					if(info.id == couponCode)
					{
						firstItemInfo = info;
					}
				}
			}
			
			ulong oldItemSN = 0;
			if(firstItemInfo != null)
			{
				oldItemSN = firstItemInfo.sn;
				firstItemInfo.sn = itemSN;
				// A slot with a cart animation is an object. It is re-keyed from its temporary
				// serial to the server serial, moved into the aquarium's dictionaries and
				// positioned on the server with the slot's stored coordinates.
				if(dicAniPlay_Cart.ContainsKey(oldItemSN))
				{
					AnimationPlay play = dicAniPlay_Cart[oldItemSN];
					play.custumData = itemSN;
					dicAniPlay_Cart.Remove(oldItemSN);

					firstItemInfo.sortOrder = play.GetLayerInManager();

					AquariumItemObject obj = play.gameObject.GetComponent<AquariumItemObject>();
					obj.CartItem = false;
					AquariumPlay.shared.dicAniPlay.Add(itemSN, play);
					AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo.Add(itemSN, firstItemInfo);

					// 성과 - 아쿠아리움 샵에서 구입
					if(UserAchievement.shared.GetAchievementState(701040100) != enACHIEVEMENT_STATE.COMPLETE)
					{
						int itemCount = 0;
						// Counts placed items across all aquariums. The achievement is completed
						// when the count reaches 20, and each newly completed reward is shown at
						// the origin.
						foreach(AquariumInfo info in AquariumPlay.shared.AquaData.aquariumAll)
						{
							itemCount += info.dicItemSlotInfo.Count;
						}
						
						if(itemCount >= 20)
						{
							uint achID = 701040100;
			                if (UserAchievement.shared.SetComplete(achID) == true)
			                {
			                    uint[] rewardComplete = UserAchievement.shared.PopRecently_AchievementCompleteList();
			                    foreach (uint id in rewardComplete)
			                    {
				                    GUIAchievementReward.shared.SetupReward(id);
				                    GUIAchievementReward.shared.GetPanel().SetPosition(new Vector2(0, 0));
			                    }
			                }
		                }
					}
					BFProxyServer.shared.Server.AquariumBox.PositionItem((byte)AquariumPlay.shared.CurrAquariumIndex, itemSN, 
					firstItemInfo.ServerPosXAndFlip, firstItemInfo.ServerPosY, firstItemInfo.rateIndex, firstItemInfo.ServerLayerSeq);
				}
				else
				{
					// A slot without an animation is equipped directly. A manager clamps sizeLevel
					// to 0 or more, sets the camera level from it, and lowers aquaExtendItemCount
					// so that a later tab switch does not restore the level it bought.
					if(firstItemInfo.Type == AQUA_ITEM_TYPE.BG)
					{
						AquariumPlay.shared.GetAquariumInfo().backgroundID = firstItemInfo.id;
					}
					else if(firstItemInfo.Type == AQUA_ITEM_TYPE.SHINE)
					{
						AquariumPlay.shared.GetAquariumInfo().lightingID = firstItemInfo.id;
					}
					else if(firstItemInfo.Type == AQUA_ITEM_TYPE.AQUA_MANAGER)
					{
						if(AquariumPlay.shared.GetAquariumInfo().sizeLevel < 0)
						{
							AquariumPlay.shared.GetAquariumInfo().sizeLevel = 0;
						}

						AquariumPlay.shared.CurrAquaCameraLevel = AquariumPlay.shared.GetAquariumInfo().sizeLevel;
						
						// สำเร็จ: ตกแต่งตู้ปลา
						if(AquariumPlay.shared.CurrAquaCameraLevel <= 0)
						{
							uint achID = 701040090;
							if (UserAchievement.shared.SetComplete(achID) == true)
							{
								uint[] rewardComplete = UserAchievement.shared.PopRecently_AchievementCompleteList();
								foreach (uint id in rewardComplete)
								{
									GUIAchievementReward.shared.SetupReward(id);
									GUIAchievementReward.shared.GetPanel().SetPosition(new Vector2(0, 0));
								}
							}
						}
						
						aquaExtendItemCount--;
					}
				}
				
				// The bought slot's row, slot and price leave the cart together.
				int cartIndex = listSlotInfo_Cart.IndexOf(firstItemInfo);
				cartScrollItemList.RemoveItem(cartIndex, true);
				listSlotInfo_Cart.RemoveAt(cartIndex);
				totalCartCoin -= firstItemInfo.BuyPrice;
			}
			SetTotalCoin(totalCartCoin);
			UserAquariumInfo.Shared().SaveToLocal();
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290);
		}
	}
	
	/// <summary>
	/// Refuses to buy when the total exceeds the coins or the cart is empty. Otherwise the active
	/// item is released, and the purchase goes through the coupon dialog when a coupon exists, or
	/// straight to the server when none does.
	/// </summary>
	void OnClickBuyAll()
	{
		if(totalCartCoin > UserProfileInfo.shared.GetCoin())
		{
			return;
		}
		
		if(listSlotInfo_Cart.Count == 0)
		{
			return;
		}

		HideActiveButtons(true);
		if(bIsActiveCartItem)
		{
			activeAniPlay = null;
		}
		else
		{
			DeleteActiveItem();
		}
		activeSlotInfo = null;
		activeObjTableIndex = -1;
		SetCartIconFlag(UI_ICON_FLAG.NOT);

		UserInvenItem useInven_Coupon = UserInventoryInfo.shared.GetCouponHighPersentInvenItem(true);
		if(useInven_Coupon != null)
		{
			int totalPrice = 0;
			// The coupon dialog receives the plain sum of the cart slots' prices.
			foreach(ItemSlotInfo info in listSlotInfo_Cart)
			{
				totalPrice += info.BuyPrice;
			}

			GUIGlobalDisCountCoupon.Show(totalPrice, BuyAllItemOK_UseCoupon, BuyAllItemOK_NoCoupon);
		}
		else
		{
			BuyAllItemOK_NoCoupon();
		}

		AquariumPlay.shared.RefreshCurrentAquariumPlayTotalPoint();
	}
	
	/// <summary>
	/// Sends one request for every cart item, with goods codes in cart order and 0 meaning no
	/// coupon. Results arrive through BuyGoodsFromServer_Result.
	/// </summary>
	void BuyAllItem(uint couponID)
	{
		List<uint> goodsCodeList = new List<uint>();
		foreach(ItemSlotInfo info in listSlotInfo_Cart)
		{
			goodsCodeList.Add(BF2Table.shared.GetItemInfo(info.id).GoodsCode);
		}

		PacketHandler_BuyGoods_Multiples.BuyGoods_Multiples_AquaObj((byte)AquariumPlay.shared.CurrAquariumIndex, goodsCodeList.ToArray(), couponID, BuyGoodsFromServer_Result);	
		BF2Sound.PlayBuyItem();
	}
	
	bool BuyAllItemOK_UseCoupon(int discountApplyResultPrice, uint couponID)
	{
		BuyAllItem(couponID);
		return true;
	}

	bool BuyAllItemOK_NoCoupon()
	{
		BuyAllItem(0);
		return true;
	}
	
	void GotoPrevPrevScene(bool bPermit)
	{
		if (bPermit == false)
			return;
		BF2SceneLevel.shared.GotoNextScene_PrevPrev();
	}
	
	/// <summary>
	/// Closes the editor. When the previous-previous scene is the main shop it only starts the
	/// asset check and scene change, returning before the cleanup below. Otherwise previews are
	/// restored, the cart released, camera levels taken by unbought managers returned, the view
	/// refocused, the five tomb-stone labels realigned and the normal camera and fish restored.
	/// </summary>
	bool OnClickEditorEndOK()
	{
		if (BF2SceneLevel.shared.PrevPrevScene == SCENE_LEVEL_NAME.SHOP_MAIN)
        {
            //Main shop 은 새로운 씬레벨에 추가되는 에셋들이 있을수 있으니 해당 씬레벨 아셋을 확인합니다.
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoPrevPrevScene, BF2SceneLevel.shared.PrevPrevScene);
			return true;
        }
        
		SpecialItemCancelCheck();				
		ReleaseCartInfo();

		AquariumPlay.shared.ShowAquariumMainUIs(false);
		SEUIManager.shared.RemoveAllControlObject(SEUIType.AquariumEditorUI);
		
		if(aquaExtendItemCount > 0)
		{
			AquariumPlay.shared.CurrAquaCameraLevel += aquaExtendItemCount;
			aquaExtendItemCount = 0;
		}

		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(AquariumPlay.shared.GetCurrentAquariumEditorRect());
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
		
		for(int i = 0; i < 5; i++)
		{
			if(AquariumPlay.shared.GetLevelTombStone(i) != null)
			{
				AquariumPlay.shared.GetLevelTombStone(i).AdjustTextPosition();
			}
		}
		
		HideInventoryItem(true);
		
		AquariumPlay.shared.ACT_SetEditorCamera(false);
		AquariumPlay.shared.ACT_AquariumShowFish(true);
		AquariumPlay.shared.adoUIBtnEditorBuyCancel.Play();
		AquariumLayer.shared.SetAlphaBlendLayerC(false);
		
		totalCartCoin = 0;
		SetTotalCoin(0);

		AquariumPlay.shared.RefreshCurrentAquariumPlayTotalPoint();
		
		return true;
	}
	

	/// <summary>
	/// A non-empty cart asks for confirmation before closing, since closing discards it.
	/// </summary>
	void OnClickEditorEnd()
	{
		if(cartScrollItemList.Count > 0)
		{
			GUIGlobalDialog.Create_YesNo(OnClickEditorEndOK).Show(404070020);
			return;
		}
		
		OnClickEditorEndOK();
	}

	/// <summary>
	/// Moves the active item one step back inside its layer manager, within 0 to MAX_LAYER_VALUE.
	/// When the manager reports the two animations that traded places, their nLayerInManager values
	/// are swapped to match.
	/// </summary>
	void OnObjectLayerBack()
	{
		AnimationPlay replacePlay = null;
		AnimationPlay changePlay = null;
		AquariumLayer.shared.GetPlayObjectManagerByLayer(activeSlotInfo.nLayer).MovePlayObjectIndex(activeAniPlay, -1, 0, PlayObjectManager.MAX_LAYER_VALUE, ref replacePlay, ref changePlay);
		if(replacePlay != null && changePlay != null)
		{
			BF2Math.Swap<int>( ref replacePlay.nLayerInManager, ref changePlay.nLayerInManager);
		}
	}
	
	/// <summary>
	/// Same as OnObjectLayerBack, one step toward the front.
	/// </summary>
	void OnObjectLayerFront()
	{
		AnimationPlay replacePlay = null;
		AnimationPlay changePlay = null;
		AquariumLayer.shared.GetPlayObjectManagerByLayer(activeSlotInfo.nLayer).MovePlayObjectIndex(activeAniPlay, 1, 0, PlayObjectManager.MAX_LAYER_VALUE, ref replacePlay, ref changePlay);
		if(replacePlay != null && changePlay != null)
		{
			BF2Math.Swap<int>(ref replacePlay.nLayerInManager, ref changePlay.nLayerInManager);
		}
	}
	
	/// <summary>
	/// Mirrors the active item by negating x scale and stores the new flip. Because the boundary
	/// center is mirrored too, the buttons are re-placed with the new sign. Pattern objects restart
	/// their movement in the new direction.
	/// </summary>
	void OnObjectFlip()
	{
		activeAniPlay.SetScale(activeAniPlay.GetScale().x * -1, activeAniPlay.GetScale().y);
		activeSlotInfo.flip = (sbyte)(activeAniPlay.GetScale().x < 0? -1: 1);
		Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		float rate = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		int nFlip = activeAniPlay.GetScale().x > 0? 1: -1;
		actionButtonPos.x += boundRect.center.x * rate  * nFlip;
		actionButtonPos.y += boundRect.center.y * rate;
		activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);
		AquariumItemObject obj = ActiveAniPlay.gameObject.GetComponent<AquariumItemObject>();
		if(obj != null && obj.bIsPatternObject())
		{
			obj.InitSpeedState((sbyte)nFlip);
		}
	}
	
	void OnObjectZoomIn()
	{
		// rateIndex stays within 1 to 5. At 5 the increment to 6 is undone and the method returns
		// without rescaling. The flip sign is kept when scaling.
		++activeSlotInfo.rateIndex;
		if(activeSlotInfo.rateIndex > 5)
		{
			activeSlotInfo.rateIndex = 5;
			return;
		}

		float scale = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		
		int nFlip = activeAniPlay.GetScale().x > 0? 1: -1;
		activeAniPlay.SetScale(scale * nFlip, scale);
		activeAniPlay.UpdateAnimationRecursively();
		SetActionButtonsPosition();
		Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		actionButtonPos.x += boundRect.center.x * scale * nFlip;
		actionButtonPos.y += boundRect.center.y * scale;
		activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);
	}
	
	void OnObjectZoomOut()
	{
		// Lower bound of the same 1 to 5 range: at 1 the decrement is undone and nothing is
		// rescaled.
		--activeSlotInfo.rateIndex;
		if(activeSlotInfo.rateIndex < 1)
		{
			activeSlotInfo.rateIndex = 1;
			return;
		}

		float scale = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		
		int nFlip = activeAniPlay.GetScale().x > 0? 1: -1;
		activeAniPlay.SetScale(scale * nFlip, scale);
		activeAniPlay.UpdateAnimationRecursively();
		SetActionButtonsPosition();
		Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		actionButtonPos.x += boundRect.center.x * scale * nFlip;
		actionButtonPos.y += boundRect.center.y * scale;
		activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);
	}

	/// <summary>
	/// Writes every placed animation's current transform into its slot, skipping animations with no
	/// slot, then saves the aquarium locally.
	/// </summary>
	void InvenSave()
	{
		AquariumPlay aquaPlay = AquariumPlay.shared;
		foreach(KeyValuePair<ulong, AnimationPlay> itemPlay in aquaPlay.dicAniPlay)
		{
			if(aquaPlay.GetAquariumInfo().dicItemSlotInfo.ContainsKey(itemPlay.Key))
			{
				SetItemInfoAni(aquaPlay.GetAquariumInfo().dicItemSlotInfo[itemPlay.Key], itemPlay.Value);
			}
		}
		UserAquariumInfo.Shared().SaveToLocal();
	}
	
	/// <summary>
	/// Optional callback invoked at the end of OnInvenSet.
	/// </summary>
	public delegateClickButton deleClick_InventorySet = null;
	/// <summary>
	/// Confirms inventory placement. It is blocked in tutorial mode until the tutorial allows it.
	/// After saving, it leaves through the main-shop path or closes the editor like
	/// OnClickEditorEndOK, but without any cart cleanup.
	/// </summary>
	void OnInvenSet()
	{
		if(AquariumPlay.bTutorialMode && !AquariumTutorial.shared.bIsTutorialInventoryItemSetOK())
		{
			return;
		}
		
		InvenSave();
		
		if (BF2SceneLevel.shared.PrevPrevScene == SCENE_LEVEL_NAME.SHOP_MAIN)
        {
            //Main shop 은 새로운 씬레벨에 추가되는 에셋들이 있을수 있으니 해당 씬레벨 아셋을 확인합니다.
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoPrevPrevScene, BF2SceneLevel.shared.PrevPrevScene);
			return;
        }
        
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(AquariumPlay.shared.GetCurrentAquariumEditorRect());
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
		
		for(int i = 0; i < 5; i++)
		{
			if(AquariumPlay.shared.GetLevelTombStone(i) != null)
			{
				AquariumPlay.shared.GetLevelTombStone(i).AdjustTextPosition();
			}
		}
		
		AquariumPlay.shared.ShowAquariumMainUIs(false);
		SEUIManager.shared.RemoveAllControlObject(SEUIType.AquariumEditorUI);
		
		HideInventoryItem(true);
		
		AquariumPlay.shared.ACT_SetEditorCamera(false);
		AquariumPlay.shared.ACT_AquariumShowFish(true);
		AquariumLayer.shared.SetAlphaBlendLayerC(false);
		AquariumPlay.shared.adoEditorInvenSet.Play();

		if(deleClick_InventorySet != null)
		{
			deleClick_InventorySet();
		}
	}
	
	/// <summary>
	/// activeButtonsObj is instantiated at the scene root rather than under this object, so it has
	/// to be destroyed on its own.
	/// </summary>
	public override void RemoveAllControlObject()
	{
		Destroy(activeButtonsObj);
		Destroy(this.gameObject);
	}

    protected override void Awake()
    {
		// shared is set before base.Awake runs. The coin labels are created here so that Start's
		// Init_UIs can write into them. The back handler is registered under 402, the same key
		// OnDestroy removes.
		shared = this;
		type = SEUIType.AquariumEditorUI;
		base.Awake();

		Init_UIs_TextMeshPlay();
		
		InputControl.shared.ADD_DelegateMethod_BackPressed(this.BackPressed, 402);
	}

    protected override void OnDestroy()
    {
        // During application quit nothing is unregistered or destroyed, and shared keeps its
        // value.
        if (BF2Global.bOnApplicationQuit)
            return;
		shared = null;
        base.OnDestroy();

		if(txtRootPanel != null) { txtRootPanel.Destroy(); }

		InputControl.shared.DEL_DelegateMethod_BackPressed(402);
    }

	/// <summary>
	/// Returns false without acting in tutorial mode or while the shop category screen is open.
	/// Otherwise placement is saved and the normal close path runs.
	/// </summary>
	bool BackPressed()
	{
		if(AquariumPlay.bTutorialMode) return false;
		if(MainShopCategoryUI.shared != null) return false;
		
		InvenSave();
		OnClickEditorEnd();
		
		return true;
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this must run only once; Start calls it a
	/// single time. The null entries mark types that have no handler of that kind.
	/// </summary>
	void InitQueryItemMethod()
	{
		DicAquaQueryPreviewMethod.Add(AQUA_ITEM_TYPE.BG, QueryPreviewTheme);
		DicAquaQueryPreviewMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryPreviewShine);
		DicAquaQueryPreviewMethod.Add(AQUA_ITEM_TYPE.OBJECT, QueryPreviewObject);
		DicAquaQueryPreviewMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, QueryPreviewObject);
		DicAquaQueryPreviewMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, QueryPreviewManager);
		
		DicAquaQueryToCartMethod.Add(AQUA_ITEM_TYPE.BG, QueryToCartTheme);
		DicAquaQueryToCartMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryToCartShine);
		DicAquaQueryToCartMethod.Add(AQUA_ITEM_TYPE.OBJECT, QueryToCartObject);
		DicAquaQueryToCartMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, QueryToCartObject);
		DicAquaQueryToCartMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, QueryToCartAquaManager);
		
		DicAquaQueryCartSelectMethod.Add(AQUA_ITEM_TYPE.BG, QueryCartSelectTheme);
		DicAquaQueryCartSelectMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryCartSelectShine);
		DicAquaQueryCartSelectMethod.Add(AQUA_ITEM_TYPE.OBJECT, QueryCartSelectObject);
		DicAquaQueryCartSelectMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, QueryCartSelectObject);
		DicAquaQueryCartSelectMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, QueryCartSelectAquaManager);
		
		DicAquaQueryCartRemoveMethod.Add(AQUA_ITEM_TYPE.BG, QueryCartRemoveTheme);
		DicAquaQueryCartRemoveMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryCartRemoveShine);
		DicAquaQueryCartRemoveMethod.Add(AQUA_ITEM_TYPE.OBJECT, QueryCartRemoveObject);
		DicAquaQueryCartRemoveMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, QueryCartRemoveObject);
		DicAquaQueryCartRemoveMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, QueryCartRemoveAquaManager);
		
		DicAquaQueryInvenSelectMethod.Add(AQUA_ITEM_TYPE.BG, QueryInvenSelectTheme);
		DicAquaQueryInvenSelectMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryInvenSelectShine);
		DicAquaQueryInvenSelectMethod.Add(AQUA_ITEM_TYPE.OBJECT, QueryInvenSelectObject);
		DicAquaQueryInvenSelectMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, QueryInvenSelectObject);
		DicAquaQueryInvenSelectMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, null);
		
		DicAquaQueryInvenSellMethod.Add(AQUA_ITEM_TYPE.BG, QueryInvenSellTheme);
		DicAquaQueryInvenSellMethod.Add(AQUA_ITEM_TYPE.SHINE, QueryInvenSellShine);
		DicAquaQueryInvenSellMethod.Add(AQUA_ITEM_TYPE.OBJECT, null);
		DicAquaQueryInvenSellMethod.Add(AQUA_ITEM_TYPE.PATTERN_OBJECT, null);
		DicAquaQueryInvenSellMethod.Add(AQUA_ITEM_TYPE.AQUA_MANAGER, null);
	}
	
	private void Init_UIs()
	{
		// base UI
		GameObject cartBaseUIObj = transform.FindChild("CartBase").gameObject;
		// Every FindChild below must find its child, or the chained access throws and the editor
		// is left partly built.
		GameObject invenBaseUIObj = transform.FindChild("InventoryBase").gameObject;
		GameObject tabUIObj = transform.FindChild("EditorTabRadio").gameObject;
		GameObject radioUIObj = cartBaseUIObj.transform.FindChild("LayerSettingRadio").gameObject;
		
		soundGOs = transform.FindChild("Sounds").gameObject;
		
		// base UI : TOP MENU
		btnTopMenuBase = cartBaseUIObj.transform.FindChild("TopMenuBase").GetComponent<UIButton>();
		btnTopMenuBase.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_14") as Texture2D);
		
		// base UI : CART
		// next button : BuyAll, Cancel, left, right scroll
		btnCartMenuBase = cartBaseUIObj.transform.FindChild("CartMenuBase").GetComponent<UIButton>();
		btnCartMenuBase.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_UI02__0005_body") as Texture2D);

		// bottom layer : cart & inven
		cartBottomLayer = cartBaseUIObj.transform.FindChild("CartBottomLayer").GetComponent<UIButton>();
		cartBottomLayer.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/CartBottomLayer") as Texture2D);
		invenBottomLayer = invenBaseUIObj.transform.FindChild("InvenBottomLayer").GetComponent<UIButton>();
		invenBottomLayer.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/InvenBottomLayer") as Texture2D);

		// tab radio
		radioCartTab = tabUIObj.transform.FindChild("CartRadio").GetComponent<UIRadioBtn>();
		// methodToInvoke and methodToInvokeOnSelect are method names resolved at click time, so
		// they must match the handler method names in this class.
		radioCartTab.scriptWithMethodToInvoke = this;
		radioCartTab.methodToInvoke = "OnClickCartTab";
		radioCartTab.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_cartEnable") as Texture2D);
		radioInvenTab = tabUIObj.transform.FindChild("InvenRadio").GetComponent<UIRadioBtn>();
		radioInvenTab.scriptWithMethodToInvoke = this;
		radioInvenTab.methodToInvoke = "OnClickInvenTab";
		radioInvenTab.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_invenEnable") as Texture2D);
		
		btnBuyAll = cartBaseUIObj.transform.FindChild("BuyAllButton").GetComponent<UIButton>();
		btnBuyAll.scriptWithMethodToInvoke = this;
		btnBuyAll.methodToInvoke = "OnClickBuyAll";

		btnCancel = cartBaseUIObj.transform.FindChild("CancelButton").GetComponent<UIButton>();
		btnCancel.scriptWithMethodToInvoke = this;
		btnCancel.methodToInvoke = "OnClickEditorEnd";
		
		btnLeftScroll = cartBaseUIObj.transform.FindChild("LeftScrollButton").GetComponent<UIButton>();
		btnLeftScroll.scriptWithMethodToInvoke = this;
		btnLeftScroll.methodToInvoke = "OnClickLeftScroll"; 
		btnLeftScroll.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_08") as Texture2D);
		btnLeftScroll.soundOnClick.volume = SettingInfo.shared.fEffectVolume;
		btnRightScroll = cartBaseUIObj.transform.FindChild("RightScrollButton").GetComponent<UIButton>();
		btnRightScroll.scriptWithMethodToInvoke = this;
		btnRightScroll.methodToInvoke = "OnClickRightScroll"; 
		btnRightScroll.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_19") as Texture2D);
		btnRightScroll.soundOnClick.volume = SettingInfo.shared.fEffectVolume;
		
		btnItemExplain = cartBaseUIObj.transform.FindChild("ItemExplainButton").GetComponent<UIButton>();
		btnItemInCart = cartBaseUIObj.transform.FindChild("ItemInCartButton").GetComponent<UIButton>();
		btnItemInCart.scriptWithMethodToInvoke = this;
		btnItemInCart.methodToInvoke = "OnItemInCart";
		
		txtItemNotice = cartBaseUIObj.transform.FindChild("ItemNotice").GetComponent<SETextMesh_EZ>();
		
		txtItemPrice = cartBaseUIObj.transform.FindChild("ItemPrice").GetComponent<SETextMesh_EZ>();
		

		// radio
		radioLayer1 = radioUIObj.transform.FindChild("Layer1_Radio").GetComponent<UIRadioBtn>();
		radioLayer1.scriptWithMethodToInvoke = this;
		radioLayer1.methodToInvoke = "OnSetLayer1";
		
		radioLayer1.soundToPlay.volume = SettingInfo.shared.fEffectVolume;
		
		radioLayer2 = radioUIObj.transform.FindChild("Layer2_Radio").GetComponent<UIRadioBtn>();
		radioLayer2.scriptWithMethodToInvoke = this;
		radioLayer2.methodToInvoke = "OnSetLayer2";
		
		radioLayer2.soundToPlay.volume = SettingInfo.shared.fEffectVolume;
		
		cartScrollItemList = cartBaseUIObj.transform.FindChild("CartItemList").GetComponent<UIScrollList>();
		cartScrollItemList.scriptWithMethodToInvoke = this;
        cartScrollItemList.methodToInvokeOnSelect = "OnCartIconScrollList";
		
        // item scroll panel
        itemListPanel = cartBaseUIObj.transform.FindChild("ItemScrollPanel").GetComponent<UIPanel>();
		scrollItemList = itemListPanel.transform.FindChild("ItemScrollList").GetComponent<UIScrollList>();
		scrollItemList.scriptWithMethodToInvoke = this;
		scrollItemList.methodToInvokeOnSelect = "OnItemScrollList";
		
		invenScrollItemList = invenBaseUIObj.transform.FindChild("InvenItemList").GetComponent<UIScrollList>();
		invenScrollItemList.scriptWithMethodToInvoke = this;
        invenScrollItemList.methodToInvokeOnSelect = "OnInvenIconScrollList";
		
		btnSet = invenBaseUIObj.transform.FindChild("SetButton").GetComponent<UIButton>();
		btnSet.scriptWithMethodToInvoke = this;
		btnSet.methodToInvoke = "OnInvenSet";
		btnSet.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Button_UI_01") as Texture2D);
		btnElectraImage = invenBaseUIObj.transform.FindChild("ElectraImage").GetComponent<UIButton>();     
		btnElectraImage.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_cutscene_2") as Texture2D);

		txtRollingMessage = invenBaseUIObj.transform.FindChild("NoticeMessage").GetComponent<SETextMesh_EZ>();
		
		// The action buttons live in their own instantiated prefab outside this hierarchy, moved
		// to the GUI layer.
		activeButtonsObj = Instantiate(Resources.Load("Prefabs/AquaActiveItemObject", typeof(GameObject))) as GameObject;
	   	SEUIManager.SetObjectLayer(activeButtonsObj, LayerMask.NameToLayer ("GUI"));

		// One edit sound, set to the current effect volume, is shared by all five action buttons.
		AudioSource ado = soundGOs.transform.FindChild("UIButtonEdit").GetComponent<AudioSource>();
		ado.volume = SettingInfo.shared.fEffectVolume;
		UIButton activeBtn = activeButtonsObj.transform.FindChild("Back").GetComponent<UIButton>();
		activeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_ui_b_01") as Texture2D);
		activeBtn.scriptWithMethodToInvoke = this;
		activeBtn.methodToInvoke = "OnObjectLayerBack";
		activeBtn.soundOnClick = ado;
		activeBtn.Hide(true);
		
		activeBtn = activeButtonsObj.transform.FindChild("Front").GetComponent<UIButton>();
		activeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_ui_b_02") as Texture2D);
		activeBtn.scriptWithMethodToInvoke = this;
		activeBtn.methodToInvoke = "OnObjectLayerFront";
		activeBtn.soundOnClick = ado;
		activeBtn.Hide(true);
		
		activeBtn = activeButtonsObj.transform.FindChild("Flip").GetComponent<UIButton>();
		activeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_ui_b_03") as Texture2D);
		activeBtn.scriptWithMethodToInvoke = this;
		activeBtn.methodToInvoke = "OnObjectFlip";
		activeBtn.soundOnClick = ado;
		activeBtn.Hide(true);
		
		activeBtn = activeButtonsObj.transform.FindChild("ZoomIn").GetComponent<UIButton>();
		activeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_ui_b_04") as Texture2D);
		activeBtn.scriptWithMethodToInvoke = this;
		activeBtn.methodToInvoke = "OnObjectZoomIn";
		activeBtn.soundOnClick = ado;
		activeBtn.Hide(true);
		
		activeBtn = activeButtonsObj.transform.FindChild("ZoomOut").GetComponent<UIButton>();
		activeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_ui_b_05") as Texture2D);
		activeBtn.scriptWithMethodToInvoke = this;
		activeBtn.methodToInvoke = "OnObjectZoomOut";
		activeBtn.soundOnClick = ado;
		activeBtn.Hide(true);
		
		// Deactivates the action-button object through the older active property, so the editor
		// starts with no buttons shown.
		activeButtonsObj.active = false;
		
		aquaExtendItemCount = 0;
		
		adoCurrItemDeleteSound = soundGOs.transform.FindChild("UIButtonItemDelete").GetComponent<AudioSource>();
		adoCurrItemDeleteSound.volume = SettingInfo.shared.fEffectVolume;
		adoUIButtonInCart = soundGOs.transform.FindChild("UIButtonInCart").GetComponent<AudioSource>();
		adoUIButtonInCart.volume = SettingInfo.shared.fEffectVolume;
		
		SetTotalCoin(0);
		SetMyCoin(UserProfileInfo.shared.GetCoin());
		progressIndex = 0;
	}
	
	/// <summary>
	/// Creates a text panel under the root GUI with three centered coin labels at x 382 and y 106
	/// (cart total), 158 (cart coins) and 216 (inventory coins). OnDestroy destroys the panel.
	/// </summary>
	private void Init_UIs_TextMeshPlay()
	{
		txtRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRootGUI.shared, "txtRootPanel");
		txtRootPanel.SetPosition(new Vector2(0, 0));
		
		txtTotalCoinPlay = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, 404040010);
		txtTotalCoinPlay.SetPosition(382,106);
		txtTotalCoinPlay.SetCenterAlignment();
		
		txtMyCoinPlay = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, 404040020);
		txtMyCoinPlay.SetPosition(382, 158);
		txtMyCoinPlay.SetCenterAlignment();
		
		txtInvenMyCoinPlay = SETextMesh_Play.CreateTextMeshPlay(txtRootPanel, 404040030);
		txtInvenMyCoinPlay.SetPosition(382, 216);
		txtInvenMyCoinPlay.SetCenterAlignment();
		
		txtRootPanel.UpdateAnimationRecursively();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Order matters: Init_UIs finds the controls and sounds that the next two calls use, and
		// the lists must exist before the cart UI is shown. The editor opens on the cart tab with
		// layer 1 selected.
		Init_UIs();
		InitQueryItemMethod();
		SetQueryItemScrollList();
		
		OnEditorAllUI(false);
		HideInventoryItem(true);

		AquariumPlay.shared.ACT_SetEditorCamera(true);
		AquariumPlay.shared.ACT_AquariumShowFish(false);

		layer1Bound = radioLayer1.collider.bounds;
		layer1Bound.center = new Vector3(layer1Bound.center.x, layer1Bound.center.y, 0.0f);
		layer2Bound = radioLayer2.collider.bounds;
		layer2Bound.center = new Vector3(layer2Bound.center.x, layer2Bound.center.y, 0.0f);
		
		radioLayer1.SetState((int)UIRadioBtn.CONTROL_STATE.True);
		radioLayer1.SetControlState(UIRadioBtn.CONTROL_STATE.True);
	}

	void ShowRadioLayer(bool show)
	{
		bShowLayerButton = show;
	}
	
	/// <summary>
	/// Each frame while the action buttons are active, the layer radios are faded out if any action
	/// button overlaps either radio in xy, and faded in otherwise. While the buttons are inactive,
	/// the last decision stays.
	/// </summary>
	void UpdateCheckLayerButton()
	{
		if(activeButtonsObj.active)
		{
			UIButton itemObj = null;

			for(int i = 0; i < activeButtonsObj.transform.GetChildCount(); i++)
			{
				itemObj = activeButtonsObj.transform.GetChild(i).GetComponent<UIButton>();
				if(itemObj != null)
				{
					Bounds object1Bound = itemObj.collider.bounds;
					object1Bound.center = new Vector3(object1Bound.center.x, object1Bound.center.y, 0.0f);
					if(object1Bound.Intersects(layer1Bound) || object1Bound.Intersects(layer2Bound))
					{
						ShowRadioLayer(false);
						return;
					}
				}
			}

			ShowRadioLayer(true);
		}
	}
	
	/// <summary>
	/// Moves alpha by 0.02 per frame, so a full fade takes 50 frames. The radios keep their last
	/// alpha while the action buttons are inactive.
	/// </summary>
	void UpdateShowLayerButton()
	{
		if(activeButtonsObj.active)
		{
			if(bShowLayerButton)
			{
				showLayerAlpha += 0.02f;
				if(showLayerAlpha >= 1.0f)
				{
					showLayerAlpha = 1.0f;
				}
			}
			else
			{
				showLayerAlpha -= 0.02f;
				if(showLayerAlpha <= 0.0f)
				{
					showLayerAlpha = 0.0f;
				}			
			}
			radioLayer1.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, showLayerAlpha);
			radioLayer2.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, showLayerAlpha);
		}
	}
	/// <summary>
	/// Converts the current and starting touch into stage space with the inverse stage matrix and
	/// moves the item by their difference from aniStartPos. Using the start values avoids
	/// accumulated drift. The action buttons follow with the usual screen transform.
	/// </summary>
	public void Move_ActiveObject(BF2Touch touch, Vector2 touchStartPos, Vector2 aniStartPos)
	{
		if(!ControlActiveObject)
		{
			return;
		}
		
		Vector2 ltTouch = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse.MultiplyVector2(touch.GetLTScreenPositionRate());
		Vector2 startTouch = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse.MultiplyVector2(touchStartPos);
		Vector2 dis = ltTouch - startTouch;
		activeAniPlay.SetPosition(aniStartPos + dis);
		
		//ani set pos, activeButtons position도 같이 수정
		Vector3 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
		float rate = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		int flipscale = activeAniPlay.GetScale().x > 0? 1: -1;
		actionButtonPos.x += boundRect.center.x * rate * flipscale;
		actionButtonPos.y += boundRect.center.y * rate;
		actionButtonPos.Set(actionButtonPos.x - 480, -actionButtonPos.y + 320, -2);
		activeButtonsObj.transform.localPosition = actionButtonPos;
	}
	
	/// <summary>
	/// Runs once per FixedUpdate while the message is visible, and the countdown pauses while it is
	/// hidden. With G = GAME_FRAME, the text fades in above 12G with alpha (60 − (t − 12G)) × 0.02
	/// clamped to 1, holds down to 2G, then fades as t × 0.015. If G were 30, the first step gives
	/// t = 419 and alpha 0.02, and t = 60 gives 0.9. At 0 the next message is loaded.
	/// </summary>
	void ProcessRollingMessage()
	{
		if(txtRollingMessage.IsHidden())
		{
			return;
		}
		
		rollingMessageTime--;
		
		Color col = txtRollingMessage.GetColor();
		if(rollingMessageTime > BF2Global.GAME_FRAME * 12)
		{
			float f = (60 - (rollingMessageTime - BF2Global.GAME_FRAME * 12)) * 0.02f;
			if(f > 1.0f)
			{
				f = 1.0f;
			}

			txtRollingMessage.SetColor(new Color(col.r, col.g, col.b, f));
		}
		else if(rollingMessageTime > BF2Global.GAME_FRAME * 2)
		{
			txtRollingMessage.SetColor(col);
		}
		else if(rollingMessageTime > 0)
		{
			float f = rollingMessageTime * 0.015f;
			if(f < 0.0f)
			{
				f = 0.0f;
			}

			txtRollingMessage.SetColor(new Color(col.r, col.g, col.b, f));
		}
		else
		{
			SetRollingMessage();
		}
	}

	/// <summary>
	/// Fades that step by fixed amounts run here at the fixed rate, while the layer-radio check and
	/// fade run every rendered frame in Update.
	/// </summary>
	void FixedUpdate()
	{
		ProcessRollingMessage();
		ProcessCartIconFlag();
	}
	
	void Update ()
	{
		UpdateCheckLayerButton();
		UpdateShowLayerButton();
	}
	
	/// <summary>
	/// Offers to open the coin shop when the current total plus this price would exceed the user's
	/// coins.
	/// </summary>
	bool CheckCartInMoney_Enough(int price)
	{
		if(totalCartCoin + price > UserProfileInfo.shared.GetCoin())
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK).Show(404070010);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Net number of camera levels taken away by manager items that are in the cart but not bought.
	/// It is added back to the camera level when the cart is discarded.
	/// </summary>
	int aquaExtendItemCount = 0;
	/// <summary>
	/// Changes the camera level by addValue and the pending count by its negative. The view is
	/// redrawn and true returned only when BF2Math.InRange accepts the new level for 0 to 4.
	/// Otherwise false is returned, although the level and count stay changed.
	/// </summary>
	bool ACT_ZoomLevel(int addValue)
	{
		aquaExtendItemCount -= addValue;
		
		AquariumPlay aquaPlay = AquariumPlay.shared;
		aquaPlay.CurrAquaCameraLevel += addValue;
		int levelFloors = aquaPlay.CurrAquaCameraLevel;
		if(BF2Math.InRange(levelFloors, 0, 4))
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(aquaPlay.GetAquariumEditorRect(levelFloors), new SERect(0, 128, 768, 640), 0, 1.0f);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Re-places the action buttons over aniPlay with the usual screen transform, using the rate
	/// for rateIndex and the sign of its x scale.
	/// </summary>
	void AdjustActiveItemObjectButtons(AnimationPlay aniPlay, int rateIndex)
	{
		if(aniPlay != null)
		{
			Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(aniPlay.GetPosition());
			SERect boundRect = aniPlay.GetAnimation().boundaryRect;
			float rate = AquariumPlay.shared.GetAquariumObjRate(rateIndex);
			int nFlip = aniPlay.GetScale().x > 0? 1: -1;
			actionButtonPos.x += boundRect.center.x * rate * nFlip;
			actionButtonPos.y += boundRect.center.y * rate;
			activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);
		}
	}
	
	/// <summary>
	/// Finds the first cart index whose id lies in the given range, or -1 when none does. Callers
	/// use it to find an existing background or lighting slot to replace.
	/// </summary>
	void Check_ItemIndex(ref int oldIndex, int minValue, int maxValue)
	{
		oldIndex = -1;
		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, (float)minValue, (float)maxValue))
			{
				oldIndex = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// Builds one cart row from the AquaCartItemObject prefab: a 55 % icon, the price with group
	/// separators, a close button and a hidden cursor in radio group 10001.
	/// </summary>
	GameObject InstantiateAquaCartItemObject(int index, BF2TableElementObjEnv env)
	{
		GameObject itemElement = MonoBehaviour.Instantiate(Resources.Load("Prefabs/AquaCartItemObject", typeof(GameObject))) as GameObject;
		UIListItem item = scrollItemList.GetItem(index) as UIListItem;
		UIButton btnClose = itemElement.transform.FindChild("CloseBtn").GetComponent<UIButton>();
		SETextMesh_EZ txtPrice= itemElement.transform.FindChild("Price").GetComponent<SETextMesh_EZ>();
		txtPrice.SetTable_PropertyOnly(404050020);
		
		UIButton btnIcon = itemElement.transform.FindChild("ItemIcon").GetComponent<UIButton>();
		
		UIRadioBtn itemCursor = itemElement.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
		itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor") as Texture2D);
		itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor_") as Texture2D);
		itemCursor.SetSize(48, 42);
		itemCursor.radioGroup = 10001;
		itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		itemCursor.gameObject.SetActive(false);
		
		Texture tex = new Texture();
		Vector2 offset = Vector2.zero;
		Vector2 size = Vector2.zero;
		Vector2 Image = Vector2.zero;
		GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
		btnIcon.SetUVs(new Rect(0,0,1,1));
		btnIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
		btnIcon.SetSize(Image.x * 0.55f, Image.y * 0.55f);
		
		if(env.ItemInfo != null)
		{
			txtPrice.SetText(env.ItemInfo.BuyPrice.ToString("n0"));
		}
		btnClose.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_17") as Texture2D);
		
		return itemElement;
	}
	
	/// <summary>
	/// Marks that no object, background or lighting preview is active.
	/// </summary>
	void ClearActiveItemIndex()
	{
		activeObjTableIndex = -1;
		activeThemeTableIndex = -1;
		activeShineTableIndex = -1;
	}
	
	/// <summary>
	/// Clicking the already-previewed background or lighting returns false so the caller can toggle
	/// it off. Otherwise the object preview is released, and the index is recorded through the ref
	/// argument.
	/// </summary>
	bool UseAquaItem_SpecialItem(int tableIndex, ref int activePreviewTableIndex)
	{
		if(activePreviewTableIndex == tableIndex)
		{
			Debug.Log("equal item.");
			return false;
			
		}
		
		HideActiveButtons(true);
		
		if(bIsActiveCartItem)
		{
			activeAniPlay = null;
		}
		else
		{
			DeleteActiveItem();
		}
		
		activePreviewTableIndex = tableIndex;
		return true;
	}
	
	// ☆ 테마나 이펙트가 장바구니에 담겼으면 미리보기에서 누른 테마나 이펙트를 숨겨야한다.
	//    activeIndexAquaTheme 나 activeIndexAquaShine 이 -1일 경우는 false 가되어 숨길 것이 없다!
	bool CartInAquaItem_SpecialItem(uint itemID, AQUA_ITEM_TYPE aquaType, List<BF2TableElement> list, int tableIndex, int minValue, int maxValue, ref int activeIdx)
	{
		// An item that is already equipped is not added, and its active index is cleared.
		// Otherwise a new row is built and placed where any cart item of the same id range sits,
		// or appended.
		if(itemID == list[tableIndex].UIID)
		{
			Debug.Log("equal item..");
			activeIdx = -1;
			return false;
		}
		
		int itemOldIndex = -1;
		Check_ItemIndex(ref itemOldIndex, minValue, maxValue);
		
		GameObject itemObj = InstantiateAquaCartItemObject(activeIdx, list[tableIndex] as BF2TableElementObjEnv);
		return SetCartInItem_SpecialItem(list[tableIndex] as BF2TableElementObjEnv, itemOldIndex, itemObj, aquaType);
	}
	
	/// <summary>
	/// Removes one cart row and its slot at the same index and clears the given active index.
	/// </summary>
	void DelAquaItem_SpecialItem(int scrollIndex, ref int activeIdx)
	{
		cartScrollItemList.RemoveItem(scrollIndex, true);
		listSlotInfo_Cart.RemoveAt(scrollIndex);
		activeIdx = -1;
	}
	
	public void CreateUseAquaItem_SpecialItem(BF2TableElementObjEnv env, int activeIndex, BF2STAGE_LAYER layer)
	{
		CreateUseAquaItem_SpecialItem(env, activeIndex, layer, 0);
	}

	/// <summary>
	/// tableID, when above 0, takes precedence; otherwise env is used only when activeIndex is
	/// above -1. When either yields an element, the layer is emptied and a single animation is
	/// placed at (480, 320). With neither, the layer is left untouched.
	/// </summary>
	public void CreateUseAquaItem_SpecialItem(BF2TableElementObjEnv env, int activeIndex, BF2STAGE_LAYER layer, uint tableID)
	{
		BF2TableElementObjEnv aquaEle = null;
		if(tableID > 0)
		{
			aquaEle = BF2Table.shared.GetElement_ENV(tableID);
		}
		else if(activeIndex > -1)
		{
			aquaEle = env;
		}
		
		if(aquaEle != null)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(layer).DestroyAllObject(false);

			string fn = AquariumPlay.shared.GetFolderResourceName(aquaEle);
			AnimationData aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, fn));
			AnimationPlay play = AnimationPlay.CreateAnimationPlay(aniData, (int)aquaEle.GetMotionIndex());
			AquariumLayer.shared.GetPlayObjectManagerByLayer(layer).InsertToLast(play);
			play.SetPosition(new Vector2(480, 320));
		}
	}
	
	bool SetCartInItem_SpecialItem(BF2TableElementObjEnv env, int itemOldIndex, GameObject Obj, AQUA_ITEM_TYPE type)
	{
		if (env.ItemInfo == null)
			return false;
		// The new slot has only an id and a temporary serial. No scene animation is created for
		// background or lighting cart entries.
		ItemSlotInfo info = new ItemSlotInfo();
		info.id = env.UIID;
		info.sn = virtualSN--;
		// Replacement keeps the row's position: the new row is inserted at the old index, which
		// shifts the old row to index + 1, where it is removed. With the old row at 2, the new one
		// takes 2 and the row now at 3 is removed.
		if(itemOldIndex > -1 && listSlotInfo_Cart.Count > 0)
		{
			IUIListObject uiListObj = (IUIListObject)Obj.GetComponent(typeof(IUIListObject));
			cartScrollItemList.InsertItem(uiListObj, itemOldIndex);
			listSlotInfo_Cart.Insert(itemOldIndex, info);
			cartScrollItemList.RemoveItem(itemOldIndex + 1, true);
			listSlotInfo_Cart.RemoveAt(itemOldIndex + 1);
		}
		else
		{
			cartScrollItemList.AddItem(Obj);
			listSlotInfo_Cart.Add(info);
		}
		
		return true;
	}

	/// <summary>
	/// Removes the row and its slot at scrollIndex and clears the given active index.
	/// </summary>
	void QueryCartRemove_SpecialItem(int scrollIndex, ref int activeIdx)
	{
		cartScrollItemList.RemoveItem(scrollIndex, true);
		ItemSlotInfo info = ListSlotInfo_Cart[scrollIndex];
		ListSlotInfo_Cart.RemoveAt(scrollIndex);
		activeIdx = -1;
	}

	/// <summary>
	/// Previewing the equipped background shows a message, restores it and returns false. Otherwise
	/// the stage is switched to the chosen background. Clicking the same item again reverts to the
	/// background already in the cart, restoring its index from the backup, or to the equipped one
	/// when the cart has none.
	/// </summary>
	bool QueryPreviewTheme(List<BF2TableElement> list, int tableIndex)
	{
		if(list[tableIndex].UIID == AquariumPlay.shared.GetAquariumInfo().backgroundID)
		{
			GUIGlobalDialog.Create_Confirm().Show(401060250);
			ReleaseThemeItem(AquariumPlay.shared.GetAquariumInfo().backgroundID);
			activeThemeTableIndex = -1;
			return false;
		}

		if(UseAquaItem_SpecialItem(tableIndex, ref activeThemeTableIndex))
		{
			string idString = AquariumPlay.shared.GetBackgroundIDToString(list[tableIndex].UIID);
			if(idString != null)
			{
				AquariumLayer.shared.SetAquariumStage(idString);
				BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
				BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
			}
		}
		else
		{
			uint FindBackgroundID = 0;
			for(int i = 0; i < listSlotInfo_Cart.Count; i++)
			{
				if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140200000f, 140201000f))
				{
					FindBackgroundID = listSlotInfo_Cart[i].id;
					break;
				}
			}

			if(FindBackgroundID > 0)
			{
				ReleaseThemeItem(FindBackgroundID);
				activeThemeTableIndex = activeThemeTableIndex_Backup;
			}
			else
			{
				ReleaseThemeItem(AquariumPlay.shared.GetAquariumInfo().backgroundID);
				activeThemeTableIndex = activeThemeTableIndex_Backup = -1;
			}
			return false;
		}

		return true;
	}

	/// <summary>
	/// Switches the stage back to the given background and redraws it at the editor rect.
	/// </summary>
	void ReleaseThemeItem(uint BGID)
	{
		string idString = AquariumPlay.shared.GetBackgroundIDToString(BGID);
		AquariumLayer.shared.SetAquariumStage(idString);
		BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Lighting counterpart of QueryPreviewTheme, drawing on layer B0_5 and reverting to the cart's
	/// lighting or the equipped one.
	/// </summary>
	bool QueryPreviewShine(List<BF2TableElement> list, int tableIndex)
	{
		if(list[tableIndex].UIID == AquariumPlay.shared.GetAquariumInfo().lightingID)
		{
			GUIGlobalDialog.Create_Confirm().Show(401060250);
			ReleaseShineItem(AquariumPlay.shared.GetAquariumInfo().lightingID);
			activeShineTableIndex = -1;
			return false;
		}

		if(UseAquaItem_SpecialItem(tableIndex, ref activeShineTableIndex))
		{
			CreateUseAquaItem_SpecialItem(list[tableIndex] as BF2TableElementObjEnv, activeShineTableIndex, BF2STAGE_LAYER.B0_5);
		}
		else
		{
			uint FindLayerID = 0;
			for(int i = 0; i < listSlotInfo_Cart.Count; i++)
			{
				if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140500000f, 140500100f))
				{
					FindLayerID = listSlotInfo_Cart[i].id;
					break;
				}
			}
			
			if(FindLayerID > 0)
			{
				ReleaseShineItem(FindLayerID);
				activeShineTableIndex = activeShineTableIndex_Backup;
			}
			else
			{
				ReleaseShineItem(AquariumPlay.shared.GetAquariumInfo().lightingID);
				activeShineTableIndex = activeShineTableIndex_Backup = -1;
			}
			return false;
		}

		return true;
	}

	/// <summary>
	/// Rebuilds layer B0_5 with only the given lighting.
	/// </summary>
	private void ReleaseShineItem(uint layerID)
	{
		AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
		CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, layerID);
	}

	bool QueryPreviewObject(List<BF2TableElement> list, int tableIndex)
	{
		// 현재 미리보기를 해제를 하고자 할 경우
		if(activeObjTableIndex == tableIndex)
		{
			HideActiveButtons(true);
			if(bIsActiveCartItem)
			{
				activeAniPlay = null;
			}
			else
			{
				DeleteActiveItem();
			}
			activeObjTableIndex = -1;
			if(activeSlotInfo != null)
			{
				activeSlotInfo.Clear();
			}
			
			adoCurrItemDeleteSound.Play();
			
			return false;
		}
		
		// A new preview slot gets a temporary serial, layer B2 when radio 2 is selected, and
		// rateIndex 3. The buttons start at the screen position of stage point (480, 320). The
		// current layer radio is applied last so the item gets the matching tint. The method
		// returns true even when no animation could be created.
		activeObjTableIndex = tableIndex;
		
		// 이미 장착 중인걸 미리보기 중 다른 애 미리보기를 클릭하면 실행
		if(activeAniPlay != null && bIsActiveCartItem == false)
		{
			DeleteActiveItem();
		}

		activeSlotInfo = new ItemSlotInfo();
		activeSlotInfo.id = list[tableIndex].UIID;
		activeSlotInfo.sn = virtualSN--;
		if(radioLayer2.GetActivedState())
		{
			activeSlotInfo.nLayer = BF2STAGE_LAYER.B2;
		}
		if((activeAniPlay = AddAquariumEditorItemImage(list[tableIndex].UIID, activeSlotInfo, true)) != null)
		{
			activeSlotInfo.sortOrder = activeAniPlay.GetLayerInManager();
			activeSlotInfo.rateIndex = 3;
			float nScale = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
			activeAniPlay.SetScale(nScale);
			activeAniPlay.UpdateAnimationRecursively();
			Vector3 actionButtonPos = new Vector2(480, 320);
			actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.GetScreenMatrix().MultiplyVector2(actionButtonPos);
			SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
			int nFlip = activeAniPlay.GetScale().x > 0? 1: -1;
			actionButtonPos.x += boundRect.center.x * nScale * nFlip;
			actionButtonPos.y += boundRect.center.y * nScale;
			activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480, -actionButtonPos.y + 320, -2);
			
			HideActiveButtons(false);
			SetActionButtonsPosition();
			bIsActiveCartItem = false;
			
			if(radioLayer1.GetActivedState())
			{
				OnSetLayer1();
			}
			else if(radioLayer2.GetActivedState())
			{
				OnSetLayer2();
			}
		}

		return true;
	}

	/// <summary>
	/// Releases any object preview. Only item 140600010 gets extra checks: with sizeLevel at 0 or
	/// below it shows a message and returns false, otherwise it shows a message and records the
	/// table index for OnItemInCart.
	/// </summary>
	bool QueryPreviewManager(List<BF2TableElement> list, int tableIndex)
	{
		HideActiveButtons(true);
		if(bIsActiveCartItem)
		{
			activeAniPlay = null;
		}
		else
		{
			DeleteActiveItem();
		}
		activeObjTableIndex = -1;
		
		if(list[tableIndex].UIID == 140600010)
		{
			if(AquariumPlay.shared.GetAquariumInfo().sizeLevel <= 0)
			{
				GUIGlobalDialog.Create_Confirm().Show(404060040);
				return false;
			}
			else
			{
				GUIGlobalDialog.Create_Confirm().Show(404060020);
				activeObjTableIndex = tableIndex;			
			}
		}
		return true;
	}

	/// <summary>
	/// After a successful add, the background is marked as in the cart and its index is backed up
	/// for QueryPreviewTheme.
	/// </summary>
	bool QueryToCartTheme(List<BF2TableElement> list, int tableIndex)
	{
		if(!CartInAquaItem_SpecialItem(AquariumPlay.shared.GetAquariumInfo().backgroundID, AQUA_ITEM_TYPE.BG, list, tableIndex, 
				140200000, 140201000, ref activeThemeTableIndex))
		{
			return false;
		}

		InCartBGItem = true;
		activeThemeTableIndex_Backup = activeThemeTableIndex;

		return true;
	}

	/// <summary>
	/// Lighting counterpart of QueryToCartTheme.
	/// </summary>
	bool QueryToCartShine(List<BF2TableElement> list, int tableIndex)
	{
		if(!CartInAquaItem_SpecialItem(AquariumPlay.shared.GetAquariumInfo().lightingID, AQUA_ITEM_TYPE.SHINE, list, tableIndex, 
				140500000, 140500100, ref activeShineTableIndex))
		{
			return false;
		}

		InCartShineItem = true;
		activeShineTableIndex_Backup = activeShineTableIndex;

		return true;
	}
	
	/// <summary>
	/// Moves the current object preview into the cart. Slots placed in the aquarium plus cart slots
	/// are counted. One is subtracted for each active background or lighting preview and one for
	/// each manager in the cart, and 100 or more is refused. For example, 90 placed plus 10 in the
	/// cart with one manager gives 99 and is allowed.
	/// </summary>
	bool QueryToCartObject(List<BF2TableElement> list, int tableIndex)
	{
		if(activeAniPlay == null || activeObjTableIndex == -1)
		{
			return false;
		}

		int addLimitCount = AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo.Count;
		addLimitCount += listSlotInfo_Cart.Count;
		if(activeThemeTableIndex > -1)
		{
			addLimitCount --;
		}
		if(activeShineTableIndex > -1)
		{
			addLimitCount --;
		}
		foreach(ItemSlotInfo slotInfo in listSlotInfo_Cart)
		{
			if(BF2TableElementObjEnv.GetAquaItemType(slotInfo.id) == AQUA_ITEM_TYPE.AQUA_MANAGER)
			{
				addLimitCount --;
			}
		}
		
		if(addLimitCount >= 100)
		{
			GUIGlobalDialog.Create_Confirm().Show(404060055);
			return false;
		}
		
		GameObject itemObj = MonoBehaviour.Instantiate(Resources.Load("Prefabs/AquaCartItemObject", typeof(GameObject))) as GameObject;
		UIListItem item = scrollItemList.GetItem(activeObjTableIndex) as UIListItem;
		UIButton removeBtn = itemObj.transform.FindChild("CloseBtn").GetComponent<UIButton>();
		SETextMesh_EZ txtPrice= itemObj.transform.FindChild("Price").GetComponent<SETextMesh_EZ>();
		txtPrice.SetTable_PropertyOnly(404050020);
		
		UIButton btnIcon = itemObj.transform.FindChild("ItemIcon").GetComponent<UIButton>();
        
		UIRadioBtn itemCursor = itemObj.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
		itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor") as Texture2D);
		itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor_") as Texture2D);
		itemCursor.SetSize(48, 42);
		itemCursor.radioGroup = 10001;
		itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		itemCursor.gameObject.SetActive(false);
		
		BF2TableElementObjEnv env = list[tableIndex] as BF2TableElementObjEnv;
		if(env == null)
		{
			return false;
		}
		
		Texture tex = new Texture();
		Vector2 offset = Vector2.zero;
		Vector2 size = Vector2.zero;
		Vector2 Image = Vector2.zero;
		GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
		btnIcon.SetUVs(new Rect(0, 0, 1, 1));
		btnIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
		btnIcon.SetSize(Image.x * 0.55f, Image.y * 0.55f);
		txtPrice.SetText(env.ItemInfo.BuyPrice.ToString("n0"));
		removeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_17") as Texture2D);
		
		activeSlotInfo.id = env.UIID;
		if(radioLayer1.GetActivedState())
		{
			activeSlotInfo.nLayer = BF2STAGE_LAYER.F1;
		}
		else if(radioLayer2.GetActivedState())
		{
			activeSlotInfo.nLayer = BF2STAGE_LAYER.B2;
		}
		activeSlotInfo.sortOrder = activeAniPlay.GetLayerInManager();
		activeSlotInfo.posX = activeAniPlay.GetPosition().x;
		activeSlotInfo.posY = activeAniPlay.GetPosition().y;
		activeSlotInfo.flip = (sbyte)(activeAniPlay.GetScale().x < 0? -1: 1);
		
		cartScrollItemList.AddItem(itemObj);
		
		// The cart keeps its own copy of the slot under a fresh temporary serial, and the
		// animation stays in the scene as that cart entry. activeSlotInfo is then cleared and
		// given another serial so the next preview cannot collide with the cart key.
		ItemSlotInfo newSlotInfo = new ItemSlotInfo();
		newSlotInfo.sn = virtualSN--;
		activeSlotInfo.CopyTo(newSlotInfo);
		AquariumItemObject itemContainer = activeAniPlay.GetComponent<AquariumItemObject>();
		itemContainer.ItemInfo = newSlotInfo;
		activeAniPlay.custumData = newSlotInfo.sn;
		UIListItemContainer imgObj = itemObj.GetComponent<UIListItemContainer>();
		imgObj.Data = activeAniPlay.custumData;
		
		listSlotInfo_Cart.Add(newSlotInfo);
		dicAniPlay_Cart.Add(newSlotInfo.sn, activeAniPlay);
		
		HideActiveButtons(true);
		activeAniPlay = null;
		activeObjTableIndex = -1;
		activeSlotInfo.Clear();
		activeSlotInfo.sn = virtualSN--;
		return true;
	}

	/// <summary>
	/// Only item 140600010 is handled: it needs a camera level above 0, takes one level away
	/// through ACT_ZoomLevel, and adds a row and an id-only slot. Other ids return true without
	/// adding anything.
	/// </summary>
	bool QueryToCartAquaManager(List<BF2TableElement> list, int tableIndex)
	{
		if(list[tableIndex].UIID == 140600010)
		{
			int lvCount = AquariumPlay.shared.CurrAquaCameraLevel;

			if(lvCount <= 0)
			{
				GUIGlobalDialog.Create_Confirm().Show(404060040);
				return false;
			}
			
			if(ACT_ZoomLevel(-1))
			{
				activeObjTableIndex = tableIndex;
			}

			GameObject itemObj = MonoBehaviour.Instantiate(Resources.Load("Prefabs/AquaCartItemObject", typeof(GameObject))) as GameObject;
			UIListItem item = scrollItemList.GetItem(activeObjTableIndex) as UIListItem;
			UIButton removeBtn = itemObj.transform.FindChild("CloseBtn").GetComponent<UIButton>();
			SETextMesh_EZ txtPrice= itemObj.transform.FindChild("Price").GetComponent<SETextMesh_EZ>();
			txtPrice.SetTable_PropertyOnly(404050020);
			
			UIButton btnIcon = itemObj.transform.FindChild("ItemIcon").GetComponent<UIButton>();
	        
			UIRadioBtn itemCursor = itemObj.transform.FindChild("ItemCursor").GetComponent<UIRadioBtn>();
			itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor") as Texture2D);
			itemCursor.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/ActivateItemCursor_") as Texture2D);
			itemCursor.SetSize(48, 42);
			itemCursor.radioGroup = 10001;
			itemCursor.SetControlState(UIRadioBtn.CONTROL_STATE.False);
			itemCursor.gameObject.SetActive(false);
			
			BF2TableElementObjEnv env = list[tableIndex] as BF2TableElementObjEnv;
			if(env.ItemInfo != null)
			{
				Texture tex = new Texture();
				Vector2 offset = Vector2.zero;
				Vector2 size = Vector2.zero;
				Vector2 Image = Vector2.zero;
				GetResourceFileTexture(ref tex, env.ItemInfo.IconPath, env.ItemInfo.IconIndex, ref offset, ref size, ref Image);
				btnIcon.SetUVs(new Rect(0, 0, 1, 1));
				btnIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex, offset, size);
				btnIcon.SetSize(Image.x * 0.55f, Image.y * 0.55f);
				txtPrice.SetText(env.ItemInfo.BuyPrice.ToString("n0"));
				removeBtn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/AquariumEditor/aqua_shop_UI_17") as Texture2D);
				cartScrollItemList.AddItem(itemObj);

				ItemSlotInfo slotInfo = new ItemSlotInfo();
				slotInfo.id = env.UIID;
				listSlotInfo_Cart.Add(slotInfo);
			}
		}

		return true;
	}
	
	/// <summary>
	/// Selecting a background cart row only releases any object selection; the background preview
	/// itself is unchanged.
	/// </summary>
	bool QueryCartSelectTheme(int scrollIndex)
	{
		HideActiveButtons(true);
		if(!bIsActiveCartItem)
		{
			DeleteActiveItem();
		}
		else
		{
			activeAniPlay = null;
		}
		return true;
	}

	bool QueryCartSelectShine(int scrollIndex)
	{
		HideActiveButtons(true);
		if(!bIsActiveCartItem)
		{
			DeleteActiveItem();
		}
		else
		{
			activeAniPlay = null;
		}
		return true;
	}
	
	/// <summary>
	/// Makes an object cart row active: its slot and cart animation become the active pair, the
	/// layer radio follows the slot's layer, and the buttons are placed over it.
	/// </summary>
	bool QueryCartSelectObject(int scrollIndex)
	{
		HideActiveButtons(false);
		if(!bIsActiveCartItem)
		{
			DeleteActiveItem();
		}

		activeSlotInfo = listSlotInfo_Cart[scrollIndex];
		ActiveAniPlay = dicAniPlay_Cart[activeSlotInfo.sn];
		SetActionButtonsPosition();
		ActiveLayerRadioButton(activeSlotInfo.nLayer);
		Vector2 actionButtonPos = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(activeAniPlay.GetPosition());
		SERect boundRect = activeAniPlay.GetAnimation().boundaryRect;
		float rate = AquariumPlay.shared.GetAquariumObjRate(activeSlotInfo.rateIndex);
		int nFlip = activeAniPlay.GetScale().x > 0? 1: -1;
		actionButtonPos.x += boundRect.center.x * rate * nFlip;
		actionButtonPos.y += boundRect.center.y * rate;
		activeButtonsObj.transform.localPosition = new Vector3(actionButtonPos.x - 480.0f, -actionButtonPos.y + 320.0f, -2);
		bIsActiveCartItem = true;
		return true;
	}
	
	bool QueryCartSelectAquaManager(int scrollIndex)
	{
		HideActiveButtons(true);
		if(!bIsActiveCartItem)
		{
			DeleteActiveItem();
		}
		else
		{
			activeAniPlay = null;
		}

		return true;
	}

	/// <summary>
	/// Removes the background cart row and shows the equipped background again.
	/// </summary>
	bool QueryCartRemoveTheme(int scrollIndex)
	{
		QueryCartRemove_SpecialItem(scrollIndex, ref activeThemeTableIndex);
		AquariumPlay.shared.BGInvenUIObj = null;
		string idString = AquariumPlay.shared.GetBackgroundIDToString(AquariumPlay.shared.GetAquariumInfo().backgroundID);
		AquariumLayer.shared.SetAquariumStage(idString);
		BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
		InCartBGItem = false;
		return true;
	}
	
	/// <summary>
	/// Removes the lighting cart row and rebuilds layer B0_5 from the equipped lighting.
	/// InCartShineItem is cleared only when that lighting element exists.
	/// </summary>
	bool QueryCartRemoveShine(int scrollIndex)
	{
		QueryCartRemove_SpecialItem(scrollIndex, ref activeShineTableIndex);
		AquariumPlay.shared.ShineInvenUIObj = null;
		if(bIsActiveCartItem)
		{
			HideActiveButtons(true);
		}

		BF2TableElementObjEnv aquaEle = BF2Table.shared.GetElement_ENV(AquariumPlay.shared.GetAquariumInfo().lightingID);
		if(aquaEle != null)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			string fn = AquariumPlay.shared.GetFolderResourceName(aquaEle);
			AnimationData aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, fn));
			AnimationPlay play = AnimationPlay.CreateAnimationPlay(aniData, (int)aquaEle.GetMotionIndex());
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).InsertToLast(play);
			play.SetPosition(new Vector2(480, 320));
			InCartShineItem = false;
		}

		return true;
	}

	bool QueryCartRemoveObject(int scrollIndex)
	{
		// Releases the buttons first when the row being removed is the active cart item. The
		// animation is destroyed and its key removed before RemoveAt, because both read the slot
		// at scrollIndex.
		if(ActiveAniPlay == dicAniPlay_Cart[listSlotInfo_Cart[scrollIndex].sn] && bIsActiveCartItem)
		{
			HideActiveButtons(true);
			ActiveAniPlay = null;
		}
		
		cartScrollItemList.RemoveItem(scrollIndex, true);
		dicAniPlay_Cart[listSlotInfo_Cart[scrollIndex].sn].Destroy();
		dicAniPlay_Cart.Remove(listSlotInfo_Cart[scrollIndex].sn);
		listSlotInfo_Cart.RemoveAt(scrollIndex);

		return true;
	}

	/// <summary>
	/// Removing a manager row gives back the camera level it took.
	/// </summary>
	bool QueryCartRemoveAquaManager(int scrollIndex)
	{
		cartScrollItemList.RemoveItem(scrollIndex, true);
		ListSlotInfo_Cart.RemoveAt(scrollIndex);
		ACT_ZoomLevel(1);
		return true;
	}

	/// <summary>
	/// Selecting a background in the inventory only releases the object selection.
	/// </summary>
	bool QueryInvenSelectTheme(int scrollIndex)
	{
        HideActiveButtons(true);

        if (bIsActiveCartItem)
            activeAniPlay = null;
        else
            DeleteActiveItem();
        return true;
	}

	bool QueryInvenSelectShine(int scrollIndex)
	{
        HideActiveButtons(true);

        if (bIsActiveCartItem)
            activeAniPlay = null;
        else
            DeleteActiveItem();
        return true;
	}

	/// <summary>
	/// Makes a placed object active: the serial in the row's Data looks up both its animation and
	/// its slot, and the layer radio and buttons follow them.
	/// </summary>
	bool QueryInvenSelectObject(int scrollIndex)
	{
		HideActiveButtons(false);
		
		ulong sn = (ulong)invenScrollItemList.GetItem(scrollIndex).gameObject.GetComponent<UIListItemContainer>().Data;
		activeAniPlay = AquariumPlay.shared.dicAniPlay[sn];
		activeSlotInfo = AquariumPlay.shared.GetAquariumInfo().dicItemSlotInfo[sn];
		
		SetActionButtonsPosition();
		ActiveLayerRadioButton(activeSlotInfo.nLayer);
		AdjustActiveItemObjectButtons(activeAniPlay, activeSlotInfo.rateIndex);
		
		bIsActiveCartItem = true;
		
		return true;
	}
	
	/// <summary>
	/// Selling the background falls back to default id 140200010 and redraws the stage with it.
	/// </summary>
	bool QueryInvenSellTheme(int scrollIndex)
	{
		invenScrollItemList.RemoveItem(scrollIndex, true);
		AquariumPlay.shared.GetAquariumInfo().backgroundID = 140200010;
		AquariumPlay.shared.BGInvenUIObj = null;
		
		if(bIsActiveCartItem)
		{
			HideActiveButtons(true);
		}

		string idString = AquariumPlay.shared.GetBackgroundIDToString(AquariumPlay.shared.GetAquariumInfo().backgroundID);
		AquariumLayer.shared.SetAquariumStage(idString);
		BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();

		return true;
	}
	
	/// <summary>
	/// Selling the lighting falls back to default id 140500010 and rebuilds layer B0_5 with it.
	/// </summary>
	bool QueryInvenSellShine(int scrollIndex)
	{
		invenScrollItemList.RemoveItem(scrollIndex, true);
		AquariumPlay.shared.GetAquariumInfo().lightingID = 140500010;
		AquariumPlay.shared.ShineInvenUIObj = null;
		
		if(bIsActiveCartItem)
		{
			HideActiveButtons(true);
		}
		
		BF2TableElementObjEnv aquaEle = BF2Table.shared.GetElement_ENV(AquariumPlay.shared.GetAquariumInfo().lightingID);
		if(aquaEle != null)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			string fn = AquariumPlay.shared.GetFolderResourceName(aquaEle);
			AnimationData aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, fn));
			AnimationPlay play = AnimationPlay.CreateAnimationPlay(aniData, (int)aquaEle.GetMotionIndex());
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).InsertToLast(play);
			play.SetPosition(new Vector2(480, 320));
		}

		return true;
	}

	/// <summary>
	/// Runs before the cart is discarded on a tab switch. For each background or lighting cart slot
	/// the equipped one is shown again. Any preview with no matching cart slot is also reverted and
	/// its index cleared.
	/// </summary>
	void SpecialItemTabCheck()
	{
		bool bUseBackground = false;
		bool bUseShine = false;

		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140200000f, 140201000f))
			{
				AquariumPlay aquaPlay = AquariumPlay.shared;
				string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);

				AquariumLayer.shared.SetAquariumStage(idString);
				BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(aquaPlay.GetCurrentAquariumEditorRect(), aquaPlay.GetAquariumEditorScreenRect(), 0, 0.0f);
				
				bUseBackground = true;
			}
			else if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140500000f, 140500100f))
			{
				AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
				CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
				BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(AquariumPlay.shared.GetCurrentAquariumEditorRect(), AquariumPlay.shared.GetAquariumEditorScreenRect(), 0, 0.0f);
				bUseShine = true;
			}
		}

		if(!bUseBackground && activeThemeTableIndex > -1)
		{
			AquariumPlay aquaPlay = AquariumPlay.shared;
			string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);

			AquariumLayer.shared.SetAquariumStage(idString);
			activeThemeTableIndex = -1;
			BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect(aquaPlay.GetCurrentAquariumEditorRect(), aquaPlay.GetAquariumEditorScreenRect(), 0, 0.0f);
		}

		if(!bUseShine && activeShineTableIndex > -1)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
			activeShineTableIndex = -1;
		}
	}

	/// <summary>
	/// Equips cart backgrounds and lighting locally. A non-default item already equipped is reset
	/// to the default first, and paid users are credited its sell price with a message. The new id
	/// is then stored through AquaData and drawn.
	/// </summary>
	void SpecialItemBuyCheck()
	{
		bool bUseBackground = false;
		bool bUseShine = false;
		AquariumPlay aquaPlay = AquariumPlay.shared;
		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140200000f, 140201000f))
			{
				if(aquaPlay.GetAquariumInfo().backgroundID != 140200010)
				{
					if(UserProfileInfo.shared.IsPaid)
					{
						BF2TableElementObjEnv defEnv = BF2Table.shared.GetElement_ENV(aquaPlay.GetAquariumInfo().backgroundID);
						if(defEnv != null && defEnv.ItemInfo != null)
						{
							UserProfileInfo.shared.IncCoin(defEnv.ItemInfo.SellPrice);
						}
						GUIGlobalDialog.Create_Confirm().Show(404060130);	
					}
					aquaPlay.GetAquariumInfo().backgroundID = 140200010;
				}

				aquaPlay.AquaData.SetAquaInfoBackground(aquaPlay.CurrAquariumIndex, listSlotInfo_Cart[i].id);
				string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);
				AquariumLayer.shared.SetAquariumStage(idString);
				bUseBackground = true;
			}
			else if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140500000f, 140500100f))
			{
				if(aquaPlay.GetAquariumInfo().lightingID != 140500010)
				{
					if(UserProfileInfo.shared.IsPaid)
					{
						BF2TableElementObjEnv defEnv = BF2Table.shared.GetElement_ENV(aquaPlay.GetAquariumInfo().lightingID);
						if(defEnv != null && defEnv.ItemInfo != null)
						{
							UserProfileInfo.shared.IncCoin(defEnv.ItemInfo.SellPrice);
						}
						GUIGlobalDialog.Create_Confirm().Show(404060140);
					}
					aquaPlay.GetAquariumInfo().lightingID = 140500010;
				}

				aquaPlay.AquaData.SetAquaInfoLighting(aquaPlay.CurrAquariumIndex, listSlotInfo_Cart[i].id);
				AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
				CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, aquaPlay.GetAquariumInfo().lightingID);
				bUseShine = true;
			}
		}
		
		if(!bUseBackground && activeThemeTableIndex > -1)
		{
			string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);
			AquariumLayer.shared.SetAquariumStage(idString);
			activeThemeTableIndex = -1;
		}
		
		if(!bUseShine && activeShineTableIndex > -1)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
			activeShineTableIndex = -1;
		}

	}

	/// <summary>
	/// Returns the first cart slot whose id is in the background range, or null when there is none.
	/// </summary>
	ItemSlotInfo GetCartScrollBGItemIndex()
	{
		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140200000f, 140201000f))
			{
				return listSlotInfo_Cart[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first cart slot whose id is in the lighting range, or null when there is none.
	/// </summary>
	ItemSlotInfo GetCartScrollShineItemIndex()
	{
		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140500000f, 140500100f))
			{
				return listSlotInfo_Cart[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same restoring as SpecialItemTabCheck without the draw-rect reset. The lighting test is a
	/// separate if, so it runs even for a slot that matched the background range.
	/// </summary>
	void SpecialItemCancelCheck()
	{
		bool bUseBackground = false;
		bool bUseShine = false;

		for(int i = 0; i < listSlotInfo_Cart.Count; i++)
		{
			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140200000f, 140201000f))
			{
				AquariumPlay aquaPlay = AquariumPlay.shared;
				string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);
				AquariumLayer.shared.SetAquariumStage(idString);
				bUseBackground = true;
			}

			if(BF2Math.InRange((float)listSlotInfo_Cart[i].id, 140500000f, 140500100f))
			{
				AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
				CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
				bUseShine = true;
			}
		}

		if(!bUseBackground && activeThemeTableIndex > -1)
		{
			AquariumPlay aquaPlay = AquariumPlay.shared;
			string idString = aquaPlay.GetBackgroundIDToString(aquaPlay.GetAquariumInfo().backgroundID);
			AquariumLayer.shared.SetAquariumStage(idString);
			activeThemeTableIndex = -1;
		}
		
		if(!bUseShine && activeShineTableIndex > -1)
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
			CreateUseAquaItem_SpecialItem(null, -1, BF2STAGE_LAYER.B0_5, AquariumPlay.shared.GetAquariumInfo().lightingID);
			activeShineTableIndex = -1;
		}
	}

	/// <summary>
	/// Handler signatures: cart and inventory handlers take a row index, and preview and
	/// add-to-cart handlers take a table list and an index into it.
	/// </summary>
	delegate bool Delegate_AquaItemQueryByScrollIndex(int scrollIndex);
	delegate bool Delegate_AquaItemQueryByTable(List<BF2TableElement> list, int index);
}

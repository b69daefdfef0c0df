/*
 * Builds and runs the character inventory screen, and keeps one equipped item per equip slot in
 * step with the user's inventory and the running stage. A static factory creates a GameObject
 * carrying GUIInventory. Its Awake registers the instance as shared, builds a hidden panel with
 * sprites and sub-units, and hooks touch and back-press handlers into InputControl.
 * DestroyInventory, reached from the exit button or back press, runs the exit callback and
 * destroys the object, and OnDestroy then removes those handlers again. The slot classes derived
 * from GUIInventory_Char_Base stage a picked item in a backup slot, commit it through SetEquipOK,
 * and redraw the slot icon; they rely on GUIInventory.shared and GUIInventory_Tabs.shared being
 * live.
 */
using System;
using UnityEngine;

public class GUIInventory : MonoBehaviour 
{
	//===========================================================================
	// 관리자 Data
	//===========================================================================
	static public GUIInventory		shared;			
	
	//===========================================================================
	// Inventory Definitions
	//===========================================================================
	static public string			InvenSprFile			= "CHARACTER_INVENTORY.ISP";
	
	//===========================================================================
	// Class Components
	//===========================================================================
	public delegate	void		deleExitInventory();
	
	/// <summary>
	/// Set by CreateInventory after Awake has run. DestroyInventory invokes it at most once before
	/// clearing it, and OnDestroy clears it as well.
	/// </summary>
	private deleExitInventory		deleExit			= null;
	/// <summary>
	/// Bank-only category UI opened by OnOpenCoinShopOK. OnExitCategoryUI unhooks its delegates,
	/// destroys it and resets this field to null.
	/// </summary>
	private MainShopCategoryUI		CategoryUI;

	/// <summary>
	/// Kept so that OnExitCategoryUI can remove exactly the delegate that OnOpenCoinShopOK added.
	/// </summary>
	private MainShopCategoryUI.DelegateExitProcess deleSubExitProcess = null;

	/// <summary>
	/// Root panel created in Awake. The frame, exit and shop sprites are created under it, and
	/// Show/Hide toggle its GameObject.
	/// </summary>
	private PlayObjectPanel			panel				= null;
	
	/// <summary>
	/// Static so CreateInventory can set it before AddComponent triggers Awake, which passes it to
	/// GUIInventory_Character.
	/// </summary>
	static private enANGLER			myAngler			= enANGLER.NONE;
	
	private SESoundInfo				soundBtn;
	private SESoundInfo				soundEquip;
	
	//===========================================================================
	// Components
	//===========================================================================
	public  SpritePlay				SprMainFrame;
	/// <summary>
	/// The four sub-units are built in Awake, and DestroyInventoryUnits clears each one and drops
	/// the reference.
	/// </summary>
	private GUIInventory_Character	inventory_Character;
	private GUIInventory_Tabs		inventory_Tabs;
	private GUIInventory_FishCoin	inventory_FishCoin;
	private GUIInventory_Titanium	inventory_Titanium;

	private SpritePlay				sprExit;
	/// <summary>
	/// Countdown in seconds. While it is positive, FixedUpdate lowers it to zero and feeds each
	/// value to the tabs' scale animation.
	/// </summary>
	public float					GoToGarbage_Ani;

	private SpritePlay				sprGoToMainShop;

	/// <summary>
	/// GotoShop copies this into BF2SceneLevel.targetMainMenuLevel when leaving a non-stage scene.
	/// </summary>
	protected internal enMAINMENU_LEVEL		initMenuLevel = enMAINMENU_LEVEL.TITLE;	// 화면 처음 초기화 설정 단계

	//===========================================================================
	public static GUIInventory CreateInventory()
	{
		// Uses the last played angler and registers no exit callback.
		return	CreateInventory(UserProfileInfo.shared.lastPlayedAngler, null);
	}

	//===========================================================================
	public static GUIInventory CreateInventory(enANGLER angler)
	{
		return CreateInventory(angler, null);
	}
	//===========================================================================
	public static GUIInventory CreateInventory(enANGLER angler, deleExitInventory deleExit_)
	{
		// Must come before AddComponent, because Unity runs Awake inside AddComponent and Awake
		// reads myAngler.
		myAngler = angler;
		GameObject gObject = new GameObject("GUIInventory");	
		// Awake has already finished when this returns, so shared, the panel and the handlers
		// exist before deleExit is attached.
		GUIInventory gNewInven		= gObject.AddComponent<GUIInventory>();
		gNewInven.deleExit = deleExit_;
		return	gNewInven;
		
	}
	//===========================================================================	
	public PlayObjectPanel GetPanel()
	{
		return panel;
	}
	//===========================================================================	
	public void PlayEquipSound()
	{
		// The equip sound plays only while InputControl reports a touch in progress. Calls made
		// outside touch handling, such as SetRefresh from slot constructors, stay silent.
		if(InputControl.shared.bTouchProcessing == false)
			return;

		// A second request does not restart or overlap the clip while it is still playing.
		if(SESoundManager.shared.isPlaying(soundEquip))
			return;
		
		SESoundManager.shared.PlayClip(soundEquip);
	}
	//===========================================================================	
	public void PlayButtonSound()
	{
		SESoundManager.shared.PlayClip(soundBtn);
	}
	//===========================================================================
	public static void DestroyInventory()
	{
    	// DestroyImmediate runs OnDestroy at once, and OnDestroy sets shared to null unless the
    	// application is quitting, so a repeated call then does nothing.
    	if(shared != null)
		{
			if(shared.deleExit != null)
			{
				// The callback runs before destruction, so it can still reach shared and its
				// panel.
				shared.deleExit();
				shared.deleExit = null;
			}

			DestroyImmediate(shared.gameObject);
		}
	}
	//===========================================================================			
	void DestroyInventoryUnits()
	{
		// Each unit is cleared only if present and is then dropped, so this tolerates partially
		// built units.
		if(inventory_Character != null)		inventory_Character.Clear();
		inventory_Character				= null;
		
		if(inventory_Tabs != null)			inventory_Tabs.Clear();
		inventory_Tabs					= null;

		if(inventory_FishCoin != null)		inventory_FishCoin.Clear();
		inventory_FishCoin				= null;

		if(inventory_Titanium != null)		inventory_Titanium.Clear();
		inventory_Titanium				= null;
	}
	//===========================================================================
	public void Show()
	{
		// Awake leaves the panel inactive, so nothing is visible until Show is called.
		panel.gameObject.SetActive(true);
	}

	public void Hide()
	{
		panel.gameObject.SetActive(false);
	}

	//===========================================================================	
	public void OnOpenCoinShopOK(MainShopCategoryUI.DelegateExitProcess addExitProcess)
	{
		// The category UI offers only the BANK tab and reports its exit to OnExitCategoryUI.
		CategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(OnExitCategoryUI, new SHOP_TAB_INDEX[]{SHOP_TAB_INDEX.BANK});
		CategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;

		// The caller's handler is stored before being added, so OnExitCategoryUI can remove the
		// same delegate later.
		deleSubExitProcess = addExitProcess;
		CategoryUI.AddDelegateExitProcess(deleSubExitProcess);
	}

	//===========================================================================	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// While the pause dialog is shown, returning false leaves the touch unconsumed.
		if (GUIStagePause.shared!=null && GUIStagePause.shared.GetbShow())
			return false;

		// Close 버튼 클릭
		SERect boundaryRect;
		// Hit tests compare the sprite rect with the touch's left-top screen position rate rather
		// than vLTPos. A hit on exit plays the click and closes the inventory.
		sprExit.GetBoundaryRect(out boundaryRect);
		if(boundaryRect.PtInRect(touch.GetLTScreenPositionRate()))
		{
			PlayButtonSound();
			DestroyInventory();
			return true;
		}

		//===========================================================================
		if(sprGoToMainShop.IsActive()==true)
		{
			sprGoToMainShop.GetBoundaryRect(out boundaryRect);
			if(boundaryRect.PtInRect(touch.GetLTScreenPositionRate()))
			{
				BF2Sound.PlayButtonPush();
				// Shows a yes/no dialog for the given text id, with GoToMainShop as the Yes
				// callback.
				GUIGlobalDialog.Create_YesNo(GoToMainShop, null).Show(405070060u);
				return true;
			}
		}

		return false;
	}

	//===========================================================================	
	public bool TouchInvenMax(Vector2 vLTPos, BF2Touch touch)
	{
		// Apart from the pause case, this returns true for every touch that reaches its layer.
		if (GUIStagePause.shared!=null && GUIStagePause.shared.GetbShow())
			return false;

		return true;
	}
	
	//===========================================================================	
	public bool GoToMainShop()
	{
		// GotoShop is passed as the callback that receives whether the SHOP_MAIN bundle may be
		// used.
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoShop, SCENE_LEVEL_NAME.SHOP_MAIN);

		return true;
	}

	//===========================================================================
	void GotoShop(bool bPermit)
	{
		// Nothing happens when permission is refused.
		if(bPermit == false)
			return;

		// Inside a stage, the shop opens as a category UI overlay with four tabs starting on ITEM,
		// and the scene does not change.
		if(BF2SceneLevel.shared.CurrentScene == SCENE_LEVEL_NAME.STAGE)
		{
			// This local hides the field of the same name. The UI is created without an exit
			// callback, so OnExitCategoryUI never destroys it.
			MainShopCategoryUI CategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, new SHOP_TAB_INDEX[]{ SHOP_TAB_INDEX.ITEM, SHOP_TAB_INDEX.MAP, SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK });
			CategoryUI.CategoryIndex = SHOP_TAB_INDEX.ITEM;
		}
		else
		{
			// Outside a stage, the menu level and the current scene are stored in BF2SceneLevel
			// before the single-argument prepare call for SHOP_MAIN.
			BF2SceneLevel.shared.targetMainMenuLevel	= initMenuLevel;

			BF2SceneLevel.shared.TargetScene = BF2SceneLevel.shared.CurrentScene;
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.SHOP_MAIN);
		}
	}


	//===========================================================================	
	public void HideMainShopImage()
	{
		// Tolerates a call made before Awake has created the button.
		if(sprGoToMainShop != null)
			sprGoToMainShop.InActive();
	}

	//===========================================================================	
	public void SetActiveTabOnlyCurrentAngler(enANGLER angler)
	{

	}

	//===========================================================================
	private void	Awake()
	{
		// Assigned first because later steps go through shared, and slot constructors reach
		// GUIInventory.shared.PlayEquipSound.
		shared = this;

		// Each of these five types is removed when its zero-count entry is no longer valid for
		// stage play. This runs before the character unit below reads the active equips, so that
		// unit sees the pruned inventory.
		if(UserStagePlayingData.shared.isValidateEquipByType(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE) == false)
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);

		if(UserStagePlayingData.shared.isValidateEquipByType(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE) == false)
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);

		if(UserStagePlayingData.shared.isValidateEquipByType(enTABLE_EQUIP_SUB.EQUIP_FLOAT) == false)
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FLOAT);

		if(UserStagePlayingData.shared.isValidateEquipByType(enTABLE_EQUIP_SUB.EQUIP_REEL) == false)
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_REEL);

		if(UserStagePlayingData.shared.isValidateEquipByType(enTABLE_EQUIP_SUB.CHARM_WOOD) == false)
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.CHARM_WOOD);

		// Sound infos are looked up once and reused by PlayButtonSound and PlayEquipSound.
		soundBtn = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enGuiSound.CLICK);
		soundEquip = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enGuiSound.INVENTORY_EQUIP);

		PlayObjectBase playBase = BF2Global.shared.GetCurrentGUICustum();

		// When the current GUI custom root is the root GUI object, the panel is parented to
		// PlayObjectRoot instead.
		if(playBase == PlayObjectRootGUI.shared)
			playBase = PlayObjectRoot.shared;

		panel = PlayObjectPanel.CreatePanel(playBase);
		panel.name = "GUIInventory_BasePanel";

		SpritePlay.CreateEntireImage(panel);

		// The frame, the exit button and the shop button use frames 0, 1 and 19 of the same sprite
		// file.
		shared.SprMainFrame = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_INVENTORY+InvenSprFile, 0);

		Vector2 vScreenCenter = BF2Screen.center;

		// The panel sits 57 - 18 = 39 units right of the screen center, vertically centered.
		panel.SetWorldPosition(vScreenCenter.x + 57.0f-18.0f , vScreenCenter.y);

		// Hidden until Show, even though every child below is built now.
		panel.gameObject.SetActive(false);

		UserInventoryInfo inventoryInfo = UserInventoryInfo.shared;

		// Tabs get the panel, the item-tab info and the three buy-tab values, in this order.
		inventory_Tabs					= new GUIInventory_Tabs(panel , inventoryInfo.GetInvenInfoItemTabs()
																	, inventoryInfo.GetBuyTab2()
																	, inventoryInfo.GetBuyTab3()
																	, inventoryInfo.GetBuyTab4()
																);

		

		// Arguments are positional: three buy flags, the active items for pole, lure, line, charm,
		// reel, float, food, gloves and shoes, then the human-food flag and the angler.
		inventory_Character				= new GUIInventory_Character(inventoryInfo.GetBuyBrendan(), inventoryInfo.GetBuyAriel(), inventoryInfo.GetBuyJoe()
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)	// POLE  
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_LURE)			// LURE  
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE)	// LINE  
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.CHARM_WOOD)			// CHARM 
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_REEL)			// REEL  
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_FLOAT)			// FLOAT 
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.FOOD_USER)				// FOOD_USER Character Back Item Image Display
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_GLOVES)			// EQUIP_GLOVES
																	, inventoryInfo.GetActiveEquipItemInfo(enTABLE_EQUIP_SUB.EQUIP_SHOES)
																	, inventoryInfo.ActivateEquipHumanFood
																	, myAngler);

		
		inventory_FishCoin	= new GUIInventory_FishCoin(); //돈판때
		// Titanium is placed from the fish-coin sprite position, so fish coin must be built first.
		// The refresh methods use the same pairing.
		inventory_Titanium				= new GUIInventory_Titanium(inventory_FishCoin.GetFishCoinSpritePosition());		//타이타늄 판때

		sprExit		= SpritePlay.CreateSpritePlay(shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY+InvenSprFile, 1);

		// Positions are relative to the panel: exit at (348, -230), shop at (-401, 172).
		sprExit.SetPosition(new Vector2(348f , -230f));

		//===========================================================================
		sprGoToMainShop		= SpritePlay.CreateSpritePlay(shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY+InvenSprFile, 19);
		sprGoToMainShop.SetPosition(new Vector2(-401f, 172f));


		// Both handlers use the INVENTORY_EXIT layer, which OnDestroy clears with the matching DEL
		// calls.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.INVENTORY_EXIT);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)enINPUT_LAYER.INVENTORY_EXIT);

		// The literal layer -60000 also appears in OnDestroy, so both must change together.
		InputControl.shared.ADD_DelegateMethod(TouchInvenMax, null, null, -60000);

		// Runs after all children exist, so each one receives the first animation update.
		panel.UpdateAnimationRecursively();
	}

	//===========================================================================	
	private bool BackPressed()
	{
		// Closes like the exit button, but without the click sound, and reports the press as
		// handled.
		DestroyInventory();
		return true;
	}

	//===========================================================================	
	public void SetRefreshInventoryCoin()
    {
        inventory_FishCoin.SetRefreshCoin();
    }
	//===========================================================================	
	public void SetRefreshInventoryTitanium()
    {
        // Titanium is re-placed from the current fish-coin sprite position on every refresh.
        inventory_Titanium.SetRefreshTitanium(inventory_FishCoin.GetFishCoinSpritePosition());
    }

	//===========================================================================	
	public void OnExitCategoryUI(bool buyItem)
	{
		// Coins are refreshed only after a purchase, while titanium is refreshed on every exit.
		if(buyItem)
			inventory_FishCoin.SetRefreshCoin();

		inventory_Titanium.SetRefreshTitanium(inventory_FishCoin.GetFishCoinSpritePosition());

		if(CategoryUI != null)
		{
			// Both delegates are removed before the UI object is destroyed. Destroy is deferred to
			// the end of the frame, unlike the DestroyImmediate in DestroyInventory.
			CategoryUI.DelDelegateExitProcess(OnExitCategoryUI);
			CategoryUI.DelDelegateExitProcess(deleSubExitProcess);
			Destroy(CategoryUI.gameObject);
			CategoryUI = null;
		}
	}

	//===========================================================================	
	private void	FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. For example, 0.3 with a 0.02
		// step reaches 0 after 15 calls; the tabs then receive 0 once and the updates stop.
		if(GoToGarbage_Ani > 0.0f)
		{
			GoToGarbage_Ani -= Time.deltaTime;
			if(GoToGarbage_Ani <= 0.0f)
			{
				GoToGarbage_Ani = 0.0f;
			}

			// Requires GUIInventory_Tabs.shared to exist while the timer runs.
			GUIInventory_Tabs.shared.SetScaleAnimation(GoToGarbage_Ani);
		}

		// The character unit is advanced from here, so it has no update loop of its own.
		if(inventory_Character != null)
			inventory_Character.FixedUpdate();
	}

	//===========================================================================	
	void OnDestroy()
	{
		// During application quit, all teardown is skipped, including the reset of shared.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		if(panel != null)
		{
			// The panel is destroyed before the units are cleared and the handlers removed.
			panel.Destroy();
			panel = null;
		}

		deleExit = null;

		DestroyInventoryUnits();

		// Removes every entry on the INVENTORY_EXIT layer, including any GUI override, then the
		// -60000 entry.
		InputControl.shared.DEL_DelegateMethod_Override_GUI((int)enINPUT_LAYER.INVENTORY_EXIT);
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.INVENTORY_EXIT);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.INVENTORY_EXIT);
		InputControl.shared.DEL_DelegateMethod(-60000);

		// Lets DestroyInventory and the slot classes see that no inventory is open.
		shared = null;

		// Unused assets are released after the panel and units are gone.
		if(BF2SceneLevel.shared != null)
			BF2SceneLevel.shared.UnLoadUnUsedAssets();
	}
}

//===========================================================================	
//===========================================================================	
public class GUIInventory_Char_Base
{
	/// <summary>
	/// Holds the picked item between SetEquip and SetEquipOK, and is null otherwise.
	/// </summary>
	protected InventoryItemSlot		invenSlot_Backup	= null;

	protected int					tabIndex			= (int)enTEXT_TABS.NONE;
	protected int					slotIndex			= 0;

	/// <summary>
	/// Each subclass constructor sets this before GUIInventory_Set_Char_Base, because SetRefresh
	/// looks up the active item by this type.
	/// </summary>
	protected enTABLE_EQUIP_SUB		inventoryType		= enTABLE_EQUIP_SUB.UNKNOWN;

	/// <summary>
	/// The slot shown as equipped. Clear sets it to null, after which the equip and refresh methods
	/// cannot be used.
	/// </summary>
	protected InventoryItemSlot		invenSlot			= new InventoryItemSlot();


	//===========================================================================	
	public InventoryItemSlot GetInventoryItemSlot()
	{
		return invenSlot;
	}
	
	//===========================================================================	
	public InventoryItemSlot GetInventoryItemSlot_Backup()
	{
		return invenSlot_Backup;
	}
	
	//===========================================================================	
	public virtual enTABLE_EQUIP_SUB GetInventoryItemType()
	{
		return inventoryType;
	}
	
	//===========================================================================	
	public virtual void SetEquip(UserInvenItem invenItem)
	{
		// Defaults bEquipDirect to false. The base two-argument version does nothing, so a type
		// that does not override it ignores equips.
		SetEquip(invenItem, false);
	}
	
	//===========================================================================	
	public virtual void SetEquip(UserInvenItem invenItem, bool bEquipDirect)
	{
	}
	
	//===========================================================================	
	public virtual void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	//===========================================================================	
	public virtual void SetUnEquip(bool bDontSound)
	{
		// Empties the slot, then plays the equip sound unless suppressed; PlayEquipSound applies
		// its own touch and already-playing checks.
		invenSlot.Clear();
		
		if(bDontSound == false)
			GUIInventory.shared.PlayEquipSound();
	}

	//===========================================================================	
	public bool IsEquipedItem(InventoryItemSlot itemSlot)
	{
		// Compares item references, so two slots with no item compare equal.
		return (itemSlot.invenItem == invenSlot.invenItem ? true : false);
	}
	
	//===========================================================================	
	protected void GUIInventory_Set_Char_Base(UserInvenItem equipItem)
	{
		// A null item leaves the slot empty at construction without unequipping or playing a
		// sound.
		if(equipItem == null)
			return;
		
		SetRefresh(equipItem);
	}
	
	//===========================================================================	
	public void SetRefresh(UserInvenItem equipItem)
	{
		SetRefresh(equipItem, false);
	}
	
	//===========================================================================	
	public void SetRefresh(UserInvenItem equipItem, bool bDontEquipSound)
	{
		// A null argument falls back to the active item of inventoryType. If none exists either,
		// the slot is unequipped. For example, SetRefresh(null) on a pole slot with no active pole
		// clears it.
		if(equipItem == null)
			equipItem = UserInventoryInfo.shared.GetActiveEquipItemInfo(inventoryType);
		
		if(equipItem == null)
		{
			SetUnEquip(bDontEquipSound);
			return;
		}
		
		BF2TableElementEquip tableEquip = equipItem.GetTableEquip();
		// An item without a table entry or ItemInfo leaves the slot exactly as it was.
		if(tableEquip == null || tableEquip.ItemInfo == null)
			return;
		
		invenSlot.Set(equipItem);
		SetEquipImage(inventoryType);
	}
	
	//===========================================================================	
	protected virtual void SetEquipImage(enTABLE_EQUIP_SUB equipType)
	{
		if(invenSlot == null)
			return;

		// Equipped icons use the same scale as the tab icons.
		invenSlot.sprIcon.SetScale(GUIInventory_Tabs.IconScale);
		invenSlot.sprIcon.UpdateAnimationRecursively();

		// The count text is shown only for spendable items with a count above zero, at offset
		// (+28, -18) from the icon. Items that are not spendable never show a count.
		if(invenSlot.GetCount() > 0)
		{
			BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(invenSlot.GetID());
			if(tableEquip != null && tableEquip.ItemInfo != null && tableEquip.ItemInfo.IsSpendAble)
			{
				// The text is created on the shared tab base panel, not on this slot's own
				// objects.
				invenSlot.txtCount = SETextMesh_Play.CreateTextMeshPlay(GUIInventory_Tabs.playObjectTabBasePanel , 405050020u);
				invenSlot.txtCount.SetRightCenterAlignment();
				invenSlot.txtCount.SetPosition(invenSlot.sprIcon.GetPosition().x + 28 , invenSlot.sprIcon.GetPosition().y - 18);
				invenSlot.txtCount.textMesh.SetText(invenSlot.GetCount().ToString());
			}
		}

		// Enchant text appears only for enchant levels above zero, at offset (+28, +22), with the
		// level filled into the table format.
		if(invenSlot.GetEnchant() > 0)
		{
			invenSlot.txtEnchant = SETextMesh_Play.CreateTextMeshPlay(GUIInventory_Tabs.playObjectTabBasePanel , 405020090u);
			invenSlot.txtEnchant.SetRightCenterAlignment();
			invenSlot.txtEnchant.SetPosition(invenSlot.sprIcon.GetPosition().x + 28 , invenSlot.sprIcon.GetPosition().y + 22);

			invenSlot.txtEnchant.textMesh.SetAppendFormatInTable(0, new object[]{invenSlot.GetEnchant()});
		}
	}
	
	//===========================================================================	
	protected bool GetForeverEquipItem(uint id)
	{
		// Returns true only when the table entry and its ItemInfo exist and the item is not
		// spendable. An unknown id yields false.
		BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP(id);
		if(tableEquip != null && tableEquip.ItemInfo != null && tableEquip.ItemInfo.IsSpendAble == false)
			return true;
		
		return	false;
	}
	
	//===========================================================================	
	public bool IsClickedEquipItem(BF2Touch touch)
	{
		// A slot whose icon is not created never reports a hit.
		if(invenSlot.sprIcon != null)
		{
			SERect boundaryRect;
			invenSlot.sprIcon.GetBoundaryRect(out boundaryRect);
			if(boundaryRect.PtInRect(touch.GetLTScreenPositionRate()))
			{
				return true;
			}
		}
		
		return	false;
	}
	
	//===========================================================================	
	public void Clear()
	{
		// Clears and drops both slots; the object is not meant to be used afterwards.
		if(invenSlot != null)
		{
			invenSlot.Clear();
			invenSlot = null;
		}
		
		if(invenSlot_Backup != null)
		{
			invenSlot_Backup.Clear();
			invenSlot_Backup = null;
		}
	}
}
	
//===========================================================================	
//===========================================================================	
public	class	GUIInventory_Char_Charm : GUIInventory_Char_Base
{
	//===========================================================================		
	public GUIInventory_Char_Charm(UserInvenItem item)
	{
		// The type must be set before the base helper, since SetRefresh reads it.
		inventoryType = enTABLE_EQUIP_SUB.CHARM_WOOD;
		GUIInventory_Set_Char_Base(item);
	}

	//===========================================================================		
	public	override void SetEquip(UserInvenItem invenItem, bool bEquipDirect)
	{
		if(invenItem != null)
		{
			// Picking the item that is already equipped does not re-equip it; if its count is
			// zero, only a confirm dialog appears.
			if(invenSlot.invenItem != null && invenSlot.invenItem == invenItem)
			{
				if(invenSlot.invenItem.Count == 0)
					GUIGlobalDialog.Create_Confirm().Show(405060100u);

				return;
			}
			
			// The pick is staged in a hidden backup slot and committed at once with bSpendAble
			// false, so the count check in SetEquipOK does not apply on this path.
			invenSlot_Backup	= new InventoryItemSlot();
			invenSlot_Backup.Set(invenItem);
			invenSlot_Backup.Hide();
			
			SetEquipOK(false);
		}
	}

	//===========================================================================	
	protected	override void SetEquipImage(enTABLE_EQUIP_SUB equipType)
	{
		if(invenSlot != null)
		{
			// The charm icon sits at (-59, 168); the base method then adds the count and enchant
			// texts.
			invenSlot.sprIcon.SetPosition(-59f, 168f);

			base.SetEquipImage(enTABLE_EQUIP_SUB.CHARM_WOOD);
		}
	}

	//===========================================================================		
	public bool	SetEquipOK()
	{
		return	SetEquipOK(false);
	}

	//===========================================================================		
	public bool	SetEquipOK(bool bSpendAble)
	{
		// With bSpendAble true, a staged item whose count is zero or below is refused and nothing
		// changes.
		if(bSpendAble && invenSlot_Backup.GetCount() <= 0)
		{
			return false;
		}

		// Commit order: slot, persisted equip, icon, backup released, sound, stage value reset,
		// then a stage re-apply where it applies.
		invenSlot.Set(invenSlot_Backup.invenItem);
		UserInventoryInfo.shared.SetEquipedInventoryItem(inventoryType, invenSlot.invenItem);
		
		SetEquipImage(inventoryType);
		
		invenSlot_Backup.Clear();
		invenSlot_Backup = null;
		
		GUIInventory.shared.PlayEquipSound();

		// The charm stage value returns to 0 first, so it stays 0 whenever the stage branch below
		// is skipped.
		UnApplyToStage();

		if(BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && StageManager.shared.bMinigame == false)
		{			
			// The active item is read after RemoveEquipItemZeroCount, so a used-up equip it drops
			// is not applied.
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.CHARM_WOOD);
			BF2TableElementEquip itemBase = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.CHARM_WOOD);
			
			if(bSpendAble)
			{
				// A spendable commit applies the item only when UseEquipItemCount succeeds;
				// otherwise the item is applied directly.
				if(UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.CHARM_WOOD))
				{
					// 장착한 아이템 적용			
					StageInvenItem.shared.ApplyItem(itemBase );
				}
			}
			else
			{
				// 장착한 아이템 적용			
				StageInvenItem.shared.ApplyItem(itemBase );
			}
		}
		
		// The tab list is refreshed after every successful commit.
		GUIInventory_Tabs.shared.SetActiveTab();

		return true;
	}
    //===========================================================================	
    private void UnApplyToStage()
    {
        // Resets only the charm entry of the stage playing data.
        UserStagePlayingData.shared.applyItem_Charm = 0;
    }

	//===========================================================================	
	public	override void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	//===========================================================================	
	public	override void SetUnEquip(bool bSound)
	{
		// The slot is cleared and the sound played before the persisted equip is removed and the
		// stage value reset.
		base.SetUnEquip(bSound);
		
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);

		UnApplyToStage();
	}
}

//===========================================================================	
//===========================================================================
public	class	GUIInventory_Char_FishingLine : GUIInventory_Char_Base
{
	//===========================================================================		
	public GUIInventory_Char_FishingLine(UserInvenItem item)
	{
		// Same setup as the charm slot, for fishing lines.
		inventoryType = enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE;
		GUIInventory_Set_Char_Base(item);
	}

	//===========================================================================		
	public override enTABLE_EQUIP_SUB GetInventoryItemType()
	{
		return	inventoryType;
	}

	//===========================================================================		
	public	override void SetEquip(UserInvenItem invenItem, bool bEquipDirect)
	{
		if(invenItem != null)
		{
			// Re-picking the equipped line only warns when its count is zero; otherwise it does
			// nothing.
			if(invenSlot.invenItem != null && invenSlot.invenItem == invenItem)
			{
				if(invenSlot.invenItem.Count == 0)
					GUIGlobalDialog.Create_Confirm().Show(405060100u);

				return;
			}
			
			invenSlot_Backup	= new InventoryItemSlot();
			invenSlot_Backup.Set(invenItem);
			invenSlot_Backup.Hide();
			
			SetEquipOK(false);
		}
	}


	//===========================================================================	
	protected	override void SetEquipImage(enTABLE_EQUIP_SUB equipType)
	{
		if(invenSlot != null)
		{
			// The line icon sits at (-209, 168).
			invenSlot.sprIcon.SetPosition(-209f, 168f);
			base.SetEquipImage(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
		}
	}

	//===========================================================================		
	public bool	SetEquipOK()
	{
		return	SetEquipOK(false);
	}

	//===========================================================================		
	public bool	SetEquipOK(bool bSpendAble)
	{
		// Same refusal rule as the charm slot: when spending, a count of zero or below aborts
		// before any change.
		if(bSpendAble && invenSlot_Backup.GetCount() <= 0)
		{
			return false;
		}


		invenSlot.Set(invenSlot_Backup.invenItem);
		UserInventoryInfo.shared.SetEquipedInventoryItem(inventoryType, invenSlot.invenItem);
		
		SetEquipImage(inventoryType);
		
		invenSlot_Backup.Clear();
		invenSlot_Backup = null;
		
		GUIInventory.shared.PlayEquipSound();

		UnApplyToStage();

		if(BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && StageManager.shared.bMinigame == false)
		{			
			// Zero-count line entries are pruned before the active line is read and applied to the
			// stage.
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
			BF2TableElementEquip itemBase = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
			
			if(bSpendAble)
			{
				if(UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE))
				{
					// 장착한 아이템 적용			
					StageInvenItem.shared.ApplyItem(itemBase );
				}
			}
			else
			{
				// 장착한 아이템 적용			
				StageInvenItem.shared.ApplyItem(itemBase);
			}
		}
		
		GUIInventory_Tabs.shared.SetActiveTab();
		
		return true;
	}
	
	
	//===========================================================================	
    private void UnApplyToStage()
    {
        // Resets only the fishing-line entry of the stage playing data.
        UserStagePlayingData.shared.applyItem_FishingGut = 0;
    }

	//===========================================================================	
	public	override void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	//===========================================================================	
	public	override void SetUnEquip(bool bSound)
	{
		base.SetUnEquip(bSound);
		
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);

		UnApplyToStage();
	}
}

//===========================================================================	
//===========================================================================	
public class GUIInventory_Char_FishingLoad : GUIInventory_Char_Base
{
	//===========================================================================		
	public GUIInventory_Char_FishingLoad(UserInvenItem item)
	{
		// Same setup as the other slots, for the fishing pole type.
		inventoryType = enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE;
		GUIInventory_Set_Char_Base(item);
	}

	//===========================================================================		
	public override enTABLE_EQUIP_SUB GetInventoryItemType()
	{
		return	inventoryType;
	}

	//===========================================================================
	public override void SetEquip(UserInvenItem invenItem, bool bEquipDirect)
	{
		if(invenItem != null)
		{
			// Re-picking the equipped pole only warns when its count is zero.
			if(invenSlot.invenItem != null && invenSlot.invenItem == invenItem)
			{
				if(invenSlot.invenItem.Count == 0)
					GUIGlobalDialog.Create_Confirm().Show(405060100u);

				return;
			}
			
			invenSlot_Backup	= new InventoryItemSlot();
			invenSlot_Backup.Set(invenItem);
			invenSlot_Backup.Hide();
			
			SetEquipOK(false);
		}
	}
	
	//===========================================================================	
	protected override void SetEquipImage(enTABLE_EQUIP_SUB equipType)
	{
		if(invenSlot != null)
		{
			// The pole icon sits at (-284, -173), apart from the top row used by line, float and
			// charm.
			invenSlot.sprIcon.SetPosition(-284f, -173f);
			base.SetEquipImage(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
		}
	}

	//===========================================================================		
	public bool	SetEquipOK()
	{
		return	SetEquipOK(false);
	}

	//===========================================================================		
	public bool	SetEquipOK(bool bSpendAble)
	{
		// When spending, a staged pole with a count of zero or below is refused.
		if(bSpendAble && invenSlot_Backup.GetCount() <= 0)
		{
			return false;
		}

		invenSlot.Set(invenSlot_Backup.invenItem);
		UserInventoryInfo.shared.SetEquipedInventoryItem(inventoryType, invenSlot.invenItem);
		
		SetEquipImage(inventoryType);
		
		invenSlot_Backup.Clear();
		invenSlot_Backup = null;
		
		GUIInventory.shared.PlayEquipSound();
		
		UnApplyToStage();

		if(BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && StageManager.shared.bMinigame == false)
		{			
			// Zero-count pole entries are pruned before the active pole is read for the stage.
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
			BF2TableElementEquip itemBase = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);

			if(bSpendAble)
			{
				if(UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE))
				{
					// 장착한 아이템 적용			
					StageInvenItem.shared.ApplyItem(itemBase );
				}
			}
			else
			{
				// 장착한 아이템 적용			
				StageInvenItem.shared.ApplyItem(itemBase);
			}
		}

		GUIInventory_Tabs.shared.SetActiveTab();

		return true;
	}

	//===========================================================================	
	private void UnApplyToStage()
	{
    	// Besides zeroing the rod value, this destroys the angler's enchant effect when one
    	// exists, so every pole change or unequip removes it.
    	UserStagePlayingData.shared.applyItem_FishingRod = 0;

		// 장비착용 Enchant 이펙트제거
		if(ProAngler.shared!=null && ProAngler.shared.effectEncahnt != null)
		{
			ProAngler.shared.effectEncahnt.Destroy();
			ProAngler.shared.effectEncahnt = null;
		}
	}
	
	//===========================================================================	
	public	override void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	//===========================================================================	
	public	override void SetUnEquip(bool bSound)
	{
		base.SetUnEquip(bSound);
		
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);

		UnApplyToStage();
	}
}

//===========================================================================	
//===========================================================================
public	class	GUIInventory_Char_Float: GUIInventory_Char_Base
{
	//===========================================================================		
	public GUIInventory_Char_Float(UserInvenItem item)
	{
		// Same setup as the other slots, for floats.
		inventoryType = enTABLE_EQUIP_SUB.EQUIP_FLOAT;
		GUIInventory_Set_Char_Base(item);
	}

	//===========================================================================
	public	override void SetEquip(UserInvenItem invenItem, bool bEquipDirect)
	{
		if(invenItem != null)
		{
			// Re-picking the equipped float only warns when its count is zero.
			if(invenSlot.invenItem != null && invenSlot.invenItem == invenItem)
			{
				if(invenSlot.invenItem.Count == 0)
					GUIGlobalDialog.Create_Confirm().Show(405060100u);

				return;
			}
			
			invenSlot_Backup	= new InventoryItemSlot();
			invenSlot_Backup.Set(invenItem);
			invenSlot_Backup.Hide();
			
			SetEquipOK(false);
		}
	}

	//===========================================================================	
	protected	override void SetEquipImage(enTABLE_EQUIP_SUB equipType)
	{
		if(invenSlot != null)
		{
			// The float icon sits at (-134, 168), between the line and charm icons.
			invenSlot.sprIcon.SetPosition(-134f, 168f);
			base.SetEquipImage(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
		}
	}

	//===========================================================================		
	public bool	SetEquipOK()
	{
		return	SetEquipOK(false);
	}

	//===========================================================================		
	public bool	SetEquipOK(bool bSpendAble)
	{
		// When spending, a staged float with a count of zero or below is refused.
		if(bSpendAble && invenSlot_Backup.GetCount() <= 0)
		{
			return false;
		}
		
		invenSlot.Set(invenSlot_Backup.invenItem);
		UserInventoryInfo.shared.SetEquipedInventoryItem(inventoryType, invenSlot.invenItem);
		
		SetEquipImage(inventoryType);
		
		invenSlot_Backup.Clear();
		invenSlot_Backup = null;
		
		GUIInventory.shared.PlayEquipSound();

		UnApplyToStage();

		if(BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && StageManager.shared.bMinigame == false)
		{			
			// Zero-count float entries are pruned before the active float is read for the stage.
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
			BF2TableElementEquip itemBase = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
			
			if(bSpendAble)
			{
				if(UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.EQUIP_FLOAT))
				{
					// 장착한 아이템 적용			
					StageInvenItem.shared.ApplyItem(itemBase );
				}
			}
			else
			{
				// 장착한 아이템 적용			
				StageInvenItem.shared.ApplyItem(itemBase);
			}
		}
		
		GUIInventory_Tabs.shared.SetActiveTab();
		
		return true;
	}

	//===========================================================================	
	private void UnApplyToStage()
	{
		// Resets only the float entry of the stage playing data.
		UserStagePlayingData.shared.applyItem_Float = 0;
	}

	//===========================================================================	
	public	override void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	//===========================================================================	
	public	override void SetUnEquip(bool bSound)
	{
		base.SetUnEquip(bSound);
		
		// The persisted float equip is removed after the slot is cleared, then the stage value is
		// reset.
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);

		UnApplyToStage();
	}
}

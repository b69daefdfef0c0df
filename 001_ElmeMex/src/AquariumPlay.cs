/*
 * Runs the aquarium scene. Awake binds to the shared aquarium data and builds the current tank's
 * background, lighting, tombstones, fish and placed items. It also registers touch and back-button
 * handlers on separate input layers and settles happy-time coins and hunger messages. FixedUpdate
 * then waits for the fade-in before doing the one-time menu setup, and afterwards counts frames to
 * auto-hide the main menu. Tank switching, buying a tank, moving fish between tanks and dragging
 * items in the editor all read and write the current tank index, camera level and editor flag kept
 * here. Other members reach the single live instance through the static shared field, which Awake
 * sets and OnDestroy clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake, FixedUpdate, OnDestroy, CheckAquaMainMenu_On and Check_InitAquariumMenu are virtual, so a
/// subclass can replace these lifecycle steps.
/// </summary>
public class AquariumPlay : MonoBehaviour
{
	/// <summary>
	/// _NONE is used by MoveFishResultApply as the "no destination tank" marker. Cast unchecked to
	/// byte, -1 becomes 255, which is compared against toAqua.
	/// </summary>
	public enum AQUA_CHANGE_NUM
	{
		_NONE = -1,
		_1 = 0,
		_2,
		_3,
	}

	/// <summary>
	/// Set to this instance in Awake and cleared in OnDestroy unless the application is quitting.
	/// AquaItemInitObject, SetItemInfoAni, SetAniItemInfo and Check_InitAquariumMenu reach members
	/// through it, so they need a live instance.
	/// </summary>
	public static AquariumPlay shared = null;

	public SETextMesh_Play txtAquariumUserName;

	public static string strPrevSceneName;

	/// <summary>
	/// Static visit state. GotoMyAquarium resets it. When true, Awake forces tank 0, shows the
	/// visited user's name and borrows the player's own food list. Item and tombstone touches are
	/// refused, and a locked tank gives no purchase prompt.
	/// </summary>
	public static string enterAquariumOtherUserName = string.Empty;
	public static bool bOtherPlayerEnterAquarium = false;

	/// <summary>
	/// Set by deleAquariumTutorialStart. While true, back presses, fish touches, tombstone touches
	/// and menu toggling are all ignored.
	/// </summary>
	public static bool bTutorialMode = false;
	/// <summary>
	/// Set by GotoMyAquarium and read once by InitAquariumMenu, which then runs PlayAquariumStart
	/// and clears it, skipping the join-count branch for that entry.
	/// </summary>
	public static bool bPassedAquariumTutorial = false;
	public static bool bReTutorial = false;
	/// <summary>
	/// Only read together with bOtherPlayerEnterAquarium. When both are true, InitAquariumMenu
	/// shows a dialog with enterAquariumOtherUserName inserted.
	/// </summary>
	public static bool bOtherAquariumEnterMessageShow = false;


	/// <summary>
	/// Created inactive at the end of Awake. TouchBegin_FishObj moves it to the touch and plays it,
	/// and FixedUpdate deactivates it once its last animation frame is reached. FixedUpdate reads
	/// it every tick, so it must exist before the first FixedUpdate.
	/// </summary>
	private AnimationPlay aniTouchBubbleBubble;
	/// <summary>
	/// Both delegates fire only for the item with id 140190090, the same id TempItemCreate places,
	/// when that item is pressed or released in the editor.
	/// </summary>
	public delegateClickButton deleClick_TouchBeginItemObject;
	public delegateClickButton deleClick_TouchEndItemObject;

	private GUIPopupFishingPlayInfo_Minigame guiPopupToby;

	// 물고기 표시 최대 갯수 - 상점 유저 아쿠아 물고기 표시 개수 설정
	// fish display upper bound
	public static int[] aquariumShowMaxFish =
	{
		25,
		18,
		14,
		10,
		7,
	};

	public float fAdjustFishSpeed = 0.7f;
	
	public AquariumUI AquariumUIShared;
	private MainShopCategoryUI CategoryUI;

	protected AquariumData aquaData;

	/// <summary>
	/// Frame counter for the auto-hide. CheckAquaMainMenu_Close raises it once per FixedUpdate
	/// while the menu is open and hides the menu at BF2Global.GAME_FRAME * 7. Showing the menu or
	/// feeding sets it back to 0.
	/// </summary>
	protected int aquaMenuHideTime = 0;
	protected bool bInitMenu = false;


	/// <summary>
	/// Static index into aquaData.aquariumAll. Awake sets it from activeAquariumIndex, or to 0 when
	/// visiting. ChangedAquarium and BuyAquaResult_FromServer move it.
	/// </summary>
	protected static int currAquariumIndex = 0;
	private	Vector2	touchPosItemObject = Vector2.zero;
	private	Vector2	touchAniStartPos = Vector2.zero;
	/// <summary>
	/// Static editor flag. InitAquariumPlay clears it, and Check_InitAquariumMenu sets it when
	/// returning from the shop. Touch handlers branch on it through EditorState.
	/// </summary>
	private static bool editorState = false;
	/// <summary>
	/// Stays -1 until Awake copies the tank's sizeLevel. It indexes the five AquariumEditorRect
	/// entries, so valid values are 0 to 4.
	/// </summary>
	protected int currAquaCameraLevel = -1;
	/// <summary>
	/// One TombStone per fish grade, created by SetTombStoneImage. SetInitFish and the touch
	/// handlers index it by grade, so grades must be below 5.
	/// </summary>
	private TombStone[] arrTombStone = new TombStone[5];

	/// <summary>
	/// Filled in Awake. From level 0 to 4, the second value rises by 40 while the third drops by
	/// 120 and the fourth drops by 40.
	/// </summary>
	protected SERect[] AquariumEditorRect = new SERect[5];
	/// <summary>
	/// Holds the same values that Check_InitAquariumMenu passes as the screen rect to SetDrawRect.
	/// </summary>
	private SERect AquariumEditorScreenRect = new SERect(0, 128, 768, 640);
	/// <summary>
	/// Indexed by sizeLevel in GetMaxFishCount; for example, level 2 gives 20.
	/// </summary>
	private int[] cameraLevelMaxFish = {30, 25, 20, 15, 10};
	private int currTombstoneFishLevel = -1;

	/// <summary>
	/// Whole seconds between now and the UTC moment OnDestroy last saved; 0 when nothing was saved.
	/// Computed by SetAquariumTimeSecond.
	/// </summary>
	private int elapsedTickForTotalSecond = 0;
	public CreateFishCoinAlarmLog createFishCoinAlarmLog;

	private AquariumStartEventController aquariumStartEventController;

	public IUIObject BGInvenUIObj;
	public IUIObject ShineInvenUIObj;

	/// <summary>
	/// Set by TouchBegin_TombStoneObj and read on release; -1 means the press did not start on a
	/// tombstone.
	/// </summary>
	private int currTombStoneIndex = -1;

	private List<AnimationPlay> listFishFoodObject = new List<AnimationPlay>();

	/// <summary>
	/// Both counters are created in InitAquariumMenu, which runs after the fade. Show, hide and
	/// refresh calls made before that see null and skip them.
	/// </summary>
	public AquariumTotalPoint aquariumTotalPoint = null;
	public AquariumTotalFishCount aquariumTotalFishCount = null;

	public AudioSource adoFishTouch;
	public AudioSource adoUIBtnEditorBuyCancel;
	public AudioSource adoEditorInvenSet;
	public AudioSource adoMainMenuPop;

	private GameObject bgmGO;

	/// <summary>
	/// Placed items keyed by their slot sn, filled by AquaItemInitObject. TouchBegin_ItemObj only
	/// treats a non-cart object as selectable when its sn is here. TempItemRemove walks it by
	/// enumeration position.
	/// </summary>
	public Dictionary<ulong, AnimationPlay> dicAniPlay = new Dictionary<ulong, AnimationPlay>();

	public void SetCurrentTombStoneFishLevel( int fishLv )
	{
		currTombstoneFishLevel = fishLv;
	}

	public int GetCurrentTombStoneFishLevel()
	{
		return currTombstoneFishLevel;
	}

	public bool GetbIsInitMenu()
	{
		return bInitMenu;
	}

	public SETextMesh_Play GetAquariumUserName()
	{
		return txtAquariumUserName;
	}

	protected void InitAquariumPlay()
	{
		bInitMenu = false;
		editorState = false;
	}

	public void SetAquariumUIActive()
	{
		AquariumUIShared.ShowUIs();
	}

	public SERect GetCurrentAquariumEditorRect()
	{
		// Indexes by currAquaCameraLevel, so it throws while that field is still -1 or outside 0
		// to 4.
		return AquariumEditorRect[currAquaCameraLevel];
	}

	public SERect GetAquariumEditorRect(int idx)
	{
		return AquariumEditorRect[idx];
	}

	public SERect GetAquariumEditorScreenRect()
	{
		return AquariumEditorScreenRect;
	}

	/// <summary>
	/// The first matching substring decides the folder, in the order tested. "LOCAL_FISH_A" goes to
	/// 02_localmap because LOCAL_ is checked before FISH_, and "AQUARIUM_ETC.ANI" gives
	/// "data/05_AQUARIUM/AQUARIUM_ETC.ANI". Names matching none fall to 07_UI. The match is
	/// case-sensitive.
	/// </summary>
	public string GetFolderResourceName( BF2TableResElement element )
	{
		string strFolderName = null;

		if( element.GetResName().IndexOf("WORLDMAP") > -1 )
		{
			strFolderName = "data/01_worldmap/";
		}
		else if( element.GetResName().IndexOf("LOCAL_") > -1 )
		{
			strFolderName = "data/02_localmap/";
		}
		else if( element.GetResName().IndexOf("CHARACTER") > -1 )
		{
			strFolderName = "data/03_characters/";
		}
		else if( element.GetResName().IndexOf("FISH_") > -1 )
		{
			strFolderName = "data/04_FISH/";
		}
		else if( element.GetResName().IndexOf("AQUARIUM_") > -1 )
		{
			strFolderName = "data/05_AQUARIUM/";
		}
		else
		{
			strFolderName = "data/07_UI/";
		}

		return strFolderName + element.GetResName();
	}

	public int GetMaxFishCount()
	{
		// Uses the saved sizeLevel of the current tank, not currAquaCameraLevel.
		return cameraLevelMaxFish[ GetAquariumInfo().sizeLevel ];
	}

	public List<AnimationPlay> GetListFishFoodObject()
	{
		return listFishFoodObject;
	}

	public int AquaMenuHideTime
	{
		set
		{
			aquaMenuHideTime = value;
		}
		get
		{
			return aquaMenuHideTime;
		}
	}

	public int CurrAquaCameraLevel
	{
		set
		{
			// The setter updates both the field and the saved sizeLevel, truncated to byte.
			// ChangedAquarium and SetInitAquariumEditorRect write the field directly, reading the
			// level from data instead.
			currAquaCameraLevel = value;
			AquaData.SetAquaInfoSizeLevel(currAquariumIndex, (byte)value);
		}
		get
		{
			return currAquaCameraLevel;
		}
	}

	public void AddListFishFoodObject( AnimationPlay aniFishFood )
	{
		listFishFoodObject.Add( aniFishFood );
	}

	public void DeleteFishFoodObject( AnimationPlay aniFishFood )
	{
		// The object leaves the list before it is destroyed, so no destroyed entry stays behind.
		listFishFoodObject.Remove(aniFishFood);
		aniFishFood.Destroy();
	}

	public AquariumInfo GetAquariumInfo()
	{
		return aquaData.aquariumAll[ currAquariumIndex ];
	}

	public AquariumInfo GetAquariumInfo( int idx )
	{
		return aquaData.aquariumAll[idx];
	}

	public TombStone GetLevelTombStone( int level )
	{
		return arrTombStone[level];
	}

	public bool EditorState
	{
		set
		{
			editorState = value;
		}

		get
		{
			return editorState;
		}
	}

	public int CurrAquariumIndex
	{
		set
		{
			currAquariumIndex = value;
		}

		get
		{
			return currAquariumIndex;
		}
	}
	
	public AquariumData AquaData
	{
		set
		{
		}

		get
		{
			return aquaData;
		}
	}

	public void MoveMyAquarium()
	{
		// The bundle check calls GotoMyAquarium with whether the aquarium scene may be entered.
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoMyAquarium, SCENE_LEVEL_NAME.AQUARIUM );
	}

	private void GotoMyAquarium( bool bPermit )
	{
		if( bPermit == false )
		{
			return;
		}

		// Clears every visit flag so the next scene loads the player's own tank. Marking the
		// tutorial as passed makes InitAquariumMenu go straight to PlayAquariumStart.
		bOtherPlayerEnterAquarium = false;
		enterAquariumOtherUserName = string.Empty;
		bPassedAquariumTutorial = true;
		bOtherAquariumEnterMessageShow = false;
		UserAquariumInfo.SetbVisitMode( false );
		BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.AQUARIUM, true );
	}

	public float GetAquariumObjRate( int level )
	{
		// Table values are percentages, returned as fractions: a stored 80 gives 0.8. A level
		// missing from the table falls back to the entry for key 3.
		if( ! aquaData.DicObjectRateLevel.ContainsKey(level) )
		{
			return (aquaData.DicObjectRateLevel[3] * 0.01f);
		}

		return (aquaData.DicObjectRateLevel[level] * 0.01f);
	}

	public int CompareFF(FishFoodInfo first,FishFoodInfo sec)
	{
		// Ascending order by id, in the shape List.Sort expects.
		return first.id.CompareTo(sec.id);
	}
	
	public void ACT_AquariumShowFish( bool enabled )
	{
		// True rebuilds fish and tombstones through SetInitFish. False only empties the B1 and F2
		// layers.
		if( enabled == true )
		{
			SetInitFish();
		}
		else
		{
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B1).DestroyAllObject(false);
			AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.F2).DestroyAllObject(false);
		}
	}

	public void ShowAquariumMainUIs( bool bImmediate )
	{
		// The main UI appears the same way in both modes; only the point and fish counters choose
		// between an immediate and an animated show.
		AquariumUIShared.ShowUIs();

		if( bImmediate == true )
		{
			if( aquariumTotalPoint != null )
			{
				aquariumTotalPoint.ShowAquariumTotalPointImmediate();
			}
			if( aquariumTotalFishCount != null )
			{
				aquariumTotalFishCount.ShowAquariumTotalFishCountImmediate();
			}
		}
		else
		{
			if( aquariumTotalPoint != null )
			{
				aquariumTotalPoint.ShowAquariumTotalPoint();
			}
			if( aquariumTotalFishCount != null )
			{
				aquariumTotalFishCount.ShowAquariumTotalFishCount();
			}
		}
	}

	public void HideAquariumMainUIs( bool bImmediate )
	{
		// Unlike the show path, the main UI itself is also hidden either immediately or animated
		// here.
		if( bImmediate == true )
		{
			AquariumUIShared.HideUIsImmediate();

			if( aquariumTotalPoint != null )
			{
				aquariumTotalPoint.HideAquariumTotalPointImmediate();
			}
			if( aquariumTotalFishCount != null )
			{
				aquariumTotalFishCount.HideAquariumTotalFishCountImmediate();
			}
		}
		else
		{
			AquariumUIShared.HideUIs();

			if( aquariumTotalPoint != null )
			{
				aquariumTotalPoint.HideAquariumTotalPoint();
			}
			if( aquariumTotalFishCount != null )
			{
				aquariumTotalFishCount.HideAquariumTotalFishCount();
			}
		}
	}

	public void EnabledGameObjectAllComponent( GameObject go, bool enabled )
	{
		// Activates or deactivates the object and then sets enabled on each of its Behaviour
		// components to the same value.
		go.SetActive(enabled);

		Behaviour[] components = go.GetComponents<Behaviour>();
		foreach( Behaviour comp in components )
		{
			comp.enabled = enabled;
		}
	}

	public void ACT_SetEditorCamera( bool enabled )
	{
		EditorState = enabled;
	}

	public string GetBackgroundIDToString(uint id)
	{
		// Background id 5 becomes "AQUARIUM_5.BFS".
		string strBgIDToString = "AQUARIUM_";
		strBgIDToString += id.ToString();
		strBgIDToString += ".BFS";

		return strBgIDToString;
	}

	public bool OnOpenCoinShopOK()
	{
		// The fish info dialog is closed first so it is not left open over the shop.
		if( SEUIManager.shared.GetSEUIBase( SEUIType.FishInfoDialog ) != null )
		{
			SEUIManager.shared.RemoveSEUIBase( SEUIType.FishInfoDialog );
			if( AquariumFishInfo.shared != null )
			{
				AquariumFishInfo.shared.DestroyDelegate(null);
			}
		}

		// Opens the shop on the BANK tab. OnExitCategoryUI brings the aquarium menu back when the
		// shop closes, and the main menu is hidden at once.
		CategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(
			  new MainShopCategoryUI.DelegateExitProcess( exitFunc )// 종료될때 호출되는 함수.
			, SHOP_TAB_INDEX.BANK
		);
		CategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		CategoryUI.AddDelegateExitProcess(OnExitCategoryUI);

		HideAquariumMainUIs(true);

		return true;
	}

	/// <summary>
	/// Looks the fish up in the source tank, where a missing sn throws. If the source is the tank
	/// on screen, its visual is removed: the tombstone entry when it is dead there, otherwise the
	/// live fish object. Only then does the record move.
	/// </summary>
	public void MoveFishResultApply(byte fromAqua, byte toAqua, ulong sn)
	{
		CatchedFishInfo catFish = UserAquariumInfo.Shared().GetAquariumData().aquariumAll[fromAqua].dicCatchedFishInfo[sn];

		if (fromAqua == CurrAquariumIndex)
		{
			if (arrTombStone[(int)catFish.userFishInfo.grade].ContainFishBySN(catFish.sn))
			{
				arrTombStone[(int)catFish.userFishInfo.grade].DelTombStoneFishBySN(catFish.sn);
			}
			else
			{
				AquariumFishObjectManager.shared.DeleteBySN(catFish.sn);
			}
		}

		UserAquariumInfo.Shared().GetAquariumData().aquariumAll[fromAqua].dicCatchedFishInfo.Remove(catFish.sn);

		// toAqua 255, from AQUA_CHANGE_NUM._NONE, drops the fish without adding it anywhere.
		// Adding an sn the target already holds throws.
		if (toAqua != unchecked((byte)AQUA_CHANGE_NUM._NONE))
		{
			UserAquariumInfo.Shared().GetAquariumData().aquariumAll[toAqua].dicCatchedFishInfo.Add(catFish.sn, catFish);
		}

		// A fish moved into the tank on screen is handed to the fish manager straight away.
		if (toAqua == (byte)CurrAquariumIndex)
		{
			AquariumFishObjectManager.shared.StandbyFishActiveStart(catFish);
		}


		// Saves locally and recomputes the fish warning alarms after every move.
		UserAquariumInfo.Shared().SaveToLocal();
		UserAquariumInfo.Shared().CalculateFishWarningLocalAlarmData_Unconditional();
	}

	void MoveFish_AfterAquaBuy_Result_FromServer(enPACKET_HANDLER_MOVE_FISH_RESULT nResult, byte fromAqua, byte toAqua, ulong sn)
	{
		// On success the move is applied locally, the fish info dialog is closed and the fish
		// counter refreshed. Any other result only shows a confirm dialog.
		if (nResult == enPACKET_HANDLER_MOVE_FISH_RESULT.SUCCESS)
		{	
			MoveFishResultApply(fromAqua, toAqua, sn);

			SEUIManager.shared.RemoveAllControlObject(SEUIType.FishInfoDialog);

			RefreshCurrentAquariumPlayTotalFishCount();
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290 );
		}
	}

	void BuyAquaResult_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if( nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS )
		{
			// Captured before currAquariumIndex changes below, so a pending fish moves from the
			// tank it was shown in.
			byte fromAqua = (byte)currAquariumIndex;

			// Tanks unlock in order: the first purchase enables FIRST, and once FIRST is enabled
			// the next enables SECOND. The new tank becomes the active and current one.
			if (aquaData.aquariumAll[(int)ENV_AQUARIUM_INDEX.FIRST].enabled)
			{
				aquaData.SetAquaInfoEnabled( (int)ENV_AQUARIUM_INDEX.SECOND, true);
				AquaData.activeAquariumIndex = (int)ENV_AQUARIUM_INDEX.SECOND;

				if( AquariumUIShared != null )
				{
					AquariumUIShared.GetBtnAquaChange3().SetTextureByState(UIButton.CONTROL_STATE.NORMAL
						, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/AQUA_UI_02") as Texture
					);
				}
				currAquariumIndex = (int)ENV_AQUARIUM_INDEX.SECOND;

				//상점 화상 아쿠야 구입
				if (UserAchievement.shared.GetAchievementState(701030090) != enACHIEVEMENT_STATE.COMPLETE)
				{
					// SetComplete only succeeds once, after which each recently completed group
					// gets a reward panel at the origin.
					if (UserAchievement.shared.SetComplete(701030090))
					{
						UInt32[] completes = UserAchievement.shared.PopRecently_AchievementCompleteList();

						foreach(UInt32 achievementGroupUniqId in completes)
						{
							GUIAchievementReward.shared.SetupReward(achievementGroupUniqId);
							GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
						}
					}
				}
			}
			else
			{
				AquaData.SetAquaInfoEnabled( (int)ENV_AQUARIUM_INDEX.FIRST, true);
				AquaData.activeAquariumIndex = (int)ENV_AQUARIUM_INDEX.FIRST;
				if( AquariumUIShared != null )
				{
					AquariumUIShared.GetBtnAquaChange2().SetTextureByState(UIButton.CONTROL_STATE.NORMAL
						, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Aquarium/AQUA_UI_03") as Texture
					);
				}
				currAquariumIndex = (int)ENV_AQUARIUM_INDEX.FIRST;
			}
			// A fish selected in the dialog option before the purchase is moved into the newly
			// bought tank.
			if (SEUIDialogOption.catchedFishInfo != null)
			{
				PacketHandler_MoveFish.MoveFish(fromAqua, (byte)currAquariumIndex, SEUIDialogOption.catchedFishInfo.sn, MoveFish_AfterAquaBuy_Result_FromServer);
			}

			// Calls the change handler for whichever tank was just bought, then refreshes the
			// change window.
			if (currAquariumIndex == (int)ENV_AQUARIUM_INDEX.FIRST)		AquariumUIShared.OnAquaChange2();
			else if (currAquariumIndex == (int)ENV_AQUARIUM_INDEX.SECOND)	AquariumUIShared.OnAquaChange3();
			AquariumUIShared.OnAquariumChangeWindow(true);

			RefreshCurrentAquariumPlayTotalFishCount();
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290);
		}
	}
	
	bool OnAquaBuyOK_UseCoupon(int discountApplyResultPrice, uint couponID)
	{
		BF2TableElementObjEnv enAquarium = BF2Table.shared.GetElement_ENV(140700010);
		// Compares coins against the discounted price. When short, it offers the coin shop instead
		// of buying. Returns true on both paths.
		if( UserProfileInfo.shared.GetCoin() < discountApplyResultPrice )
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK).Show(404070040);
			return true;
		}
		
		PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)CurrAquariumIndex, enAquarium.ItemInfo.GoodsCode, couponID, BuyAquaResult_FromServer );
		
		return true;
	}
	
	bool OnAquaBuyOK()
	{
		BF2TableElementObjEnv enAquarium = BF2Table.shared.GetElement_ENV(140700010);
		// Same flow as the coupon variant, but at the table BuyPrice and with coupon id 0.
		int buyPrice = enAquarium.ItemInfo.BuyPrice;
		if( UserProfileInfo.shared.GetCoin() < buyPrice )
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK).Show(404070040);
			return true;
		}
		
		PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)CurrAquariumIndex, enAquarium.ItemInfo.GoodsCode, 0, BuyAquaResult_FromServer );
		
		return true;
	}

	public void AddAquariumMessage()
	{
		// The price shown is 2500 for a paid user and 5000 otherwise.
		int buyPrice = UserProfileInfo.shared.IsPaid ? 2500 : 5000;
		
		UserInvenItem ticket = UserInventoryInfo.shared.GetCouponHighPersentInvenItem(true);
		
		// With a discount coupon, the coupon dialog offers both buy paths; otherwise a yes/no
		// dialog puts the price into format slot 0.
		if( ticket != null )
		{
			GUIGlobalDisCountCoupon.Show(buyPrice, OnAquaBuyOK_UseCoupon, OnAquaBuyOK);
		}
		else
		{
			GUIGlobalDialog.Create_YesNo(OnAquaBuyOK).Show(404070030).text.textMesh.SetAppendFormatInTable(0, buyPrice);
		}
	}

	public bool ExtendAquariumMessage()
	{
		ExtendAquariumMessage(currAquaCameraLevel);
		return true;
	}

	public void ExtendAquariumMessage(int aquariumLevel)
	{
		ExtendAquariumMessage(aquariumLevel, false);
	}

	public void ExtendAquariumMessage( int aquariumLevel, bool bUnconditional )
	{
		// Only aquariumLevel 4, the last editor rect, produces a dialog; every other level does
		// nothing.
		if( aquariumLevel == 4 )
		{
			GUIGlobalDialog.Create_Confirm().Show(404060160);
		}
	}

	public bool ChangedAquarium( int index, bool OnlyBG )
	{
		// A locked tank is never entered. A visitor gets false silently, while the owner gets the
		// buy prompt and still gets false.
		if( aquaData.aquariumAll[index].enabled == false )
		{
			if( bOtherPlayerEnterAquarium == true )
			{
				return false;
			}

			AddAquariumMessage();
			return false;
		}

		// Food animations from the previous tank are destroyed before the switch.
		DeleteFishFoods();

		// The index must change before any GetAquariumInfo call below, since they all read it.
		currAquariumIndex = index;
		currAquaCameraLevel = GetAquariumInfo().sizeLevel;
		string str = GetBackgroundIDToString(GetAquariumInfo().backgroundID);

		AquariumFishObjectManager.shared.RemoveComponentFishObjects();

		// OnlyBG builds only the background and shine; otherwise the full stage is rebuilt.
		if (OnlyBG)
		{
			AquariumLayer.shared.SetAquariumStage_OnlyBGShine(str);
		}
		else
		{
			AquariumLayer.shared.SetAquariumStage(str);
		}


		if( AquariumUIShared != null )
		{
			AquariumUIShared.OnAquariumChangeWindow(true);
		}

		// The editor rect is focused before SetInitFish because tombstone placement reads the
		// current rect's bottom.
		SetInitAquariumEditorRect();
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
		SetInitFish();
		SetInitItem();

		RefreshCurrentAquariumPlayTotalFishCount();

		if( bOtherPlayerEnterAquarium == false )
		{
			// Outside the start-event sequence too, only the owner gets the level 4 extension
			// message.
			deleAquariumExtendMessage( new object[] { currAquaCameraLevel } );
		}

		return true;
	}

	public void DeleteFishFoods()
	{
		// Each food object is destroyed and its slot nulled before the list is emptied.
		for( int i = 0; i < listFishFoodObject.Count; i++ )
		{
			listFishFoodObject[i].Destroy();
			listFishFoodObject[i] = null;
		}

		listFishFoodObject.Clear();
	}

	public void InitAquariumSounds()
	{
		// Needs a "Sounds" object with these four named children in the scene. Each effect takes
		// the effect volume from settings.
		adoFishTouch = GameObject.Find("Sounds").transform.FindChild("FishTouch").GetComponent<AudioSource>();
		adoFishTouch.volume = SettingInfo.shared.fEffectVolume;

		adoUIBtnEditorBuyCancel = GameObject.Find("Sounds").transform.FindChild("UIButtonEditorBuyCancel").GetComponent<AudioSource>();
		adoUIBtnEditorBuyCancel.volume = SettingInfo.shared.fEffectVolume;

		adoEditorInvenSet = GameObject.Find("Sounds").transform.FindChild("UIButtonInvenSet").GetComponent<AudioSource>();
		adoEditorInvenSet.volume = SettingInfo.shared.fEffectVolume;

		adoMainMenuPop = GameObject.Find("Sounds").transform.FindChild("UIButtonMainMenuPop").GetComponent<AudioSource>();
		adoMainMenuPop.volume = SettingInfo.shared.fEffectVolume;

		bgmGO = GameObject.Find( "BGM" );
		// The aquarium BGM clip is assigned only when a "BGM" object exists.
		if( bgmGO != null )
		{
			bgmGO.GetComponent<AudioSource>().clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/BGM_AQUARIUM/BGM_AQUARIUM");
		}
	}

	/// <summary>
	/// Each concern registers on its own input layer with begin, move and end handlers, null for
	/// phases it ignores. Back-press handlers exist only for the menu, food and fish layers.
	/// ClearInputDelegate removes the same layers in OnDestroy.
	/// </summary>
	public void InitInputDelegate()
	{
		// Aqua main menu off
		InputControl.shared.ADD_DelegateMethod(TouchBegin_AquaMainMenu, null, null, (int)enINPUT_LAYER.AQUA_MAINMENU);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed_AquaMainMenu, (int)enINPUT_LAYER.AQUA_MAINMENU);

		// Aquarium fish food
		InputControl.shared.ADD_DelegateMethod( TouchBegin_AquaFishFood, null, null, (int)enINPUT_LAYER.AQUA_FISHFOOD);
		InputControl.shared.ADD_DelegateMethod_BackPressed( BackPressed_AquaFishFood, (int)enINPUT_LAYER.AQUA_FISHFOOD);
		
		// Aquarium active
		InputControl.shared.ADD_DelegateMethod( TouchBegin_AquaActive, TouchMove_AquaActive, TouchEnd_AquaActive, (int)enINPUT_LAYER.AQUA_ACTIVE);

		// Aquarium fish object
		InputControl.shared.ADD_DelegateMethod(TouchBegin_FishObj, null, null, (int)enINPUT_LAYER.AQUA_FISH);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed_FishObj, (int)enINPUT_LAYER.AQUA_FISH);
		
		// Aquarium item object
		InputControl.shared.ADD_DelegateMethod(TouchBegin_ItemObj, TouchMove_ItemObj, TouchEnd_ItemObj, (int)enINPUT_LAYER.AQUA_ITEM);

		// Aquarium tombstone object
		InputControl.shared.ADD_DelegateMethod(TouchBegin_TombStoneObj, null,TouchEnd_TombStoneObj, (int)enINPUT_LAYER.AQUA_TOMBSTONE);
	}

	public void ClearInputDelegate()
	{
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_MAINMENU);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.AQUA_MAINMENU);

		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_FISHFOOD );
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.AQUA_FISHFOOD);
		
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_ACTIVE );

		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_FISH );
		InputControl.shared.DEL_DelegateMethod_BackPressed( (int)enINPUT_LAYER.AQUA_FISH );

		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_ITEM );

		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.AQUA_TOMBSTONE );
	}

	public void TempItemCreate()
	{
		// Builds a slot for item 140190090 on layer F1 at the stage focus center and runs it
		// through the OBJECT initializer. The returned dictionary position is kept for
		// TempItemRemove.
		ItemSlotInfo info = new ItemSlotInfo();

		info.id = 140190090;
		info.nLayer = BF2STAGE_LAYER.F1;
		Vector2 pos = BF2Stage.shared.GetCurrentMap().stageTransform.GetFocusCenter();
		info.posX = pos.x;
		info.posY = pos.y;

		aquariumTutorialTempItemDictionaryIndex = DicAquaItemInitMethod[AQUA_ITEM_TYPE.OBJECT](info, 1);
	}

	private int aquariumTutorialTempItemDictionaryIndex = -1;

	public void TempItemRemove()
	{
		// Runs only when the stored position is inside 0 to Count-1, so -1 or a shrunken
		// dictionary skips it.
		if( BF2Math.InRange( aquariumTutorialTempItemDictionaryIndex, 0, dicAniPlay.Count-1 ) )
		{
			int i = 0;

			foreach( KeyValuePair<ulong, AnimationPlay> kv in dicAniPlay )
			{
				if( i == aquariumTutorialTempItemDictionaryIndex )
				{
					aquariumTutorialTempItemDictionaryIndex = -1;
					// Breaking right after Remove keeps the foreach from advancing an enumerator
					// whose dictionary just changed, which would throw.
					kv.Value.Destroy();
					dicAniPlay.Remove(kv.Key);
					break;
				}
				i++;
			}
		}
	}

	public void SetAquariumItemAllActivate( bool bActive )
	{
		// Only toggles each placed item's GameObject; dicAniPlay keeps every entry either way.
		foreach( AnimationPlay ani in dicAniPlay.Values )
		{
			ani.gameObject.SetActive( bActive );
		}
	}

	public void SetInitItem()
	{
		AQUA_ITEM_TYPE type = AQUA_ITEM_TYPE.NONE;
		int dicIndexCount = 0;

		foreach( ItemSlotInfo item in aquaData.aquariumAll[CurrAquariumIndex].dicItemSlotInfo.Values )
		{
			// A slot id of 0 or less is an empty slot.
			if( item.id <= 0 )
			{
				continue;
			}

			type = item.Type;
			
			if( type != AQUA_ITEM_TYPE.NONE )
			{
				// BG and SHINE map to null, so they create nothing but still advance
				// dicIndexCount. A type missing from DicAquaItemInitMethod throws, so
				// SetItemInitMethod must run first.
				if( DicAquaItemInitMethod[type] != null )
				{
					DicAquaItemInitMethod[type](item, dicIndexCount);
				}
				dicIndexCount++;
			}
		}
	}

	#region AQUA_ITME_INIT_METHOD
	/// <summary>
	/// Returns the new object's position in dicAniPlay, or -1 when nothing was created.
	/// </summary>
	private delegate int AquaItemMethod(ItemSlotInfo item, int count);
	private Dictionary<AQUA_ITEM_TYPE, AquaItemMethod> DicAquaItemInitMethod = new Dictionary<AQUA_ITEM_TYPE, AquaItemMethod>();

	private int AquaItemInitObject(ItemSlotInfo item, int count)
	{
		// An id missing from the ENV table creates nothing and returns -1.
		BF2TableElementObjEnv element = BF2Table.shared.GetElement_ENV( item.id );
		if( element == null )
		{
			return -1;
		}

		string strResourceName = shared.GetFolderResourceName( element );
		AnimationData aniData = SprMotManager.GetAniDataPtr( 0, SprMotManager.GetAniDataIdx( 0, strResourceName ) );

		AnimationPlay aniPlay = AnimationPlay.CreateAnimationPlay(aniData, element.GetMotionIndex() );
		PlayObjectManager playMgr =  AquariumLayer.shared.GetPlayObjectManagerByLayer( item.nLayer );
		// Items on B2 take the fish tint pulled halfway to white: each channel c becomes c + (1 -
		// c) / 2, so 0.4 becomes 0.7 and 1.0 stays 1.0.
		if( item.nLayer == BF2STAGE_LAYER.B2 )
		{
			Color light = AquariumFishObjectManager.shared.fishColor;
			light.a += (1.0f - light.a) / 2.0f;
			light.r += (1.0f - light.r) / 2.0f;
			light.g += (1.0f - light.g) / 2.0f;
			light.b += (1.0f - light.b) / 2.0f;
			aniPlay.SetColor( light );
		}
		playMgr.Insert(item.sortOrder, aniPlay);

		AquariumItemObject itemObj = aniPlay.gameObject.AddComponent<AquariumItemObject>();
		itemObj.ItemInfo = item;
		itemObj.CartItem = false;
		itemObj.InitSpeedState( item.flip );

		// The sn is stored on the animation so touch handlers can find this item in dicAniPlay; a
		// duplicate sn makes Add throw.
		aniPlay.custumData = item.sn;
		dicAniPlay.Add(item.sn, aniPlay);
		
		// Logs layer * 10000 + sortOrder; layer value 2 with sortOrder 15 prints 20015.
		Debug.Log( ((int)item.nLayer * 10000) + item.sortOrder );

		SetAniItemInfo(ref aniPlay, item);
		// A random start frame keeps identical items from animating in step.
		aniPlay.SeekFrameRandom();

		// The last position is the new entry's only while nothing was removed before this insert.
		return (dicAniPlay.Count-1); // dicionary index return..
	}

	private int AquaItemInitPatternObject(ItemSlotInfo item, int count)
	{
		return AquaItemInitObject(item, count);
	}

	private int AquaItemInitAquaMgr(ItemSlotInfo item, int count)
	{
		// Creates nothing and reports -1.
		return -1;
	}
	#endregion

	/// <summary>
	/// Reverse of SetAniItemInfo: copies layer, sort order, position and flip from the live
	/// animation back into the slot.
	/// </summary>
	public void SetItemInfoAni(ref ItemSlotInfo info, AnimationPlay ani)
	{
		info.nLayer = AquariumLayer.shared.GetBatchedLayerType(ani);
		info.sortOrder = ani.GetLayerInManager();
		info.posX = ani.GetPosition().x;
		info.posY = ani.GetPosition().y;
		// The y scale times 100 is truncated and matched against the rate table's percentages.
		// Scale 0.75 gives 75 and picks the first key whose value is 75. With no match, rateIndex
		// is left unchanged.
		float fRate = (ani.GetScale().y * 100);
		foreach(var item in shared.AquaData.DicObjectRateLevel)
		{
			if(item.Value == (int)fRate)
			{
				info.rateIndex = item.Key;
				break;
			}
		}
		// A negative x scale means the item is mirrored, saved as flip -1.
		info.flip = (ani.GetScale().x < 0) ? (sbyte)-1 : (sbyte)1;
	}
	
	public void SetAniItemInfo(ref AnimationPlay ani, ItemSlotInfo info)
	{
		// Both server fields at -1000 mark a slot with no stored position, which is then placed at
		// the stage focus center.
		if(info.ServerPosXAndFlip == -1000 && info.ServerPosY == -1000)
		{
			Vector2 v = BF2Stage.shared.GetCurrentMap().stageTransform.GetFocusCenter();
			info.posX = v.x;
			info.posY = v.y;
		}
		ani.SetPosition(new Vector2(info.posX, info.posY));
		ani.SetLayerInManager(info.sortOrder);
		
		float scale = shared.GetAquariumObjRate(info.rateIndex);
		// The flip multiplies only x, so -1 mirrors the item horizontally at the same size.
		ani.SetScale(scale * info.flip, scale);
	}

	public void SetInitFish()
	{
		AquariumFishObjectManager.shared.InitSetAquaFish();

		// Every tombstone loses its animation and fish list first, so repeated calls never stack
		// tombstones.
		foreach( TombStone kv in arrTombStone )
		{
			if( kv.TombStoneAniPlay != null )
			{
				kv.TombStoneAniPlay.Destroy();
				kv.TombStoneAniPlay = null;
			}
			
			kv.Clear();
		}

		BF2TableElementFish element = null;
		string strResourceName = null;

		int	totalCatchFish = 0;
		int creatTombCount = 0;
		int creatCount = -1;
		AnimationPlay aniTomb = null;
		
		AnimationData aniData = null; 

		// One flag per grade, so only the first dead fish of each grade creates that grade's
		// tombstone animation during this call.
		bool[] arrFirst = new bool[6];

		foreach(CatchedFishInfo fishInfo in aquaData.aquariumAll[currAquariumIndex].dicCatchedFishInfo.Values)
		{
			element = BF2Table.shared.GetElement_FISH(fishInfo.userFishInfo.fishID);
			// Fish missing from the FISH table, or failing IsResType, are left out of both the
			// live fish and the tombstones.
			if( element == null || ! element.IsResType() )
			{
				continue;
			}
			
			//활성, 사망구분
			if(fishInfo.GetFishState() == FISH_STATE.DEAD)
			{
				// A dead fish still at lifeTime 0 is set to -1; CheckStomachTime treats negative
				// values differently from zero.
				if(fishInfo.lifeTime == 0)
				{
					fishInfo.lifeTime = -1;
				}
				int grade = (int)fishInfo.userFishInfo.grade;
				arrTombStone[grade].ListFishInfo.Add(fishInfo);
				arrTombStone[grade].SetTextCount();

				if(arrFirst[grade] == false)
				{
					int iOfs = 4;

					strResourceName = "data/05_AQUARIUM/AQUARIUM_ETC.ANI";
					aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, strResourceName));
					// Tombstone motions start at 1, so grade 0 uses motion 1.
					creatCount = grade + 1;
					aniTomb = AnimationPlay.CreateAnimationPlay(aniData, creatCount, "TombStone" + grade);
					
					float fDefaultX = 320.0f;
					float fDefaultY = GetCurrentAquariumEditorRect().bottom - 10.0f;
					// Tombstones step left by 55 per grade and alternate 10 units up for odd
					// grades. Grade 3 lands at x = 320 - 165 + 4 = 159 and y = rect bottom - 20.
					aniTomb.SetPosition( new Vector2(fDefaultX - (grade*55) + iOfs, fDefaultY - (grade % 2)*10 ) );
					
					AquariumTombStoneObject tombComponentObj = aniTomb.gameObject.AddComponent<AquariumTombStoneObject>();
					tombComponentObj.LevelTombStone = grade;
					tombComponentObj.ObjTombStoneAniPlay = aniTomb;
					arrTombStone[grade].TombStoneAniPlay = aniTomb;

					creatTombCount = grade;
					// Uses the grade as the insert position in layer F1_5.
					AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.F1_5).Insert(creatTombCount, aniTomb);
					arrFirst[grade] = true;
				}
			}
			//활성 물고기들
			else
			{
				AquariumFishObjectManager.shared.StandbyFishActiveStart(fishInfo);
			}
			totalCatchFish++;
		}
		
		// Refreshes each count again so grades without dead fish also show their cleared state.
		foreach( TombStone kv in arrTombStone )
		{
			kv.SetTextCount();
		}

		AquariumFishObjectManager.shared.SortFishObjectList();

		// Each tombstone's fish are sorted by weight, lightest first.
		for( int i = 0; i < 5; i++ )
		{
			arrTombStone[i].ListFishInfo.Sort
			( 
				( CatchedFishInfo infoA, CatchedFishInfo infoB ) =>
				{
					return infoA.userFishInfo.fWeight.CompareTo(infoB.userFishInfo.fWeight);
				}
			);
		}
	}

	protected void SetTombStoneImage()
	{
		// Must run before SetInitFish, which indexes and clears these entries.
		for(int i = 0; i < 5; i++)
		{
			arrTombStone[i] = new TombStone();
		}
	}

	#region INPUT_DELAGATE_METHOD_DEFINE
	// Main Menu NGUI Controller..
	public bool TouchBegin_AquaMainMenu( Vector2 vLTPos, BF2Touch touch )
	{
		// Does nothing while the shop or the weekly panel is up. Returns false on every path, even
		// after toggling the menu.
		if( MainShopCategoryUI.shared != null )
		{
			return false;
		}

		if (GUIAquariumOfTheWeek.IsValidShared())
		{
			return false;
		}
		
		CheckAquaMainMenu_On(vLTPos);
		return false;
	}

	// Main Menu NGUI Controller BackPress
	private bool BackPressed_AquaMainMenu()
	{
		// Refused during the tutorial or while the shop is open. Otherwise it asks the UI to exit
		// and returns true, even when there is no UI.
		if(bTutorialMode)
		{
			return false;
		}
		if( MainShopCategoryUI.shared != null )
		{
			return false;
		}

		if( AquariumUIShared != null )
		{
			AquariumUIShared.OnClickExit();
		}
		return true;
	}
	
	// FishFoodPenne NGUI controller
	public bool TouchBegin_AquaFishFood( Vector2 vLTPos, BF2Touch touch )
	{
		// Returns true only when the UI accepted a food drop at the touch's screen-rate position.
		if( AquariumUIShared != null
			&& AquariumUIShared.GiveFishFood( touch.GetScreenPositionRate() ) == true )
		{
			return true;
		}
		return false;
	}

	// FishFoodPenne  NGUI Controller
	private bool BackPressed_AquaFishFood()
	{
		// Returns true only when an open food selection was closed.
		if( AquariumUIShared.CloseFishFoodCheck() == true )
		{
			return true;
		}
		return false;
	}
	
	// EditorObject Touch Controller
	public bool TouchBegin_AquaActive( Vector2 vLTPos, BF2Touch touch )
	{
		// Editor drag start. The hit test fills touchAniStartPos with the object's start position
		// by ref, and the touch start is stored, so TouchMove_AquaActive can move the object by
		// the finger's offset.
		if(EditorState == false)
		{
			return false;
		}
		if(AquariumEditorUI.shared.IsActiveObjectTouch(touch.GetLTScreenPositionRate(), ref touchAniStartPos))
		{
			AquariumEditorUI.shared.SetControlActiveObject();
			touchPosItemObject = touch.GetLTScreenPositionRate();
			
			if( deleClick_TouchBeginItemObject != null )
			{
				AquariumItemObject itemObject = AquariumEditorUI.shared.ActiveAniPlay.GetComponent<AquariumItemObject>();

				if( itemObject != null && itemObject.ItemInfo.id == 140190090 )
				{
					deleClick_TouchBeginItemObject();	
				}
			}

			return true;
		}
		return false;
	}

	// Item NGUI Controller
	public void TouchMove_AquaActive( Vector2 vLTPos, BF2Touch touch )
	{
		// Moves the active object by the finger's offset from the stored touch start, relative to
		// the stored object start.
		if( EditorState == false )
		{
			return;
		}

		AquariumEditorUI.shared.Move_ActiveObject(touch, touchPosItemObject, touchAniStartPos);
	}

	// Item NGUI Controller
	public void TouchEnd_AquaActive( Vector2 vLTPos, BF2Touch touch )
	{
		// Runs in any mode and always ends the drag and clears both stored positions.
		AquariumEditorUI.shared.UnSetControlActiveObject();
		touchPosItemObject = Vector2.zero;
		touchAniStartPos = Vector2.zero;

		if( deleClick_TouchEndItemObject != null )
		{
			AquariumItemObject itemObject = AquariumEditorUI.shared.ActiveAniPlay.GetComponent<AquariumItemObject>();

			if( itemObject != null && itemObject.ItemInfo.id == 140190090 )
			{
				deleClick_TouchEndItemObject();
			}
		}
	}
	
	// fish  NGUI Controller
	public bool TouchBegin_FishObj( Vector2 vLTPos, BF2Touch touch )
	{
		// Ignored in the editor, before the menu is initialised, during the tutorial, while the
		// weekly panel is up, or while a dialog or fish info is showing.
		if(EditorState == true)
		{
			return false;
		}

		if( ! GetbIsInitMenu() )
		{
			return false;
		}

		if(bTutorialMode)
		{
			return false;
		}

		if (GUIAquariumOfTheWeek.IsValidShared())
		{
			return false;
		}

		if( GUIGlobalDialog.bIsShowingDialog() || SEUIManager.shared.GetSEUIBase( SEUIType.FishInfoDialog ) != null )
		{
			return false;
		}

		AquariumFishObject fishObj = null;
		List<AnimationPlay> listAni = AquariumFishObjectManager.shared.ListFishObject;
		bool bBalloon = false;

		// Walks the fish list from the end. The first fish whose body is hit shows its info; every
		// other fish whose surrounding area contains the touch escapes, whether it comes before or
		// after the hit.
		for(int i = listAni.Count - 1; i >= 0; i--)
		{
			if(listAni[i] == null)
			{
				continue;
			}
			fishObj = listAni[i].gameObject.GetComponent<AquariumFishObject>();

			if(fishObj != null)
			{
				if(bBalloon == false && fishObj.IsTouchFish(touch.GetLTScreenPositionRate()) )
				{
					adoFishTouch.Play();
					fishObj.ACT_ShowFishInfo();
					SEUIManager.shared.OnceBlocking = true;

					bBalloon = true;
				}
				else if(fishObj.IsTouchFishArea(touch.GetLTScreenPositionRate()) )
				{
					fishObj.ACT_EscapeFish();
				}
			}
		}

		// The bubble splash plays at every accepted touch, hit or not, and the handler always
		// returns false.
		aniTouchBubbleBubble.SetPosition(touch.GetLTScreenPositionRate());
		aniTouchBubbleBubble.SetAnimation((int)MATERIAL_AQUARIUM_AQUARIUM_OBJECT_01.WaterDrops_Bubble_02_Spray_On);
		aniTouchBubbleBubble.UpdateAnimationRecursively();
		aniTouchBubbleBubble.Active();
		return false;
	}

	// fish NGUI Controller  BackPress
	bool BackPressed_FishObj()
	{
		// With fish info open, the back press is swallowed but ignored while the dialog is still
		// coming forward or bait is in use. Otherwise it closes the info, shows the menu and
		// resets the hide timer.
		if( SEUIManager.shared.GetSEUIBase( SEUIType.FishInfoDialog ) != null && AquariumFishInfo.shared != null )
		{
			if( AquariumFishInfo.shared.bIsBringInForwardEnd() == false ) return true;
			if( AquariumFishInfo.shared.GetFishBaitState() == true ) return true;

			SEUIManager.shared.RemoveAllControlObject(SEUIType.FishInfoDialog);

			ShowAquariumMainUIs(false);
			AquaMenuHideTime = 0;

			return true;
		}

		return false;
	}

	// item 
	public bool TouchBegin_ItemObj( Vector2 vLTPos, BF2Touch touch )
	{
		// Editor item pick, refused while visiting. Only objects on the B2 and F1 layers are
		// candidates, so fish and tombstones cannot be picked here.
		if(EditorState == false)
		{
			return false;
		}

		if(bOtherPlayerEnterAquarium == true)
		{
			return false;
		}

		// Touch 가능한 객체가 tomb, fish object 제외하고 전부 포함.
		List<IPlayObjectManager> list = new List<IPlayObjectManager>();
		list.AddRange( BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B2).stageTransform.playObjectManager.listPlayObjectManager.ToArray() );
		list.AddRange( BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.F1).stageTransform.playObjectManager.listPlayObjectManager.ToArray() );

		Vector2 vAniStartPos = Vector2.zero;
		bool bCartTab = AquariumEditorUI.shared.GetActiveCartTab();

		bool bFlagCartNone = false;

		AquariumItemObject catchByCartNone = null;
		ulong			   sn = 0;

		AquariumInfo aqInfo = GetAquariumInfo();

		// Walks from the end, skipping objects without an item component and inactive ones.
		for(int i = list.Count-1; i >=0; i--)
		{
			AquariumItemObject item = list[i].GetGameObject().GetComponent<AquariumItemObject>();

			if(item == null)
			{
				continue;
			}

			if(item.gameObject.activeSelf == false)
			{
				continue;
			}

			// custumData holds the slot sn set by AquaItemInitObject.
			ulong dicIndex = (ulong)item.AniPlay.custumData;

			// On the cart tab with cart items, only cart objects are eligible. On the cart tab
			// with an empty cart, any object is eligible but is handled after the loop. Otherwise
			// only placed items in dicAniPlay count.
			if( bCartTab == true )
			{
				// 인벤 물건이 있다.
				if( AquariumEditorUI.shared.CartScrollItemList.Count > 0 )
				{
					if( AquariumEditorUI.shared.DicCartItemObject.ContainsKey( dicIndex ) == false )
					{
						continue;
					}
				}
				else
				{
					bFlagCartNone = true;
				}
			}
			else
			{
				if( dicAniPlay.ContainsKey(dicIndex) == false )
				{
					continue;
				}
			}

			if( item.IsTouchItem(touch.GetLTScreenPositionRate(), ref touchAniStartPos) )
			{
				// In the empty-cart case the scan continues, so the last hit in loop order, the
				// lowest index, is the one kept.
				if( bFlagCartNone )
				{
					catchByCartNone = item;
					sn = dicIndex;
				}
				else
				{
					// Any other hit is selected at once with the selection sound, and the search
					// stops.
					if( AquariumEditorUI.shared.GetActiveCartTab() )
					{
						AquariumEditorUI.shared.SetCartIconFlag(UI_ICON_FLAG.NOT);
					}
					
					AquariumEditorUI.shared.SetActiveItem(item.AniPlay);
					AquariumEditorUI.shared.CheckSelectedActiveItem(dicIndex);
					AquariumEditorUI.shared.GetAquaEditorAudioSource("UIButtonItemSelection").Play();
				
					touchPosItemObject = touch.GetLTScreenPositionRate();
					return true ; // defined true;
				}

				// Only the empty-cart path reaches this tutorial hook; the direct selection above
				// has already returned.
				if( deleClick_TouchBeginItemObject != null )
				{
					if( item.ItemInfo.id == 140190090)
					{
						deleClick_TouchBeginItemObject();	
					}
				}
			}
		}


		if( catchByCartNone != null )
		{
			// Switches to the inventory tab. Invoke then applies the remembered selection 0.1
			// seconds later, after these tab calls.
			AquariumEditorUI.shared.OnClickInvenTabOK();
			AquariumEditorUI.shared.SetActiveCartTab(UIRadioBtn.CONTROL_STATE.False);
			AquariumEditorUI.shared.SetActiveInvenTab(UIRadioBtn.CONTROL_STATE.True);

			touchPosItemObject = touch.GetLTScreenPositionRate();

			MoveInventoryTabSN = sn;
			MoveInventoryTabAni = catchByCartNone.AniPlay;
				
			Invoke("DelayedMoveInventoryTab", 0.1f );

			return true;
		}


		// Touch 가능한 객체가 없는 경우
		return false;
	}

	/// <summary>
	/// Hold the pending selection between TouchBegin_ItemObj and DelayedMoveInventoryTab, which
	/// clears them after use.
	/// </summary>
	private ulong MoveInventoryTabSN;
	private AnimationPlay MoveInventoryTabAni;
	void DelayedMoveInventoryTab()
	{
		AquariumEditorUI.shared.SetActiveItem(MoveInventoryTabAni);
		AquariumEditorUI.shared.CheckSelectedActiveItem(MoveInventoryTabSN);
		AquariumEditorUI.shared.GetAquaEditorAudioSource("UIButtonItemSelection").Play();
		MoveInventoryTabAni = null;
		MoveInventoryTabSN = 0;
	}

	/// <summary>
	/// Has no editor check of its own; it only moves whatever the editor UI holds as active.
	/// </summary>
	public void TouchMove_ItemObj( Vector2 vLTPos, BF2Touch touch )
	{
		AquariumEditorUI.shared.Move_ActiveObject(touch, touchPosItemObject, touchAniStartPos);
	}

	public void TouchEnd_ItemObj( Vector2 vLTPos, BF2Touch touch )
	{
		// Only a drag that was actually started clears its state and may fire the tutorial release
		// hook.
		if(AquariumEditorUI.shared.ControlActiveObject == true)
		{
			AquariumEditorUI.shared.ControlActiveObject = false;
			touchPosItemObject = Vector2.zero;
			touchAniStartPos = Vector2.zero;
			
			if( deleClick_TouchEndItemObject != null )
			{
				AquariumItemObject itemObject = AquariumEditorUI.shared.ActiveAniPlay.GetComponent<AquariumItemObject>();
				
				if( itemObject != null && itemObject.ItemInfo.id == 140190090 )
				{
					deleClick_TouchEndItemObject();	
				}
			}
		}
	}

	// tombStone
	public bool TouchBegin_TombStoneObj( Vector2 vLTPos, BF2Touch touch )
	{
		// Refused in the editor, while a dialog shows, while visiting or during the tutorial.
		if(EditorState == true)
		{
			return false;
		}

		if( GUIGlobalDialog.bIsShowingDialog()
			|| bOtherPlayerEnterAquarium
			|| bTutorialMode )
		{
			return false;
		}

		AquariumTombStoneObject tomb = null;
		
		// Checks grades 0 to 4 in order and remembers the first tombstone under the touch; -1
		// means none.
		for(int i = 0; i < 5; i++)
		{
			if(arrTombStone[i].TombStoneAniPlay == null)
				continue;
			
			tomb = arrTombStone[i].TombStoneAniPlay.gameObject.GetComponent<AquariumTombStoneObject>();
			
			if(tomb != null)
			{
				if(tomb.IsTouchTombStone(touch.GetLTScreenPositionRate()) == true)
				{
					currTombStoneIndex = i;
					return true;
				}
			}
		}
		
		currTombStoneIndex = -1;
		return false;
	}

	public void TouchEnd_TombStoneObj( Vector2 vLTPos, BF2Touch touch )
	{
		if(EditorState == true)
			return;
		
		if(currTombStoneIndex < 0)
			return;
		
		AquariumTombStoneObject tomb = arrTombStone[currTombStoneIndex].TombStoneAniPlay.gameObject.GetComponent<AquariumTombStoneObject>();
		
		if(tomb != null)
		{
			// The message opens only when the release is still inside the tombstone that was
			// pressed. It shows that grade's last fish.
			if(tomb.IsTouchTombStone(touch.GetLTScreenPositionRate()) == true)
			{
				CatchedFishInfo fishInfo = GetLevelTombStone(currTombStoneIndex).GetLastFishInfo();
				BF2TableElementFish element = BF2Table.shared.GetElement_FISH(fishInfo.userFishInfo.fishID);
				
				AquariumTombStoneMessage.CreateAquariumTombStoneMessage(fishInfo);
			}
		}
	}
	#endregion

	protected virtual void CheckAquaMainMenu_On( Vector2 pos )
	{
		// No menu toggling during the tutorial.
		if( bTutorialMode == true )
		{
			return;
		}
		
		// 먹이 주기 중인 상황 => 메뉴 안 나옴
		if( AquariumUIShared != null && AquariumUIShared.IsCurrentFishFood() == true )
		{
			// While food is being given, taps never open the menu and the hide timer stays at 0.
			aquaMenuHideTime = 0;
			return;
		}

		// aquarium Main menu
		if( SEUIManager.shared.GetSEUIBase(SEUIType.FishInfoDialog) != null )
		{
			// Taps inside the fish info panel belong to that panel and do not toggle the menu.
			if( AquariumFishInfo.shared.IsCollisionPanel(pos) == true )
			{
				return;
			}
		}

		
		// Toggles only outside the editor, with no dialog showing and no panel transition in
		// progress. An open menu hides, a closed one plays the pop sound, resets the timer and
		// shows.
		if( EditorState == false && GUIGlobalDialog.bIsShowingDialog() == false && AquariumUIShared.Panel.IsTransitioning == false)
		{
			if( AquariumUIShared.IsActiveUIs() == true )
			{
				HideAquariumMainUIs(false);
			}
			else // active true
			{
				adoMainMenuPop.Play();
				aquaMenuHideTime = 0;
				ShowAquariumMainUIs(false);
			}
		}
	}

	protected void CheckAquaMainMenu_Close()
	{
		if( bTutorialMode == true )
		{
			return;
		}
		
		// aquarium Main menu
		if( EditorState == false && SEUIManager.shared != null && GUIGlobalDialog.bIsShowingDialog() == false)
		{
			if( AquariumUIShared != null && AquariumUIShared.IsActiveUIs() == true )
			{
				if( AquariumUIShared.IsSelectedFishFood() == false )
				{
					if( AquariumUIShared.IsSelectedChangeAquarium() == false )
					{
						if( AquariumUIShared.IsSelectedFishFoodWindow() == false )
						{
							if( AquariumUIShared.IsSelectedChangeAquarium() == false )
							{
								// Counts only while the menu is open and no food or tank-change
								// selection is active. After BF2Global.GAME_FRAME * 7 ticks the
								// menu hides and the count restarts.
								if( aquaMenuHideTime >= BF2Global.GAME_FRAME * 7 )
								{
									HideAquariumMainUIs(false);
									aquaMenuHideTime = 0;
								}
								else
								{
									aquaMenuHideTime++;
								}
							}
						}
					}
				}
			}
		}
	}
	
	protected void SetItemInitMethod()
	{
		// BG and SHINE get no initializer, so SetInitItem skips them. Adding a key twice throws,
		// so this runs once per instance in Awake, before SetInitItem or TempItemCreate.
		DicAquaItemInitMethod.Add( AQUA_ITEM_TYPE.BG, null);
		DicAquaItemInitMethod.Add( AQUA_ITEM_TYPE.SHINE, null);
		DicAquaItemInitMethod.Add( AQUA_ITEM_TYPE.OBJECT, AquaItemInitObject);
		DicAquaItemInitMethod.Add( AQUA_ITEM_TYPE.PATTERN_OBJECT, AquaItemInitPatternObject);
		DicAquaItemInitMethod.Add( AQUA_ITEM_TYPE.AQUA_MANAGER, AquaItemInitAquaMgr);
	}
	
	protected void SetInitAquariumEditorRect()
	{
		// Takes the level from the saved tank data and focuses the stage camera on that level's
		// editor rect.
		currAquaCameraLevel = GetAquariumInfo().sizeLevel;
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( AquariumEditorRect[currAquaCameraLevel], FOCUS_MODE.STATIC, 0.0f);
	}

	#region INIT_AQUARIUM_MENU_STEP_1
	protected virtual void Check_InitAquariumMenu()
	{
		// Runs once, only after the fade method turns IN; bInitMenu stops any repeat.
		if( bInitMenu == false )
		{
			if( SEEntireFade.Shared().GetFadeMethod() == enENTIRE_FADE_METHOD.IN )
			{
				// Coming back from the main shop two scenes earlier opens straight into the
				// editor. Fish components are removed, the B1 and F2 layers are emptied and the
				// draw rect is set to the current level.
				if( BF2SceneLevel.shared.PrevPrevScene == SCENE_LEVEL_NAME.SHOP_MAIN )
				{
					editorState = true;
					HideAquariumMainUIs(false);

					// 아쿠아리움 에디터 화면이 켜진상태로 뜸.
					SEUIManager.shared.GetUI(SEUIType.AquariumEditorUI);

					AquariumFishObjectManager.shared.RemoveComponentFishObjects();
					AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.F2).DestroyAllObject(false);
					AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B1).DestroyAllObject(false);

					BF2Stage.shared.GetCurrentMap().stageTransform.SetDrawRect
					(
						shared.GetCurrentAquariumEditorRect(),
						new SERect(0,128,768,640)
					);

					bInitMenu = true;
				}
				else
				{
					// Otherwise it waits until the fade object is inactive before building the
					// menu.
					if( SEEntireFade.Shared().gameObject.activeSelf == false )
					{
						InitAquariumMenu();
						bInitMenu = true;
					}
				}
			}
		}
	}
	#endregion

	#region INIT_AQUARIUM_MENU_STEP_2
	void InitAquariumMenu()
	{
		// Counters are created here and filled right away, so the show and hide calls only affect
		// them from now on.
		aquariumTotalPoint = new AquariumTotalPoint();
		aquariumTotalFishCount = new AquariumTotalFishCount();
		
		RefreshCurrentAquariumPlayTotalPoint();
		RefreshCurrentAquariumPlayTotalFishCount();
		
		// The owner's own visit outside a photo snapshot goes through the start-event sequence. A
		// visitor or a snapshot just gets the pop sound and the menu.
		if(PhotoStudioMakeSnapshot.shared == null && bOtherPlayerEnterAquarium == false)
		{
			if( UserAchievement.shared.GetAchievementState(701010130) == enACHIEVEMENT_STATE.COMPLETE)
			{
				PlayAquariumStart();
			}
			else
			{
				if( bPassedAquariumTutorial == true )
				{
					PlayAquariumStart();
					bPassedAquariumTutorial = false;
				}
				else
				{
					// Only a returned join count of 0 queues the tutorial, followed by the level
					// extension message; any other count uses the normal start.
					int count = UserAquariumInfo.Shared().AddAquariumJoinCount();
					if(count == 0)
					{
						// tutorial, aquariumLevel
						aquariumStartEventController.AddAquariumStartEvent( new AquariumStartEvent_Void(new deleAquariumStartEvent( deleAquariumTutorialStart )));
						aquariumStartEventController.AddAquariumStartEvent( new AquariumStartEvent_Int(currAquaCameraLevel, new deleAquariumStartEvent( deleAquariumExtendMessage )) );
						aquariumStartEventController.AquariumStartEventController_Start();
				
					}
					else
					{
						// Event order, aquariumLevel
						PlayAquariumStart();
					}
				}
			}
		}
		else
		{
			adoMainMenuPop.Play();

			if(guiPopupToby != null)
			{
				guiPopupToby = null;
			}
			
			ShowAquariumMainUIs(false);
		}

		if(bOtherPlayerEnterAquarium == true && bOtherAquariumEnterMessageShow == true )
		{
			// The visitor message inserts the visited user's name into format slot 0 of the table
			// string.
			string msg = BF2Table.shared.GetElement_STRING( 404060180).AppendFormat(0, enterAquariumOtherUserName);
			GUIGlobalDialog.Create_Confirm().Show(404060180, msg);
		}
	}

	public void PlayAquariumStart()
	{
		// Shows the menu, queues the level extension message for the current camera level and
		// starts the event controller with everything queued so far.
		adoMainMenuPop.Play();
		
		if(guiPopupToby != null)
		{
			guiPopupToby = null;
		}
		
		ShowAquariumMainUIs(false);
		aquariumStartEventController.AddAquariumStartEvent( new AquariumStartEvent_Int(currAquaCameraLevel, new deleAquariumStartEvent( deleAquariumExtendMessage )) );
		aquariumStartEventController.AquariumStartEventController_Start();
	}
	#endregion

	public void RefreshCurrentAquariumPlayTotalPoint()
	{
		if( aquariumTotalPoint != null )
		{
			if( bOtherPlayerEnterAquarium == true )
			{
				// Both branches read the total from UserAquariumInfo.Shared().
				aquariumTotalPoint.SetAquariumTotalPoint( UserAquariumInfo.Shared().GetTotalAquariumPoint() );
			}
			else
			{
				aquariumTotalPoint.SetAquariumTotalPoint( UserAquariumInfo.Shared().GetTotalAquariumPoint() );
			}
		}
	}
	
	public void RefreshCurrentAquariumPlayTotalFishCount()
	{
		// The count includes every record in the current tank, dead fish in tombstones too. The
		// maximum comes from the fish manager for the saved sizeLevel.
		int fishCount = GetAquariumInfo().dicCatchedFishInfo.Count;
		int fishMaxCount = AquariumFishObjectManager.GetAquaFishMax( GetAquariumInfo().sizeLevel );
		
		if( aquariumTotalFishCount != null )
		{
			aquariumTotalFishCount.SetAquariumTotalFishCount( fishMaxCount, fishCount );
		}
	}
	
	protected void SetAquariumTimeSecond()
	{
		// A saved value of 0 means no exit time was stored, so the elapsed time is 0.
		if(aquaData.aquariumElapsedTicks == 0)
		{
			elapsedTickForTotalSecond = 0;
			return;
		}

		// 시간 체크 방법, ServerTime 방법으로..
		long currentTick = SEDateTime.UtcNow.Ticks;
		// Ticks are 100 ns, so dividing the difference by 10,000,000 gives whole seconds: 90
		// minutes apart gives 5400.
		elapsedTickForTotalSecond = (int)((currentTick - DateTime.FromBinary(aquaData.aquariumElapsedTicks).Ticks) / 10000000 );
	}

	/// <summary>
	/// Runs every 60 seconds through InvokeRepeating, and only in the owner's own tank. Lifetimes
	/// are updated first, then each fish in every tank is checked. Removals are gathered in a list,
	/// because removing from the dictionary while enumerating it would throw. Ends with a local
	/// save.
	/// </summary>
	private void CheckStomachTime()
	{
		UserAquariumInfo.Shared().UpdateFishLifeTime();

		//모든 어항 물고기 1분마다 포만감 채크
		for(int i = 0; i < aquaData.aquariumAll.Length; i++)
		{
			List<CatchedFishInfo> removeList = new List<CatchedFishInfo>();
			
			foreach(var fish in aquaData.aquariumAll[i].dicCatchedFishInfo.Values)
			{
				BF2TableElementData enData = BF2Table.shared.GetElement_DATA(603000060);
				if(enData == null)
				{
				}
				else if(arrTombStone[(byte)fish.userFishInfo.grade].ContainFishBySN(fish.sn))
				{
					if( AquariumTombStoneMessage.sharedDialog == null && fish.lifeTime <= -604800 )
					{
						if(ProcessFishTombStoneAutoClear(fish))
						{
							removeList.Add(fish);
						}
					}
				}
				else if(fish.lifeTime < 0)
				{
					fish.lifeTime = 0;
				}
			}
			
			foreach(var item in removeList)
			{
				aquaData.aquariumAll[i].dicCatchedFishInfo.Remove(item.sn);
			}
		}

		UserAquariumInfo.Shared().SaveToLocal();
	}
	
	private bool ProcessFishTombStoneAutoClear(CatchedFishInfo fish)
	{
		// Removes the fish from its tombstone, records its sn in the auto-cleared list and
		// refreshes the counter. The caller then drops the record from the tank.
		if( arrTombStone[(byte)fish.userFishInfo.grade] != null ) 
		{
			int idx = (int)fish.userFishInfo.grade;
			arrTombStone[idx].DelTombStoneFishBySN(fish.sn);
			UserAquariumInfo.Shared().GetAquariumData().listTomstoneAutoClearedSN.Add(fish.sn);

			RefreshCurrentAquariumPlayTotalFishCount();
			return true;
		}
		return false;
	}

	private void OnExitCategoryUI( bool buyItem )
	{
		// Brings the menu back and unregisters itself, so later shop openings do not stack this
		// handler.
		ShowAquariumMainUIs(false);
		CategoryUI.DelDelegateExitProcess(OnExitCategoryUI);
	}

	public void UseCoinFromAquarium( int useCoin )
	{
		// Spends the coins and, when the editor is open, shows the new balance there.
		UserProfileInfo.shared.UseCoin(useCoin);

		if( AquariumEditorUI.shared != null )
		{
			AquariumEditorUI.shared.SetMyCoin( UserProfileInfo.shared.GetCoin() );
		}
	}
	
	protected virtual void FixedUpdate()
	{
		// Menu setup is only attempted while the GUI root exists.
		if( PlayObjectRootGUI.shared != null )
		{
			Check_InitAquariumMenu();
		}

		if( bInitMenu == true )
		{
			CheckAquaMainMenu_Close();
		}
		else
		{
			// In a scene named "AQUARIUM_Test" the menu counts as initialised without
			// InitAquariumMenu ever running.
			if( Application.loadedLevelName == "AQUARIUM_Test" )
			{
				bInitMenu = true;
			}
		}

		if(aniTouchBubbleBubble.IsActive() == true)
		{
			// Hides the touch bubble once it reaches its last animation frame.
			if(aniTouchBubbleBubble.IsLastAnimation() == true)
			{
				aniTouchBubbleBubble.InActive();
			}
		}

		MultiplayData.shared.CheckRequestMatchingAndShow(); //목숨 아쿠아씬에서만 체크한다.
	}
	
	protected virtual void OnDestroy()
	{
		// On application quit nothing is torn down or saved.
		if(BF2Global.bOnApplicationQuit == true)
		{
			return;
		}
		shared = null;
		aquariumTotalPoint = null;
		aquariumTotalFishCount = null;
		aquariumStartEventController.DestroyAquariumStartEventController();
		
		// Stores the exit moment as a UTC binary value, which SetAquariumTimeSecond reads on the
		// next Awake.
		aquaData.aquariumElapsedTicks = SEDateTime.UtcNow.ToBinary();

		ClearInputDelegate();
		
		if(UserAquariumInfo.Shared() != null)
		{
			// Item sort orders are adjusted before the final local save.
			UserAquariumInfo.Shared().ItemSlotInfo_AdjustSortOrder( );
			UserAquariumInfo.Shared().SaveToLocal();
		}
		
		AquariumUIShared = null;
	}
	
	protected virtual void Awake()
	{
		// shared and aquaData are set first because almost every later step reads them.
		shared = this;
		aquaData = UserAquariumInfo.Shared().GetAquariumData();

		#region OtherPlayerEnterAquarium
		// A visit always starts on tank 0 with a name label and profile picture. The visitor's own
		// food list is borrowed for the visited data.
		if( bOtherPlayerEnterAquarium == true )
		{
			currAquariumIndex = 0;
			txtAquariumUserName = SETextMesh_Play.CreateTextMeshPlay(PlayObjectRoot.shared, 404040080);
			txtAquariumUserName.textMesh.SetAppendFormatInTable(0, enterAquariumOtherUserName);
			txtAquariumUserName.SetLeftCenterAlignment();
			txtAquariumUserName.SetWorldPosition(85,45);
			
			GUIGlobalProfilePicture.Create( UserAquariumInfo.visitUserAqaurium.UserID, txtAquariumUserName, true ).SetPosition(-40,0); // anchor 무시.
			txtAquariumUserName.UpdateAnimationRecursively();

			aquaData.SetFishFoodList(UserAquariumInfo.MyShared().GetAquariumData().listFishFood);

		}
		else
		{
			currAquariumIndex = aquaData.activeAquariumIndex;
			txtAquariumUserName = null;
		}
		#endregion

		gameObject.AddComponent<GUIAchievementReward>();
		

		#region Error handler
		if(aquaData == null)
		{
			Debug.LogError("Error..Not aquaData");
			return;
		}
		#endregion
		
		#region init
		// The event controller must exist before anything queues start events.
		aquariumStartEventController = new AquariumStartEventController();
		SetAquariumTimeSecond();
		InitAquariumPlay();
		InitInputDelegate();
		InitAquariumSounds();
		#endregion
		
		#region init_variable
		// currAquariumIndex is already set above, so this reads the right tank's size level.
		currAquaCameraLevel = GetAquariumInfo().sizeLevel;
		AquariumEditorRect[0] = new SERect(0, 0, 960, 640);
		AquariumEditorRect[1] = new SERect(0, 40, 840, 600);
		AquariumEditorRect[2] = new SERect(0, 80, 720, 560);
		AquariumEditorRect[3] = new SERect(0, 120, 600, 520);
		AquariumEditorRect[4] = new SERect(0, 160, 480, 480);
		#endregion
		
		// Tombstones must exist before SetInitFish further down.
		SetTombStoneImage();
		
		#region aquarium background
		if(AquariumLayer.shared != null)
		{
			string strAquariumBG = GetBackgroundIDToString(GetAquariumInfo().backgroundID);
			AquariumLayer.shared.SetAquariumStage(strAquariumBG);

			//lighting insert.
			BF2TableElementObjEnv enLighting = BF2Table.shared.GetElement_ENV(GetAquariumInfo().lightingID);
			if( enLighting != null )
			{
				// Clears B0_5 first so the tank has a single lighting object, centered at (480,
				// 320).
				AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).DestroyAllObject(false);
				
				string strResourceName = shared.GetFolderResourceName( enLighting );
				AnimationData aniData = SprMotManager.GetAniDataPtr( 0, SprMotManager.GetAniDataIdx( 0, strResourceName ) );
				AnimationPlay aniPlay = AnimationPlay.CreateAnimationPlay(aniData, enLighting.GetMotionIndex());
				AquariumLayer.shared.GetPlayObjectManagerByLayer(BF2STAGE_LAYER.B0_5).InsertToLast( aniPlay);
				aniPlay.SetPosition(new Vector2(480, 320));
			}
		}
		#endregion
		
		//item setting
		SetItemInitMethod();
		SetInitAquariumEditorRect();
		
		if(bOtherPlayerEnterAquarium == false)
		{
			// The first check runs 60 seconds in, then every 60 seconds.
			InvokeRepeating("CheckStomachTime", 60.0f, 60.0f);
			
			UserAquariumInfo.Shared().UpdateFishLifeTime();
			
			List<FishCreateCoinData> fishCreateDatas = new List<FishCreateCoinData>();
			BF2TableElementData enFishCreate = BF2Table.shared.GetElement_DATA(603000060);
			
			for(uint aquaNum = 0; aquaNum < aquaData.aquariumAll.Length; aquaNum++)
			{
				var removeList = new List<CatchedFishInfo>();
				
				foreach(var fish in aquaData.aquariumAll[aquaNum].dicCatchedFishInfo.Values)
				{
					//모든 물고기의  행복경과 시간이 0 이상이면 행복 만남
					if(fish.GetFishState() != FISH_STATE.DEAD
					   && (enFishCreate.datas[(byte)fish.userFishInfo.grade] as TableElementDataInt).iValue <= fish.happyTime)
					{
						FishCreateCoinData data = new FishCreateCoinData();
						data.aquaNum = (byte)aquaNum;
						data.grade = fish.userFishInfo.grade;
						data.sn = fish.sn;
						data.happyTime = (uint)fish.happyTime;
						fishCreateDatas.Add(data);
					}
				}
				
			}
			
			// Qualifying fish go to the server in one batch. Its result handler also runs the
			// hunger check, so the hunger message is queued after the coin result.
			if(fishCreateDatas.Count > 0)
			{
				PacketHandler_FishCreateCoin.FishesCreateCoin(fishCreateDatas.ToArray(), CreateFishCreateCoinResult);
			}
			else
			{
				CheckFishHungryMessage();
			}
		}
		else
		{
			// Visits skip coin and hunger handling and only adjust lifetimes.
			CheckOtherFishHappyTime();
		}
		
		// Fish and items are built only after the stage, tombstones and initializer table are
		// ready.
		SetInitFish();
		SetInitItem();
		
		DialogBase.ActivePopupCamera(false);
		
		SEUIManager.shared.GetUI( SEUIType.AquariumMainUI );
		
		// The bubble is created inactive and shown only by fish touches.
		aniTouchBubbleBubble = AnimationPlay.CreateAnimationPlay(PlayObjectRoot.shared, BF2FilePath.AQUARIUM + "AQUARIUM_OBJECT_01.ANI", (int)MATERIAL_AQUARIUM_AQUARIUM_OBJECT_01.WaterDrops_Bubble_02_Spray_On);
		aniTouchBubbleBubble.InActive();
	}
	
	#region AquariumTutorial Delegate..
	private void deleFishCreateCoinResult(params object[] objs)
	{
		// objs[0] is the coin message formatted in CreateFishCreateCoinResult; confirming moves
		// the controller to its next event.
		GUIGlobalDialog.Create_Confirm( aquariumStartEventController.NextEvent ).Show(404060070, (string) objs[0] );
	}
	
	private void deleFishDyingMessage(params object[] objs)
	{
		GUIGlobalDialog.Create_Confirm( aquariumStartEventController.NextEvent ).Show(404060095);
	}
	
	private void deleAquariumTutorialStart(params object[] objs)
	{
		// Starts the tutorial component and hides the menu immediately.
		bTutorialMode = true;
		gameObject.AddComponent<AquariumTutorial>();
		HideAquariumMainUIs(true);
	}
	
	private void deleAquariumExtendMessage( params object[] objs )
	{
		// objs[0] is the camera level boxed as an int. Only level 4 shows the dialog, whose
		// confirm advances the controller.
		int currAquariumLevel = (int)objs[0];
		if( currAquariumLevel == 4 )
		{
			GUIGlobalDialog.Create_Confirm( aquariumStartEventController.NextEvent ).Show(404060160);
		}
	}

	void CheckOtherFishHappyTime()
	{
		// Every fish in every tank with lifeTime 0 or below is set to 1, so -5 and 0 both become
		// 1.
		for(int i = 0; i < aquaData.aquariumAll.Length; i++)
		{
			foreach(var fish in aquaData.aquariumAll[i].dicCatchedFishInfo.Values)
			{
				if(fish.lifeTime <= 0)
				{
					fish.lifeTime = 1;
				}
			}
		}
	}
	#endregion
	
	protected void CreateFishCreateCoinResult(enPACKET_HANDLER_FISH_CREATE_COIN_RESULT nResult, uint totalGainCoin, FishCreateCoinData[] datas)
	{
		// The result code is not checked; only a positive coin total does anything.
		if(totalGainCoin > 0)
		{
			// Outside a photo snapshot, the coin message is queued and then the hunger check runs.
			if(PhotoStudioMakeSnapshot.shared == null)
			{
				aquariumStartEventController.AddAquariumStartEvent( new AquariumStartEvent_String(BF2Table.shared.GetElement_STRING(404060070).AppendFormat(0, totalGainCoin), new deleAquariumStartEvent( deleFishCreateCoinResult ) ));
				CheckFishHungryMessage();
			}
			// Each fish's happyTime is taken from the server reply, matched by sn in whichever
			// tank holds it, and then saved.
			foreach (FishCreateCoinData creatData in datas)
			{
				for (int i = 0; i < aquaData.aquariumAll.Length; i++)
				{
					if (aquaData.aquariumAll[i].dicCatchedFishInfo.ContainsKey(creatData.sn))
					{
						aquaData.aquariumAll[i].dicCatchedFishInfo[creatData.sn].happyTime = (int)creatData.happyTime;
					}
				}
			}
			
			UserAquariumInfo.MyShared().SaveToLocal();
		}
	}
	
	/// <summary>
	/// 물고기 굶주림 메세지 체크
	/// </summary>
	bool CheckFishHungryMessage()
	{
		// Returns true on every path and does nothing during a photo snapshot.
		if(PhotoStudioMakeSnapshot.shared != null)
		{
			return true;
		}
		
		for(int i = 0; i < aquaData.aquariumAll.Length; i++)
		{
			//어항이 활성화 상태가 아니면 나감
			if(aquaData.aquariumAll[i].enabled == false)
			{
				// The scan stops at the first disabled tank, so tanks after it are not checked.
				break;
			}
			
			foreach(var fish in aquaData.aquariumAll[i].dicCatchedFishInfo.Values)
			{
				// The first hungry fish with a positive id queues a single message, and the scan
				// ends.
				if(fish.userFishInfo.fishID > 0 && fish.bIsHungry() == true )
				{
					aquariumStartEventController.AddAquariumStartEvent(new AquariumStartEvent_Void(new deleAquariumStartEvent( deleFishDyingMessage )));
					return true;
				}
			}
		}
		return true;
	}
	
	#region shopDelegate..

	/// <summary>
	/// Registered as the shop's exit process; it only logs whether something was bought.
	/// </summary>
	public void exitFunc( bool buyItem )
	{
		if( buyItem )
		{
			Debug.Log("Charged coin..");
		}
		else
		{
			Debug.Log("None..");
		}
	}
	#endregion
}

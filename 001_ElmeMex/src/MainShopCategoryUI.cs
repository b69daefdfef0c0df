/*
 * Builds and drives a full-screen shop overlay entirely in code. Awake creates the UI camera, UI
 * manager and play-object root if they are missing, then builds the tab radio buttons, sub folder
 * animation buttons and money labels, and fills the lookup dictionaries that tie sub folders to
 * tabs and to their buttons. Static factories find or create the single "MainShopCategoryUI"
 * object, choose which tabs appear and leave it hidden until the CategoryIndex setter first runs;
 * that run shows the object, selects a tab and loads the tab's first allowed sub folder into the
 * scroll list. Pressing a row's buy button records the slot and table element, then goes through
 * confirmation, coupon, gift-nickname or titanium dialogs before sending a goods packet or
 * starting an in-app purchase. Server results mark rows sold out and refresh the coin and titanium
 * labels, and OnExit destroys the object and tells exitProcess whether an in-app purchase
 * completed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using sw.play;

using BF2ForTableElementReader;
using ElmeMex.Game.BigFish2;

/*
 * 메인 상점 아이템
 */
public class MainShopCategoryUI : BFPacketHandler
{
	/// <summary>
	/// Main item list for the selected sub folder. SetScrollItemTable creates it lazily on the
	/// first ChangeScrollTable call, so it stays null until a sub folder has been loaded. Its row
	/// indices match listEleItems.
	/// </summary>
	private UIScrollList scrollShopEleItems;

	/// <summary>
	/// Full-screen 960x640 backdrop tinted with a fixed cyan colour. It is parented to the root
	/// directly and sits at local z 2, behind the borders at z -4.
	/// </summary>
	private UIButton btnBG;
	/// <summary>
	/// The blue panel shows for every tab except BANK, and the yellow one only for BANK.
	/// SetMainShopOption switches between them together with the matching top and bottom borders.
	/// </summary>
	private UIButton btnBlueImage;
	private UIButton btnYellowImage;

	// 텍스트 표현
	private PlayObjectPanel txtRootObjectPanel;																		// 텍스트 표현을 위한 패널.
	/// <summary>
	/// Both text meshes live on txtRootObjectPanel. txtNewsNoticePlay is refilled through
	/// RecvNewsNoticeString.
	/// </summary>
	private SETextMesh_Play txtNewsPlay;
	private SETextMesh_Play txtNewsNoticePlay;

	/// <summary>
	/// Created only on the App Store market, in Init_UIs_TextMeshPlay. The CategoryIndex setter
	/// shows it only on the BANK tab, and touchBegin calls restore when it is touched.
	/// </summary>
	private SpritePlay sprRefreshPaid = null;			// 상점에 접속한 후 돈을 산적이 없으면 만들어짐. 원하면 돈을산 후에도 사용 가능. 구글 인앱은 필요없으므로 생성하지 않음.

	// 보유하고 있는 돈 표시
	private SETextMesh_EZ txtMyCoin;
	/// <summary>
	/// The coin and titanium icons are UIButtons that AdjustCoinTitaniumPosition places to the left
	/// of their text, so their x positions change whenever the amounts are redrawn.
	/// </summary>
	private UIButton sprMyCoin;

	// 보유 타이타늄 표시
	private SETextMesh_EZ txtMyTitanium;
	private UIButton sprMyTitanium;

	/// <summary>
	/// Toggle buttons for the new and hot lists. touchBegin tests them before any other control,
	/// and every category button resets both to off.
	/// </summary>
	private AnimationPlayRadioBtn aniNewItems;
	private AnimationPlayRadioBtn aniHotItems;
	/// <summary>
	/// Both lists are built once in InitHotNewItems and kept hidden. OnHotItems or OnNewItems shows
	/// one of them, and ChangeScrollTable hides both whenever a normal sub folder list loads.
	/// </summary>
	private UIScrollList scrollShopHotItems;
	private UIScrollList scrollShopNewItems;

	/// <summary>
	/// One tab button for each SHOP_TAB_INDEX value except NONE. AdjustRadioButtonPosition
	/// recomputes their vertical positions after tabs are shown or hidden.
	/// </summary>
	private UIRadioBtn radioAquarium;
	private UIRadioBtn radioBank;
	private UIRadioBtn radioItem;
	private UIRadioBtn radioMap;
	private UIRadioBtn radioMembers;
	private UIButton btnExit;
	
	/// <summary>
	/// Sub folder buttons. dicSubFolderAni maps each to one SHOP_CATEGORY_TAB_ID, and touchBegin
	/// forwards hits on them to their OnClick.
	/// </summary>
	private AnimationPlayRadioBtn aniSubItemFishingPole;
	private AnimationPlayRadioBtn aniSubItemFloat;
	private AnimationPlayRadioBtn aniSubItemReel;
	private AnimationPlayRadioBtn aniSubItemLure;
	private AnimationPlayRadioBtn aniSubItemFishingLine;
	private AnimationPlayRadioBtn aniSubItemCharmWood;

	private AnimationPlayRadioBtn aniSubMap;
	private AnimationPlayRadioBtn aniSubGuide;
	private AnimationPlayRadioBtn aniSubFeather;

	private AnimationPlayRadioBtn aniSubMembers;
	private AnimationPlayRadioBtn aniSubFoodUser;
	private AnimationPlayRadioBtn aniSubFoodFish;

	private AnimationPlayRadioBtn aniSubAquarium;

	private AnimationPlayRadioBtn aniSubCoin;
	private AnimationPlayRadioBtn aniSubTitanium;
	
	private AnimationPlayRadioBtn aniSubForeverJURASSICMap;

	private AnimationPlayRadioBtn aniSubGloves;
	private AnimationPlayRadioBtn aniSubShoes;

	// 플래스홀더 마진 조절
	private UIButton btnTopBlockImageBlue;
	/// <summary>
	/// The blue and yellow border pairs share positions and sizes. Only one pair is active at a
	/// time, chosen by SetMainShopOption or SetBtnActiveMargin.
	/// </summary>
	private UIButton btnBottomBlockImageBlue;

	private UIButton btnTopBlockImageYellow;
	private UIButton btnBottomBlockImageYellow;
	
	/// <summary>
	/// Found or created in CheckUIManager_UICamera_RootGUI. UICameraGO is static so the static
	/// CreateUIScrollList can reach it, which means an instance must have run that check first.
	/// </summary>
	private GameObject UIManagerGO;
	private static GameObject UICameraGO;
	private PlayObjectRootGUI playObjectRootGUI;
	
	/// <summary>
	/// Table elements shown in scrollShopEleItems, in row order. ClickedBuyItem and
	/// ActiveShowSoldOuts index it with scroll row indices, so the list and the scroll list must be
	/// rebuilt together.
	/// </summary>
	private List<BF2TableElement> listEleItems = new List<BF2TableElement>();
	/// <summary>
	/// Sub folders allowed by the factory calls. The CategoryIndex setter loads the first sub
	/// folder of the tab that appears here, so a tab with none of its folders listed changes no
	/// list.
	/// </summary>
	private List<SHOP_CATEGORY_TAB_ID> listSubFolderID = new List<SHOP_CATEGORY_TAB_ID>();

	/// <summary>
	/// Two-way mapping filled in InitMainShopDictionary: each sub folder to its tab, and each tab
	/// to its ordered sub folders. The array order sets the left-to-right button positions and
	/// which sub folder a tab highlights first.
	/// </summary>
	private Dictionary<SHOP_CATEGORY_TAB_ID, SHOP_TAB_INDEX> dicTableFolder_ShopTabIndex = new Dictionary<SHOP_CATEGORY_TAB_ID, SHOP_TAB_INDEX>();
	private Dictionary<SHOP_TAB_INDEX, SHOP_CATEGORY_TAB_ID[]> dicShopTabIndex_TableFolder = new Dictionary<SHOP_TAB_INDEX, SHOP_CATEGORY_TAB_ID[]>();

	/// <summary>
	/// Tab to radio button, and sub folder to animation button. Both hold references created in
	/// Init_UIs, so they can only be filled after it has run.
	/// </summary>
	private Dictionary<SHOP_TAB_INDEX, UIRadioBtn> dicShopTabIndexRadioBtn = new Dictionary<SHOP_TAB_INDEX, UIRadioBtn>();
	private Dictionary<SHOP_CATEGORY_TAB_ID, AnimationPlayRadioBtn> dicSubFolderAni = new Dictionary<SHOP_CATEGORY_TAB_ID, AnimationPlayRadioBtn>();
	
	/// <summary>
	/// Set true after a successful goods purchase result. It is public and never cleared in this
	/// class once set.
	/// </summary>
	public bool bRecvBuyGoodsItemOK = false;
	/// <summary>
	/// Element lists behind the hot and new scroll lists, built in InitHotNewItems.
	/// OnscrollShopHotItems and OnscrollShopNewItems index them by clicked row.
	/// </summary>
	private List<BF2TableElement> listHotItems = new List<BF2TableElement>();
	private List<BF2TableElement> listNewItems = new List<BF2TableElement>();

	/*---------------------------------*/
	
	/*
	 * 체크 여부에 대한 기본은 체크한다.
	 * 다른 씬에서는 이미 체크하고 붙었을 것
	 */
	
	private bool bIsSEUIManager = true;	
	/// <summary>
	/// Ownership flags. Each starts true and becomes false only when
	/// CheckUIManager_UICamera_RootGUI had to create the object itself. OnDestroy destroys only
	/// objects whose flag is false, so shared objects found in the scene survive.
	/// </summary>
	private bool bIsUICamera = true;
	private bool bIsPlayObjectRootGUI = true;
	
	/// <summary>
	/// Gift state. SetGiftReciver fills both fields, which makes BuyMainShopItemMessage take the
	/// gift path. BuyMainShopItemQuestion clears both before it shows a normal purchase dialog.
	/// </summary>
	protected internal string strGiftReciver = string.Empty;
	protected internal bool bGiftFriend_FishCoin = false;

	/// <summary>
	/// Selected sub folder. ControlStateSubFolderElement ignores a request for the same value, so
	/// this starting value decides which first click counts as a repeat.
	/// </summary>
	private SHOP_CATEGORY_TAB_ID currentShopSubFolderID = SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE;
	/// <summary>
	/// Row index and element of the last buy button pressed, set together in ClickedBuyItem; they
	/// are -1 and null until then. Purchase results use the index to mark that row sold out.
	/// </summary>
	private int currentShopSlotIndex = -1;
	private BF2TableElement currentMainShopItem = null;
	/// <summary>
	/// Backing field of CategoryIndex. NONE is used while the hot or new list is shown, and it has
	/// no entry in the tab dictionaries.
	/// </summary>
	private SHOP_TAB_INDEX categoryIndex = SHOP_TAB_INDEX.NONE;

	// 코인을 구매했느냐를 확인
	private bool isBuyCoin = false;

	// 아쿠아리움 배경일 경우 아쿠아리움 구매 버튼 오픈하지 않음.
	private bool bDontCreateAquarium = false;

	// 뱅크에서 살것이냐 아니냐.
	private bool bBuyCoinSubFolderID = false;
	
	// 코인 쿠폰 탭 관련
	private UserInvenItem		currentCouponHighPersentInvenItem;
	
	// 모드, 이미지
	public static MainShopCategoryUI shared = null;

	/// <summary>
	/// Puts the next purchase into gift mode for the given name. That name is later sent in the
	/// nickname check before the goods are bought.
	/// </summary>
	public void SetGiftReciver(string giftUserName)
	{
		strGiftReciver = giftUserName;
		bGiftFriend_FishCoin = true;
	}
	
	/// <summary>
	/// Returns 0 when no buy button has been pressed yet, otherwise the UIID of the last selected
	/// item.
	/// </summary>
	public uint GetCurrentMainShopItemID()
	{
		if (currentMainShopItem == null)
		{
			return 0;
		}
		return currentMainShopItem.UIID;
	}
	
	/*-----------------------------------------*/
	// 상점에서 외부로 알려줄일을 delegate로 등록
	/*-----------------------------------------*/
	public delegate void DelegateBuyCoinProcess();	
	
	/// <summary>
	/// The bool passed is isBuyCoin: true when an in-app purchase completion with a non-null item
	/// arrived since the last InitData.
	/// </summary>
	public delegate void DelegateExitProcess(bool buyItem);
	
	/// <summary>
	/// Multicast fields. The Add and Del methods combine and remove handlers and ignore null, so
	/// adding the same handler twice makes it run twice.
	/// </summary>
	private DelegateBuyCoinProcess buyCoinProcess = null;
	private DelegateExitProcess exitProcess = null;
	
	/// <summary>
	/// Coin price sent with the last goods request, full or discounted. BuyGoods_Result_FromServer
	/// passes it to UserUseCoinDataInfo on success.
	/// </summary>
	private int requestBuy_BuyPrice	= 0;					// 구입 요청한 가격
	/// <summary>
	/// Set by BuyPremiumPack_Cancel so the next BuyMainShopItemQuestion skips the offer for item
	/// 301010030. BuyMainShopItemQuestion clears it again once it shows a normal dialog.
	/// </summary>
	private bool bNoticePremiumPack	= false;				// 프리미엄 팩 관련
	/// <summary>
	/// Titanium price of the last titanium request, stored before the packet is sent.
	/// </summary>
	private int requestBuy_BuyTitanium	= 0;					// 타이타늄으로 구매 요청한 가격

	public void AddDelegateBuyCoinProcess(DelegateBuyCoinProcess onBuyCoin)
	{
		if (onBuyCoin != null)
		{
			buyCoinProcess += onBuyCoin;
		}
	}

	public void DelDelegateBuyCoinProcess(DelegateBuyCoinProcess onBuyCoin)
	{
		if (onBuyCoin != null)
		{
			buyCoinProcess -= onBuyCoin;
		}
	}

	/// <summary>
	/// The factory methods register their exit callback here. OnExit calls it once, with isBuyCoin.
	/// </summary>
	public void AddDelegateExitProcess(DelegateExitProcess onExit)
	{
		if (onExit != null)
		{
			exitProcess += onExit;
		}
	}

	public void DelDelegateExitProcess(DelegateExitProcess onExit)
	{
		if (onExit != null)
		{
			exitProcess -= onExit;
		}
	}
	
	/// <summary>
	/// Skips playing while the button clip is already playing. So a handler that runs the
	/// CategoryIndex setter, which plays this sound, and then calls this again gives one sound
	/// instead of a restart.
	/// </summary>
	public void PlayMenuSound()
	{
		if (SESoundManager.shared != null)
		{
			SESoundInfo soundInfo = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enGUI_CLIP.BUTTON_PUSH);
			if (SESoundManager.shared.isPlaying(soundInfo) == false)
			{
				SESoundManager.shared.PlayClip(enSoundType.GUI, (int)enGUI_CLIP.BUTTON_PUSH);
			}
		}
	}
	
	/// <summary>
	/// Unlike PlayMenuSound, this plays even when the clip is already playing.
	/// </summary>
	public void PlayExitSound()
	{
		if (SESoundManager.shared != null)
		{
			SESoundManager.shared.PlayClip(enSoundType.GUI, (int)enGUI_CLIP.X_BUTTON);
		}
	}

	/// <summary>
	/// Static, so it relies on the static UICameraGO set by an earlier
	/// CheckUIManager_UICamera_RootGUI. Every list gets the same render camera and the position
	/// (-80, -24, 0).
	/// </summary>
	public static UIScrollList CreateUIScrollList(string method, MonoBehaviour scriptComponent)
	{
		UIScrollList sListAllItems = AddScrollShopElementObject(method, method, (MonoBehaviour) scriptComponent);
		sListAllItems.renderCamera = UICameraGO.GetComponent<Camera>();
		sListAllItems.transform.position = new Vector3(-80f, -24f, 0.0f);
		
		return sListAllItems;
	}
	
	/// <summary>
	/// Finds or creates the UI camera, the play-object root and the UI manager by name, then wires
	/// cameras into SEUIManager. Awake calls it and the factories call it again; on the second call
	/// all three are found, so the ownership flags keep whatever Awake set.
	/// </summary>
	public void CheckUIManager_UICamera_RootGUI()
	{
		// The created object is renamed so later GameObject.Find calls with this exact name find
		// it instead of creating another.
		UICameraGO = GameObject.Find("UICameraObject");
		if (UICameraGO == null)
		{
			UICameraGO = Instantiate(Resources.Load("Prefabs/UICameraObject", typeof(GameObject)) as GameObject) as GameObject;
			UICameraGO.name = "UICameraObject";
			bIsUICamera = false;
		}

		// PlayObjectRootGUI Lazy init here
		GameObject goRootGUI = GameObject.Find("PlayObjectRootGUI");
		// When the root already exists, the PlayObjectRootGUI.shared singleton is used rather than
		// the found object's component.
		if (goRootGUI == null)
		{
			goRootGUI = new GameObject("PlayObjectRootGUI");
			playObjectRootGUI = goRootGUI.AddComponent<PlayObjectRootGUI>();
			playObjectRootGUI.enabled = true;
			bIsPlayObjectRootGUI = false;
		}
		else
		{
			playObjectRootGUI = PlayObjectRootGUI.shared;
		}

		UIManagerGO = GameObject.Find("SEUIManagerObject");
		if (UIManagerGO == null)
		{
			UIManagerGO = Instantiate(Resources.Load("Prefabs/SEUIManagerObject", typeof(GameObject))) as GameObject;
			UIManagerGO.name = "SEUIManagerObject";
			bIsSEUIManager = false;
		}

		// uiCameras needs at least two entries. Index 0 gets the main camera, index 1 gets the UI
		// camera, and ray casts use the UI camera.
		UIManagerGO.GetComponent<SEUIManager>().uiCameras[0].camera = Camera.main;
		UIManagerGO.GetComponent<SEUIManager>().uiCameras[1].camera = UICameraGO.GetComponent<Camera>();
		UIManagerGO.GetComponent<SEUIManager>().rayCamera = UICameraGO.GetComponent<Camera>();
	}

	/// <summary>
	/// Creates or reuses the single object named MainShopCategoryUI. AddComponent runs Awake
	/// immediately on the new active object, so the dictionaries that AddSubFolderIDs reads are
	/// already filled. The object is then deactivated, and the first CategoryIndex assignment
	/// reactivates it.
	/// </summary>
	public static MainShopCategoryUI CreateCategoryUI_DefaultCategoryOption(DelegateExitProcess exit, params SHOP_TAB_INDEX[] tabIndexs)
	{
		GameObject shopCategoryObject = GameObject.Find("MainShopCategoryUI");
		MainShopCategoryUI categoryMainShop = null;

		if (shopCategoryObject == null)
		{
			shopCategoryObject = new GameObject("MainShopCategoryUI");
			categoryMainShop = shopCategoryObject.AddComponent<MainShopCategoryUI>();
		}
		else
		{
			categoryMainShop = shopCategoryObject.GetComponent<MainShopCategoryUI>();
		}
		
		categoryMainShop.CheckUIManager_UICamera_RootGUI();
		
		// 기본 클리어 후 생성
		categoryMainShop.ClearAllElements();
		// Each listed tab adds all of its sub folders to listSubFolderID. These calls append to
		// that list and do not reset it.
		foreach(SHOP_TAB_INDEX tabIndex in tabIndexs)
		{
			categoryMainShop.AddSubFolderIDs(tabIndex);
		}
		
		// SetCategoryOption clears everything again, shows only these tabs and their sub folder
		// buttons, then restacks the tab buttons.
		categoryMainShop.SetCategoryOption(tabIndexs);
		// Hidden here so the shop appears only once a caller sets CategoryIndex.
		shopCategoryObject.SetActive(false);
		categoryMainShop.AddDelegateExitProcess(exit);
		
		return categoryMainShop;
	}

	/// <summary>
	/// Allows every sub folder of all five tabs. Unlike the other factory, it does not call
	/// SetCategoryOption, so after ClearAllElements the tab buttons stay inactive until
	/// SetCategoryOption or SetCategoryOptionAll runs.
	/// </summary>
	public static MainShopCategoryUI CreateCategoryUIAll(DelegateExitProcess exit)
	{
		GameObject shopCategoryObject = GameObject.Find("MainShopCategoryUI");
		MainShopCategoryUI categoryMainShop = null;

		if (shopCategoryObject == null)
		{
			shopCategoryObject = new GameObject("MainShopCategoryUI");
			categoryMainShop = shopCategoryObject.AddComponent<MainShopCategoryUI>();
		}
		else
		{
			categoryMainShop = shopCategoryObject.GetComponent<MainShopCategoryUI>();
		}
		
		categoryMainShop.CheckUIManager_UICamera_RootGUI();

		// 기본 클리어 후 생성
		categoryMainShop.ClearAllElements();
		categoryMainShop.AddSubFolderIDs(SHOP_TAB_INDEX.ITEM);
		categoryMainShop.AddSubFolderIDs(SHOP_TAB_INDEX.MAP);
		categoryMainShop.AddSubFolderIDs(SHOP_TAB_INDEX.MEMBERS);
		categoryMainShop.AddSubFolderIDs(SHOP_TAB_INDEX.AQUARIUM);
		categoryMainShop.AddSubFolderIDs(SHOP_TAB_INDEX.BANK);
		shopCategoryObject.SetActive(false);
		categoryMainShop.AddDelegateExitProcess(exit);

		return categoryMainShop;
	}

	/// <summary>
	/// Appends the tab's sub folders in dictionary array order. Passing NONE, or any tab without an
	/// entry, makes the indexer throw KeyNotFoundException.
	/// </summary>
	private void AddSubFolderIDs(SHOP_TAB_INDEX tabIndex_)
	{
		foreach (SHOP_CATEGORY_TAB_ID subFolderID in dicShopTabIndex_TableFolder[tabIndex_])
		{
			listSubFolderID.Add(subFolderID);
		}
	}

	/// <summary>
	/// 스크롤 테이블을 바꾼다.
	/// </summary>
	/// <param name="type"></param>
	private void ChangeScrollTable(SHOP_CATEGORY_TAB_ID type)
	{
		// The AQUARIUM sub folder has no list. Selecting it goes through a confirmation dialog in
		// OnSubAquarium, and the current list and the hot and new lists stay as they are.
		if (type == SHOP_CATEGORY_TAB_ID.AQUARIUM)
		{
			return;
		}

		// Rebuilds the main list for the sub folder, then hides the hot and new lists so only one
		// list is visible.
		SetScrollItemTable("ScrollItems", "OnClickShopElement", type, ref scrollShopEleItems, dicTableFolder_ShopTabIndex[type]);
		scrollShopHotItems.gameObject.SetActive(false);
		scrollShopNewItems.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Empties the list, loads the elements of the sub folder's category from BF2Table, and adds
	/// one row per element. It creates the list on first use through the ref parameter.
	/// </summary>
	private void SetScrollItemTable(
		string name, 
		string method, 
		SHOP_CATEGORY_TAB_ID type, 
		ref UIScrollList listScroll,
		SHOP_TAB_INDEX shopTabIndex)
	{
		// listScroll is the scrollShopEleItems field passed by ref, so creating it here also
		// stores it in that field.
		if (listScroll == null)
		{
			listScroll = AddScrollShopElementObject(name, method, (MonoBehaviour) this);
			listScroll.renderCamera = UICameraGO.GetComponent<Camera>();
			listScroll.transform.position = new Vector3(-80f, -24f, 0.0f);			
		}
		
		listScroll.ClearListAndInit();
		listEleItems.Clear();
		
		// The coin and titanium folders keep table order. Every other folder uses the reversed
		// lookup.
		if (type == SHOP_CATEGORY_TAB_ID.COIN || type == SHOP_CATEGORY_TAB_ID.TITANIUM)
		{
			listEleItems = BF2Table.shared.GetTableItemsByCategory((int)type); 
		}
		else
		{
			listEleItems = BF2Table.shared.GetTableItemsByCategory_Reverse((int)type); 
		}
		
		// 코인일때 프리미엄 정렬을 을 
		bool bFishCoinState = false;
		// Stays -1 unless the COIN folder contains item 506020010 and the profile is paid. In that
		// case it becomes 0, because that item is moved to the first row.
		int premiumPackIndex = -1;
		if (type == SHOP_CATEGORY_TAB_ID.COIN )
		{
			bFishCoinState = true;
			
			for (int idx = 0; idx < listEleItems.Count; ++idx)
			{
				if (listEleItems[idx].UIID == 506020010 )
				{
					// 프리미엄 팬 구매여부
					if (UserProfileInfo.shared.IsPaid)
					{
						premiumPackIndex = 0;
					}
					// Insert shifts the original entry down one place, so the old copy is removed
					// at idx + 1. Example: found at idx 3, the item is inserted at 0, the old copy
					// is now at 4 and is removed, leaving one copy at the front.
					listEleItems.Insert(0, listEleItems[idx]);
					listEleItems.RemoveAt(idx + 1);				
					break;
				}
			}
		}
		
		// When bFishCoinState is true, every row uses the in-app price layout.
		SetShop_AddItemList(listScroll, listEleItems, bFishCoinState);
		// Marking must wait until the rows exist, because ActiveShowSoldOut looks up row 0 in
		// scrollShopEleItems.
		if (premiumPackIndex > -1)
		{
			ActiveShowSoldOut(premiumPackIndex, true);	
		}
	}
	
	/*------------------------*/

	// 상점 공지사항 불러오기.
	public void RecvNewsNoticeString(string notice)
	{
		// Needs txtNewsNoticePlay, which Init_UIs_TextMeshPlay creates. Init_UIs calls this
		// afterwards with string element 405020010.
		txtNewsNoticePlay.textMesh.SetText(notice);
	}

	/// <summary>
	/// Toggles only the border pairs, not the blue and yellow panels that SetMainShopOption also
	/// switches.
	/// </summary>
	private void SetBtnActiveMargin(bool blueActive, bool yellowActive)
	{
		btnTopBlockImageBlue.gameObject.SetActive(blueActive);
		btnBottomBlockImageBlue.gameObject.SetActive(blueActive);

		btnTopBlockImageYellow.gameObject.SetActive(yellowActive);
		btnBottomBlockImageYellow.gameObject.SetActive(yellowActive);
	}

	// 상점 나가기버튼
	public void OnExit()
	{
		// DestroyImmediate runs OnDestroy at once, so the input delegates and the
		// purchase-complete handler are removed before the exit sound plays and exitProcess
		// receives isBuyCoin. The remaining lines then run in the same call.
		DestroyImmediate(this.gameObject);
		
		PlayExitSound();
		
		if (exitProcess != null)
		{
			exitProcess(isBuyCoin);
		}
	}

	#region---------------------카테고리 버튼---------------------

	// 이미지 버튼
	private void OnImage()
	{
	}
	
	/// <summary>
	/// 아쿠아리움 가이딩 시스템용 물음
	/// </summary>
	/// <returns></returns>
	bool OnAquariumOK()
	{
		// YES handler of the aquarium dialog. It asks the asset bundle helper to make sure the
		// aquarium scene bundle is present, and GotoAquarium receives whether going on is
		// permitted.
		PlayMenuSound();
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoAquarium, SCENE_LEVEL_NAME.AQUARIUM);
		return true;
	}
	
	/// <summary>
	/// A false permit leaves the shop as it is. Otherwise the shop manager's main camera, if found,
	/// is enabled before the scene change.
	/// </summary>
	void GotoAquarium(bool bPermit)
	{
		if (bPermit == false)
		{
			return;
		}

		ShopMainManager mainShopMng = ShopMainManager.shared;
		if (mainShopMng != null)
		{
			GameObject cameraObj = mainShopMng.GetMainCameraObj();
			if (cameraObj != null)
			{
				Camera camera = cameraObj.GetComponent<Camera>();
				camera.enabled = true;
			}
		}

		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM);
	}

	/// <summary>
	/// NO handler of the aquarium dialog. It moves the highlight to FOODFISH, the other folder of
	/// the AQUARIUM tab, without reloading the list.
	/// </summary>
	bool OnAquariumNO()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.FOODFISH);
		return true;
	}
	
	// 기타 아이템 카테고리
	private void OnItem()
	{
		// The CategoryIndex setter does the tab work: radio state, sub folder buttons, list,
		// activation and sound. The hot and new toggles are then turned off. The four handlers
		// below follow the same pattern for their tabs.
		CategoryIndex = SHOP_TAB_INDEX.ITEM;
		aniHotItems.SetFalse();
		aniNewItems.SetFalse();
		PlayMenuSound();
	}
	
	// 탐험맵 카테고리
	private void OnMap()
	{
		CategoryIndex = SHOP_TAB_INDEX.MAP;
		aniHotItems.SetFalse();
		aniNewItems.SetFalse();
		PlayMenuSound();
	}

	// 앵글러 
	private void OnMembers()
	{
		CategoryIndex = SHOP_TAB_INDEX.MEMBERS;
		aniHotItems.SetFalse();
		aniNewItems.SetFalse();
		PlayMenuSound();
	}
	
	// 아쿠아리움
	private void OnAquarium()
	{
		CategoryIndex = SHOP_TAB_INDEX.AQUARIUM;
		aniHotItems.SetFalse();
		aniNewItems.SetFalse();
		PlayMenuSound();
	}

	// 은행
	private void OnBank()
	{
		CategoryIndex = SHOP_TAB_INDEX.BANK;
		aniHotItems.SetFalse();
		aniNewItems.SetFalse();
		PlayMenuSound();
	}
	
	public void PlayMoneySound()
	{
		if (SESoundManager.shared != null)
		{
			SESoundManager.shared.PlayClip(enSoundType.GUI, (int)enGUI_CLIP.MONEY);
		}
	}

	/// <summary>
	/// 내 코인 설정
	/// </summary>
	public void SetMyCoin(int coin)
	{
		// The label's table string takes the amount as argument 0, formatted with "n0", which adds
		// group separators; for example 12345 becomes "12,345" in an English culture. Positions
		// are not updated here, but RefreshCategoryMoneys also repositions.
		txtMyCoin.Text = txtMyCoin.GetTable().AppendFormat(0, coin.ToString("n0"));
	}
	
	/// <summary>
	/// 내 타이타늄 설정
	/// </summary>
	public void SetMyTitanium()
	{
		// Reads titanium from the profile directly, while SetMyCoin takes the amount as a
		// parameter.
		txtMyTitanium.Text = txtMyTitanium.GetTable().AppendFormat(0, UserProfileInfo.shared.GetTitanium().ToString("n0"));
	}

	// 구매 아이템 리스트 띄우기
	private void SetShopItemList()
	{
		SetShopItemList(categoryIndex);
	}
	
	/// <summary>
	/// Refreshes both money labels, applies the tab's radio and colour theme, and prepares in-app
	/// purchasing for the current market. Label positions are not recalculated here.
	/// </summary>
	private void SetShopItemList(SHOP_TAB_INDEX currTab)
	{
		// 코인 수 설정
		SetMyCoin(UserProfileInfo.shared.GetCoin());
		
		// 타이타늄 수 설정
		SetMyTitanium();
		
		SetMainShopOption();
		
		// On Google the usable list is requested only when the BANK tab opens. On the App Store
		// the payment observer is registered on every tab change.
		if (BF2Global.serviceMarket == enSERVICE_MARKET.GOOGLE)
		{
			if (currTab == SHOP_TAB_INDEX.BANK)
			{
				SEInAppPurchase.shared.getUsableList();
			}
		}
		else if (BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE)
		{
			SEInAppPurchaseAppStore.RegisterPaymentObserver();
		}
	}

	//---------------

	private void Init_UIs()
	{
		Vector2 offsetVector = Vector2.zero;
		Vector2 textureSizeVector = Vector2.zero;
		Vector2 sizeVector = Vector2.zero;
		
		/* --------------------------------------------- */
		transform.position = new Vector3(0, 18, 0);
		
		// Base holds the panels and the exit button. RadioBtns holds the five tab buttons.
		GameObject goBase = new GameObject("Base");
		goBase.transform.parent =  transform;
		goBase.transform.localPosition = Vector3.zero;
		
		GameObject goRadioBtn = new GameObject("RadioBtns");
		goRadioBtn.transform.parent =  transform;
		goRadioBtn.transform.localPosition = Vector3.zero;

		// 제일 뒤로 배경
		GameObject goBG = new GameObject("BG");
		goBG.transform.parent = this.transform;
		goBG.layer = LayerMask.NameToLayer("GUI");
		btnBG = goBG.AddComponent<UIButton>();
		btnBG.SetTextureByState_Fixed(UIButton.CONTROL_STATE.NORMAL
										, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/Dialog_UI_18") as Texture
										, new Vector2(0.4f, 0.4f)
										, new Vector2(0.2f, 0.2f));
		btnBG.renderer.material.shader = Shader.Find("Sprite/Cutout");
		btnBG.SetSize(960, 640);
		btnBG.transform.localPosition = new Vector3(0, -18, 2f);
		btnBG.SetUVs(new Rect(0, 0, 1, 1));
		btnBG.SetColor(new Color(0f, 185f / 255f, 214f / 255f, 255f / 255f));
		
		// 상단 보더
		btnTopBlockImageBlue = CreateUIButton("OnImage", this.transform, 
								Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/TopBlockImage_blue") as Texture,
								new Vector3(-84.2f, 243f, -4f), 792f, 133f);

		btnBottomBlockImageBlue = CreateUIButton("OnImage", this.transform, 
								Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/BottomBlockImage_blue") as Texture,
								new Vector3(-84.2f, -300f, -4f), 792f, 81f);


		btnTopBlockImageYellow = CreateUIButton("OnImage", this.transform, 
								Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/TopBlockImage_yellow") as Texture,
								new Vector3(-84.2f, 243f, -4f), 792f, 133f);
		
		btnBottomBlockImageYellow = CreateUIButton("OnImage", this.transform, 
								Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/BottomBlockImage_yellow") as Texture,
								new Vector3(-84.2f, -300f, -4f), 792f, 81f);

		// Both panels are created at the origin and moved left by half a tab button's width once
		// the tabs exist.
		btnBlueImage = CreateUIButton("OnImage", goBase.transform, 
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/blue") as Texture,
									Vector3.zero, 758f, 560f);
								
		btnYellowImage = CreateUIButton("OnImage", goBase.transform, 
										Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/yellow") as Texture,
										Vector3.zero, 758f, 560f);
		
		// Like every button made by CreateUIButton, this one invokes its method, here OnExit, by
		// name on this component when pressed.
		btnExit = CreateUIButton("OnExit", goBase.transform, 
								Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/back_btn") as Texture,
								new Vector3(378, -242f, 1f), 115f, 86f);
		
		// MD(최신)
		aniNewItems = CreateAnimationRadioButton(OnNewItems, 
												BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI", 
												(int)enICON_SLOT2.IDX24, (int)enICON_SLOT2.IDX25, new Vector2(-432, -288));

		// HOT(인기)
		aniHotItems = CreateAnimationRadioButton(OnHotItems, 
												BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI", 
												(int)enICON_SLOT2.IDX26, (int)enICON_SLOT2.IDX27, new Vector2(-364, -288));
		
		// 아쿠아리움
		radioAquarium = CreateUIRadioBtn("OnAquarium", goRadioBtn.transform,
										Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/aqua_bar_on") as Texture,
										Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/aqua_bar") as Texture,
										new Vector3(370f, -52f, 1f), 134f, 98f);

		// 골드 스탠드
		radioBank = CreateUIRadioBtn("OnBank", goRadioBtn.transform,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/gold_bar_on") as Texture,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/gold_bar") as Texture,
									new Vector3(370f, -141f, 1f), 134f, 98f);

		// 아이템상점
		radioItem = CreateUIRadioBtn("OnItem", goRadioBtn.transform,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/item_bar_on") as Texture,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/item_bar") as Texture,
									new Vector3(370f, 218f, 1f), 134f, 98f);

		// 탐험맵
		radioMap = CreateUIRadioBtn("OnMap", goRadioBtn.transform,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/scroll_bar_on") as Texture,
									Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/scroll_bar") as Texture,
									new Vector3(370f, 127f, 1f), 134f, 98f);
	
		// 캐릭터
		radioMembers = CreateUIRadioBtn("OnMembers", goRadioBtn.transform,
										Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/character_bar_on") as Texture,
										Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/character_bar") as Texture,
										new Vector3(370f, 38f, 1f), 134f, 98f);
		
		// 기타 아이템 - 낚시대
		aniSubItemFishingPole = CreateAnimationRadioButton(OnSubItemFishingPole, 
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX0, (int)enICON_SLOT2.IDX1, Vector2.zero);

		// 기타 아이템 - 찌 
		aniSubItemFloat = CreateAnimationRadioButton(OnSubItemFloat,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX6, (int)enICON_SLOT2.IDX7, Vector3.zero);
		
		// 기타 아이템 - 릴
		aniSubItemReel = CreateAnimationRadioButton(OnSubItemReel,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX2, (int)enICON_SLOT2.IDX3, Vector3.zero);
		
		// 기타 아이템 - 루어
		aniSubItemLure = CreateAnimationRadioButton(OnSubItemLure,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX8, (int)enICON_SLOT2.IDX9, Vector3.zero);

		// 기타 아이템 - 낚시줄
		aniSubItemFishingLine = CreateAnimationRadioButton(OnSubItemFishingLine,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX4, (int)enICON_SLOT2.IDX5, Vector3.zero);
		
		// 기타 아이템 - 참마루
		aniSubItemCharmWood = CreateAnimationRadioButton(OnSubItemCharmWood,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX10, (int)enICON_SLOT2.IDX11, Vector3.zero);
		
		// 탐험맵 메인
		aniSubMap = CreateAnimationRadioButton(OnSubMap,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX12, (int)enICON_SLOT2.IDX13, Vector3.zero);

		// 탐험맵 가이드
		aniSubGuide = CreateAnimationRadioButton(OnSubGuide,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX14, (int)enICON_SLOT2.IDX15, Vector3.zero);
		
		// 탐험맵 깃털
		aniSubFeather = CreateAnimationRadioButton(OnSubFeather,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX32, (int)enICON_SLOT2.IDX33, Vector2.zero);
		
		// 캐릭터
		aniSubMembers = CreateAnimationRadioButton(OnSubMembers,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX16, (int)enICON_SLOT2.IDX17, Vector3.zero);

		// 캐릭터 - 먹이
		aniSubFoodUser = CreateAnimationRadioButton(OnSubFoodUser,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX18, (int)enICON_SLOT2.IDX19, Vector3.zero);

		// 캐릭터 - 어종 먹이
		aniSubFoodFish = CreateAnimationRadioButton(OnSubFoodFish,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX22, (int)enICON_SLOT2.IDX23, Vector3.zero);
		
		// 수족관
		aniSubAquarium = CreateAnimationRadioButton(OnSubAquarium,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX20, (int)enICON_SLOT2.IDX21, Vector3.zero);

		// 뱅크 - 코인
		aniSubCoin = CreateAnimationRadioButton(OnSubCoin,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX28, (int)enICON_SLOT2.IDX29, Vector3.zero);
		
		// 뱅크 - 타이타늄
		aniSubTitanium = CreateAnimationRadioButton(OnSubTitanium,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX30, (int)enICON_SLOT2.IDX31, Vector3.zero);
		
		// 장갑
		aniSubGloves = CreateAnimationRadioButton(OnSubGloves,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX36, (int)enICON_SLOT2.IDX37, Vector2.zero);
		
		// 신발
		aniSubShoes = CreateAnimationRadioButton(OnSubShoes,
										BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ANI",
										(int)enICON_SLOT2.IDX38, (int)enICON_SLOT2.IDX39, Vector2.zero);

		/* --------------------------------------- */

		// 라디오 버튼 이미지 위치
		float sizeX = radioAquarium.width;	// 모두 같은 크기임.
		// All five tabs are made 134x98, so the aquarium button's size stands for all of them.
		// With width 134 the panels move to x -67.
		float sizeY = radioAquarium.height;	// 모두 같은 크기임.

		btnBlueImage.transform.localPosition = new Vector3(-sizeX * 0.5f, 0f, 0f);
		btnYellowImage.transform.localPosition = new Vector3(-sizeX * 0.5f, 0f, 0f);

		// 내가 가지고 있는 돈
		txtMyCoin = SETextMesh_EZ.CreateTextMesh_EZ();
		// The coin text starts at the origin. AdjustCoinTitaniumPosition later places it relative
		// to the titanium label.
		txtMyCoin.transform.parent = this.transform;
		txtMyCoin.SetTable(405040070);
		txtMyCoin.gameObject.layer = LayerMask.NameToLayer("GUI");
		txtMyCoin.gameObject.name = "txtMyCoin";
		txtMyCoin.transform.localPosition = Vector3.zero;
		txtMyCoin.SetAnchor(TextAnchor.MiddleRight);
		txtMyCoin.SetAlignment(TextAlignment.Right);
		
		sprMyCoin = CreateUIButton("sprMyCoin", this.transform
								, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/gold") as Texture
								, Vector3.zero, 28f, 27f);

		// 타이타늄
		txtMyTitanium = SETextMesh_EZ.CreateTextMesh_EZ();
		txtMyTitanium.transform.parent = this.transform;
		txtMyTitanium.SetTable(405040070);
		txtMyTitanium.gameObject.layer = LayerMask.NameToLayer("GUI");
		txtMyTitanium.gameObject.name = "txtMyTitanium";
		// The titanium label is the only money element with a fixed position. The coin label and
		// both icons are laid out leftwards from it.
		txtMyTitanium.transform.localPosition = new Vector3(436f, -316, -6f);
		txtMyTitanium.SetAnchor(TextAnchor.MiddleRight);
		txtMyTitanium.SetAlignment(TextAlignment.Right);
		
		sprMyTitanium = CreateUIButton("sprMyTitanium", this.transform
								, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/titanium") as Texture
								, Vector3.zero, 32f, 32f);

		// The notice is replaced only when the string table returns an element for this id.
		BF2TableElementString strInfo = BF2Table.shared.GetElement_STRING(405020010);
		if (strInfo != null)
		{
			RecvNewsNoticeString(strInfo.GetString());
		}
		
		// ---------------
		// 돈 위치 조정
		RefreshCategoryMoneys();
	}
	
	/// <summary>
	/// The animation is created showing falseIndex, so every button made here starts off; trueIndex
	/// is the frame used when it is selected. The position is applied and the animation updated at
	/// once so the position takes effect immediately.
	/// </summary>
	private AnimationPlayRadioBtn CreateAnimationRadioButton(delegateClickButton deleClick
															, string filePath
															, int trueIndex
															, int falseIndex
															, Vector2 Pos)
	{
		AnimationPlayRadioBtn rtn = new AnimationPlayRadioBtn(
											deleClick,
											AnimationPlay.CreateAnimationPlay(txtRootObjectPanel, filePath, falseIndex),
											trueIndex,
											falseIndex
											);
		rtn.ani.SetPosition(Pos);
		rtn.ani.UpdateAnimationRecursively();
		return rtn;
	}
	
	/// <summary>
	/// The method name also becomes the GameObject name. When pressed, the button invokes that
	/// method by name on this component.
	/// </summary>
	private UIButton CreateUIButton(string method, Transform parentTransform
									, Texture tex, Vector3 localPosition
									, float sizeX, float sizeY)
	{
		GameObject goBtn = new GameObject(method);
		goBtn.transform.parent = parentTransform;
		goBtn.layer = LayerMask.NameToLayer("GUI");
		UIButton btn = goBtn.AddComponent<UIButton>();
		btn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, tex);
		btn.transform.localPosition = localPosition;
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
		btn.SetSize(sizeX, sizeY);
		
		return btn;
	}

	/// <summary>
	/// Takes the texture, UV offset, UV size and pixel size from a sprite sheet frame. If the sheet
	/// is not found, GetResourceFileTexture leaves the empty Texture and zero vectors, which gives
	/// a zero-sized button.
	/// </summary>
	private UIButton CreateUIButtonFromSprite(string method, Transform parentTransform
											, string filePath, int motionIndex
											, Vector3 localPosition)
	{
		Vector2 offsetTex = Vector2.zero;
		Vector2 texSize = Vector2.zero;
		Vector2 imageSize = Vector2.zero;
		GameObject goBtn = new GameObject(method);
		goBtn.transform.parent = parentTransform;
		goBtn.layer = LayerMask.NameToLayer("GUI");
		UIButton btn = goBtn.AddComponent<UIButton>();
		Texture onTex = new Texture();
		
		GetResourceFileTexture(ref onTex, filePath, motionIndex, ref offsetTex, ref texSize, ref imageSize);

		btn.SetUVs(new Rect(0f, 0f, 1f, 1f ));
		btn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, onTex, offsetTex, texSize);
		btn.SetSize(imageSize.x, imageSize.y);
		btn.transform.localPosition = localPosition;
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
		
		return btn;
	}
	
	// 라디오 버튼 생성
	private UIRadioBtn CreateUIRadioBtn(string method, Transform parentTransform
									, Texture onTex, Texture offTex, Vector3 localPosition
									, float sizeX, float sizeY)
	{
		GameObject goRadio = new GameObject(method);
		goRadio.transform.parent = parentTransform;
		goRadio.layer = LayerMask.NameToLayer("GUI");
		UIRadioBtn radioBtn = goRadio.AddComponent<UIRadioBtn>();
		radioBtn.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, onTex);
		radioBtn.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, offTex);
		radioBtn.transform.localPosition = localPosition;
		radioBtn.scriptWithMethodToInvoke = this;
		radioBtn.methodToInvoke = method;
		radioBtn.SetSize(sizeX, sizeY);
		// The collider is rebuilt after SetSize so the touch area matches the size. Each tab then
		// starts in the False state.
		radioBtn.UpdateCollider();
		radioBtn.SetControlState(UIRadioBtn.CONTROL_STATE.False);

		return radioBtn;
	}
	
	// 라디오 버튼 생성
	private UIRadioBtn CreateUIRadioBtnSubFolderID(string method, Transform parentTransform
				, string filePath, int textureOnIndex, int textureOffIndex, Vector3 localPosition)
	{
		// The same offset, UV-size and size vectors are reused for both frames. The button size
		// therefore comes from the off frame, which is looked up second.
		Texture onTex = new Texture();
		Texture offTex = new Texture();
		Vector2 offsetVector = Vector2.zero;
		Vector2 textureSizeVector = Vector2.zero;
		Vector2 sizeVector = Vector2.zero;

		GameObject goRadio = new GameObject(method);
		goRadio.transform.parent = parentTransform;
		goRadio.layer = LayerMask.NameToLayer("GUI");
		
		UIRadioBtn radioBtn = goRadio.AddComponent<UIRadioBtn>();
		radioBtn.SetUVs(new Rect(0f, 0f, 1f, 1f ));
		
		GetResourceFileTexture(ref onTex, filePath, textureOnIndex, ref offsetVector, ref textureSizeVector, ref sizeVector);
		radioBtn.SetTextureByState(UIRadioBtn.CONTROL_STATE.True, onTex, offsetVector, textureSizeVector);

		GetResourceFileTexture(ref offTex, filePath, textureOffIndex, ref offsetVector, ref textureSizeVector, ref sizeVector);
		radioBtn.SetTextureByState(UIRadioBtn.CONTROL_STATE.False, offTex, offsetVector, textureSizeVector);
		
		radioBtn.SetSize(sizeVector.x, sizeVector.y);
		radioBtn.transform.localPosition = localPosition;
		radioBtn.scriptWithMethodToInvoke = this;
		radioBtn.methodToInvoke = method;
		radioBtn.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		
		return radioBtn;
	}
	
	// PlayObject - 텍스쳐 보더 있는 메세지 박스.
	private void Init_UIs_TextMeshPlay()
	{
		// Prefers the shared root. playObjectRootGUI is used only when no shared instance exists.
		if (PlayObjectRootGUI.shared != null)
		{
			txtRootObjectPanel = PlayObjectPanel.CreatePanel(PlayObjectRootGUI.shared, "txtRootObjectPanel");
		}
		else
		{
			txtRootObjectPanel = PlayObjectPanel.CreatePanel(playObjectRootGUI, "txtRootObjectPanel");
		}

		txtNewsPlay = SETextMesh_Play.CreateTextMeshPlay(txtRootObjectPanel, 405040080);
		txtNewsPlay.SetPosition(-424f, 284f);
		
		txtNewsNoticePlay = SETextMesh_Play.CreateTextMeshPlay(txtRootObjectPanel, 405020010);
		txtNewsNoticePlay.SetPosition(-336f, 290f);
		// The restore button exists only on the App Store market. On other markets sprRefreshPaid
		// stays null, and every later use checks for that.
		if (BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE)
		{
			/*
			 * AppStore 인애프 Restore는 플패 시 N/A 차단을 위한것. Google은 인앱이 없어 생성 x
			 */
			sprRefreshPaid = GUIHelperClass.CreateButton(txtRootObjectPanel, enGUI_GLOBAL_DIALOG_BTN.YES, 405010020); 
			sprRefreshPaid.SetPosition(212f, -248f);
			sprRefreshPaid.SetScale(0.8f, 0.8f);
		}
		
		// One recursive update after all children are added, so their positions and scales take
		// effect.
		txtRootObjectPanel.UpdateAnimationRecursively();
	}

	/// <summary>
	/// 라디오 버튼의 위치를 조정한다.
	/// </summary>
	private void AdjustRadioButtonPosition()
	{
		// Five slots, from the top (y 218) to the bottom (y -141). Active tabs fill slots 0 to n-1
		// from the top in the order Item, Map, Members, Aquarium, Bank, so hidden tabs leave no
		// gap.
		Vector3[] radioBtnPos = {new Vector3(370f, 218f, 1f),
								 new Vector3(370f, 127f, 1f),
								 new Vector3(370f, 38f, 1f),
								 new Vector3(370f, -52f, 1f),
								 new Vector3(370f, -141f, 1f)};
		// maxLength ends at the active count minus one and is then used up from Bank upward.
		// Example: with Item, Map and Bank active it is 2, so Bank takes slot 2 (y 38), Map slot 1
		// (y 127) and Item slot 0 (y 218). With no tab active it stays -1 and nothing is indexed.
		int maxLength = -1;
		// 나열하는 순서에 따라 idx최대값이 달라진다.
		if(radioItem.gameObject.activeSelf == true)
			maxLength++;
		if(radioMap.gameObject.activeSelf == true)
			maxLength++;
		if(radioMembers.gameObject.activeSelf == true)
			maxLength++;
		if(radioAquarium.gameObject.activeSelf == true)
			maxLength++;
		if(radioBank.gameObject.activeSelf == true)
			maxLength++;
		
		// 테이블 순서에 맞게 위치가 변할 것
		if(radioBank.gameObject.activeSelf == true)
			radioBank.transform.localPosition = radioBtnPos[maxLength--];
		
		if(radioAquarium.gameObject.activeSelf == true)
			radioAquarium.transform.localPosition = radioBtnPos[maxLength--];

		if(radioMembers.gameObject.activeSelf == true)
			radioMembers.transform.localPosition = radioBtnPos[maxLength--];
		
		if(radioMap.gameObject.activeSelf == true)
			radioMap.transform.localPosition = radioBtnPos[maxLength--];
		
		if(radioItem.gameObject.activeSelf == true)
			radioItem.transform.localPosition = radioBtnPos[maxLength--];
	}

	 /// <summary>
	/// sold out 이미지
	/// </summary>
	/// <returns></returns>
	public void ActiveShowSoldOut(UIButton btn, bool active)
	{
		// Hides the sold-out image by making it fully transparent instead of deactivating it, so
		// the object stays in the row.
		Color btnColor = Color.white;
		if (active == false)
		{
			btnColor = Color.clear;
		}

		btn.SetColor(btnColor);
	}
	
	/// <summary>
	/// Looks up index in scrollShopEleItems. The row prefab must contain a child named
	/// SoldOutImage.
	/// </summary>
	public void ActiveShowSoldOut(int index, bool active)
	{
		Color btnColor = Color.white;
		if (active == false)
		{
			btnColor = Color.clear;
		}

		IUIListObject uiObject = scrollShopEleItems.GetItem(index);
		UIButton btnSoldOutImage = uiObject.transform.FindChild("SoldOutImage").GetComponent<UIButton>() as UIButton;
		btnSoldOutImage.SetColor(btnColor);
	}
	
	/// <summary>
	/// Walks listEleItems.Count rows, which relies on listEleItems and scrollShopEleItems holding
	/// the same rows.
	/// </summary>
	public void ActiveShowSoldOuts(bool active)
	{
		Color btnColor = Color.white;
		if (active == false)
		{
			btnColor = Color.clear;
		}
		
		IUIListObject uiObject = null;
		UIButton btnSoldOutImage = null;
		for (int i = 0 ; i < listEleItems.Count; i++)
		{
			uiObject = scrollShopEleItems.GetItem(i);
			btnSoldOutImage = uiObject.transform.FindChild("SoldOutImage").GetComponent<UIButton>() as UIButton;
			btnSoldOutImage.SetColor(btnColor);
		}
	}

	/// <summary>
	/// hot, new 이미지
	/// </summary>
	public void ShowHotNewItemButton(UIButton btn, BF2TableElementItemInfo itemInfo)
	{
		// Items that are neither hot nor new keep the prefab's icon unchanged. An item that is
		// both gets the hot icon, because hot is tested first.
		if (itemInfo.IsHotItem == false && itemInfo.IsNewItem == false)
		{
			return;
		}

		Texture texHotNew = new Texture();
		Vector2 offsetVector = Vector2.zero;
		Vector2 textureSizeVector = Vector2.zero;
		Vector2 sizeVector = Vector2.zero;
		int iconIndex = -1;

		if (itemInfo.IsHotItem)
		{
			iconIndex = (int)enICON_SLOT2.IDX25;
		}
		else if (itemInfo.IsNewItem)
		{
			iconIndex = (int)enICON_SLOT2.IDX24;
		}
		
		GetResourceFileTexture(ref texHotNew, BF2FilePath.BUILTIN_SHOP + "SHOP_CATEGOTY/SHOP_CATEGORY_ICON.ISP", iconIndex, 
				ref offsetVector, ref textureSizeVector, ref sizeVector);
		
		btn.SetUVs(new Rect(0f, 0f, 1f, 1f ));
		btn.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, texHotNew, offsetVector, textureSizeVector);
		btn.SetSize(sizeVector.x, sizeVector.y);	
	}
	#endregion
		
	/// <summary>
	/// Fills the four lookups used by every tab and sub folder method. The first three are cleared
	/// first, but dicSubFolderAni is not, and Dictionary.Add throws on a duplicate key, so this can
	/// run only once per instance, from Awake.
	/// </summary>
	private void InitMainShopDictionary()
	{
		#region----------------new dictionary--------
		dicTableFolder_ShopTabIndex.Clear();
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_FLOAT, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_REEL, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_LURE, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD, SHOP_TAB_INDEX.ITEM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.MAP, SHOP_TAB_INDEX.MAP);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.GUIDE, SHOP_TAB_INDEX.MAP);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.FEATHER, SHOP_TAB_INDEX.MAP);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.CHARACTER, SHOP_TAB_INDEX.MEMBERS);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.FOODUSER, SHOP_TAB_INDEX.MEMBERS);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.FOODFISH, SHOP_TAB_INDEX.AQUARIUM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.AQUARIUM, SHOP_TAB_INDEX.AQUARIUM);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.COIN, SHOP_TAB_INDEX.BANK);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.TITANIUM, SHOP_TAB_INDEX.BANK);
		// Gloves and shoes belong to MEMBERS, whose array lists them after CHARACTER and FOODUSER.
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_GLOVES, SHOP_TAB_INDEX.MEMBERS);
		dicTableFolder_ShopTabIndex.Add(SHOP_CATEGORY_TAB_ID.ITEM_SHOES, SHOP_TAB_INDEX.MEMBERS);
		
		// Array order matters: element 0 is the sub folder ControlStateTabElement switches on
		// first, and AdjustSubFolderRadioButtonPosition places buttons in the same order.
		dicShopTabIndex_TableFolder.Clear();
		dicShopTabIndex_TableFolder.Add(SHOP_TAB_INDEX.ITEM, (new SHOP_CATEGORY_TAB_ID[]	{SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE
																							, SHOP_CATEGORY_TAB_ID.ITEM_FLOAT
																							, SHOP_CATEGORY_TAB_ID.ITEM_REEL
																							, SHOP_CATEGORY_TAB_ID.ITEM_LURE
																							, SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE
																							, SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD}));
		
		dicShopTabIndex_TableFolder.Add(SHOP_TAB_INDEX.MAP, (new SHOP_CATEGORY_TAB_ID[]	{SHOP_CATEGORY_TAB_ID.MAP
																						, SHOP_CATEGORY_TAB_ID.GUIDE
																						, SHOP_CATEGORY_TAB_ID.FEATHER}));
		
		dicShopTabIndex_TableFolder.Add(SHOP_TAB_INDEX.MEMBERS, (new SHOP_CATEGORY_TAB_ID[]	{SHOP_CATEGORY_TAB_ID.CHARACTER
																							, SHOP_CATEGORY_TAB_ID.FOODUSER
																							, SHOP_CATEGORY_TAB_ID.ITEM_GLOVES
																							, SHOP_CATEGORY_TAB_ID.ITEM_SHOES}));
		
		dicShopTabIndex_TableFolder.Add(SHOP_TAB_INDEX.AQUARIUM, (new SHOP_CATEGORY_TAB_ID[]	{SHOP_CATEGORY_TAB_ID.FOODFISH
																							, SHOP_CATEGORY_TAB_ID.AQUARIUM}));
		
		dicShopTabIndex_TableFolder.Add(SHOP_TAB_INDEX.BANK, (new SHOP_CATEGORY_TAB_ID[]	{SHOP_CATEGORY_TAB_ID.COIN
																						, SHOP_CATEGORY_TAB_ID.TITANIUM}));

		// Keyed only by the five real tabs, so lookups for NONE are guarded with ContainsKey.
		dicShopTabIndexRadioBtn.Clear();
		dicShopTabIndexRadioBtn.Add(SHOP_TAB_INDEX.ITEM, radioItem);
		dicShopTabIndexRadioBtn.Add(SHOP_TAB_INDEX.MAP, radioMap);
		dicShopTabIndexRadioBtn.Add(SHOP_TAB_INDEX.MEMBERS, radioMembers);
		dicShopTabIndexRadioBtn.Add(SHOP_TAB_INDEX.AQUARIUM, radioAquarium);
		dicShopTabIndexRadioBtn.Add(SHOP_TAB_INDEX.BANK, radioBank);
		


		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE, aniSubItemFishingPole);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_FLOAT, aniSubItemFloat);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_REEL, aniSubItemReel);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_LURE, aniSubItemLure);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE, aniSubItemFishingLine);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD, aniSubItemCharmWood);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.MAP, aniSubMap);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.GUIDE, aniSubGuide);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.FEATHER, aniSubFeather);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.CHARACTER, aniSubMembers);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.FOODUSER, aniSubFoodUser);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.FOODFISH, aniSubFoodFish);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.AQUARIUM, aniSubAquarium);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.COIN, aniSubCoin);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.TITANIUM, aniSubTitanium);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_GLOVES, aniSubGloves);
		dicSubFolderAni.Add(SHOP_CATEGORY_TAB_ID.ITEM_SHOES, aniSubShoes);
		#endregion----------------------------------
	}

	/// <summary>
	/// subFolder 별 라디오버튼들을 들어온 순서대로 나열한다.
	/// </summary>
	private void AdjustSubFolderRadioButtonPosition()
	{
		// Each tab's buttons are centred on x -60, 100 units apart: start = -60 - (n - 1) * 50.
		// Example: ITEM has 6 buttons, so start is -310 and they sit at -310, -210 and so on up to
		// 190; BANK has 2, at -110 and -10. All rows share y -240.
		float interval = 100f;
		float posStartX;
		
		foreach (SHOP_CATEGORY_TAB_ID[] array in dicShopTabIndex_TableFolder.Values)
		{
			// ((array.Length - 1) * interval / 2) * -1f 는 간격의 중간 값
			// 거기에 초기 위치인 -60을 더한다.
			posStartX = -60 + ( ( ( array.Length - 1 ) * interval / 2 ) * -1 );
			// iArray advances only for buttons that have an animation, so a missing one leaves no
			// gap.
			int iArray = 0;
			
			foreach (SHOP_CATEGORY_TAB_ID id in array)
			{
				if (dicSubFolderAni[id] != null && dicSubFolderAni[id].HasAni())
					dicSubFolderAni[id].SetPosition(new Vector2(posStartX + (iArray++) * interval, -240f));
			}	
		}
		
		// 아쿠아리움일 경우 (옆에서 보는 뷰포트를 가린다.)
		if (bDontCreateAquarium)
		{
			// When the current scene is the aquarium, its sub folder button is hidden and
			// FOODFISH, the remaining folder of that tab, moves to the centre at x -60.
			if (dicSubFolderAni[SHOP_CATEGORY_TAB_ID.AQUARIUM] != null && dicSubFolderAni[SHOP_CATEGORY_TAB_ID.AQUARIUM].HasAni())
				dicSubFolderAni[SHOP_CATEGORY_TAB_ID.AQUARIUM].SetActive(false);
			
			if (dicSubFolderAni[SHOP_CATEGORY_TAB_ID.FOODFISH] != null && dicSubFolderAni[SHOP_CATEGORY_TAB_ID.FOODFISH].HasAni())
				dicSubFolderAni[SHOP_CATEGORY_TAB_ID.FOODFISH].SetPosition(new Vector2(-60f, -240f));				
		}
	}
	
	/// <summary>
	/// 인수값으로 들어오는 카테고리에 따라 라디오버튼 값을 바꿔준다.
	/// </summary>
	private void SetMainShopOption()
	{
		// Only turns the selected tab's radio on; ControlStateTabElement, which the CategoryIndex
		// setter calls next, turns the others off. NONE has no radio, so none is set.
		if (dicShopTabIndexRadioBtn.ContainsKey(categoryIndex))
		{
			dicShopTabIndexRadioBtn[categoryIndex].SetControlState(UIRadioBtn.CONTROL_STATE.True);	
		}
		
		// BANK uses the yellow panel and borders. Every other value, NONE included, uses blue.
		if (categoryIndex == SHOP_TAB_INDEX.BANK) 
		{
			btnBlueImage.gameObject.SetActive(false);
			btnTopBlockImageBlue.gameObject.SetActive(false);
			btnBottomBlockImageBlue.gameObject.SetActive(false);
			
			btnYellowImage.gameObject.SetActive(true);
			btnTopBlockImageYellow.gameObject.SetActive(true);
			btnBottomBlockImageYellow.gameObject.SetActive(true);
		}
		else
		{
			btnBlueImage.gameObject.SetActive(true);
			btnTopBlockImageBlue.gameObject.SetActive(true);
			btnBottomBlockImageBlue.gameObject.SetActive(true);
			
			btnYellowImage.gameObject.SetActive(false);
			btnTopBlockImageYellow.gameObject.SetActive(false);
			btnBottomBlockImageYellow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Both toggles go through ShopMainManager.shared, which must exist when they are called.
	/// </summary>
	private void InActiveMainShop()
	{
		ShopMainManager.shared.SetActiveMainShop(false);			
	}
	
	private void ActiveMainShop()
	{
		ShopMainManager.shared.SetActiveMainShop(true);
	}

	// Update is called once per frame
	void Update()
	{
		// Logs the main list's scroll position when F11 is released. scrollShopEleItems must exist
		// by then.
		if(Input.GetKeyUp(KeyCode.F11))
		{
			Debug.Log(scrollShopEleItems.ScrollPosition.ToString());
		}
	}

	#region--------- Initilizer.
	
	// 과거 테마 여부 확인
	private void InitPastUIColorCheck()
	{
		if (UserProfileInfo.shared.theme == 302)
		{
		}
	}
	#endregion--------- 


	#region--- Life Cycle
	/// <summary>
	/// Order matters here. The UI objects must exist before text and buttons are built,
	/// bDontCreateAquarium must be known before the sub folder buttons are positioned, and the
	/// buttons must exist before InitMainShopDictionary stores them. This runs inside AddComponent
	/// when the factories create the object.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// shared points at the newest instance, and OnDestroy sets it back to null.
		shared = this;
		
		// Paired with RemoveDelegatePurchaseComplete in OnDestroy. The handler sets isBuyCoin.
		UserInAppPurchaseInfo.shared.AddDelegatePurchaseComplete(InAppPurchaseCompleteDelegate);

		// UI manager check.
		CheckUIManager_UICamera_RootGUI();
		
		// 상점 배경이 아쿠아리움이면 아쿠아리움 뷰 포트가 보이기 때문에 아쿠아리움 메뉴 닫아야됨.
		bDontCreateAquarium = (BF2SceneLevel.shared.CurrentScene == SCENE_LEVEL_NAME.AQUARIUM);
		
		Init_UIs_TextMeshPlay();
		Init_UIs();
		
		InitMainShopDictionary();
		// Needs both the dictionaries and bDontCreateAquarium, which are set just above.
		AdjustSubFolderRadioButtonPosition();
		
		InitData();
		
		// The GUI touch handler is registered under key -89997 and the back handler under 6.
		// OnDestroy removes both using those same keys.
		InputControl.shared.ADD_DelegateMethod_Override_GUI(touchBegin, null, null, -89997, false);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 6);
		
		// Builds the hot and new lists once, hidden, from the equipment and stage folders.
		InitHotNewItems();
		
		UserInAppPurchaseInfo.shared.SyncToServer(null);
		
		// Both hot and new toggle animations start inactive.
		aniNewItems.ani.InActive();
		aniHotItems.ani.InActive();

		InitPastUIColorCheck();

		//일단 로그인 체크...
		GUIGlobalLoginCheck.LoginCheck(null, false);
	}

	/// <summary>
	/// 프리미엄팩 여부..
	/// </summary>
	/// <param name="id">Identifier.</param>
	bool IsBuyedPremiumPack(uint id)
	{
		// True only for item 506020010 when the profile is paid; every other id gives false.
		if (id == 506020010 && UserProfileInfo.shared.IsPaid)
			return true;
		
		return false;
	}

	/// <summary>
	/// Collects every element under equipment folder 5 and stage folder 30101, sub folders
	/// included. The equipment folder then picks the HOTITEM and NEWITEM entries from that combined
	/// list, and each result gets its own scroll list, built at once and hidden.
	/// </summary>
	private void InitHotNewItems()
	{
		BF2TableFolder folderStage = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101);
		
		// 고른 폴더에 포함되어 있는 모든 폴더.
		BF2TableFolder topFolder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.EQUIP, 5u);
		
		// EQUIP 폴더의 모든 아이템을 가져온다.
		List<BF2TableElement> entryItems = new List<BF2TableElement>();
		topFolder.GetElementsIncludeSubFolder_Reverse(entryItems);
		
		// 스테이지 폴더의 모든 아이템을 가져온다.
		List<BF2TableElement> entryStages = new List<BF2TableElement>();
		folderStage.GetElementsIncludeSubFolder_Reverse(entryStages);
		
		// Stage entries are appended after equipment entries, so GetReAlignmentTableElement sees
		// both.
		entryItems.AddRange(entryStages);
		
		// ---------------

		scrollShopHotItems = CreateUIScrollList("OnscrollShopHotItems", this);
		
		// ---------------
		
		// 재배치 아이템들의 엔터리 가져오기
		listHotItems = topFolder.GetReAlignmentTableElement(entryItems, ITEMINFO_PROPERTY.HOTITEM);
		// 최근 구입 순서로 아이템 보이기
		SetShop_AddItemList(scrollShopHotItems, listHotItems, false);
		
		scrollShopHotItems.gameObject.SetActive(false);
		
		scrollShopNewItems = CreateUIScrollList("OnscrollShopNewItems", this);
		
		// ---------------
		
		// 재배치 아이템들의 엔터리 가져오기
		listNewItems = topFolder.GetReAlignmentTableElement(entryItems, ITEMINFO_PROPERTY.NEWITEM);
		// 최근 구입 순서로 아이템 보이기
		SetShop_AddItemList(scrollShopNewItems, listNewItems, false);
		
		scrollShopNewItems.gameObject.SetActive(false);
		
		// Each loop stops at the first paid item 506020010 and passes that index to
		// ActiveShowSoldOut(int, bool).
		int i = 0;
		for (i = 0 ; i < listHotItems.Count; i++)
		{
			if (IsBuyedPremiumPack(listHotItems[i].UIID))
			{
				ActiveShowSoldOut(i, true);
				break;
			}
		}
		
		for (i = 0 ; i < listNewItems.Count; i++)
		{
			if (IsBuyedPremiumPack(listNewItems[i].UIID))
			{
				ActiveShowSoldOut(i, true);
				break;
			}
		}

	}

	// 아이템
	public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Tested in priority order: hot toggle, new toggle, sub folder buttons, then the restore
		// button. Returning true consumes the touch; false lets other handlers see it.
		if (aniHotItems.CheckBoundaryRectScreenRate(touch.GetLTScreenPositionRate()))
		{
			OnHotItems();
			return true;
		}

		if (aniNewItems.CheckBoundaryRectScreenRate(touch.GetLTScreenPositionRate()))
		{
			OnNewItems();
			return true;
		}

		// Dictionary value order decides which button wins if two overlap; only the first hit's
		// OnClick runs.
		foreach (AnimationPlayRadioBtn anim in dicSubFolderAni.Values)
		{
			if (anim != null && anim.HasAni() && anim.CheckBoundaryRectScreenRate(touch.GetLTScreenPositionRate()))
			{
				anim.OnClick();
				return true;
			}
		}
		
		// Reached only when the restore button exists (App Store) and is active, which the
		// CategoryIndex setter allows only on BANK.
		if (sprRefreshPaid != null && sprRefreshPaid.IsActive() && sprRefreshPaid.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ))
		{
			//메인샵에서 인앱 시 상단 red 문구에 영향이 없는 것으로 확인. 관련 패킷 처리는 추가 돼야 함.
			//플패 시 확인 결과 인앱은 구입 후에야 AppStorePrice 체크가 돼서 Unknown으로 표시되는 것. 구매 후 N/A 표기됨. 처음부터 표시하려면 restore 필요.
			SEInAppPurchase.shared.restore();
			return true;
		}
		
		return false;
	}
	
	// 백버튼 눌렀을때.
	private bool BackPressed()
	{
		// The back key closes the shop the same way the exit button does.
		OnExit();
		return true;
	}
	
	/// <summary>
	/// 프리팹 완성 후 버튼 완성 부터가 start문
	/// </summary>
	void Start()
	{
		// Awake placed the root at (0, 18, 0); this moves it to z 20.
		transform.position = new Vector3(0, 18f, 20f);
	}
	#endregion
	#region--- 이벤트 핸들러 함수들(네트워크 이벤트 핸들러등 포함)		
	/// <summary>
	/// Handles the nickname-check reply of the gift flow and the loss of the socket.
	/// bWaitingResponse, from the base handler, filters out replies while no request is pending.
	/// </summary>
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch(code)
        {
			case NOTIFY_EVENT_CODE.CHECK_NICKNAME:
				if (bWaitingResponse == false)
				{
					return;
				}
				
				bWaitingResponse = false;
				if(retCode == 0)
				{
					// param1 tells whether the nickname exists, and param2 is a flag returned with
					// it. Both are unboxed, so any other type throws InvalidCastException.
					bool exist = (bool)param1;
					bool giftIfr = (bool)param2;
					
					if(exist)
					{
						//닉네임이 존재한다. 선물하기 확인한다.
						if(currentMainShopItem.UIID == 506020010 && giftIfr )
						{
							// For an existing nickname with the flag set, gifting item 506020010
							// is refused. Otherwise the purchase goes ahead at full price with no
							// coupon.
							GUIGlobalDialog.Create_Confirm(null).Show(401060330);
						}
						else
						{
							BuyMainShopItem(0, 0);
						}
					}
					else
					{
						//닉네임이 존재하지 않는다. 다시 입력할지 묻는다.
						GUIGlobalDialog.Create_YesNo(GiftMainShopItemOK, null).Show(401060320);
					}
				}
				else
				{
					//닉네임 체크 실패
					GUIGlobalDialog.Create_Confirm(null).Show(401060290);
				}
				break;

			// Delegates compare equal when target and method match, so the dialog appears only if
			// the pending request was this instance's nickname check.
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				// 소켓이 끊겼으므로 재시도
				if (bWaitingResponse && delegateSendPacket_Called == new DoSendPacketDelegate(requestSend_NicknameCheck))
				{
					GUIGlobalDialog.Create_Confirm(null).Show(401060290);
				}
				// The waiting flag is cleared on any disconnect, whether or not a request was
				// pending.
				bWaitingResponse = false;
				break;
		}
	}
	
	/// <summary>
	/// 소멸자. 
	/// </summary>
	protected override void OnDestroy()
	{
		// On application quit everything is skipped, including the base OnDestroy.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		
		base.OnDestroy();
		
		// 이벤트 해제.
		InputControl.shared.DEL_DelegateMethod_Override_GUI(-89997);
		InputControl.shared.DEL_DelegateMethod_BackPressed( 6);
		
		if (txtRootObjectPanel != null)
			txtRootObjectPanel.Destroy();
		
		if (UserInAppPurchaseInfo.shared != null)
		{
			UserInAppPurchaseInfo.shared.RemoveDelegatePurchaseComplete(InAppPurchaseCompleteDelegate);
		}
		
		// Destroys only what CheckUIManager_UICamera_RootGUI created. A camera, root or manager
		// found in the scene stays in place.
		if (bIsUICamera == false)
		{
			DestroyImmediate(UICameraGO);
			
		}
		
		if (bIsPlayObjectRootGUI == false)
		{
			if (playObjectRootGUI != null)
			{
				playObjectRootGUI.Destroy();
			}
		}
		
		if (bIsSEUIManager == false)
			DestroyImmediate(UIManagerGO);
		
		shared = null;
		
		// Asks the scene helper to unload unused assets after teardown.
		BF2SceneLevel.shared.UnLoadUnUsedAssets();
	}

	#region--- UI 생성함수
	/// <summary>
	/// Creates a vertical list under the given component. Selecting a row invokes InvokeMethod on
	/// that component by name, so the method must exist there.
	/// </summary>
	private static UIScrollList AddScrollShopElementObject(string nameGO, string InvokeMethod, MonoBehaviour scriptComponent_)
	{
		GameObject item = new GameObject(nameGO);
		item.layer = LayerMask.NameToLayer("GUI");
			
		item.transform.parent = scriptComponent_.transform;
			
		UIScrollList listItem = item.AddComponent<UIScrollList>();
		listItem.scriptWithMethodToInvoke = scriptComponent_;
		listItem.methodToInvokeOnSelect = InvokeMethod;
		listItem.ClearList(true);
		listItem.orientation = UIScrollList.ORIENTATION.VERTICAL;
		listItem.snap = false;
		listItem.activateWhenAdding = false;
		listItem.alignment = UIScrollList.ALIGNMENT.RIGHT_BOTTOM;
		listItem.itemSpacing = 24f;
		listItem.spacingAtEnds = false;
		listItem.dragThreshold = 30f;
		// The visible area is 740x436, with 24 units between rows and no extra spacing at the
		// ends.
		listItem.viewableArea = new Vector2( 740f, 436f );

		return listItem;
	}

	// 구입하려는 Forever 아이템을 인벤에 가지고 있는 여부 확인
	private bool GetFindForeverItemSlot(uint itemID)
	{
		// An item counts as owned when the character or map is held, or when the item is held and
		// its table info says it cannot be spent. Consumable items and unknown ids give false, so
		// they stay buyable.
		if (UserInventoryInfo.shared.isHasCharacter(itemID))
		{	
			return true;
		}
		
		if (UserInventoryInfo.shared.isHasMapCheck(itemID))
		{
			return true;
		}
		
		if (UserInventoryInfo.shared.isHasItem(itemID))
		{
			BF2TableElement tableEle = BF2Table.shared.GetElement(itemID);
			if (tableEle != null && tableEle.HasItemInfo)
			{
				if (tableEle.ItemInfo.IsSpendAble == false)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Instantiates one row prefab per element, finds its parts by child name, fills in name,
	/// description, price and icon, marks owned items sold out, and appends the row. A null list
	/// adds nothing, and the scroll list is not cleared here.
	/// </summary>
	private void SetShop_AddItemList(UIScrollList scrollItems_, List<BF2TableElement> listEleItems_, bool bFishCoinState)
	{	
		if (listEleItems_ == null)
		{
			return;
		}

		/* ---------------------------------- */
		UIButton btnBuy = null;
		UIButton btnBGSlot = null;
		UIButton btnItemIcon = null;
		UIButton btnItemPriceIcon = null;
		UIButton btnSoldOutImage = null;
		UIButton btnHotNewIconImage = null;
		
		SETextMesh_EZ txtItemName = null;
		SETextMesh_EZ txtItemNotice = null;
		SETextMesh_EZ txtItemPrice = null;
		/* ---------------------------------- */
		
		Texture texItemIcon = null;
		Vector2 offsetVector = Vector2.zero;
		Vector2 textureSizeVector = Vector2.zero;
		Vector2 sizeVector = Vector2.zero;
		
		BF2TableElement tableElement = null;
		
		for (int idxSlot = 0; idxSlot < listEleItems_.Count; idxSlot++)
		{
			tableElement = listEleItems_[idxSlot];
			
			// The prefab must have children named BuyBtn, ItemBG, ItemIcon, ItemPrice,
			// ItemPriceImage, SoldOutImage, HotNewIconImage, ItemName and ItemNotice. If one is
			// missing, FindChild returns null and the GetComponent call throws.
			GameObject _go = Instantiate(Resources.Load("Prefabs/MainShopAllItemObject", typeof(GameObject)) as GameObject) as GameObject;
			
			//btnBuy
			btnBuy = _go.transform.FindChild("BuyBtn").GetComponent<UIButton>() as UIButton;
			btnBuy.transform.localPosition = new Vector3(286f, 16f, -2f);
			
			//btnBGSlot
			btnBGSlot = _go.transform.FindChild("ItemBG").GetComponent<UIButton>() as UIButton;
			btnBGSlot.transform.localPosition = new Vector3(12f, 0f, -1f);
			
			//btnItemIcon
			btnItemIcon = _go.transform.FindChild("ItemIcon").GetComponent<UIButton>() as UIButton;
			btnItemIcon.transform.localPosition = new Vector3(-270f, 0f, -2f);
			
			//textItemPrice
			txtItemPrice = _go.transform.FindChild("ItemPrice").GetComponent<SETextMesh_EZ>() as SETextMesh_EZ;
			
			//btnItemPriceIcon
			btnItemPriceIcon = _go.transform.FindChild("ItemPriceImage").GetComponent<UIButton>() as UIButton;
			
			//btnSoldOutImage
			btnSoldOutImage = _go.transform.FindChild("SoldOutImage").GetComponent<UIButton>() as UIButton;
			btnSoldOutImage.transform.localPosition = new Vector3(-280f, 0f, -4f);

			btnHotNewIconImage = _go.transform.FindChild("HotNewIconImage").GetComponent<UIButton>() as UIButton;
			btnHotNewIconImage.transform.localPosition = new Vector3(-302f, 28f, -3f);
			
			//textName
			txtItemName = _go.transform.FindChild("ItemName").GetComponent<SETextMesh_EZ>() as SETextMesh_EZ;
			txtItemName.transform.localPosition = new Vector3(-208f, 49f, -2f);
			
			txtItemNotice = _go.transform.FindChild("ItemNotice").GetComponent<SETextMesh_EZ>() as SETextMesh_EZ;
			txtItemNotice.transform.localPosition = new Vector3(-208f, -12f, -2f);
			
			txtItemNotice.SetAnchor(TextAnchor.MiddleLeft);
			txtItemNotice.SetAlignment(TextAlignment.Left);
			
			// ---------------
			// Table의 내용 입력.
			if (tableElement.HasItemInfo)
			{
				txtItemName.SetTable(tableElement.ItemInfo.EleStrName);
				txtItemNotice.SetTable(tableElement.ItemInfo.EleStrExplain);
				// Fishing line descriptions get extra format arguments; other items keep the plain
				// string.
				CheckItemNoticeAppendFormat(tableElement, txtItemNotice); //아이템 추가 정보 표기

				// ---------------
				Vector3 itemPrice = new Vector3(287f, -46f, -2f);
				
				// 구매하려는 아이템이 크리스탈일 경우
				if (bFishCoinState || tableElement.GetKind() == enTABLE_EQUIP_KIND.COIN_PURCHASE)
				{
					// In-app rows show a store price string from UserInAppPurchaseInfo, centred,
					// on a white_1 background 701 wide. Other rows use white_0 at 700 wide.
					txtItemPrice.SetAnchor(TextAnchor.MiddleCenter);
					txtItemPrice.SetAlignment(TextAlignment.Center);
					// Language 0 moves the price 2 units left, to x 285 instead of 287.
					if((int)BF2TableElementString.CurrentLanguage == 0){
						txtItemPrice.transform.localPosition = new Vector3(285f, -46, -2f);
					}else{
						txtItemPrice.transform.localPosition = itemPrice;
					}
					txtItemPrice.SetTable(405040060);
					string priceStr = UserInAppPurchaseInfo.shared.GetPrice(tableElement.UIID);
					txtItemPrice.SetAppendFormatInTable(0, priceStr);
					btnBGSlot.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/white_1") as Texture);
					btnBGSlot.SetSize(701, 125);
				}
				else
				{
					// The price is right-anchored, so the text's local x is its right edge.
					txtItemPrice.SetAnchor(TextAnchor.MiddleRight);
					txtItemPrice.SetAlignment(TextAlignment.Right);
					btnBGSlot.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/white_0") as Texture);
					btnBGSlot.SetSize(700, 125);

					
					// The coin price wins when both a coin and a titanium price are set. With
					// neither, the price text and icon keep the prefab defaults.
					float penaltyX = 0f;
					if (tableElement.ItemInfo.BuyPrice > 0)
					{
						// 가격 정보
						txtItemPrice.SetTable(405040050);
						txtItemPrice.SetAppendFormatInTable(0, tableElement.ItemInfo.BuyPrice.ToString("n0"));
						
						btnItemPriceIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL
														, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/gold") as Texture);
						btnItemPriceIcon.SetSize(28, 27);
						
						// penaltyX shifts the text and icon so the pair is centred on x 287.
						// Example: maxWidth 60 and icon width 28 give (60 + 10 + 28 - 4) / 2 = 47,
						// so the text's right edge goes to 334 and the icon centre to 334 - 60 -
						// 10 - 14 = 250.
						penaltyX = (txtItemPrice.maxWidth + 10.0f + btnItemPriceIcon.width - 4f) / 2f;
						txtItemPrice.transform.localPosition = new Vector3(itemPrice.x + penaltyX, itemPrice.y, itemPrice.z);
						btnItemPriceIcon.transform.localPosition = new Vector3(txtItemPrice.transform.localPosition.x - txtItemPrice.maxWidth - 10.0f - btnItemPriceIcon.width / 2.0f, itemPrice.y, itemPrice.z);
						// -----
					}
					else if (tableElement.ItemInfo.BuyTitanium > 0)
					{
						// 가격 정보
						txtItemPrice.SetTable(405040051);
						txtItemPrice.SetAppendFormatInTable(0, tableElement.ItemInfo.BuyTitanium.ToString("n0"));
						
						btnItemPriceIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL
														, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/titanium") as Texture);
						btnItemPriceIcon.SetSize(32, 32);
						
						penaltyX = (txtItemPrice.maxWidth + 10.0f + btnItemPriceIcon.width - 4f) / 2f;
						txtItemPrice.transform.localPosition = new Vector3(itemPrice.x + penaltyX, itemPrice.y, itemPrice.z);
						btnItemPriceIcon.transform.localPosition = new Vector3(txtItemPrice.transform.localPosition.x - txtItemPrice.maxWidth - 10.0f - btnItemPriceIcon.width / 2.0f, itemPrice.y, itemPrice.z);
						// -----
					}
				}
				
				// 아이템 아이콘
				texItemIcon = new Texture();
				
				// The icon frame comes from the item's sprite sheet. If the sheet is missing, the
				// empty texture and the vectors from the previous row are used, because those
				// vectors are shared across iterations.
				GetResourceFileTexture(ref texItemIcon,
										tableElement.ItemInfo.IconPath,
										tableElement.ItemInfo.IconIndex,
										ref offsetVector, ref textureSizeVector, ref sizeVector);
				
				// ---------------
				btnItemIcon.SetUVs(new Rect(0f, 0f, 1f, 1f ));
				btnItemIcon.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, texItemIcon, offsetVector, textureSizeVector);
				btnItemIcon.SetSize(sizeVector.x, sizeVector.y);
			}
			
			// 구매 버튼
			btnBuy.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/buy_btn") as Texture);
			btnBuy.SetTextureByState(UIButton.CONTROL_STATE.DISABLED, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/buy_btn2") as Texture);
			btnBuy.SetSize(84, 83);
			
			
			// SoldOut
			btnSoldOutImage.SetTextureByState(UIButton.CONTROL_STATE.NORMAL, Resources.Load("Data-BuiltIn/EZGUI_IMAGE/SHOP_MAIN/soldout") as Texture);
			btnSoldOutImage.SetSize(149, 122);
			// Owned permanent items, characters and maps start sold out; for anything else the
			// overlay is transparent.
			ActiveShowSoldOut(btnSoldOutImage, GetFindForeverItemSlot(tableElement.UIID));
			
			// hot, new 아이콘
			ShowHotNewItemButton(btnHotNewIconImage, tableElement.ItemInfo);
			
			// 예외처리 탭 인벤토리 구매시에
			if (tableElement.UIID == 509000020u
				&& UserInventoryInfo.shared.GetCurrentTabCount() == 4)
			{
				// Item 509000020 is also shown sold out once the inventory has 4 tabs, the same
				// limit checked before buying it.
				ActiveShowSoldOut(btnSoldOutImage, true);
			}

			// Rows are appended in list order, so the row index equals the list index.
			scrollItems_.AddItem(_go);
		}
	}

	/// <summary>
	/// 아이템 추가 정보 표기 처리
	/// </summary>
	/// <returns></returns>
	private void CheckItemNoticeAppendFormat(BF2TableElement tableElement, SETextMesh_EZ notice)
	{
		// Only fishing line items change the notice: starting at argument 0 it receives
		// BreakPointCount and BreakPointRecover.
		enTABLE_EQUIP_SUB filterSub = tableElement.GetEquipSub();
		if ( filterSub == enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE)
		{
			notice.SetAppendFormatInTable(0, (tableElement as BF2TableElementEquip).BreakPointCount, (tableElement as BF2TableElementEquip).BreakPointRecover);
			return;
		}
	}
	
	
	/// <summary>
	/// Looks up the sprite sheet by name in sprite manager slot 0 and fills the ref outputs from
	/// frame index: UV offset and UV size, the original pixel size, and the texture page that holds
	/// the frame. If the sheet is not found, every output keeps the caller's value.
	/// </summary>
	private void GetResourceFileTexture(ref Texture tex, string resName, int index
											, ref Vector2 offset, ref Vector2 size, ref Vector2 Image)
	{
		SPRITE_DATA.SpriteData myData = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, resName));
		if (myData != null)
		{
		    SPRITE_DATA.SpriteInfo info = myData.GetSpriteInfo(index);

		    offset.Set(info.textureX_U, info.textureY_V);
		    size.Set(info.textureWidth_U, info.textureHeight_V);
		    Image.Set(info.originWidth, info.originHeight);
		    tex = myData.GetTexture(info.currentSprByTextureIdx);
		}
	}
	#endregion -------------------------------------------------------
	#endregion-----------------------Network response.
	/// <summary>
	/// 구매 아이템 처리
	/// </summary>
	/// <param name="result">Result.</param>
	private void BuyGoods_Result_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT result, object param1)
	{
		// Result callback of PacketHandler_BuyGoods.BuyGoods. It works on currentMainShopItem and
		// currentShopSlotIndex, so those must still describe the item the request was sent for.
		if (result == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			// Records requestBuy_BuyPrice, the full or discounted coin price stored before the
			// request, and saves it locally.
			UserUseCoinDataInfo.shared.SetUseCoinResult(requestBuy_BuyPrice);
			UserUseCoinDataInfo.shared.SaveToLocal();

			UserInventoryInfo.shared.CheckInventoryLastGainItemFoodUser(currentMainShopItem.UIID); // 캐릭터 먹이 구매 시 경고 팝업 발생용.
			
			// 할로윈 띠용
			if (currentMainShopItem.GetEquipSub() == enTABLE_EQUIP_SUB.MEMBERS)
			{
				// Characters whose UIID lies in the special range are remembered as the last
				// bought special angler, and that is saved.
				if (BF2Math.InRange((float)currentMainShopItem.UIID, (float)UserInventoryItemID.CHAR_SPECIAL_MIN, (float)UserInventoryItemID.CHAR_SPECIAL_MAX))
				{
					UserInventoryInfo.shared.LastBuyedHalloweenAngler = UserInventoryItemID.GetAnglerTypeByCharacterTableID(currentMainShopItem.UIID);
					UserInventoryInfo.shared.SaveToLocal();
				}
			}
			
			// 코인 메뉴 일때는 솔드 이미지 지워주지 않음.
			if (CategoryIndex != SHOP_TAB_INDEX.BANK)
			{
				// 무제한 아이템이 아니면 sold out image 보이기, 리스트 아이템이 지역 맵일 경우 sold out image 보이기
				if (currentMainShopItem.ItemInfo.IsSpendAble == false
					|| currentMainShopItem.GetEquipSub() == enTABLE_EQUIP_SUB.LOCAL_MAP
					|| (30201u == currentMainShopItem.UIID / 10000))
				{
					// Outside BANK, the bought row becomes sold out when the item cannot be spent,
					// is a local map, or its UIID divided by 10000 (integer division) is 30201.
					// Example: 302010045 / 10000 = 30201, so that row is marked.
					ActiveShowSoldOut(currentShopSlotIndex, true);
				}				
			}
			
			// 인벤토리 탭 구매 시 결과에 따라 sold out image 보이기
			if (currentMainShopItem.UIID == 509000020u)
			{
				// For item 509000020 the sold-out mark waits for the inventory's tab-max callback,
				// OnBuyInventoryMaxResult.
				UserInventoryInfo.shared.deleInventoryTabMaxBuying = new delegateEvent(OnBuyInventoryMaxResult);
			}
			
			SESoundManager.shared.PlayClip(enSoundType.GUI, (int)enGUI_CLIP.MONEY);
			
			bRecvBuyGoodsItemOK = true;
		}
		else
		{
			// 인벤토리 자리가 없을 시에
			if (UserInventoryInfo.shared.IsInvenFull())
			{
				// On failure, the message depends only on whether the inventory is full; the
				// result value itself is not shown.
				GUIGlobalDialog.Create_Confirm(null).Show(401060240);
			}
			else
			{
				GUIGlobalDialog.Create_Confirm(null).Show(401060290);
			}
		}
	}
	
	/// <summary>
	/// 인벤을 새로 사야할지 말지
	/// </summary>
	private void OnBuyInventoryMaxResult()
	{
		// Marks the remembered row only when its index is within the main list's count; -1 or an
		// index past the end is ignored.
		if (0 <= currentShopSlotIndex && currentShopSlotIndex < scrollShopEleItems.Count)
		{
			ActiveShowSoldOut(currentShopSlotIndex, true);
		}
	}
	///------------------------------Functions
	/// <summary>
	/// 프리미엄 구입.
	/// </summary>
	/// <returns></returns>
	private bool purchasePremium()
	{
		//로긴체크 시 caller 넘김. 로긴하지 않으면 구매도 금지 처리 -> 구글 인앱 환불 플패 처리에 있어 로긴은 필수.
		GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult_ForPremium);
		
		return true;
	}

	/// <summary>
	/// A failed login check buys nothing. On success, item 506020010 is converted to its store
	/// product id and bought.
	/// </summary>
	private void LoginCheckResult_ForPremium(bool bResult)
	{
		if (bResult)
		{
			string strGoogleID = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010);
			
			SEInAppPurchase.shared.purchaseItem(strGoogleID, 0);
		}
	}

	/// <summary>
	/// 유저가 Cancel 할 시 처리 내용.
	/// </summary>
	/// <returns></returns>
	private bool BuyPremiumPack_Cancel()
	{
		// Cancelling the offer sets the flag, so the BuyMainShopItemQuestion call that follows
		// skips the offer and shows the normal dialog for the selected item, without the gift
		// button.
		bNoticePremiumPack = true;
		BuyMainShopItemQuestion(false);	// 확인질문과 동일하던 버튼 처리.
		return true;
	}
	
	/// <summary>
	/// A positive priceResult is the discounted price from the coupon dialog; otherwise the table's
	/// BuyPrice is used. Either way the coin balance is checked first: with too few coins, the user
	/// is offered a switch to the BANK tab and false is returned without sending anything.
	/// </summary>
	private bool ProcessBuyGoods(BF2TableElement tableEle, uint couponID, int priceResult)
	{
		if (0 < priceResult)
		{
			if (UserProfileInfo.shared.GetCoin() < priceResult)
			{
				//구입하려는 가격이 유저 보유 가격 보다 높으면 구입 불가
				GUIGlobalDialog.Create_YesNo(BuyCoinMessageOK, null).Show(404070040);
				return false;
			}

			// Stored before the request so the result callback can record what was charged.
			// Example: a discounted priceResult of 700 stores 700, while priceResult 0 with
			// BuyPrice 1000 stores 1000.
			requestBuy_BuyPrice = priceResult;
			
			PacketHandler_BuyGoods.BuyGoods(tableEle.ItemInfo.GoodsCode
												, couponID
												, BuyGoods_Result_FromServer);
		}
		else
		{
			// This method is called only from BuyMainShopItem, which has already returned for
			// items without item info.
			if (tableEle.HasItemInfo == false)
			{
				return false;
			}

			//구입하려는 가격이 유저 보유 가격 보다 높으면 구입 불가
			if (UserProfileInfo.shared.GetCoin() < tableEle.ItemInfo.BuyPrice)
			{
				GUIGlobalDialog.Create_YesNo(BuyCoinMessageOK, null).Show(404070040);
				return false;
			}
			
			requestBuy_BuyPrice = tableEle.ItemInfo.BuyPrice;

			PacketHandler_BuyGoods.BuyGoods(tableEle.ItemInfo.GoodsCode
												, couponID
												, BuyGoods_Result_FromServer);
		}
		
		
		return true;
	}
	
	/// <summary>
	/// Resets isBuyCoin. The CategoryIndex setter calls this when it first activates the object, so
	/// a purchase flag from an earlier opening does not carry over.
	/// </summary>
	private void InitData()
	{
		isBuyCoin = false;
	}
	
	/// <summary>
	/// Only item 509000020 gets special handling: the tab is bought through
	/// UserInventoryInfo.BuyTab and the money labels refresh on success, while a full inventory or
	/// too few coins shows a dialog and returns false. Any other element returns true with nothing
	/// done.
	/// </summary>
	private bool ProcessETCItem(BF2TableElement tableEle)
	{
		if (tableEle.UIID == 509000020u)
		{
			BUY_ITEM_RESULT retBuyInventory = UserInventoryInfo.shared.BuyTab();
			if (retBuyInventory == BUY_ITEM_RESULT.SUCCESS)
			{
				RefreshCategoryMoneys();
			}
			else if (retBuyInventory == BUY_ITEM_RESULT.INVEN_FULL)
			{
				// 인벤토리가 가득 찼습니다.
				GUIGlobalDialog.Create_Confirm(null).Show(401070050);		
				return false;
			}
			else if (retBuyInventory == BUY_ITEM_RESULT.NOT_COIN)
			{
				// 코인 구입의 명령어
				GUIGlobalDialog.Create_YesNo(BuyCoinMessageOK, null).Show(404070040);		
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Refuses when coins are short or when the fish food count would pass 999. The food slot is
	/// the UIID's tens digit minus 1: UIID 512345630 gives 512345630 / 10 = 51234563, then % 10 =
	/// 3, so slot 2.
	/// </summary>
	private bool ProcessBuyFoodFish(BF2TableElement tableEle)
	{
		// 구입하려는 가격이 유저 보유 가격 보다 높으면 구입 불가
		if (UserProfileInfo.shared.GetCoin() < tableEle.ItemInfo.BuyPrice)
		{
			BuyCoinMessage();
			return false;
		}
		
		/* -------------------------------------------------- */
		AquariumData aquariumData = UserAquariumInfo.MyShared().GetAquariumData();		
		// 십의 자리 값으로 어종 먹이 인덱스를 구한다.
		int iFishTag =  (int)(tableEle.UIID / 10) % 10 - 1;
		
		// 어류 먹이 최대치를 넘어갈때
		if ( aquariumData.GetFishFoodInfoByIndex(iFishTag).count + tableEle.ItemInfo.Count > 999)
		{
			// Example: 990 already held plus a pack of 20 gives 1010, which is more than 999, so
			// the limit dialog appears.
			GUIGlobalDialog.Create_Confirm(null).Show(404060120);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Maps six character UIIDs to angler values and buys through UserInventoryInfo.BuyCharacter.
	/// Any other UIID leaves rst false and so also ends in the coin dialog.
	/// </summary>
	private bool ProcessBuyMembersItem(BF2TableElement tableEle)
	{
		// 앵글러 캐릭터일 경우
		bool rst = false;
		
		if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_ARIEL)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.ARIEL);
		}
		else if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_JOE)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.JOE);
		}
		else if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_BRENDAN)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.BRANDEN);
		}
		else if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_ARIEL_HALLOWEEN)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.ARIEL_HALLOWEEN);
		}
		else if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_JOE_HALLOWEEN)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.JOE_HALLOWEEN);
		}
		else if (tableEle.UIID == (uint)UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN)
		{
			rst = UserInventoryInfo.shared.BuyCharacter(enANGLER.BRANDEN_HALLOWEEN);
		}
		
		if (rst)
		{
			RefreshCategoryMoneys();
			
			// NPC 캐릭터를 구매 하였습니다.
			if (tableEle.ItemInfo != null)
			{
				// String element 405060040 is formatted with the item's name as argument 0 and
				// shown under that same id.
				string notice = BF2Table.shared.GetElement_STRING(405060040).AppendFormat(0, tableEle.ItemInfo.EleStrName.GetString());
				GUIGlobalDialog.Create_Confirm(null).Show(405060040, notice);
			}
		}
		else
		{
			//캐릭터 구매 실패하였습니다.
			BuyCoinMessage();
		}
		
		return rst;
	}

	// 앱스토어 팝업 닫히면 호출됨.
	public void InAppPurchaseCompleteDelegate(BF2TableElementEquip tableIapItem)
	{
		// A null item leaves isBuyCoin unchanged. Any completed item sets it, and OnExit passes it
		// on to exitProcess.
		if (tableIapItem != null)
		{
			isBuyCoin = true;
		}
	}
	
	private bool ProcessBuyBankItem(BF2TableElement tableEle, uint temp, int priceResult)
	{
		// Bank items are bought through the store, using the UIID converted to a store product id.
		string strGoogleID = UserInAppPurchaseInfo.ConvertTableIDToIapID(tableEle.UIID);
		SEInAppPurchase.shared.purchaseItem(strGoogleID, 0);
		
		return true;
	}
	
	// 가지고 있는 인벤토리가 꽉찼는데, 탭을 다른 거 표시하려 할때
	private void BuyTabMessage()
	{
		// Choosing YES on this dialog buys an inventory tab through BuyTabProcess.
		GUIGlobalDialog.Create_YesNo(BuyTabProcess, null).Show(401070050);
	}
	
	private bool BuyTabProcess()
	{
		// Only NOT_COIN leads to a follow-up dialog; every other result ends here silently.
		if (UserInventoryInfo.shared.BuyTab() == BUY_ITEM_RESULT.NOT_COIN)
		{
			BuyCoinMessage();
		}
		
		return true;
	}
	
	private void BuyCoinMessage()
	{
		GUIGlobalDialog.Create_YesNo(BuyCoinMessageOK, null).Show(404070040);
	}
	
	private bool BuyCoinMessageOK()
	{
		// Setting the tab runs the whole CategoryIndex setter, which loads BANK's first allowed
		// sub folder.
		CategoryIndex = SHOP_TAB_INDEX.BANK;
		return true;
	}
	
	private bool BuyTitaniumMessageOK()
	{
		// After switching to BANK, this selects TITANIUM and loads its list, so the user lands on
		// titanium rather than coins.
		CategoryIndex = SHOP_TAB_INDEX.BANK;
		OnSubTitanium();
		return true;
	}
	
	/// <summary>
	/// The scroll lists invoke these row-select handlers by name. Each pairs its list with the
	/// element list that has the same row order.
	/// </summary>
	private void OnClickShopElement()
	{
		ClickedBuyItem(scrollShopEleItems, listEleItems);
	}

	private void OnscrollShopHotItems()
	{
		ClickedBuyItem(scrollShopHotItems, listHotItems);
	}
	
	private void OnscrollShopNewItems()
	{
		ClickedBuyItem(scrollShopNewItems, listNewItems);
	}

	/*---------------------------------------------*/
	/* 스크롤 안에서 선택된 버튼의 동작            */
	/*---------------------------------------------*/
	private void ClickedBuyItem(UIScrollList list, List<BF2TableElement> tableEleBuyItem)
	{
		// LastClickedControl is the control inside the row. Its parent holds the
		// UIListItemContainer whose Index is the row number used to find the element. Clicks on
		// anything other than BuyBtn are ignored.
		IUIObject btn = list.LastClickedControl;

		int selectedIndex = ((UIListItemContainer)btn.transform.parent.GetComponent(typeof(UIListItemContainer))).Index;
		
		if (btn.name == "BuyBtn")
		{
			BF2TableElement tableEle = tableEleBuyItem[selectedIndex];

			currentShopSlotIndex = selectedIndex;
			currentMainShopItem = tableEle;

			// COIN_PURCHASE items go to the store in BuyMainShopItem, and all others go through
			// ProcessBuyGoods. The same flag also blocks coupons and adds the gift button in the
			// question dialog.
			bBuyCoinSubFolderID = (tableEle.GetKind() == enTABLE_EQUIP_KIND.COIN_PURCHASE);
			BuyMainShopItemMessage(bBuyCoinSubFolderID); // 우선 구입 질문을 준 후에 데이터에서 확인.

			PlayMenuSound();
		}
	}

	/// <summary>
	/// Screens the selected item before any purchase dialog. A paid item 506020010 on the App
	/// Store, an owned permanent item, or a full tab count stops with a notice, and titanium-only
	/// items get the titanium dialog. Otherwise a coupon dialog appears when an eligible coupon
	/// exists and the item is not a fish-coin purchase; if not, the gift dialog or the normal
	/// question follows.
	/// </summary>
	private void BuyMainShopItemMessage(bool bBuyMainShopItem_FishCoin) // true(광고 물고기 구입)
	{
		// 아이템의 정보가 있는지 확인.
		if (currentMainShopItem != null && currentMainShopItem.HasItemInfo)
		{
			if (UserProfileInfo.shared.IsPaid && currentMainShopItem.UIID == 506020010 && BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE)
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060050);//프리미엄 회원이십니다.
				return;
			}
			
			/** 무제한 아이템 소지 체크 */
			if (GetFindForeverItemSlot(currentMainShopItem.UIID)
				||
				(currentMainShopItem.UIID == 509000020u
				&& UserInventoryInfo.shared.GetCurrentTabCount() == 4))
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060050);
				return;
			}
			
			// 타이타늄으로 사는 경우
			if (currentMainShopItem.ItemInfo.BuyTitanium > 0
				&& currentMainShopItem.ItemInfo.BuyPrice <= 0)
			{
				// Titanium is used only when the item has no coin price at all.
				BuyMainShopItemQuestion_UseTitanium();
				return;
			}
			
			/* -------------------------------------------------- */
			// 어류 구입할 경우에는 할인 쿠폰 적용 금지
			currentCouponHighPersentInvenItem = UserInventoryInfo.shared.GetCouponHighPersentInvenItem(true);
			// The coupon is looked up before this check and kept in
			// currentCouponHighPersentInvenItem. It counts only when its id is also an equipment
			// element in the table.
			if (currentCouponHighPersentInvenItem != null 			// 할인 쿠폰이 있는지 확인
				&& bBuyMainShopItem_FishCoin == false 				// 광고 물고기는 할인 안됨.
				&& BF2Table.shared.GetElement_EQUIP(currentCouponHighPersentInvenItem.GetID()) != null) // 할인 쿠폰 사용
			{
				// The coupon dialog receives the full BuyPrice and calls back with the discounted
				// price and coupon id, with no coupon, or with cancel.
				GUIGlobalDisCountCoupon.Show(
					currentMainShopItem.ItemInfo.BuyPrice,
					BuyMainShopItemOK_UseCoupon, 
					BuyMainShopItemOK_NoCoupon,
					BuyMainShopItemNO);
			}
			else
			{
				// The gift route is taken only when no coupon dialog is shown.
				if (bGiftFriend_FishCoin)
				{
					BuyMainShop_GiftFishCoin();
				}
				else
				{
					BuyMainShopItemQuestion(bBuyMainShopItem_FishCoin);
				}
			}
		}
	}
	
	/// <summary>
	/// Gift dialog: NEUTRAL opens the name check for strGiftReciver, and NO does nothing.
	/// </summary>
	private void BuyMainShop_GiftFishCoin()
	{
		// --버튼
		GUIGlobalDialog dlg = GUIGlobalDialog.Create();
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, GiftMainShopItemAutoOK, 401010010);
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, BuyMainShopItemNO, 401010020);
		string argStr = BF2Table.shared.GetElement_STRING(405070010).AppendFormat(0, currentMainShopItem.ItemInfo.EleStrName.GetString());
		dlg.Show(405070010, argStr);
	}
	
	// 질문 펑션
	private void BuyMainShopItemQuestion(bool buyFishCoin) // 광고물고기 구입인가
	{
		// For item 301010030, unless the offer was just cancelled, the premium offer with its
		// store price is shown instead. YES starts the premium purchase, and NO comes back here
		// with the flag set.
		if (currentMainShopItem.UIID == 301010030
			&& bNoticePremiumPack == false)
		{
			string strGoogleID = UserInAppPurchaseInfo.ConvertTableIDToIapID(506020010);
			string price = UserInAppPurchaseInfo.GetPrice(strGoogleID);
			
			string argStr = BF2Table.shared.GetElement_STRING(402070070).AppendFormat(0, price);
			
			// 첫 화면 공지 후 메세지 제거를 위한 flag 설정
			GUIGlobalDialog.Create_YesNo(purchasePremium, BuyPremiumPack_Cancel).Show(402070070, argStr);
			return;
		}
		
		// Reached only for a normal dialog, so the gift state and the offer flag are reset here
		// and a later purchase starts clean.
		bNoticePremiumPack = false;
		bGiftFriend_FishCoin = false;
		strGiftReciver = string.Empty;
		
		GUIGlobalDialog dlg = GUIGlobalDialog.Create();

		// Item 506020010 gets a YES button only when the profile is not paid, so a paid user sees
		// only the gift or NO buttons.
		if (currentMainShopItem.UIID == 506020010)
		{
			if (UserProfileInfo.shared.IsPaid == false)
			{
				dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, BuyMainShopItemOK_NoCoupon, 401010010);
			}
		}
		
		else
		{
			dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, BuyMainShopItemOK_NoCoupon, 401010010);
		}

		// Fish-coin purchases add a gift button, except for item 506020010 on the App Store.
		if (buyFishCoin)
		{
		    //iOS의 경우 선물 메뉴 비활성 처리(현재 버전 선물 미지원)
			if (!(currentMainShopItem.UIID == 506020010 && BF2Global.serviceMarket == enSERVICE_MARKET.APPSTORE))
			{
				// NEUTRAL 버튼임.
				dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, GiftMainShopItemOK, 401010150);
			}
		}
		
		// NO closes the dialog without action. The item name fills argument 0 of the prompt.
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, BuyMainShopItemNO, 401010020);
		string argStr2 = BF2Table.shared.GetElement_STRING(405070010).AppendFormat(0, currentMainShopItem.ItemInfo.EleStrName.GetString());
		dlg.Show(405070010, argStr2);
	}
	
	private void BuyMainShopItemQuestion_UseTitanium()
	{
		GUIGlobalDialog dlg = GUIGlobalDialog.Create();
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, BuyMainShopItemOK_UseTitanium, 401010010);
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, BuyMainShopItemNO, 401010020);
		string argStr = BF2Table.shared.GetElement_STRING(405070010).AppendFormat(0, currentMainShopItem.ItemInfo.EleStrName.GetString());
		dlg.Show(405070010, argStr);
	}
	
	/// <summary>
	/// Shared end point of the YES and coupon paths. couponID 0 and priceResult 0 mean no coupon
	/// and full price.
	/// </summary>
	private void BuyMainShopItem(uint couponID, int priceResult)
	{
		if (currentMainShopItem == null)
		{
			return;
		}

		/** 무제한 아이템 소지 체크 */
		if (currentMainShopItem.UIID == 509000020u
				&& UserInventoryInfo.shared.GetCurrentTabCount() == 4)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(405060050);
			return;
		}

		if (currentMainShopItem.HasItemInfo == false)
		{
			return;
		}
		
		//	뱅크에서 구입 중인 경우	
		if (bBuyCoinSubFolderID)
		{
			// Bank items go to the store; all others are charged in coins by ProcessBuyGoods.
			ProcessBuyBankItem(currentMainShopItem, couponID, priceResult);
		}
		else
		{
			ProcessBuyGoods(currentMainShopItem, couponID, priceResult);
		}
	}

	/// <summary>
	/// 해당 아이템을 타이타늄으로 구입
	/// </summary>
	private bool BuyMainShopItemOK_UseTitanium()
	{
		// Every exit returns true, so the dialog gets the same result whether or not a request was
		// sent.
		if (currentMainShopItem == null)
		{
			return true;
		}

		/** 무제한 아이템 소지 체크 */
		if (currentMainShopItem.UIID == 509000020u
				&& UserInventoryInfo.shared.GetCurrentTabCount() == 4)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(405060050);
			return true;
		}
		
		if (currentMainShopItem.HasItemInfo == false)
		{
			return true;
		}
		
		// With too little titanium, the user is offered a jump to the BANK titanium list instead
		// of a request being sent.
		if (UserProfileInfo.shared.GetTitanium() < currentMainShopItem.ItemInfo.BuyTitanium)
		{
			GUIGlobalDialog.Create_YesNo(BuyTitaniumMessageOK, null).Show(401070315);
			return true;
		}
		
		// The goods request carries coupon id 0, and the titanium amount is stored before it is
		// sent.
		requestBuy_BuyTitanium = currentMainShopItem.ItemInfo.BuyTitanium;
		PacketHandler_BuyGoods.BuyGoods(currentMainShopItem.ItemInfo.GoodsCode, 0, BuyGoods_Result_FromServer);
		return true;
	}
	
	/// <summary>
	/// YES handler: full price, no coupon.
	/// </summary>
	private bool BuyMainShopItemOK_NoCoupon()
	{
		BuyMainShopItem(0, 0);
		return true;
	}
	
	
	/// <summary>
	/// Coupon dialog callback: forwards the discounted price and the coupon id.
	/// </summary>
	private bool BuyMainShopItemOK_UseCoupon(int discountApplyResultPrice, uint couponID)
	{
		BuyMainShopItem(couponID, discountApplyResultPrice);
		return true;
	}
	
	/// <summary>
	/// 선물하기 질문.
	/// </summary>
	/// <returns></returns>
	private bool GiftUserNickNameQuestion()
	{
		// Request, from the base handler, calls requestSend_NicknameCheck with the connection
		// state.
		Request(requestSend_NicknameCheck);
		return true;
	}
	
	/// <summary>
	/// 사용자의 입력 받기.
	/// </summary>
	/// <param name="strNickName"></param>
	private void GiftUser_NickNameInput(string strNickName)
	{
		// An empty name is stored, but no check is sent, so the gift flow stops there.
		strGiftReciver = strNickName;
		if (strNickName.Length > 0)
		{
			Request(requestSend_NicknameCheck);
		}
	}
	
	/// <summary>
	/// 닉네임 체크 요청
	/// </summary>
	/// <returns></returns>
	private bool requestSend_NicknameCheck(bool bConnect)
	{
		// When connected, registers the wait for CHECK_NICKNAME and sends strGiftReciver, and
		// ServerEventHandler handles the reply. When not connected, a retry dialog is opened with
		// this same method and false is returned.
		if (bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.CHECK_NICKNAME);
			BFProxyServer.shared.Server.CheckNickname(strGiftReciver);
		}
		else
		{
			OpenRetryDialog(requestSend_NicknameCheck, null);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 선물하기는 예를 눌렀다.
	/// </summary>
	/// <returns></returns>
	private bool GiftMainShopItemOK()
	{
		// Opens nickname input in gift mode with an empty default; the entered name goes to
		// GiftUser_NickNameInput.
		GUIGlobalNickNameInput.TryInput(GiftUser_NickNameInput, string.Empty, enNICKNAME_INPUT_TYPE.GIFT);
		return true;
	}

	/// <summary>
	/// 그냥 선물함.
	/// </summary>
	/// <returns></returns>
	private bool GiftMainShopItemAutoOK()
	{
		// 선물하기 실행.
		GUIGlobalNameCheckDialog.Create(strGiftReciver, GiftUserNickNameQuestion, null, enNICKNAME_INPUT_TYPE.GIFT);
		return true;
	}

	/// <summary>
	/// 아이템 구입창 실행 필요 없음.
	/// </summary>
	/// <returns></returns>
	private bool BuyMainShopItemNO()
	{
		return true;
	}

	//======================================================
	// @brief		카테고리 내에 머니표시들 갱신
	//======================================================
	public void RefreshCategoryMoneys()
	{
		// The labels are set before repositioning because the layout reads their rendered widths.
		SetMyCoin(UserProfileInfo.shared.GetCoin());
		SetMyTitanium();
		
		AdjustCoinTitaniumPosition();
	}

	public void UseCoinFromCategory(int usePrice)
	{
		// Deducts coins locally through the profile and redraws the labels. No server request is
		// made here.
		UserProfileInfo.shared.UseCoin(usePrice);
		RefreshCategoryMoneys();
	}
	
	/// <summary>
	/// Lays out the money display leftwards from the titanium text's right edge: titanium icon,
	/// then coin text, then coin icon. Example with titanium text 40 wide and coin text 60 wide:
	/// the icon goes to 436 - 40 - 28 = 368, the coin text's right edge to 368 - 32 - 4 = 332, and
	/// the coin icon to 332 - 60 - 28 = 244.
	/// </summary>
	private void AdjustCoinTitaniumPosition()
	{
		Vector3 pos = txtMyTitanium.transform.localPosition;
		sprMyTitanium.transform.localPosition = new Vector3(pos.x - txtMyTitanium.GetSize().x - 28.0f, pos.y, pos.z);
		pos = sprMyTitanium.transform.localPosition;
		txtMyCoin.transform.localPosition = new Vector3(pos.x - sprMyTitanium.width - 4.0f, pos.y, pos.z);
		
		pos = txtMyCoin.transform.localPosition;
		sprMyCoin.transform.localPosition = new Vector3(pos.x - txtMyCoin.GetSize().x - 28.0f, pos.y, pos.z);
	}

	/// <summary>
	/// 초기화 - 메인상점 메뉴 정보, 목록 생성.
	/// </summary>
	/// <param name="itemType"></param>
	public void SetCategoryOption(params SHOP_TAB_INDEX[] itemType)
	{
		// Hides everything, then shows each requested tab and all of its sub folder buttons. NONE
		// or any tab without an entry would throw at the dictionary indexer.
		ClearAllElements();
		
		foreach(SHOP_TAB_INDEX type in itemType)
		{
			ActiveTabElement(type, true);
			
			// 폴더에 따라 불켜주기.
			foreach (SHOP_CATEGORY_TAB_ID subFolderID in dicShopTabIndex_TableFolder[type])
			{
				ActiveSubFolderElement(subFolderID, true);	
			}
		}
		
		// Restacks after activation, because the layout counts active tabs.
		AdjustRadioButtonPosition();
	}

	public void SetCategoryOptionAll()
	{
		// Every SHOP_CATEGORY_TAB_ID value must be a key of dicTableFolder_ShopTabIndex, or the
		// indexer throws. Nothing is cleared first, so this only adds.
		foreach (SHOP_CATEGORY_TAB_ID subFolderID in System.Enum.GetValues(typeof(SHOP_CATEGORY_TAB_ID)))
		{
			ActiveTabElement(dicTableFolder_ShopTabIndex[subFolderID], true);
			ActiveSubFolderElement(subFolderID, true);
		}
		AdjustRadioButtonPosition();
	}
	
	public void ClearAllElements()
	{
		// Iterates every enum value; tabs that ActiveTabElement's switch does not handle, such as
		// NONE, are skipped there.
		foreach (SHOP_TAB_INDEX tabType in System.Enum.GetValues(typeof(SHOP_TAB_INDEX)))
		{
			ActiveTabElement(tabType, false);
		}
		
		foreach (SHOP_CATEGORY_TAB_ID subFolderID in System.Enum.GetValues(typeof(SHOP_CATEGORY_TAB_ID)))
		{
			ActiveSubFolderElement(subFolderID, false);
		}
	}
	
	/// <summary>
	/// Only activates or deactivates the radio object; AdjustRadioButtonPosition takes care of
	/// positions.
	/// </summary>
	private void ActiveTabElement(SHOP_TAB_INDEX tab, bool active)
	{
		switch (tab)
		{
			case SHOP_TAB_INDEX.ITEM:
				{
					radioItem.gameObject.SetActive(active);
				}
				break;
				
			case SHOP_TAB_INDEX.MAP:
				{
					radioMap.gameObject.SetActive(active);
				}
				break;
				
			case SHOP_TAB_INDEX.MEMBERS:
				{
					radioMembers.gameObject.SetActive(active);
				}
				break;
				
			case SHOP_TAB_INDEX.BANK:
				{
					radioBank.gameObject.SetActive(active);                    
				}
				break;
				
			case SHOP_TAB_INDEX.AQUARIUM:
				{
					radioAquarium.gameObject.SetActive(active);       
				}
				break;
		}
	}
	
	/// <summary>
	/// Shows or hides one sub folder button; values outside the switch do nothing.
	/// </summary>
	public void ActiveSubFolderElement(SHOP_CATEGORY_TAB_ID folderID, bool bActive)
	{
		switch(folderID)
		{
			case SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE:	// 기타 아이템 - 낚시대
				aniSubItemFishingPole.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.ITEM_FLOAT:	// 기타 아이템 - 찌 
				aniSubItemFloat.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.ITEM_REEL:	// 기타 아이템 - 릴
				aniSubItemReel.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.ITEM_LURE:	// 기타 아이템 - 루어
				aniSubItemLure.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE:	// 기타 아이템 - 낚시줄
				aniSubItemFishingLine.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD:	// 기타 아이템 - 참마루
				aniSubItemCharmWood.SetActive(bActive);
				break;
				
			case SHOP_CATEGORY_TAB_ID.MAP:	// 탐험맵 메인
				aniSubMap.SetActive(bActive);
				break;
				
			case SHOP_CATEGORY_TAB_ID.GUIDE: // 탐험맵 가이드
				aniSubGuide.SetActive(bActive);
				break;
				
			case SHOP_CATEGORY_TAB_ID.FEATHER: // 탐험맵 깃털
				aniSubFeather.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.CHARACTER:	// 캐릭터
				aniSubMembers.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.FOODUSER:	// 캐릭터 - 먹이
				aniSubFoodUser.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.FOODFISH:	// 캐릭터 - 어종 먹이
				aniSubFoodFish.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.AQUARIUM:	// 수족관
				aniSubAquarium.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.COIN:	// 뱅크 - 코인
				aniSubCoin.SetActive(bActive);
				break;

			case SHOP_CATEGORY_TAB_ID.TITANIUM:	// 뱅크 - 타이타늄
				aniSubTitanium.SetActive(bActive);
				break;
				
			case SHOP_CATEGORY_TAB_ID.ITEM_GLOVES:	// 장갑
				aniSubGloves.SetActive(bActive);
				break;	
				
			case SHOP_CATEGORY_TAB_ID.ITEM_SHOES:	// 신발
				aniSubShoes.SetActive(bActive);
				break;	
		}
	}

	/// <summary>
	/// 각 tab의 라디오버튼 값에 대해 control
	/// </summary>
	/// <param name="tab"></param>
	public void ControlStateTabElement(SHOP_TAB_INDEX tab)
	{
		// 라디오 버튼 컨트롤 - Tab 별 
		foreach(UIRadioBtn radio in dicShopTabIndexRadioBtn.Values)
		{
			// Radio exclusivity is done by hand: every tab goes False, then the chosen one goes
			// True.
			radio.SetControlState(UIRadioBtn.CONTROL_STATE.False);
		}
		
		if (dicShopTabIndexRadioBtn.ContainsKey(tab))
		{
			dicShopTabIndexRadioBtn[tab].SetControlState(UIRadioBtn.CONTROL_STATE.True);
		}
		
		// 라디오 버튼 컨트롤 - Sub폴더 카테고리 별
		foreach (AnimationPlayRadioBtn anim in dicSubFolderAni.Values)
		{
			// All sub folder buttons are hidden first and then only the chosen tab's buttons are
			// shown, so switching tabs swaps the whole row.
			if (anim == null || anim.HasAni() == false)
				continue;
			
			anim.SetActive(false);
		}
		
		// NONE has no entry, so while the hot or new list is shown no sub folder button stays
		// visible. Otherwise element 0 of the tab's array is switched on; listSubFolderID is not
		// consulted here.
		if (dicShopTabIndex_TableFolder.ContainsKey(tab))
		{
			foreach (SHOP_CATEGORY_TAB_ID subFolder in dicShopTabIndex_TableFolder[tab])
			{
				CheckExceptionActiveRadioButton(subFolder);
			}
		
			// 첫번째 값으로 설정
			dicSubFolderAni[dicShopTabIndex_TableFolder[tab][0]].SetTrue();
		}
	}

	/// <summary>
	/// Moves the highlight among the current tab's buttons. A request for the sub folder already
	/// selected returns at once, though the OnSub handlers still reload the list. categoryIndex
	/// must be a real tab, because dicShopTabIndex_TableFolder has no NONE key.
	/// </summary>
	public void ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID subFolder)
	{
		// 현재 서브폴더 클릭 시
		if (currentShopSubFolderID == subFolder)
		{
			return;
		}

		foreach (SHOP_CATEGORY_TAB_ID subFolderID in dicShopTabIndex_TableFolder[categoryIndex])
		{
			if (dicSubFolderAni[subFolderID] != null && dicSubFolderAni[subFolderID].HasAni())
			{
				dicSubFolderAni[subFolderID].SetFalse();
			}
		}

		dicSubFolderAni[subFolder].SetTrue();

		// Recorded after the buttons change, so the next call can detect a repeat.
		currentShopSubFolderID = subFolder;
	}
	/// <summary>
	/// Setting this always reruns the whole tab switch, even when the value is unchanged.
	/// </summary>
	public SHOP_TAB_INDEX CategoryIndex
	{
		get
		{
			return categoryIndex;
		}
		set
		{
			categoryIndex = value;
			
			// Money labels, radio theme and market setup come first, so the tab is styled before
			// its list loads.
			SetShopItemList();
			
			// 라디오 버튼 값 변경
			ControlStateTabElement(categoryIndex);
			
			// 테이블 설정 - 최초에는 ItemType를 받아 기본 폴더 가져옴
			if (dicShopTabIndex_TableFolder.ContainsKey(categoryIndex))
			{
				// Opens the first sub folder in the tab's array that the factory allowed. Example:
				// BANK with both COIN and TITANIUM allowed opens COIN; with only TITANIUM allowed
				// it opens TITANIUM.
				foreach (SHOP_CATEGORY_TAB_ID subFolder in dicShopTabIndex_TableFolder[categoryIndex])
				{
					if (listSubFolderID.Contains(subFolder))
					{
						currentShopSubFolderID = subFolder;
						ChangeScrollTable(currentShopSubFolderID);
						break;
					}
				}
			}
			
			// ------------------
			// - 코인 구입 버튼
			if (sprRefreshPaid != null)
			{
				// The restore button is shown only on the BANK tab.
				if (categoryIndex == SHOP_TAB_INDEX.BANK)
				{
					sprRefreshPaid.Active();
				}
				else
				{
					sprRefreshPaid.InActive();
				}
			}

			// ------- 최초 생성을 위해 가동 순서 변경.
			if (gameObject.activeSelf == false)
			{
				// The object is activated here on the first assignment after the factory hid it,
				// and isBuyCoin is reset at the same time.
				gameObject.SetActive(true);
				InitData();
			}
			
			PlayMenuSound();
		}
	}

	/// <summary>
	/// Shows the sub folder button in its off state, except the AQUARIUM button when the shop is
	/// opened over the aquarium scene.
	/// </summary>
	private void CheckExceptionActiveRadioButton(SHOP_CATEGORY_TAB_ID subFolderID)
	{
		// 아쿠아리움일 경우 (옆에서 보는 뷰포트를 가린다.)
		if (subFolderID == SHOP_CATEGORY_TAB_ID.AQUARIUM && bDontCreateAquarium == true)
		{
			return;
		}
		
		dicSubFolderAni[subFolderID].SetActive(true);					// - 뮤우트 클릭 방지
		dicSubFolderAni[subFolderID].SetFalse();
	}

	/// <summary>
	/// 서브폴더 클릭 시 라디오버튼 값 변경
	/// </summary>
	public void OnSubItemFishingPole()
	{
		// Each sub folder handler moves the highlight, reloads the list for that folder and plays
		// the button sound. The handlers below repeat this pattern.
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_POLE);
		PlayMenuSound();
	}
	
	public void OnSubItemFloat()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_FLOAT);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_FLOAT);
		PlayMenuSound();
	}
	
	public void OnSubItemReel()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_REEL);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_REEL);
		PlayMenuSound();
	}
	
	public void OnSubItemLure()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_LURE);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_LURE);
		PlayMenuSound();
	}
	
	public void OnSubItemFishingLine()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_FISHING_LINE);
		PlayMenuSound();
	}
	
	public void OnSubItemCharmWood()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_CHARMWOOD);
		PlayMenuSound();
	}
	
	public void OnSubMap()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.MAP);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.MAP);
		PlayMenuSound();
	}
	
	public void OnSubGuide()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.GUIDE);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.GUIDE);
		PlayMenuSound();
	}
	
	public void OnSubFeather()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.FEATHER);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.FEATHER);
		PlayMenuSound();
	}

	public void OnSubMembers()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.CHARACTER);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.CHARACTER);
		PlayMenuSound();
	}
	
	public void OnSubFoodUser()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.FOODUSER);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.FOODUSER);
		PlayMenuSound();
	}
	
	public void OnSubFoodFish()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.FOODFISH);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.FOODFISH);
		PlayMenuSound();
	}

	/// <summary>
	/// 가이딩 시스템용으로 변경한다.
	/// </summary>
	public void OnSubAquarium()
	{
		// Asks before leaving for the aquarium scene. The highlight moves to AQUARIUM while the
		// dialog is open, and NO moves it to FOODFISH.
		BF2Sound.PlayButtonPush();
		GUIGlobalDialog.Create_YesNo(OnAquariumOK, OnAquariumNO).Show(405070030);		
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.AQUARIUM);
	}
	
	public void OnSubCoin()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.COIN);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.COIN);
		PlayMenuSound();
	}
	
	public void OnSubTitanium()
	{
		// BuyTitaniumMessageOK also uses this handler after switching to BANK.
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.TITANIUM);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.TITANIUM);
		PlayMenuSound();
	}
	
	public void OnSubForeverJURASSICMap()
	{

	}
	
	public void OnSubGloves()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_GLOVES);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_GLOVES);
		PlayMenuSound();
	}
	
	public void OnSubShoes()
	{
		ControlStateSubFolderElement(SHOP_CATEGORY_TAB_ID.ITEM_SHOES);
		ChangeScrollTable(SHOP_CATEGORY_TAB_ID.ITEM_SHOES);
		PlayMenuSound();
	}
	
	/// <summary>
	/// new, hot 이미지
	/// </summary>
	private void OnNewItems()
	{
		// Empties the main list and its element list together so no stale row can be bought, then
		// sets CategoryIndex to NONE, which leaves no tab highlighted and no sub folder buttons
		// visible.
		scrollShopEleItems.ClearList(true);
		listEleItems.Clear();
		CategoryIndex = SHOP_TAB_INDEX.NONE;
		
		aniHotItems.SetFalse();
		aniNewItems.SetTrue();
		
		// Shown after the setter runs; with NONE the setter does not call ChangeScrollTable, which
		// would hide both lists.
		scrollShopHotItems.gameObject.SetActive(false);
		scrollShopNewItems.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Mirrors OnNewItems, with the hot list shown instead.
	/// </summary>
	private void OnHotItems()
	{
		scrollShopEleItems.ClearList(true);
		listEleItems.Clear();
		CategoryIndex = SHOP_TAB_INDEX.NONE;

		aniHotItems.SetTrue();
		aniNewItems.SetFalse();
		
		scrollShopHotItems.gameObject.SetActive(true);
		scrollShopNewItems.gameObject.SetActive(false);
	}
	
	public enum HOTNEW_FLAG{
		NONE = 0,
		NEW,
		HOT,
	}
}

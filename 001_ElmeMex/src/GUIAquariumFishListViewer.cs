/*
 * Shows a popup that lists the fish in one of three aquariums and sells the ones the player ticks.
 * GUIAquariumFishContainer builds one scroll row per caught fish: a check box, a state sprite, the
 * name and the stars. Show builds the panels, tabs and scroll, then scales the popup up from zero.
 * A tab touch reloads the rows from UserAquariumInfo, and a row touch toggles its index in
 * listSelectedFishs. The sell button sends one server request per selected fish, and once every
 * reply succeeds ProcessSellFishList removes those fish. OnExit leaves static image mode, and
 * UnSetStaticImageModeComplete destroys the viewer.
 */
using System.Collections.Generic;

using UnityEngine;
using ElmeMex.Game.BigFish2;

#region AquariumFishContainer
/// <summary>
/// If the fish ID is missing from the fish table, nothing is created, and the null checks in
/// SetZTest and CheckBoundaryRectListItemAll make those methods do nothing.
/// </summary>
public class GUIAquariumFishContainer : ScrollData
{
	public PlayObjectPanel parentObjectPanel;
	
	public SpritePlay sprCheckButton;
	public SpritePlay sprCheckButton_Mark;
	
	public SpritePlay sprFishState;
	
	public SETextMesh_Play txtFishName;
	/// <summary>
	/// Key into the aquarium's dicCatchedFishInfo, and the value sent with the sell request.
	/// </summary>
	public ulong fishSN;
	
	public AnimationPlay[] aniStar;
	
	public GUIAquariumFishContainer(PlayObjectBase parentBase, CatchedFishInfo catchedFish)
		: base()
	{
		this.parentObjectPanel = PlayObjectPanel.CreatePanel(parentBase);

		stUserFishInfo fishInfo = catchedFish.userFishInfo;
		
		BF2TableElementFish fish = BF2Table.shared.GetElement_FISH(fishInfo.fishID);
		if (null != fish)
		{
			this.sprCheckButton = SpritePlay.CreateSpritePlay(this.parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 3);
			this.sprCheckButton.SetPosition(26, 28);
			
			this.sprCheckButton_Mark = SpritePlay.CreateSpritePlay(this.parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2);
			this.sprCheckButton_Mark.SetPosition(26, 28);
			// The mark starts hidden and is shown while the row is selected.
			this.sprCheckButton_Mark.InActive();
			
			// The fish state value picks the sprite frame.
			this.sprFishState = SpritePlay.CreateSpritePlay(this.parentObjectPanel, BF2FilePath.AQUARIUM + "FISH_SPRITE_STATE.ISP", (int)(catchedFish.GetFishState()));
			this.sprFishState.SetPosition(86, 28);
			
			if (fish.IsGoldenFish())
			{
				this.txtFishName = SETextMesh_Play.CreateTextMeshPlay(this.parentObjectPanel, 401050015); // 전설
			}
			else
			{
				this.txtFishName = SETextMesh_Play.CreateTextMeshPlay(this.parentObjectPanel, 401050010);
			}
			
			// Only the first line of the table name is shown.
			string[] str_t = fish.GetElementStrName().GetString().Split("\n"[0]);
			this.txtFishName.textMesh.SetText(str_t[0]); // 뒤에 또박또박 추가되어 있음.. 일단 희망사항이 이것이 없는 이름임. - 서버에 해달라했는데.. 이부분 수정됨..ㅜㅜ
			this.txtFishName.SetPosition(178,28);		
			this.txtFishName.SetCenterAlignment();
			this.txtFishName.SetScale(0.5f);
			
			this.fishSN = catchedFish.sn;
			
			// There are grade + 1 stars, 24 apart and centered on x = 348. For grade 2,
			// starStartDeltaX is 24 and the three stars sit at 324, 348 and 372.
			this.aniStar = new AnimationPlay[(int)fishInfo.grade+1];
			float starDelta = 24f;
			float starStartDeltaX = ((int)fishInfo.grade * starDelta) * 0.5f;
			for(int i = 0, iend = this.aniStar.Length; i < iend; ++i)
			{
				if (fish.IsGoldenFish())
				{
					this.aniStar[i] = AnimationPlay.CreateAnimationPlay(this.parentObjectPanel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 2); // 골드별	
				}
				else
				{
					this.aniStar[i] = AnimationPlay.CreateAnimationPlay(this.parentObjectPanel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 1); // 은별
				}
				
				this.aniStar[i].SetScale(0.5f);
				this.aniStar[i].bEndAnimation = true;
				this.aniStar[i].SetMaxLoopCnt(1);
				this.aniStar[i].SetPosition( new Vector2(348f-starStartDeltaX + (starDelta * i), 26f) );
			}
		}
	}
	
	public override PlayObjectPanel GetParentObjectPanel()
	{
		return this.parentObjectPanel;
	}
	
	public override void SetZTest()
	{
		if (this.sprCheckButton == null) return;
		this.sprCheckButton.SetZTest();
		this.sprCheckButton_Mark.SetZTest();
		this.sprFishState.SetZTest();
		this.txtFishName.textMesh.SetZTest();
		foreach(AnimationPlay ani in this.aniStar)
		{
			ani.SetZTest();
		}
	}
	
	/// <summary>
	/// fx and fy are ignored: the panel keeps the place SetContainerPosition gave it and is only
	/// refreshed.
	/// </summary>
	public override void SetPositionUpdateRecursively( float fx, float fy )
	{
		this.parentObjectPanel.UpdateAnimationRecursively();
	}
	
	public override void SetContainerPosition( float fPrevPositionY, float fPrevHeight, int intervalHeightValue, bool bReverse )
	{
		float sign = 1f;
		if (bReverse) sign = -1f;
		
		// Each row goes after the previous one by its height plus the interval, or in the opposite
		// direction when reversed. Previous y 60, height 60 and interval 5 give 125, or -5 when
		// reversed.
		this.parentObjectPanel.SetPosition( 0, fPrevPositionY + (fPrevHeight + intervalHeightValue) * sign );
		this.parentObjectPanel.UpdateAnimationRecursively();
	}
	
	public bool CheckBoundaryRectListItemAll(Vector2 vLTScreenRate)
	{
		// The hit test covers the check box, state sprite, name and stars, but not the mark, which
		// sits on the check box.
		if (this.sprCheckButton == null) return false;
		if (this.sprCheckButton.checkBoundaryRectWithPoint(vLTScreenRate)) return true;
		if (this.sprFishState.checkBoundaryRectWithPoint(vLTScreenRate)) return true;
		if (this.txtFishName.checkBoundaryRectWithPoint(vLTScreenRate)) return true;
		foreach(AnimationPlay ani in aniStar)
		{
			if(ani.checkBoundaryRectWithPoint(vLTScreenRate)) return true;
		}
		
		return false;
	}
}
#endregion
//--------------------------------------------------
#region GUIAquariumFishListViewer
public class AquariumFishViewerTab
{
	public SpritePlay sprTabImage;
	
	public AquariumFishViewerTab(SpritePlay tabImage)
	{
		this.sprTabImage = tabImage;
	}
}

public class GUIAquariumFishListViewer : BFPacketHandler
{
	PlayObjectPanel playObjectRootPanel;
	GUIScroll<GUIAquariumFishContainer> listFishScroll;
	/// <summary>
	/// Stays -1 until Init_UIs selects tab 0. It is also the aquarium index used for buying and
	/// selling.
	/// </summary>
	int currentAquariumTabIndex = -1;
	/// <summary>
	/// Holds row positions in listFishScroll.listContainer, not serial numbers, so it must be
	/// cleared whenever the rows are rebuilt.
	/// </summary>
	List<int> listSelectedFishs = new List<int>();
	AquariumFishViewerTab[] aquariumFishViewerTabs = new AquariumFishViewerTab[3];
	SpritePlay sprSelectedAquarium_Mark;
	
	GUIHelperWindow dialog_BG;
	SETextMesh_Play txtFishListViewerTitle;
	SpritePlay sprSellButton;
	SpritePlay sprCancelButton;
	/// <summary>
	/// Sell requests sent, and successful replies counted, for the current batch.
	/// </summary>
	int sendSellFishCount;
	int recvSellFishCount;
	
	AnimationPlay makeBaitDog;
	
	delegateClickButton deleClickExit	= null;
	
	public static GUIAquariumFishListViewer Show(delegateClickButton deleExit)
	{
		GameObject go = new GameObject("GUIAquariumFishListViewer");
		GUIAquariumFishListViewer ret = go.AddComponent<GUIAquariumFishListViewer>();
		
		ret.Init_BackgroundStaticImage();
		ret.playObjectRootPanel = PlayObjectPanel.CreatePanel( PlayObjectRoot.shared, "playObjectRootPanel" );
		ret.playObjectRootPanel.SetPosition(BF2Screen.center);
		
		// The root panel sits at the screen center, so scaling grows the popup from there. This
		// child panel is offset back by the center, so its children use plain screen positions.
		PlayObjectPanel PositionObjectPanel = PlayObjectPanel.CreatePanel( ret.playObjectRootPanel );	
		PositionObjectPanel.SetPosition(-BF2Screen.center);
		// Init_UIs must run before Init_Scroll, because Init_Scroll loads the aquarium at
		// currentAquariumTabIndex, which is -1 until Init_UIs sets it.
		ret.Init_Data();
		ret.Init_UIs( PositionObjectPanel );
		ret.Init_Scroll( PositionObjectPanel );

		ret.deleClickExit	= deleExit;

		//Position Reset
		ret.playObjectRootPanel.SetScale(0f);
		ret.playObjectRootPanel.UpdateAnimationRecursively();
		// Scale was set to zero just above, so this transition grows the popup to full size.
		PlayObjectTransitionScale.CreateTransition(ret.playObjectRootPanel, Vector2.one, 1f);
		
		return ret;
	}
	
	void Init_BackgroundStaticImage()
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode(0.0f, this);
	}
	
	void SetStaticImageModeComplete()
	{
	}
	
	void OnExit()
	{
		// Closing goes through the stage transform; in the code here the viewer is destroyed only
		// in UnSetStaticImageModeComplete.
		BF2Stage.shared.GetCurrentMap().stageTransform.UnSetStaticImageMode(0f, this);
	}
	
	void UnSetStaticImageModeComplete()
	{
		// DestroyImmediate runs OnDestroy at once, which releases the scroll, the panels and the
		// input delegates before the exit callback runs.
		DestroyImmediate(this.gameObject);
		if(deleClickExit != null)
		{
			deleClickExit( );
		}
	}
	
	void SetCurrentTabAquariumIndex(int index)
	{
		this.currentAquariumTabIndex = index;
		
		Vector2 index_pos = this.aquariumFishViewerTabs[index].sprTabImage.GetPosition();
		// The selection mark is placed 10 lower in y than the chosen tab's position.
		this.sprSelectedAquarium_Mark.SetPosition(index_pos.x, index_pos.y-10f);
	}
	
	public void SetAquariumViewNumber(int number)
	{
		// Old rows are cleared and destroyed and the selection is emptied, because the selected
		// entries are row indices into the old list.
		listFishScroll.ClearContainerList();
		listFishScroll.DestroyChildLists();
		
		this.listSelectedFishs.Clear();
		
		//Load from UserAquariumInfo
		List<CatchedFishInfo> listUserAquariumAll = new List<CatchedFishInfo>();
		// Rows follow the dictionary's value order, and number must be a valid index into
		// aquariumAll.
		listUserAquariumAll.AddRange(UserAquariumInfo.MyShared().GetAquariumData().aquariumAll[number].dicCatchedFishInfo.Values);
		
		for (int i = 0; i < listUserAquariumAll.Count; i++)
		{
			GUIAquariumFishContainer fishContainer = new GUIAquariumFishContainer(this.listFishScroll.listRootObjectPanel, listUserAquariumAll[i]);
			this.listFishScroll.AddItem(fishContainer, i);
		}
		// The scroll limit is recalculated after all rows are added, and then the list is redrawn.
		this.listFishScroll.CalculateScrollMinimumY();
		this.listFishScroll.RefreshScrollList();
	}
	
	void PlayMakeBaitDog()
	{
	}
	
	void PlayMakeBaitEndProcess(PlayObjectBase obj)
	{
		if(obj == this.makeBaitDog)
		{
		}
	}
	#region Data
	void Init_Data()
	{
	}
	#endregion
	
	#region UI
	void Init_UIs(PlayObjectBase parentBase)
	{
		this.dialog_BG = new GUIHelperWindow(parentBase, BF2Screen.center, 700f, 400f);
		
		this.txtFishListViewerTitle = SETextMesh_Play.CreateTextMeshPlay(parentBase, 402060030);
		this.txtFishListViewerTitle.SetPosition( BF2Screen.center.x, 118f );
		this.txtFishListViewerTitle.SetCenterUpAlignment();
		
		this.sprSellButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.YES, 401010030);
		this.sprSellButton.SetScale(0.8f);
		this.sprSellButton.SetPosition(240, 500);
		
		this.sprCancelButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020);
		this.sprCancelButton.SetScale(0.8f);
		this.sprCancelButton.SetPosition(440, 500);
		
		for (int i = 0; i < this.aquariumFishViewerTabs.Length; i++)
		{
			SpritePlay sprTabImage = SpritePlay.CreateSpritePlay( parentBase, BF2FilePath.AQUARIUM + "AQUARIUM_COUNT_IMAGE.ISP", i );
			// Tabs start 156 to the right of the screen center and are 80 apart; tab i uses sprite
			// frame i.
			sprTabImage.SetPosition( BF2Screen.center.x + 156 + i * 80, 506);
			
			this.aquariumFishViewerTabs[i] = new AquariumFishViewerTab(sprTabImage);
		}

		this.sprSelectedAquarium_Mark = SpritePlay.CreateSpritePlay( parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2 );
		SetCurrentTabAquariumIndex(0);
		
		makeBaitDog = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 0);
		makeBaitDog.playEndDelegate = PlayMakeBaitEndProcess;
		makeBaitDog.InActive();
	}
	#endregion
	#region Scroll
	void Init_Scroll(PlayObjectBase parentBase)
	{
		listFishScroll = GUIScroll<GUIAquariumFishContainer>.Create(parentBase, SCROLL_TYPE.VERTICAL,
															252, 688, 228, 452, 60, 5,
															10, 4, Vector2.zero, new Vector2(960,228),
															new Vector2(0, 452), new Vector2(960,188));

		this.listFishScroll.SetDelegateMethod(null, deleProcessScrollInButtons, null, null, null);
		
		SetAquariumViewNumber(this.currentAquariumTabIndex);
	}
	#endregion
	#region callbacks
	bool OnAquaBuyOK_UseCoupon(int discountApplyResultPrice, uint couponID)
	{
		BF2TableElementObjEnv aquariumInfo = BF2Table.shared.GetElement_ENV(140700010);
		// If the coins fall short of the discounted price, a dialog offers the shop's bank tab
		// instead and no request is sent. True is returned either way.
		if (UserProfileInfo.shared.GetCoin() < discountApplyResultPrice)
		{
			GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(OnOpenCoinShopOK), null).Show(404070040); // 404070040 : ++인어공주코인이 부족합니다.상점으로 이동하시겠습니까?
			return true;
		}
		
		
		
		// The current tab index goes to the server as a byte along with the coupon ID, and the
		// result arrives in BuyAquaResult_FromServer.
		PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)(currentAquariumTabIndex), aquariumInfo.ItemInfo.GoodsCode, couponID, BuyAquaResult_FromServer);
		
		return true;
	}
	
	bool OnAquaBuyOK()
	{
		BF2TableElementObjEnv aquariumInfo = BF2Table.shared.GetElement_ENV(140700010);
		
		int priceCoin = aquariumInfo.ItemInfo.BuyPrice;
		if (UserProfileInfo.shared.GetCoin() < priceCoin)
		{
			GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(OnOpenCoinShopOK), null).Show(404070040); // 404070040 : ++인어공주코인이 부족합니다.상점으로 이동하시겠습니까?
			return true;
		}
		
		// Same flow at the full table price, with coupon ID 0.
		PacketHandler_BuyGoods.BuyGoods_AquaObj((byte)(currentAquariumTabIndex), aquariumInfo.ItemInfo.GoodsCode, (uint)0, BuyAquaResult_FromServer);
		
		return true;
	}
	
	bool OnOpenCoinShopOK()
	{
		MainShopCategoryUI mainShopUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, new SHOP_TAB_INDEX[]{SHOP_TAB_INDEX.BANK});
		mainShopUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		
		return true;
	}
	
	void BuyAquaResult_FromServer(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if (nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			AquariumData aquariumData = UserAquariumInfo.MyShared().GetAquariumData();
			// Purchases unlock aquariums in order: if aquarium 1 is already enabled the purchase
			// enables 2, otherwise it enables 1.
			if(aquariumData.aquariumAll[1].enabled == true)
			{
				aquariumData.SetAquaInfoEnabled(2, true);
				// 연속구입: 3개째일 경우
				if ((UserAchievement.shared.GetAchievementState(701030090) != enACHIEVEMENT_STATE.COMPLETE) && UserAchievement.shared.SetComplete(701030090))
				{
					// Reached only when the achievement was not yet complete and SetComplete
					// returned true. Each recently completed achievement gets its reward panel set
					// up at the origin.
					uint[] stAchievement = UserAchievement.shared.PopRecently_AchievementCompleteList();
					
					foreach (uint unAchievementIndex in stAchievement)
					{
						// Open Reward GUI.
						GUIAchievementReward.shared.SetupReward(unAchievementIndex);
						GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
					}
				}
			}
			else
			{
	      		aquariumData.SetAquaInfoEnabled(1, true);
			}
		}
		else
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060290); // 401060290 : ++일시적인 네트워크 장애가 발생하였습니다.잠시 후 다시 시도해 주십시오.
		}
	}
	
	bool request_SellFishs(bool bConnect)
	{
		if (bConnect)
		{
			// The counters reset for each batch. One request is sent per selected fish, carrying
			// that row's serial number and the current tab.
			this.sendSellFishCount = this.listSelectedFishs.Count;
			this.recvSellFishCount = 0;
			
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.SELL_ITEM_IN_AQUARIUM);
			for (int i = 0; i < this.listSelectedFishs.Count; ++i)
			{
				BFProxyServer.shared.Server.SellItemInAquarium((byte)currentAquariumTabIndex, true, this.listFishScroll.listContainer[this.listSelectedFishs[i]].fishSN);
			}

			return true;
		}
		
		// Without a connection, the error dialog is shown and false is returned.
		GUIGlobalDialog.Create_Confirm(null).Show(401060290); // 401060290 : ++일시적인 네트워크 장애가 발생하였습니다.잠시 후 다시 시도해 주십시오.
		
		return false;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch (code)
		{
			case NOTIFY_EVENT_CODE.SELL_ITEM_IN_AQUARIUM:
				// Replies are counted until they reach the number of requests sent. The
				// bWaitingResponse check lets ProcessSellFishList run only once per batch, even if
				// extra replies arrive.
				if (retCode == 0)
				{
					++this.recvSellFishCount;
					
					if (this.sendSellFishCount <= this.recvSellFishCount)
					{
						if (!bWaitingResponse) return;
						bWaitingResponse = false;
						
						ProcessSellFishList();
					}
				}
				else
				{
					// A failure while waiting ends the wait, so later successes in the same batch
					// still reach the count but return early without processing.
					if (!bWaitingResponse) return;
					bWaitingResponse = false;
					
					GUIGlobalDialog.Create_Confirm(null).Show(401060290); // 401060290 : ++일시적인 네트워크 장애가 발생하였습니다.잠시 후 다시 시도해 주십시오.
				}
			break;
			
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				if (this.bWaitingResponse)
				{
					// The error shows only if a reply was still pending; the wait flag is cleared
					// in every case.
					GUIGlobalDialog.Create_Confirm(null).Show(401060290); // 401060290 : ++일시적인 네트워크 장애가 발생하였습니다.잠시 후 다시 시도해 주십시오.
				}
				this.bWaitingResponse = false;
			break;
		}
	}
	#endregion
	#region BF2Touch
	void deleProcessScrollInButtons( BF2Touch touch )
	{
		for(int i = 0; i < this.listFishScroll.listContainer.Count; ++i)
		{
			// Only the first row whose parts contain the touch is toggled, and touching it again
			// removes it and hides its mark.
			if (this.listFishScroll.listContainer[i].CheckBoundaryRectListItemAll(touch.GetLTScreenPositionRate()))
			{
				if (this.listSelectedFishs.Contains(i))
				{
					this.listFishScroll.listContainer[i].sprCheckButton_Mark.InActive();
					
					this.listSelectedFishs.Remove(i);
				}
				else
				{
					this.listFishScroll.listContainer[i].sprCheckButton_Mark.Active();
					
					this.listSelectedFishs.Add(i);
				}

				break;
			}
		}
	}
	
	void ProcessSellFishList()
	{
		BF2Sound.PlayBuyItem();
		
		int sellCoin = 0;
		ulong selectedFishSN = 0;
		CatchedFishInfo selectedCatchedFish = null;
		foreach (int selectedIndex in this.listSelectedFishs)
		{
			selectedFishSN = this.listFishScroll.listContainer[selectedIndex].fishSN;
			// The fish is looked up in the current tab's dictionary by its serial number, and its
			// sell price comes from the fish table for its grade.
			selectedCatchedFish = UserAquariumInfo.MyShared().GetAquariumData().aquariumAll[this.currentAquariumTabIndex].dicCatchedFishInfo[selectedFishSN];
			
			sellCoin += selectedCatchedFish.userFishInfo.GetTable().GetSellCoin(selectedCatchedFish.userFishInfo.grade);
			
			UserAquariumInfo.MyShared().GetAquariumData().aquariumAll[this.currentAquariumTabIndex].dicCatchedFishInfo.Remove(selectedFishSN);
		}
		
		// The message is given "all" and the coin total summed above.
		string result = BF2Table.shared.GetElement_STRING(404020020).AppendFormat(0, "all", sellCoin); // 404020020 : ++물고기 [c]80FFA2%s[-] 마리를 모두 판매하여 [c]80FFA2%d[-] 인어공주코인을 받았습니다.
		GUIGlobalDialog.Create_Confirm(null).Show(404020020, result);

		// The selection is cleared only after ClearContainerList has used it to drop the sold
		// rows. The aquarium is then saved locally and its warning alarm data recalculated.
		this.listFishScroll.ClearContainerList(this.listSelectedFishs);
		this.listFishScroll.SetScrollControl(true);
		this.listSelectedFishs.Clear();
		
		UserAquariumInfo.MyShared().SaveToLocal();
		
		UserAquariumInfo.MyShared().CalculateFishWarningLocalAlarmData_Unconditional();
	}
	
	bool BackPressed()
	{
		// While a global dialog is open, back does nothing here; true is returned in every case.
		if (!GUIGlobalDialog.bIsShowingDialog())
		{
			OnExit();
		}

		return true;
	}
	
	bool touchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		// Touches are checked in this order: sell button, cancel button, then tabs. Every path
		// returns true.
		if (this.sprSellButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			Request(request_SellFishs);
			
			return true;
		}

		if (this.sprCancelButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BackPressed();
			
			return true;
		}
		
		for (int i = 0; i < 3; i++)
		{
			if (this.aquariumFishViewerTabs[i].sprTabImage.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				// Touching the tab already shown does not reload the list.
				if (this.currentAquariumTabIndex != i)
				{
					SetCurrentTabAquariumIndex(i);
					
					SetAquariumViewNumber(i);
				}
				
				return true;
			}
		}

		return true;
	}
	#endregion
	#region Standards
	protected override void Awake()
	{
		base.Awake();
		// Touch and back delegates are registered under key 1 and removed with the same key in
		// OnDestroy.
		InputControl.shared.ADD_DelegateMethod( touchBegin, null, null, 1 );
		InputControl.shared.ADD_DelegateMethod_BackPressed( BackPressed, 1 );
	}
	
	void FixedUpdate()
	{
		// listFishScroll is null until Init_Scroll runs.
		if (this.listFishScroll == null) return;
		
		this.listFishScroll.UpdateScroll();
	}
	
	protected override void OnDestroy()
	{
		// On application quit, all cleanup is skipped, base.OnDestroy included.
		if (BF2Global.bOnApplicationQuit) return;
		
		base.OnDestroy();
		
		// 여기와서 Remove하지 않으면 Scroll안의 오브젝트가 날라가지 않아서 update시에 에러가 난다.
		if (this.listFishScroll != null)
		{
			this.listFishScroll.Destroy();
		}
		this.listFishScroll = null;

		
		if (this.playObjectRootPanel != null)
		{
			this.playObjectRootPanel.Destroy();
			this.playObjectRootPanel = null;
		}

		InputControl.shared.DEL_DelegateMethod(1);
		InputControl.shared.DEL_DelegateMethod_BackPressed(1);
	}
	#endregion
}
#endregion

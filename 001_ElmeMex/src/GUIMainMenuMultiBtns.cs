/*
 * Drives the multiplayer menu buttons: ranking, inventory and shop buttons along the bottom, a Go
 * Fishing button and a back animation. Awake builds all of them hidden. Show fades the buttons in
 * and registers the touch handler under key 113; the back-key handler is registered only when the
 * back animation's intro ends. Go Fishing runs a login check and then sends a join-lobby request.
 * A successful JOIN_LOBBY event marks multiplayer active, checks the asset bundles and moves to
 * the world map. Hide fades everything out and removes both handlers, and focus returns to the
 * title when Go Fishing's fade ends.
 */
using ElmeMex.Game.BigFish2;

public class GUIMainMenuMultiBtns : BFPacketHandler
{
	public static GUIMainMenuMultiBtns shared = null;

	private AnimationPlay aniGoFishing;

	private AnimationPlay aniTobyBack;

	private AnimationPlay aniRanking;

	private AnimationPlay aniInven;

	private AnimationPlay aniMainShopCategory;

	protected override void Awake()
	{
		base.Awake();
		shared = this;
		// The back animation starts at index 3. PlayEndDelegate then moves it to 4 and hides it
		// after index 5, which Hide starts.
		aniTobyBack = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MAIN_BACK.ANI", 3);
		aniTobyBack.playEndDelegate = PlayEndDelegate;
		aniTobyBack.gameObject.SetActive(false);
		aniGoFishing = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MAIN_GOFISHING.ANI");
		aniGoFishing.bEndAnimation = true;
		aniGoFishing.gameObject.SetActive(false);
		// Ranking, inventory and shop share one animation file at different indexes (1, default
		// and 2). Each button gets a centred label at (0, 29) under it.
		aniRanking = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SHOP_BOTTON.ANI", 1);
		aniRanking.gameObject.SetActive(false);
		SETextMesh_Play sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(aniRanking, 401040490u);
		sETextMesh_Play.linkTrackIndex = -1;
		sETextMesh_Play.SetPosition(0f, 29f);
		sETextMesh_Play.SetCenterAlignment();
		aniInven = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SHOP_BOTTON.ANI");
		aniInven.gameObject.SetActive(false);
		sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(aniInven, 401040480u);
		sETextMesh_Play.linkTrackIndex = -1;
		sETextMesh_Play.SetPosition(0f, 29f);
		sETextMesh_Play.SetCenterAlignment();
		aniMainShopCategory = AnimationPlay.CreateAnimationPlay(GUIMainMenuCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SHOP_BOTTON.ANI", 2);
		aniMainShopCategory.gameObject.SetActive(false);
		sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(aniMainShopCategory, 401040470u);
		sETextMesh_Play.linkTrackIndex = -1;
		sETextMesh_Play.SetPosition(0f, 29f);
		sETextMesh_Play.SetCenterAlignment();
	}

	/// <summary>
	/// When intro animation 3 ends, it switches to 4 and only then registers the back-key handler,
	/// so the back key does nothing during the intro. When exit animation 5 ends, the back
	/// animation is deactivated.
	/// </summary>
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		if (aniTobyBack == obj)
		{
			if (aniTobyBack.CurrAniIdx == 3)
			{
				aniTobyBack.SetAnimation(4);
				InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 113);
			}
			else if (aniTobyBack.CurrAniIdx == 5)
			{
				aniTobyBack.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only a successful connection continues. requestSend_EnterLobby is handed to the base class's
	/// Request.
	/// </summary>
	private void GoMultiPlay(bool bConnect)
	{
		if (bConnect)
		{
			Request(requestSend_EnterLobby);
		}
	}

	/// <summary>
	/// The JOIN_LOBBY waiting marker is pushed before JoinLobby is called so that the response is
	/// tracked. On failure it shows dialog 401060410 and returns false.
	/// </summary>
	private bool requestSend_EnterLobby(bool bConnect)
	{
		if (bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.JOIN_LOBBY);
			BFProxyServer.shared.Server.JoinLobby();
			return true;
		}
		GUIGlobalDialog.Create_Confirm().Show(401060410u);
		return false;
	}

	/// <summary>
	/// Callback from the asset-bundle check. If permission is refused, the multiplayer flag set on
	/// lobby success is turned off again and the menu stays where it is.
	/// </summary>
	private void GotoMultiWorldMap(bool bPermit)
	{
		if (!bPermit)
		{
			MultiplayData.shared.MultiplayActive = false;
		}
		else
		{
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.WORLD_MAP);
		}
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch (code)
		{
		// A JOIN_LOBBY event is ignored unless a request is pending. Clearing the flag makes any
		// repeated event a no-op. retCode 0 means success.
		case NOTIFY_EVENT_CODE.JOIN_LOBBY:
			if (!bWaitingResponse)
			{
				break;
			}
			bWaitingResponse = false;
			if (retCode == 0)
			{
				MultiplayData.shared.MultiplayActive = true;
				UserStagePlayingData.shared.Init();
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoMultiWorldMap, SCENE_LEVEL_NAME.WORLD_MAP);
			}
			else
			{
				GUIGlobalDialog.Create_Confirm().Show(401060410u);
			}
			break;
		// On a disconnect, the error dialog appears only if a request was pending.
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if (bWaitingResponse)
			{
				GUIGlobalDialog.Create_Confirm().Show(401060410u);
			}
			bWaitingResponse = false;
			break;
		}
	}

	/// <summary>
	/// Returns true so the back key counts as handled.
	/// </summary>
	private bool BackPressed()
	{
		TobyBackEvent();
		return true;
	}

	private void TobyBackEvent()
	{
		BF2Sound.PlayButtonPush();
		GUIMainMenuMultiInfos.shared.Hide();
		Hide();
	}

	/// <summary>
	/// Hits are checked in this order: inventory, ranking, shop, Go Fishing, back; the first match
	/// wins. The three bottom buttons use a rectangle test, and the animations use a collision test
	/// where -1 means a miss. A hit on the back animation still returns false.
	/// </summary>
	public bool TouchBegin(UnityEngine.Vector2 vLTPos, BF2Touch touch)
	{
		if (aniInven.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			GUIInventory gUIInventory = GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler);
			gUIInventory.initMenuLevel = enMAINMENU_LEVEL.MULTI;
			gUIInventory.Show();
			BF2Sound.PlayButtonPush();
			return true;
		}
		if (aniRanking.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// A new ranking window is opened only if none exists. The next lines rely on creating
			// it to set GUIRankingMain.shared.
			if (GUIRankingMain.shared == null)
			{
				new UnityEngine.GameObject("GUIRankingMain", typeof(GUIRankingMain));
				GUIRankingMain.shared.guiDetailPage.Show(enRANKING_KIND.MUTLI);
				GUIRankingMain.shared.guiTypeSelect.Hide();
			}
			BF2Sound.PlayButtonPush();
			return true;
		}
		if (aniMainShopCategory.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// Opens the shop with four tabs, starting on BANK.
			MainShopCategoryUI mainShopCategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, SHOP_TAB_INDEX.ITEM, SHOP_TAB_INDEX.MAP, SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK);
			mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
			BF2Sound.PlayButtonPush();
			return true;
		}
		if (aniGoFishing.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			aniGoFishing.bEndAnimation = false;
			aniGoFishing.SetMaxLoopCnt(1);
			BF2Sound.PlayButtonPush();
			GUIGlobalLoginCheck.LoginCheckWithRetryDialog(delegate(bool bConnect)
			{
				GoMultiPlay(bConnect);
			});
			return true;
		}
		if (aniTobyBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			TobyBackEvent();
		}
		return false;
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if (playObjectBase.GetColor().a == 0f)
		{
			playObjectBase.gameObject.SetActive(false);
			MainMenuManager.shared.FocusToTitle();
		}
	}

	/// <summary>
	/// The Go Fishing frame and x position depend on the language. For Japanese, fExtraSpacing of
	/// 20 moves inventory to x 180 and shop to x 290. Every button starts at alpha 0 and fades to
	/// full over 1 second.
	/// </summary>
	public void Show()
	{
		GUIMainMenuCustum.shared.UpdateAnimationRecursively();
		if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
		{
			aniGoFishing.SetAnimation(2);
			aniGoFishing.SetWorldPosition(new UnityEngine.Vector2(815f, 560f));
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
		{
			aniGoFishing.SetAnimation(4);
			aniGoFishing.SetWorldPosition(new UnityEngine.Vector2(785f, 560f));
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
		{
			aniGoFishing.SetAnimation(6);
			aniGoFishing.SetWorldPosition(new UnityEngine.Vector2(785f, 560f));
		}
		else if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
		{
			aniGoFishing.SetAnimation(8);
			aniGoFishing.SetWorldPosition(new UnityEngine.Vector2(785f, 560f));
		}
		else
		{
			aniGoFishing.SetAnimation(0);
			aniGoFishing.SetWorldPosition(new UnityEngine.Vector2(765f, 560f));
		}
		float fExtraSpacing = 0f;
		if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
		{
			fExtraSpacing = 20f;
		}
		aniRanking.SetWorldPosition(new UnityEngine.Vector2(70f, 70f));
		aniRanking.SetColor(new UnityEngine.Color(1f, 1f, 1f, 0f));
		aniRanking.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(aniRanking, new UnityEngine.Color(1f, 1f, 1f, 1f), 1f, -1000);
		aniInven.SetWorldPosition(new UnityEngine.Vector2(160f + fExtraSpacing, 70f));
		aniInven.SetColor(new UnityEngine.Color(1f, 1f, 1f, 0f));
		aniInven.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(aniInven, new UnityEngine.Color(1f, 1f, 1f, 1f), 1f, -1000);
		aniMainShopCategory.SetWorldPosition(new UnityEngine.Vector2(250f + fExtraSpacing * 2f, 70f));
		aniMainShopCategory.SetColor(new UnityEngine.Color(1f, 1f, 1f, 0f));
		aniMainShopCategory.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(aniMainShopCategory, UnityEngine.Color.white, 1f, -1000);
		aniGoFishing.bEndAnimation = true;
		aniGoFishing.SetColor(new UnityEngine.Color(1f, 1f, 1f, 0f));
		aniGoFishing.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(aniGoFishing, new UnityEngine.Color(1f, 1f, 1f, 1f), 1f, -1000);
		aniTobyBack.SetAnimation(3);
		aniTobyBack.gameObject.SetActive(true);
		aniTobyBack.SetWorldPosition(new UnityEngine.Vector2(85f, 600f));
		// Key 113 matches the removals in Hide and OnDestroy.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 113);
	}

	/// <summary>
	/// Any running fade-ins on the three bottom buttons are removed before their fade-outs start.
	/// Only Go Fishing's fade carries the end callback, so focus returns to the title once, not
	/// once per button.
	/// </summary>
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition(aniGoFishing, new UnityEngine.Color(1f, 1f, 1f, 0f), 0.5f, -1000, PlayObjectTransitionEndDelegate);
		PlayObjectTransitionManager.shared.Remove(aniRanking);
		PlayObjectTransitionManager.shared.Remove(aniInven);
		PlayObjectTransitionManager.shared.Remove(aniMainShopCategory);
		PlayObjectTransitionColor.CreateTransition(aniRanking, new UnityEngine.Color(1f, 1f, 1f, 0f), 0.5f, -1000);
		PlayObjectTransitionColor.CreateTransition(aniInven, new UnityEngine.Color(1f, 1f, 1f, 0f), 0.5f, -1000);
		PlayObjectTransitionColor.CreateTransition(aniMainShopCategory, new UnityEngine.Color(1f, 1f, 1f, 0f), 0.5f, -1000);
		aniTobyBack.SetAnimation(5);
		InputControl.shared.DEL_DelegateMethod(113);
		InputControl.shared.DEL_DelegateMethod_BackPressed(113);
	}

	/// <summary>
	/// On normal destruction it also unregisters the touch and back-key handlers, so input no
	/// longer reaches this object.
	/// </summary>
	protected override void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			base.OnDestroy();
			shared = null;
			InputControl.shared.DEL_DelegateMethod(113);
			InputControl.shared.DEL_DelegateMethod_BackPressed(113);
		}
	}
}

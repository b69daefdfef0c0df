/*
 * Runs the quick-match lobby screen, where the player picks an angler, a play mode and a league
 * before asking the server for a room. Awake builds the panel, restores the last choices saved in
 * UserProfileInfo and registers touch and back handlers on the WORLDMAP_QUICK_MATCH input layer,
 * which OnDestroy removes. Each accepted selection is written back to the profile and saved
 * locally at once. Server calls go through Request with a send callback. ServerEventHandler then
 * opens the room-search overlay on a successful FIND_ROOM, hands angler, mode and map code to
 * StageManager when the game starts, and returns to the title scene after LEAVE_LOBBY.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2.PublicInterface;
using ElmeMex.Game.BigFish2;
using Fb = Facebook.MiniJSON;

public partial class GUIWorldMapQuickMatch : BFPacketHandler
{
	/// <summary>
	/// Points at the live screen from Awake until OnDestroy, and stays set when the application is
	/// quitting.
	/// </summary>
	public static GUIWorldMapQuickMatch shared = null;

	PlayObjectPanel				panel				= null;
	PlayObjectPanel				panel_Controls;
	SETextMesh_Play			textTitle;
	SETextMesh_Play			textCharacterSelect;
	SETextMesh_Play			textPlayMode;
	SETextMesh_Play			textLeague;
	SETextMesh_Play			textStage;
	SETextMesh_Play			textUserNo;
	AnimationPlay				aniSelectCharacter;
	/// <summary>
	/// Slot indexes double as enANGLER values in TouchBegin and SetCharacter, while
	/// UpdateCharacters pairs slot 2 with ARIEL, slot 1 with BRANDEN and slot 0 with JOE.
	/// </summary>
	SpritePlay[]				sprCharacters			= new SpritePlay[3];
	/// <summary>
	/// One icon per league: SetLeague gives icon ii motion ii*2 for the plain look and ii*2+1 for
	/// the selected one.
	/// </summary>
	SpritePlay[]				sprLeague				= new SpritePlay[(int)enMULTI_LEAGUE.MAX];
	/// <summary>
	/// Button for every angler other than the three base ones; SetCharacter switches its motion to
	/// the chosen Halloween variant.
	/// </summary>
	SpritePlay					sprCharacters_special	= null;

	/// <summary>
	/// Angler that the purchase dialog refers to; BuyCharacter, ShowDialog_BuyCharacter and the
	/// purchase result all read it.
	/// </summary>
	enANGLER trySelectAngler = enANGLER.ARIEL;

	/// <summary>
	/// Confirmed selection, copied to StageManager together with playMode when NOTIFY_GAME_STARTED
	/// arrives.
	/// </summary>
	enANGLER angler;

	enSTAGE_PLAY_MODE	playMode;
	SETextMesh_Play			textArcade;
	SETextMesh_Play			textSimulation;
	AnimationPlay				aniModeCursor;

	SpritePlay					sprAutoMatching;
	SpritePlay					sprBack;

	SETextMesh_Play			textLeagueExplain;

	float						fStageSelectTime	= 0f;
	AnimationPlay				aniInven;

	/// <summary>
	/// Starts at AMA and only changes when SetLeague passes its unlock checks; FindRoom sends it as
	/// a byte.
	/// </summary>
	enMULTI_LEAGUE		league				= enMULTI_LEAGUE.AMA;

	bool						bDisconnected		= false;

	protected override void Awake()
	{
		shared = this;
		base.Awake();

		panel				=	PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);
		// The controls panel is shifted 60 px right, so the positions given to its children are
		// relative to that offset.
		panel_Controls		=	PlayObjectPanel.CreatePanel(panel);
		panel_Controls.SetPosition(60f, 0f);

		//기본정보
		Vector2[] vStartLine	= {new Vector2(0f, 90f)	, new Vector2(960f, 90f)};
		Color[] vColor			= {new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f)};

		textTitle				= SETextMesh_Play.CreateTextMeshPlay(panel, 403040115);
		textTitle.SetCenterAlignment();
		textTitle.SetPosition(480, 70);

		textCharacterSelect				= SETextMesh_Play.CreateTextMeshPlay(panel_Controls, 403040120);
		textCharacterSelect.SetCenterAlignment();
		textCharacterSelect.SetPosition(200f, 420f);

		// The three base buttons get their real motions from UpdateCharacters right after; the
		// fourth sprite is the special slot.
		sprCharacters[2]		= SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 3);
		sprCharacters[1]		= SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 1);
		sprCharacters[0]		= SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 5);
		sprCharacters_special	= SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 13);
		UpdateCharacters();

		// The buttons sit 109 px apart in one row, with base slots 2, 1 and 0 from left to right
		// and then the special one; the league icons below use the same spacing.
		sprCharacters[2].SetPosition(457f, 420f);
		sprCharacters[1].SetPosition(566f, 420f);
		sprCharacters[0].SetPosition(675f, 420f);
		sprCharacters_special.SetPosition(784f, 420f);

		for(int ii=0; ii<(int)enMULTI_LEAGUE.MAX; ++ii)
		{
			sprLeague[ii] =  SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT + "MULTIPLAY/MULTI_LEAGUE_ICON.ISP", ii*2);
			sprLeague[ii].SetPosition(457f + 109f *ii, 203f);
		}

		textLeagueExplain	= SETextMesh_Play.CreateTextMeshPlay( panel, 403020340);
		textLeagueExplain.SetCenterAlignment();
		// The explanation text is centered under the middle league icon.
		textLeagueExplain.SetPosition(sprLeague[1].GetPosition().x, 250f);

		aniSelectCharacter	=	AnimationPlay.CreateAnimationPlay(panel_Controls, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 11);

		textPlayMode		= SETextMesh_Play.CreateTextMeshPlay(panel_Controls, 403040140);
		textPlayMode.SetCenterAlignment();
		textPlayMode.SetPosition(200f, 320f);

		textLeague			= SETextMesh_Play.CreateTextMeshPlay(panel_Controls, 403040141);
		textLeague.SetCenterAlignment();
		textLeague.SetPosition(200f, 200f);

		// Both mode labels are children of textPlayMode, so their x offsets of 155 and 350 are
		// relative to it.
		textArcade			= SETextMesh_Play.CreateTextMeshPlay(textPlayMode, 402040080);
		textArcade.SetLeftCenterAlignment();
		textArcade.SetPosition(155f, 0f);

		textSimulation		= SETextMesh_Play.CreateTextMeshPlay(textPlayMode, 402040100);
		textSimulation.SetLeftCenterAlignment();
		textSimulation.SetPosition(350f, 0f);

		aniModeCursor		=	AnimationPlay.CreateAnimationPlay(panel_Controls, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 12);

		aniInven			=	AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SHOP_BOTTON.ANI", 0);
		aniInven.SetPosition(70f, 570f);
		aniInven.SetScale(1.3f);
		SETextMesh_Play textInven= SETextMesh_Play.CreateTextMeshPlay(aniInven, 401040480);
		textInven.linkTrackIndex = -1;
		textInven.SetPosition(2f, 29f);
		textInven.SetCenterAlignment();

		sprBack				= SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
		sprBack.SetPosition(885, 50);

		sprAutoMatching		= GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 403010130);
		sprAutoMatching.SetPosition(810f, 580f);

		// SetCharacter refuses any angler the player neither owns nor started with, so a
		// last-played angler that is no longer owned falls back to the starting one.
		if(SetCharacter(UserProfileInfo.shared.lastPlayedAngler) == false)
			SetCharacter(UserProfileInfo.shared.startAngler);

		SetPlayMode(UserProfileInfo.shared.lastPlayedMode);

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null,(int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH);

		panel.UpdateAnimationRecursively();

		// If the saved league is PRO or STAR but still locked, SetLeague only shows the lock
		// dialog, so league stays AMA and no icon gets its selected motion.
		SetLeague(UserProfileInfo.shared.lastPlayedLeague);
	}

	/// <summary>
	/// Applies a league choice unless it is locked. PRO needs PIER_SHIN_5 cleared at least once and
	/// STAR needs LOST_VILLIAGE_7, and a locked choice shows a confirm dialog and changes nothing.
	/// Otherwise every icon is reset, the chosen one is highlighted, its explanation text is loaded
	/// and the choice is saved.
	/// </summary>
	void SetLeague(enMULTI_LEAGUE league_)
	{
		if(league_ == enMULTI_LEAGUE.PRO &&  UserStageInfo.shared.GetStageInfo((uint)enSTAGE_CODE.PIER_SHIN_5).clearCount == 0)
		{
			GUIGlobalDialog.Create_Confirm().Show(403020320);
			return;
		}
		else if(league_ == enMULTI_LEAGUE.STAR &&  UserStageInfo.shared.GetStageInfo((uint)enSTAGE_CODE.LOST_VILLIAGE_7).clearCount == 0)
		{
			GUIGlobalDialog.Create_Confirm().Show(403020330);
			return;
		}

		league = league_;

		for(int ii=0; ii<(int)enMULTI_LEAGUE.MAX; ++ii)
		{
			sprLeague[ii].SetMotion(ii*2);
		}
		sprLeague[(int)league].SetMotion((int)league*2 + 1);

		if(league == enMULTI_LEAGUE.AMA)
		{
			textLeagueExplain.textMesh.SetTable( 403020340);
		}
		else if(league == enMULTI_LEAGUE.PRO)
		{
			textLeagueExplain.textMesh.SetTable( 403020350);
		}
		else if(league == enMULTI_LEAGUE.STAR)
		{
			textLeagueExplain.textMesh.SetTable( 403020360);
		}

		UserProfileInfo.shared.lastPlayedLeague = league;
		UserProfileInfo.shared.SaveToLocal();
	}
	/// <summary>
	/// Shows each base character button as unlocked (motions 3, 1 and 5) when the player owns that
	/// angler or started with it, and as locked (motions 2, 0 and 4) otherwise. It runs in Awake
	/// and again after a successful purchase.
	/// </summary>
	public void UpdateCharacters()
	{
		if(UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.ARIEL))
		  || UserProfileInfo.shared.startAngler == enANGLER.ARIEL
		)
		{
			sprCharacters[2].SetMotion(3);
		}
		else
		{
			sprCharacters[2].SetMotion(2);
		}

		if(UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.BRANDEN))
		  || UserProfileInfo.shared.startAngler == enANGLER.BRANDEN
		)
		{
			sprCharacters[1].SetMotion(1);
		}
		else
		{
			sprCharacters[1].SetMotion(0);
		}

		if(UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.JOE))
		  || UserProfileInfo.shared.startAngler == enANGLER.JOE
		)
		{
			sprCharacters[0].SetMotion(5);
		}
		else
		{
			sprCharacters[0].SetMotion(4);
		}


	}

	/// <summary>
	/// Called back by the coin-charge notice; if the player bought currency there, the purchase
	/// dialog for trySelectAngler opens again.
	/// </summary>
	void IAPResult_ForBuyCharacter(bool buyItem)
	{
		if(buyItem == true)
			ShowDialog_BuyCharacter();
	}

	/// <summary>
	/// On a successful purchase the buttons are refreshed and then the bought angler is selected.
	/// </summary>
	void BuyGoodsCharacter_Result(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if(nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			UpdateCharacters();
			SetCharacter( trySelectAngler );
		}
	}

	/// <summary>
	/// Yes-handler of the purchase dialog, returning true in every path. Coins are checked before
	/// titanium: when a price is set and the balance is short, for example a price of 500 with 300
	/// coins, the charge notice opens instead of buying. A missing table entry or item info buys
	/// nothing.
	/// </summary>
	bool BuyCharacter()
	{
		BF2TableElement te = BF2Table.shared.GetElement(UserInventoryItemID.GetCharacterTableIDByAnglerType(trySelectAngler));

		if(te == null
 		  || te.ItemInfo == null
		)
			return true;

		if(te.ItemInfo.BuyPrice > 0
		  && UserProfileInfo.shared.coin < te.ItemInfo.BuyPrice
		)
		{
			GUIGlobalCoinChargeNotice.DoNotice(IAPResult_ForBuyCharacter, enGUIGlobalCoinChargeNotice_Type.COIN);
		}
		else if(te.ItemInfo.BuyTitanium > 0
		  && UserProfileInfo.shared.titanium < te.ItemInfo.BuyTitanium
		)
		{
			GUIGlobalCoinChargeNotice.DoNotice(IAPResult_ForBuyCharacter, enGUIGlobalCoinChargeNotice_Type.TITANIUM);
		}
		else
		{
			PacketHandler_BuyGoods.BuyGoods_Character(te.ItemInfo.GoodsCode, 0, BuyGoodsCharacter_Result);
		}

		return true;
	}
	/// <summary>
	/// Picks the coin message when BuyPrice is above zero and the titanium message otherwise, then
	/// fills the price into the text's first format slot.
	/// </summary>
	void ShowDialog_BuyCharacter()
	{
		BF2TableElementEquip ei = BF2Table.shared.GetElement_EQUIP(UserInventoryItemID.GetCharacterTableIDByAnglerType(trySelectAngler));
		GUIGlobalDialog gd = GUIGlobalDialog.Create_YesNo(BuyCharacter);
		if(ei.ItemInfo.BuyPrice > 0)
		{
			gd.Show(401070030);		// 이 캐릭터를 구입하시겠습니까? 구입가격: OO 코인
			gd.text.textMesh.SetAppendFormatInTable(0, ei.ItemInfo.BuyPrice);
		}
		else
		{
			gd.Show(401070031);		// 이 캐릭터를 구입하시겠습니까? 구입가격: OO 티타늄
			gd.text.textMesh.SetAppendFormatInTable(0, ei.ItemInfo.BuyTitanium);
		}
	}

	bool BackPressed()
	{
		//2014.01.06 팝업이 떠있으면 이 버튼을 무시한다.
		if(GUIWorldMapQuickMatchFinding.shared != null)
			return false;

		// With no overlay open, the back press plays the button sound and sends the leave request;
		// the scene changes only once LEAVE_LOBBY comes back.
		BF2Sound.PlayButtonPush();

		Request( requestSend_LeaveLobby );
		return true;
	}

	/// <summary>
	/// Callback of the extended character picker; only a confirmed pick reaches SetCharacter.
	/// </summary>
	void ExtendCharacterSelect(enANGLER angler, bool bSelect)
	{
		if(bSelect)
		{
			SetCharacter(angler);
		}

	}

	/// <summary>
	/// Tests hit areas in a fixed order and stops at the first match. The exception is the special
	/// button, which opens the extended picker and lets the same touch keep going. Returns false
	/// only while the search overlay is open, and true otherwise, even when nothing was hit.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		//2014.01.06 팝업이 떠있으면 이 버튼을 무시한다.
		if(GUIWorldMapQuickMatchFinding.shared != null)
			return false;

		if( sprCharacters_special.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BF2Sound.PlayButtonPush();
			GUIGlobalExtendCharacterSelect.Select(ExtendCharacterSelect);
		}

		for(int ii=0; ii<sprCharacters.Length; ++ii)
		{
			if( sprCharacters[ii].checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1){
				BF2Sound.PlayButtonPush();
				// An angler the player may not use is remembered in trySelectAngler and offered
				// for purchase.
				if(SetCharacter((enANGLER)ii) == false)
				{
					trySelectAngler = (enANGLER)ii;
					ShowDialog_BuyCharacter();
				}
				return true;
			}
		}


		// The arcade label selects ONE_TOUCH; SetPlayMode treats ARCADE and ONE_TOUCH alike.
		if(textArcade.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BF2Sound.PlayButtonPush();
			SetPlayMode(enSTAGE_PLAY_MODE.ONE_TOUCH);
			return true;
		}


		if(textSimulation.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BF2Sound.PlayButtonPush();

			// This check runs only when simulation is already the current mode. It then needs a
			// star record in both ARCADE and ONE_TOUCH on PIER_SHIN_2, or else a notice shows and
			// the mode is left as it is.
			if(playMode == enSTAGE_PLAY_MODE.SIMULATION)
			{
				if(UserStageInfo.shared.GetStageInfo((uint)enSTAGE_CODE.PIER_SHIN_2).GetStarRecord(enSTAGE_PLAY_MODE.ARCADE) == 0 ||
				   UserStageInfo.shared.GetStageInfo((uint)enSTAGE_CODE.PIER_SHIN_2).GetStarRecord(enSTAGE_PLAY_MODE.ONE_TOUCH) == 0
				)
				{
					GUIGlobalDialog.Create_Confirm().Show(402060050);
					return true;
				}
			}

			SetPlayMode(enSTAGE_PLAY_MODE.SIMULATION);
			return true;
		}
		if(sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1){
			BackPressed();
			return true;
		}

		if(sprAutoMatching.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1){
			BF2Sound.PlayButtonPush();

			Request( requestSend_FindRoom );
			return true;
		}
		// Opens the inventory for the last played angler, which SetCharacter keeps equal to the
		// selected one.
		if(aniInven.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler).Show();
			BF2Sound.PlayButtonPush();
			return true;
		}

		// League icons are tested last, and SetLeague may still refuse a locked one.
		for(int ii=0; ii<(int)enMULTI_LEAGUE.MAX; ++ii)
		{
			if(sprLeague[ii].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				SetLeague((enMULTI_LEAGUE)ii);
				return true;
			}
		}

		return true;
	}

	/// <summary>
	/// Send callback for Request: with a connection it registers the awaited event with the waiting
	/// indicator and sends the call; otherwise it returns false and sends nothing.
	/// </summary>
	bool requestSend_LeaveLobby(bool bConnect)
	{
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LEAVE_LOBBY);
			BFProxyServer.shared.Server.LeaveLobby();
			return true;
		}
		return false;
	}

	bool requestSend_FindRoom(bool bConnect)
	{
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.FIND_ROOM);
			// The league is the only argument taken from this screen's state.
			BFProxyServer.shared.Server.FindRoom(0, (byte)league, 0, 4);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false with no changes when the angler is neither owned nor the starting one.
	/// Otherwise it moves the selection marker under the chosen button, with base anglers going to
	/// their own slot and all others to the special slot, and then saves the choice.
	/// </summary>
	bool SetCharacter(enANGLER angler_)
	{
		if(angler_ != UserProfileInfo.shared.startAngler &&
		   UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(angler_)) == false
		)
		{
			return false;
		}

		// The marker is detached from its previous button before it is inserted under the new one.
		aniSelectCharacter.Detach();
		if(angler_ == enANGLER.ARIEL ||
		   angler_ == enANGLER.BRANDEN ||
		   angler_ == enANGLER.JOE
		)
		{
			sprCharacters[(int)angler_].playObjectManager.InsertToLast(aniSelectCharacter);
		}
		else
		{
			sprCharacters_special.playObjectManager.InsertToLast(aniSelectCharacter);
			// Only the three Halloween variants change the special button's motion; any other
			// special angler keeps the current one.
			if(angler_ == enANGLER.ARIEL_HALLOWEEN)
			{
				sprCharacters_special.SetMotion(17);
			}
			else if(angler_ == enANGLER.BRANDEN_HALLOWEEN)
			{
				sprCharacters_special.SetMotion(15);
			}
			else if(angler_ == enANGLER.JOE_HALLOWEEN)
			{
				sprCharacters_special.SetMotion(19);
			}
		}

		UserProfileInfo.shared.lastPlayedAngler = angler = angler_;
		UserProfileInfo.shared.SaveToLocal();

		return true;
	}

	/// <summary>
	/// ARCADE and ONE_TOUCH share the arcade label. Each branch swaps the table texts of both
	/// labels and places the cursor at the selected label's left center, offset by (-20, -2). Any
	/// other mode leaves the labels and cursor position unchanged but still shows the cursor and
	/// saves the mode.
	/// </summary>
	void SetPlayMode(enSTAGE_PLAY_MODE mode)
	{
		// Refreshes the control panel before the label rectangles are read below.
		panel_Controls.UpdateAnimationRecursively();

		if(mode == enSTAGE_PLAY_MODE.ARCADE ||
		   mode == enSTAGE_PLAY_MODE.ONE_TOUCH
		)
		{
			textArcade.textMesh.SetTable(402040080);
			textSimulation.textMesh.SetTable(402040110);

			SERect rect;
			textArcade.GetBoundaryRect(out rect);
			aniModeCursor.SetWorldPosition(rect.leftCenter + new Vector2(-20f, -2f));
		}
		else if(mode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			textArcade.textMesh.SetTable(402040090);
			textSimulation.textMesh.SetTable(402040100);

			SERect rect;
			textSimulation.GetBoundaryRect(out rect);
			aniModeCursor.SetWorldPosition(rect.leftCenter + new Vector2(-20f, -2f));
		}
		aniModeCursor.gameObject.SetActive(true);

		UserProfileInfo.shared.lastPlayedMode = playMode = mode;
		UserProfileInfo.shared.SaveToLocal();
	}

	void FixedUpdate()
	{

	}

	bool DisconnectFromServerOK()
	{
		MultiplayData.shared.MultiplayActive = false;
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.MAIN_TITLE);
		return true;
	}

	protected override void ServerEventHandler(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// The base handler runs first, and this screen then reacts to three events.
		base.ServerEventHandler(code, retCode, param1, param2);
		//
		if(NOTIFY_EVENT_CODE.NOTIFY_GAME_STARTED == code)
		{
			// The map code comes from the cached room, while the angler and mode are the ones
			// selected on this screen.
			StageManager.stageID = BFProxyServer.shared.CachedMultiRoom.MapCode;
			StageManager.s_angler = angler;
			StageManager.s_playMode = playMode;

			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE);
		}
		else if(NOTIFY_EVENT_CODE.FIND_ROOM == code)
		{
			// Only a successful search opens the overlay, which then blocks this screen's touch
			// and back handlers.
			if(retCode == ElmeMex.Game.BigFish2.RET_CODE.SUCCESS)
			{
				GUIWorldMapQuickMatchFinding.Create();
			}
		}
		else if(NOTIFY_EVENT_CODE.LEAVE_LOBBY == code)
		{
			MultiplayData.shared.MultiplayActive = false;
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
		}
	}

	protected override void OnDestroy()
	{
		// During application quit everything is skipped, including shared and the input delegates;
		// otherwise the handlers are removed after base.OnDestroy.
		if(BF2Global.bOnApplicationQuit == true)
			return;

		shared = null;
		base.OnDestroy();

		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.WORLDMAP_QUICK_MATCH);
	}
}

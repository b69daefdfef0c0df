/*
 * Shows a full-screen ranking dialog that can list the weekly aquarium ranking or the player's
 * ranked friends. From either list the player can visit the chosen user's aquarium or look one up
 * by nickname. The static Show creates a host GameObject, and Awake then asks the server for up to
 * 50 ranking rows. The reply is copied into
 * UserMessengerCommunity.shared.listAquariumOfTheWeekData, and PrivateShow builds the UI from that
 * list and scales it open. Touch input is blocked by bTouchDisabled while a transition or name
 * input is running. Closing shrinks the panel, destroys the GameObject, runs the stored close
 * callback, and OnDestroy clears the static state so the dialog can be opened again.
 */
using System;
using System.Collections.Generic;
using CyleDor.Ranking.Prilevik;
using ElmeMex.Game.BigFish2;
using UnityEngine;

public class GUIAquariumOfTheWeek : BFPacketHandler
{
	private PlayObjectPanel playObjectRootPanel;

	private AnimationPlay aniBackgroundImage;

	private SETextMesh_Play txtDialogName;

	private SETextMesh_Play txtAquariumOfTheWeekNotice;

	private SpritePlay sprBackButton;

	private SpritePlaySETextMesh_Play sprTxtRankTab;

	private SpritePlaySETextMesh_Play sprTxtIDTab;

	private SpritePlaySETextMesh_Play sprTxtAquariumPointTab;

	private SpritePlaySETextMesh_Play sprTxtCharmPointTab;

	private SpritePlaySETextMesh_Play sprTxtTotalPointTab;

	private GUIScroll<GUIAquariumOfTheWeekScrollContainer> listAquariumUserInfoScroll;

	/// <summary>
	/// Callback run after the closing transition ends; Show always replaces it and OnDestroy sets
	/// it back to null.
	/// </summary>
	public static CloseDialog_End deleCloseDialog_End;

	private SpritePlay sprAquariumOfTheWeekButton;

	private SpritePlay sprAquariumOfTheFriendButton;

	private SpritePlay sprSearchIDButton;

	private SpritePlay sprAquariumVisitButton;

	private PlayObjectBase backgroundImageToby;

	/// <summary>
	/// Seconds left until the rows switch between their two picture modes; FixedUpdate counts it
	/// down and resets it to 2.
	/// </summary>
	private float fProfilePictureToggleTime = 2f;

	/// <summary>
	/// Blocks touchBegin and BackPressed while the open transition or the nickname input is in
	/// progress.
	/// </summary>
	private bool bTouchDisabled;

	/// <summary>
	/// Picture mode the next switch will apply; false at start, so the first switch, after 2
	/// seconds, shows level images.
	/// </summary>
	private bool bProfilePicture;

	/// <summary>
	/// Index into listAquariumUserInfoScroll.listContainer of the checked row, or -1 when nothing
	/// is checked; rebuilding the list resets it because old indices no longer match.
	/// </summary>
	private int selectedAquariumOfTheWeekUserIndex = -1;

	/// <summary>
	/// userAquarium and aquas hold a fetched aquarium across the asynchronous asset-bundle check
	/// and are cleared once it finishes, whether or not entry was allowed.
	/// </summary>
	private UserAquarium userAquarium;

	private List<byte> aquas;

	/// <summary>
	/// The live instance, or null; Show uses it to avoid creating a second dialog.
	/// </summary>
	private static GUIAquariumOfTheWeek privateShared;

	/// <summary>
	/// The request starts as soon as the component is added, so Show only needs to add the
	/// component for the server request to begin.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		GUIAquariumOfTheWeek.privateShared = this;
		Request(requestSend_GetAquariumRanking);
	}

	/// <summary>
	/// Used as the cancel path for the retry and error dialogs. Destroying the GameObject runs
	/// OnDestroy for cleanup, but the close callback is not called here, because that happens only
	/// in TransitionEndDelegate_ExitButton.
	/// </summary>
	private bool CancelGetAquariumRanking()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		return true;
	}

	/// <summary>
	/// Request calls this with the connection state. When connected it sends the request and
	/// reports it as sent; otherwise it offers a retry that loops back into this method, or a
	/// cancel that destroys the dialog.
	/// </summary>
	private bool requestSend_GetAquariumRanking(bool bConnect)
	{
		if (bConnect)
		{
			BFProxyServer.shared.Server.GetAquaRanking(50);
			return true;
		}
		OpenRetryDialog(requestSend_GetAquariumRanking, CancelGetAquariumRanking);
		return false;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch (code)
		{
		case NOTIFY_EVENT_CODE.GET_AQUA_RANKING:
		{
			// Replies that arrive when no request is pending are ignored, so a late or duplicate
			// reply does not rebuild the list.
			if (!bWaitingResponse)
			{
				break;
			}
			bWaitingResponse = false;
			if (retCode != 0)
			{
				GUIGlobalDialog.Create_Confirm(CancelGetAquariumRanking).Show(401060290u);
				break;
			}
			// The shared list is cleared first, so it holds only this reply's rows and nothing
			// from an earlier opening.
			CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfos = (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1;
			UserMessengerCommunity.shared.listAquariumOfTheWeekData.Clear();
			CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingRows = rankingInfos;
			foreach (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo userRankingInfo in rankingRows)
			{
				UserAquariumOfTheWeekData userAquariumOfTheWeekData = new UserAquariumOfTheWeekData();
				userAquariumOfTheWeekData.userSN = userRankingInfo.m_userSN;
				userAquariumOfTheWeekData.userID = userRankingInfo.m_param1;
				userAquariumOfTheWeekData.name = userRankingInfo.m_nickname;
				// The server score is the total, and the charm part is reported separately:
				// m_score 1500 with m_scoreParam 300 gives aquariumScore 1200 and charmScore 300.
				// Level and nationalFlag are left at their defaults for these rows.
				userAquariumOfTheWeekData.aquariumScore = (int)(userRankingInfo.m_score - userRankingInfo.m_scoreParam);
				userAquariumOfTheWeekData.charmScore = (int)userRankingInfo.m_scoreParam;
				userAquariumOfTheWeekData.rank = (int)userRankingInfo.m_ranking;
				UserMessengerCommunity.shared.listAquariumOfTheWeekData.Add(userAquariumOfTheWeekData);
			}
			PrivateShow();
			break;
		}
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			// The retry dialog appears only when the dropped connection interrupted this dialog's
			// own ranking request. The waiting flag is cleared in every case.
			if (bWaitingResponse && delegateSendPacket_Called == new BFPacketHandler.DoSendPacketDelegate(requestSend_GetAquariumRanking))
			{
				OpenRetryDialog(requestSend_GetAquariumRanking, CancelGetAquariumRanking);
			}
			bWaitingResponse = false;
			break;
		}
	}

	public static bool IsValidShared()
	{
		return GUIAquariumOfTheWeek.privateShared != null;
	}

	/// <summary>
	/// Calling this again while a dialog exists only swaps the close callback and does not send a
	/// second request.
	/// </summary>
	public static void Show(CloseDialog_End deleDialogEnd)
	{
		GUIAquariumOfTheWeek.deleCloseDialog_End = deleDialogEnd;
		if (!(GUIAquariumOfTheWeek.privateShared != null))
		{
			GameObject gameObject = new GameObject("aquaWorldGO");
			gameObject.AddComponent<GUIAquariumOfTheWeek>();
		}
	}

	private void PrivateShow()
	{
		// The root panel sits at screen center and its child is offset by -center. The child
		// therefore uses the same coordinates as the screen, while scaling pivots on the screen
		// center.
		AquariumPlay.shared.HideAquariumMainUIs(true);
		if (PlayObjectRoot.shared != null)
		{
			playObjectRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared);
		}
		else
		{
			playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		}
		playObjectRootPanel.SetPosition(BF2Screen.center);
		PlayObjectPanel parentBase = PlayObjectPanel.CreatePanel(playObjectRootPanel);
		parentBase.SetPosition(-BF2Screen.center);
		Init_UIs(parentBase);
		Init_Scroll(parentBase);
		// Touch and back-press handlers are registered under slot 4, and OnDestroy removes that
		// same slot.
		InputControl.shared.ADD_DelegateMethod(touchBegin, null, null, 4);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 4);
		// The panel starts at scale 0 and grows to full size. Touch stays disabled until
		// TransitionEndDelegate_Open runs at the end of the transition.
		playObjectRootPanel.SetScale(0f);
		playObjectRootPanel.UpdateAnimationRecursively();
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.one, 1f, -1000, TransitionEndDelegate_Open);
		bTouchDisabled = true;
	}

	/// <summary>
	/// Returns false while input is blocked, so the back press is not consumed here.
	/// </summary>
	private bool BackPressed()
	{
		if (bTouchDisabled)
		{
			return false;
		}
		ExitProcess();
		return true;
	}

	private void TransitionEndDelegate_Open(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// The stage map is hidden while the dialog covers the screen; ExitProcess shows it again
		// before the closing transition.
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
		bTouchDisabled = false;
	}

	private void Init_UIs(PlayObjectBase parentBase)
	{
		aniBackgroundImage = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ANI", 0);
		aniBackgroundImage.SetPosition(BF2Screen.center);
		// The "Layer 3" track of the background animation is hidden here, and Update hides it
		// again whenever it becomes active.
		backgroundImageToby = aniBackgroundImage.GetAniTrackPlayObjectBaseForName("Layer 3");
		backgroundImageToby.InActive();
		txtDialogName = SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010190u);
		txtDialogName.SetLeftCenterAlignment();
		txtDialogName.SetPosition(90f, 54f);
		txtAquariumOfTheWeekNotice = SETextMesh_Play.CreateTextMeshPlay(parentBase, 404020060u);
		txtAquariumOfTheWeekNotice.SetLeftCenterAlignment();
		txtAquariumOfTheWeekNotice.SetPosition(90f, 100f);
		sprBackButton = SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
		sprBackButton.SetPosition(842f, 62f);
		sprTxtRankTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 19), SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010210u));
		sprTxtRankTab.spr.SetPosition(122f, 136f);
		sprTxtRankTab.txt.SetPosition(122f, 136f);
		sprTxtIDTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 16), SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010220u));
		sprTxtIDTab.spr.SetPosition(317f, 136f);
		sprTxtIDTab.txt.SetPosition(287f, 136f);
		sprTxtAquariumPointTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 13), SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010230u));
		sprTxtAquariumPointTab.spr.SetPosition(480f, 136f);
		sprTxtAquariumPointTab.txt.SetPosition(480f, 136f);
		sprTxtCharmPointTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 13), SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010240u));
		sprTxtCharmPointTab.spr.SetPosition(643f, 136f);
		sprTxtCharmPointTab.txt.SetPosition(643f, 136f);
		sprTxtTotalPointTab = new SpritePlaySETextMesh_Play(SpritePlay.CreateSpritePlay(parentBase, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 13), SETextMesh_Play.CreateTextMeshPlay(parentBase, 404010250u));
		sprTxtTotalPointTab.spr.SetPosition(806f, 136f);
		sprTxtTotalPointTab.txt.SetPosition(806f, 136f);
		// The weekly and friends buttons switch the list. The notice text stays visible only in
		// weekly mode, and touchBegin reads that visibility as the current mode.
		sprAquariumOfTheWeekButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 404010020u);
		sprAquariumOfTheWeekButton.SetScale(0.8f, 0.8f);
		sprAquariumOfTheWeekButton.SetPosition(146f, 594f);
		sprAquariumOfTheFriendButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 404010030u);
		sprAquariumOfTheFriendButton.SetScale(0.8f, 0.8f);
		sprAquariumOfTheFriendButton.SetPosition(331f, 594f);
		sprSearchIDButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 404010050u);
		sprSearchIDButton.SetScale(0.8f, 0.8f);
		sprSearchIDButton.SetPosition(516f, 594f);
		sprAquariumVisitButton = GUIHelperClass.CreateButton(parentBase, enGUI_GLOBAL_DIALOG_BTN.YES, 404010060u);
		sprAquariumVisitButton.SetScale(0.8f, 0.8f);
		sprAquariumVisitButton.SetPosition(814f, 594f);
	}

	private void Init_Scroll(PlayObjectBase parentBase)
	{
		// Builds the first view from the weekly data stored by ServerEventHandler. A row is marked
		// as the player's own when its name equals the profile name.
		listAquariumUserInfoScroll = GUIScroll<GUIAquariumOfTheWeekScrollContainer>.Create(parentBase, SCROLL_TYPE.VERTICAL, 104f, 854f, 156f, 546f, 39f, 10, 15f, -2, Vector2.zero, new Vector2(960f, 156f), new Vector2(0f, 546f), new Vector2(960f, 94f));
		// Only deleProcessScrollInButtons and the level-animation delegate do any work; the other
		// three handlers do nothing or return false.
		listAquariumUserInfoScroll.SetDelegateMethod(deleProcessButtons, deleProcessScrollInButtons, deleProcessScroll, deleProcessButtonsLate, deleAquariumOfTheWeekScrollListUserLevelAnimation);
		for (int i = 0; i < UserMessengerCommunity.shared.listAquariumOfTheWeekData.Count; i++)
		{
			bool bMe = UserProfileInfo.shared.GetUserName().Equals(UserMessengerCommunity.shared.listAquariumOfTheWeekData[i].name);
			GUIAquariumOfTheWeekScrollContainer container = new GUIAquariumOfTheWeekScrollContainer(listAquariumUserInfoScroll.listRootObjectPanel, UserMessengerCommunity.shared.listAquariumOfTheWeekData[i], bMe, false);
			listAquariumUserInfoScroll.AddItem(container, i);
		}
		listAquariumUserInfoScroll.CalculateScrollMinimumY();
		listAquariumUserInfoScroll.RefreshScrollList();
	}

	/// <summary>
	/// Looks the text up in the string table and leaves the title unchanged if no entry exists for
	/// tableID.
	/// </summary>
	public void SetDialogName(uint tableID)
	{
		BF2TableElementString elementString = BF2Table.shared.GetElement_STRING(tableID);
		if (elementString != null)
		{
			txtDialogName.textMesh.SetText(elementString.GetString());
		}
	}

	/// <summary>
	/// Restarts the rank-level animation only on rows whose panel is active and that have such an
	/// animation.
	/// </summary>
	private void deleAquariumOfTheWeekScrollListUserLevelAnimation()
	{
		foreach (GUIAquariumOfTheWeekScrollContainer item in listAquariumUserInfoScroll.listContainer)
		{
			if (item.parentObjectPanel.gameObject.activeSelf && item.aniRankLevelImage != null)
			{
				item.aniRankLevelImage.SetResetAnimation();
			}
		}
	}

	/// <summary>
	/// Checks hit areas in order and handles only the first match. Returning true consumes the
	/// touch, and the column headers consume it without doing anything.
	/// </summary>
	public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (bTouchDisabled)
		{
			return false;
		}
		if (sprTxtRankTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return true;
		}
		if (sprTxtIDTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return true;
		}
		if (sprTxtAquariumPointTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return true;
		}
		if (sprTxtCharmPointTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return true;
		}
		if (sprTxtTotalPointTab.spr.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			return true;
		}
		if (sprBackButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			ExitProcess();
			return true;
		}
		if (sprAquariumOfTheWeekButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			// Pressing the button of the mode already shown only plays the sound.
			if (txtAquariumOfTheWeekNotice.IsActive())
			{
				return true;
			}
			listAquariumUserInfoScroll.InitScrollPosition();
			selectedAquariumOfTheWeekUserIndex = -1;
			SetDialogName(404010190u);
			txtAquariumOfTheWeekNotice.Active();
			// Switching modes destroys the old row objects and containers, then rebuilds them from
			// the stored weekly list, so no server request is needed.
			listAquariumUserInfoScroll.listRootObjectPanel.GetPlayObjectManager().DestroyAllObject(false);
			listAquariumUserInfoScroll.ClearContainerList();
			for (int rowIndex = 0; rowIndex < UserMessengerCommunity.shared.listAquariumOfTheWeekData.Count; rowIndex++)
			{
				bool bMe = UserProfileInfo.shared.GetUserName().Equals(UserMessengerCommunity.shared.listAquariumOfTheWeekData[rowIndex].name);
				GUIAquariumOfTheWeekScrollContainer container = new GUIAquariumOfTheWeekScrollContainer(listAquariumUserInfoScroll.listRootObjectPanel, UserMessengerCommunity.shared.listAquariumOfTheWeekData[rowIndex], bMe, false);
				listAquariumUserInfoScroll.AddItem(container, rowIndex);
			}
			listAquariumUserInfoScroll.CalculateScrollMinimumY();
			listAquariumUserInfoScroll.RefreshScrollList();
			return true;
		}
		if (sprAquariumOfTheFriendButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			if (!txtAquariumOfTheWeekNotice.IsActive())
			{
				return true;
			}
			listAquariumUserInfoScroll.InitScrollPosition();
			selectedAquariumOfTheWeekUserIndex = -1;
			SetDialogName(404010200u);
			txtAquariumOfTheWeekNotice.InActive();
			// Friend rows are built locally from friend info using map-point entry 1u, where
			// Point1 is the total and Point2 the charm part. A total of 900 with charm 200 gives
			// aquariumScore 700.
			List<FriendInfo> rankedFriends = BFProxyServer.shared.Server.Me.FriendGroup.GetRankedFriends(1u);
			listAquariumUserInfoScroll.listRootObjectPanel.GetPlayObjectManager().DestroyAllObject(false);
			listAquariumUserInfoScroll.ClearContainerList();
			int nextRank = 1;
			foreach (FriendInfo item in rankedFriends)
			{
				UserAquariumOfTheWeekData userAquariumOfTheWeekData = new UserAquariumOfTheWeekData();
				userAquariumOfTheWeekData.userSN = item.FriendUserInfo.m_userSN;
				userAquariumOfTheWeekData.userID = item.FriendUserInfo.m_userID;
				userAquariumOfTheWeekData.name = item.FriendUserInfo.m_nickname;
				// m_level is reduced by one and clamped at 0, so a reported level of 0 becomes 0,
				// not -1. The player's own row uses the profile level and flag instead.
				userAquariumOfTheWeekData.level = item.FriendUserInfo.m_level - 1;
				if (userAquariumOfTheWeekData.level < 0)
				{
					userAquariumOfTheWeekData.level = 0;
				}
				bool bMe = UserProfileInfo.shared.GetUserName().Equals(userAquariumOfTheWeekData.name);
				if (bMe)
				{
					userAquariumOfTheWeekData.level = UserProfileInfo.shared.Level;
					userAquariumOfTheWeekData.nationalFlag = UserProfileInfo.shared.nationalflag;
				}
				else
				{
					userAquariumOfTheWeekData.nationalFlag = (enNATIONAL_FLAG)item.FriendUserInfo.m_countryCode;
				}
				userAquariumOfTheWeekData.charmScore = (int)item.FriendUserInfo.m_mapPoints[1u].Point2;
				userAquariumOfTheWeekData.aquariumScore = (int)item.FriendUserInfo.m_mapPoints[1u].Point1 - userAquariumOfTheWeekData.charmScore;
				// nextRank starts at 1 and is post-incremented, so after this line nextRank is rank + 1.
				// The item index nextRank - 2 is therefore the 0-based rank: the first friend gets
				// rank 1 and index 0.
				userAquariumOfTheWeekData.rank = nextRank++;
				// The final argument is true for friend rows and false in weekly mode.
				GUIAquariumOfTheWeekScrollContainer container = new GUIAquariumOfTheWeekScrollContainer(listAquariumUserInfoScroll.listRootObjectPanel, userAquariumOfTheWeekData, bMe, true);
				listAquariumUserInfoScroll.AddItem(container, nextRank - 2);
			}
			listAquariumUserInfoScroll.CalculateScrollMinimumY();
			listAquariumUserInfoScroll.RefreshScrollList();
			return true;
		}
		if (sprSearchIDButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			// Touch stays disabled until the nickname input calls
			// DelegateMethod_SearchUserNameInputResult.
			GUIGlobalNickNameInput.TryInput(DelegateMethod_SearchUserNameInputResult, string.Empty, enNICKNAME_INPUT_TYPE.ADD_FRIEND);
			bTouchDisabled = true;
			return true;
		}
		if (sprAquariumVisitButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// With no row checked, a message is shown instead of a visit.
			if (selectedAquariumOfTheWeekUserIndex >= 0)
			{
				if (AquariumPlay.shared != null)
				{
					AquariumPlay.shared.DeleteFishFoods();
				}
				AquariumPlay.bOtherAquariumEnterMessageShow = false;
				// The target is found by the nickname shown in the checked row. If it matches the
				// player's own name, the player's own aquarium opens without a server fetch.
				string nickname = listAquariumUserInfoScroll.listContainer[selectedAquariumOfTheWeekUserIndex].sprTxtUserName.txt.textMesh.GetText();
				if (UserProfileInfo.shared.GetUserName().Equals(nickname))
				{
					BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoAquariumOfTheWeek, SCENE_LEVEL_NAME.AQUARIUM);
					BF2Sound.PlayButtonPush();
				}
				else
				{
					PacketHandler_GetUserAquarium.GetUserAquarium(nickname, 0, GetUserAquariumResult);
				}
			}
			else
			{
				BF2Sound.PlayButtonPush();
				GUIGlobalDialog.Create_Confirm(null).Show(411060030u);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Enters the player's own aquarium once the asset bundle is ready. This is the same as
	/// GotoSearchAquarium_Me.
	/// </summary>
	private void GotoAquariumOfTheWeek(bool bPermit)
	{
		if (bPermit)
		{
			AquariumPlay.bOtherPlayerEnterAquarium = false;
			UserAquariumInfo.SetbVisitMode(false);
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM, true);
		}
	}

	/// <summary>
	/// Runs when the closing transition ends. It destroys the dialog, which clears the static
	/// fields in OnDestroy, and then calls the close callback if one is set.
	/// </summary>
	private void TransitionEndDelegate_ExitButton(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		if (GUIAquariumOfTheWeek.deleCloseDialog_End != null)
		{
			GUIAquariumOfTheWeek.deleCloseDialog_End();
		}
	}

	/// <summary>
	/// Re-enables touch first, so cancelling or entering an empty name returns control to the
	/// dialog.
	/// </summary>
	public void DelegateMethod_SearchUserNameInputResult(string text)
	{
		bTouchDisabled = false;
		if (text.Length == 0)
		{
			return;
		}
		if (UserProfileInfo.shared.GetUserName().Equals(text))
		{
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoSearchAquarium_Me, SCENE_LEVEL_NAME.AQUARIUM);
		}
		else
		{
			PacketHandler_GetUserAquarium.GetUserAquarium(text, 0, GetUserAquariumResult);
		}
	}

	private void GotoSearchAquarium_Me(bool bPermit)
	{
		if (bPermit)
		{
			AquariumPlay.bOtherPlayerEnterAquarium = false;
			UserAquariumInfo.SetbVisitMode(false);
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM, true);
		}
	}

	/// <summary>
	/// Each non-zero code returns early or shows its own message. Only success stores the result
	/// and starts the asset-bundle check, which reports back to GotoGetUserAquariumResult.
	/// </summary>
	private void GetUserAquariumResult(UserAquarium userAquarium_, List<byte> aquas_, uint retCode)
	{
		if (retCode == 99999999)
		{
			return;
		}
		if (retCode == 120110013)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060320u);
		}
		else if (retCode != 0)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060290u);
		}
		else
		{
			userAquarium = userAquarium_;
			aquas = aquas_;
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoGetUserAquariumResult, SCENE_LEVEL_NAME.AQUARIUM);
		}
	}

	/// <summary>
	/// If entry is refused, the stored result is dropped and the dialog stays open.
	/// </summary>
	private void GotoGetUserAquariumResult(bool bPermit)
	{
		if (!bPermit)
		{
			userAquarium = null;
			aquas = null;
			return;
		}
		// The closing transition starts here, while the scene change is requested in the same
		// call.
		ExitProcess();
		UserAquariumInfo.SetbVisitMode(true);
		// Slot 0 is loaded from the visited user's data and every other slot is disabled and
		// marked not loaded. Then each index in aquas re-enables that slot, so aquas {0, 2} leaves
		// slots 0 and 2 enabled.
		UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].LoadFromServer(userAquarium.Aquarium, false);
		for (int i = 1; i < UserAquariumInfo.Shared().GetAquariumData().aquariumAll.Length; i++)
		{
			UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].enabled = false;
			UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].bLoadedFromServer = false;
		}
		UserAquariumInfo.visitUserAqaurium = userAquarium;
		foreach (byte item in aquas)
		{
			UserAquariumInfo.Shared().GetAquariumData().aquariumAll[item].enabled = true;
		}
		AquariumPlay.bOtherPlayerEnterAquarium = true;
		AquariumPlay.enterAquariumOtherUserName = userAquarium.Nickname;
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.AQUARIUM, true);
		userAquarium = null;
		aquas = null;
	}

	private bool deleProcessButtons(BF2Touch touch)
	{
		return false;
	}

	/// <summary>
	/// Checks one row at a time: the first row that contains the touch becomes the checked one. The
	/// old mark is cleared only if its index is still in range, which protects against a -1 index.
	/// </summary>
	private void deleProcessScrollInButtons(BF2Touch touch)
	{
		for (int i = 0; i < listAquariumUserInfoScroll.listContainer.Count; i++)
		{
			if (listAquariumUserInfoScroll.listContainer[i].CheckBoundaryRectListItemAll(touch.GetLTScreenPositionRate()))
			{
				if (BF2Math.InRange(selectedAquariumOfTheWeekUserIndex, 0, listAquariumUserInfoScroll.listContainer.Count - 1))
				{
					listAquariumUserInfoScroll.listContainer[selectedAquariumOfTheWeekUserIndex].sprCheckButtonMark.InActive();
				}
				listAquariumUserInfoScroll.listContainer[i].sprCheckButtonMark.Active();
				selectedAquariumOfTheWeekUserIndex = i;
				break;
			}
		}
	}

	private void deleProcessScroll(BF2Touch touch)
	{
	}

	private void deleProcessButtonsLate(BF2Touch touch)
	{
	}

	/// <summary>
	/// In Unity, Time.deltaTime inside FixedUpdate returns the fixed step, so the 2-second
	/// countdown follows physics time. Each time it runs out, all rows switch between profile
	/// pictures and level images.
	/// </summary>
	private void FixedUpdate()
	{
		if (listAquariumUserInfoScroll != null)
		{
			listAquariumUserInfoScroll.UpdateScroll();
			fProfilePictureToggleTime -= Time.deltaTime;
			if (fProfilePictureToggleTime < 0f)
			{
				fProfilePictureToggleTime = 2f;
				if (bProfilePicture)
				{
					foreach (GUIAquariumOfTheWeekScrollContainer container in listAquariumUserInfoScroll.listContainer)
					{
						container.SetViewFacebookPicture();
					}
				}
				else
				{
					foreach (GUIAquariumOfTheWeekScrollContainer container in listAquariumUserInfoScroll.listContainer)
					{
						container.SetViewLevelImage();
					}
				}
				bProfilePicture = !bProfilePicture;
			}
		}
	}

	private void Update()
	{
		if (backgroundImageToby != null && backgroundImageToby.IsActive())
		{
			backgroundImageToby.InActive();
			aniBackgroundImage.UpdateAnimationRecursively();
		}
	}

	/// <summary>
	/// Restores the stage map and shrinks the panel from full scale to zero.
	/// TransitionEndDelegate_ExitButton then destroys the dialog.
	/// </summary>
	private void ExitProcess()
	{
		BF2Sound.PlayButtonPush();
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
		playObjectRootPanel.SetScale(1f);
		playObjectRootPanel.UpdateAnimationRecursively();
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 0.5f, -1000, TransitionEndDelegate_ExitButton);
	}

	/// <summary>
	/// Cleanup is skipped while the application quits. Otherwise it destroys the panels, clears
	/// both static fields so Show can create a new dialog, and removes the slot-4 input handlers.
	/// </summary>
	protected override void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			if (playObjectRootPanel != null)
			{
				playObjectRootPanel.Destroy();
			}
			if (listAquariumUserInfoScroll != null)
			{
				listAquariumUserInfoScroll.Destroy();
			}
			base.OnDestroy();
			GUIAquariumOfTheWeek.deleCloseDialog_End = null;
			GUIAquariumOfTheWeek.privateShared = null;
			InputControl.shared.DEL_DelegateMethod(4);
			InputControl.shared.DEL_DelegateMethod_BackPressed(4);
		}
	}
}

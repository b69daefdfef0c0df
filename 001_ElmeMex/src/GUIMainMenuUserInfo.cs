/*
 * Builds and maintains the main-menu user panel: an account icon with a name line, a message
 * button with an unread count, and a friend-list button. It also reacts to taps on them and to
 * login events from the server. Awake creates every element on one panel whose alpha starts at 0,
 * fills it through UpdateInfo, and registers a touch handler at priority 110+1. Show and Hide fade
 * the panel, and taps count only once it is fully opaque. ServerEventHandler calls UpdateInfo
 * again after a successful login or account conversion, so the icon and text follow the current
 * account type.
 */
using ElmeMex.Game.BigFish2;
using System;
using UnityEngine;

public class GUIMainMenuUserInfo : BFPacketHandler
{

	public static GUIMainMenuUserInfo shared = null;

	private PlayObjectPanel panel;

	private AnimationPlay aniLevel;

	private SETextMesh_Play textInfo;

	private SETextMesh_Play txtNonReadMessageCount;

	private AnimationPlay aniMessage;

	private AnimationPlay aniFriendList;

	private SpritePlay sprFacebook;

	protected override void Awake()
	{
		// The order is set before base.Awake so the base handler setup sees it.
		base.handleOrder = 99999;
		base.Awake();
		GUIMainMenuUserInfo.shared = this;
		this.panel = PlayObjectPanel.CreatePanel(GUIMainMenuCustum.shared, "GUIMainMenuUserInfo");
		this.aniLevel = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN + "UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", 8);
		this.aniLevel.SetPosition(20f, 40f);
		this.aniMessage = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/MAIN_FRIEND_MESSAGE.ANI", 1);
		this.aniMessage.SetPosition(806f, 70f);
		SETextMesh_Play sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(this.aniMessage, 401040500u);
		sETextMesh_Play.linkTrackIndex = -1;
		sETextMesh_Play.SetPosition(0f, 27f);
		sETextMesh_Play.SetCenterAlignment();
		if (UserMessengerCommunity.shared.IsNotOpenSystemMessage())
		{
			this.aniMessage.SetAnimation(0);
		}
		this.txtNonReadMessageCount = SETextMesh_Play.CreateTextMeshPlay(this.panel, 411050040u);
		this.txtNonReadMessageCount.SetRightCenterAlignment();
		this.txtNonReadMessageCount.SetPosition(837f, 58f);
		this.RefreshNonReadMessageCount();
		this.aniFriendList = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/MAIN_FRIEND_MESSAGE.ANI", 2);
		this.aniFriendList.SetPosition(901f, 70f);
		sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(this.aniFriendList, 401040510u);
		sETextMesh_Play.linkTrackIndex = -1;
		sETextMesh_Play.SetPosition(0f, 27f);
		sETextMesh_Play.SetCenterAlignment();
		this.textInfo = SETextMesh_Play.CreateTextMeshPlay(this.panel, 0u);
		this.textInfo.SetLeftCenterAlignment();
		this.textInfo.SetPosition(100f, 10f);
		this.panel.UpdateAnimationRecursively();
		// Panel starts fully transparent; TouchBegin ignores input until a fade-in brings alpha to
		// exactly 1.
		this.panel.SetColor(new Color(1f, 1f, 1f, 0f));
		this.UpdateInfo();
		this.UpdateMessage();
		this.UpdateFriendList();
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(this.TouchBegin), null, null, 111);
	}

	private void LoginCheckResult(bool bResult)
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.USERINFO);
	}

	public void RefreshNonReadMessageCount()
	{
		// A count of zero or below hides the number and shows clip 1; any positive count is
		// written as text with clip 0.
		int nonReadMessageCount = UserMessengerCommunity.shared.GetNonReadMessageCount();
		if (nonReadMessageCount <= 0)
		{
			this.txtNonReadMessageCount.InActive();
			this.aniMessage.SetAnimation(1);
		}
		else
		{
			this.txtNonReadMessageCount.Active();
			this.txtNonReadMessageCount.textMesh.SetText(nonReadMessageCount.ToString());
			this.aniMessage.SetAnimation(0);
		}
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (!this.panel.gameObject.activeSelf)
		{
			return false;
		}
		// Half-faded panels, whether fading in or out, reject taps.
		if (this.panel.GetColor().a != 1f)
		{
			return false;
		}
		if (this.aniMessage.GetColor().a == 1f && this.aniMessage.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			GUIMessengerMainFrame.Show(MESSENGER_TYPE.MESSAGE, new CloseDialog_End(this.deleCloseBeforeMessengerMainFrame), null);
			return true;
		}
		// After opening the friend list the method does not return. It continues to the profile
		// checks and returns true only if one of those also hits.
		if (this.aniFriendList.GetColor().a == 1f && this.aniFriendList.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			GUIFriendListDialog.Show(null);
		}
		bool bTouchedProfile = false;
		if (this.textInfo.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			bTouchedProfile = true;
		}
		// The profile tap area is the guest sprite when it exists and is active, and otherwise the
		// level icon.
		if (this.sprFacebook != null && this.sprFacebook.gameObject.activeSelf)
		{
			if (this.sprFacebook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				bTouchedProfile = true;
			}
		}
		else if (this.aniLevel.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			bTouchedProfile = true;
		}
		if (bTouchedProfile)
		{
			BF2Sound.PlayButtonPush();
			// A profile tap first passes a login check, and the user-info scene bundle is checked
			// or downloaded in LoginCheckResult.
			GUIGlobalLoginCheck.LoginCheck(new Action<bool>(this.LoginCheckResult), false);
			return true;
		}
		return false;
	}

	private void deleCloseBeforeMessengerMainFrame()
	{
		this.RefreshNonReadMessageCount();
	}

	public void UpdateMessage()
	{
		PlayObjectTransitionColor.CreateTransitionFadeIn(this.aniMessage, 0.5f, null);
	}

	public void UpdateFriendList()
	{
		PlayObjectTransitionColor.CreateTransitionFadeIn(this.aniFriendList, 0.5f, null);
	}

	/// <summary>
	/// Facebook accounts get an index derived from their level, guests index 7, and any other type
	/// index 8.
	/// </summary>
	public static int GetLevelIconIndexWithAccountState()
	{
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK)
		{
			return UserProfileInfo.GetLevelAniIndexByLevel(UserProfileInfo.shared.Level);
		}
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST)
		{
			return 7;
		}
		return 8;
	}

	public void UpdateInfo()
	{
		// With no account type the whole panel is hidden and no text or icon is laid out.
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
		{
			this.panel.gameObject.SetActive(false);
			return;
		}
		this.panel.gameObject.SetActive(true);
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK)
		{
			this.textInfo.textMesh.SetTable(401040170u);
			this.textInfo.textMesh.SetAppendFormatInTable(0, new object[]
			{
				UserProfileInfo.shared.GetUserNameForFont(),
				UserProfileInfo.shared.GetLevelNameString().GetString()
			});
		}
		else if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST)
		{
			this.textInfo.textMesh.SetTable(402040560u);
			this.textInfo.textMesh.SetAppendFormatInTable(0, new object[]
			{
				UserProfileInfo.shared.GetUserNameForFont()
			});
		}
		else
		{
			this.textInfo.textMesh.SetTable(401040190u);
			this.textInfo.textMesh.SetAppendFormatInTable(0, new object[]
			{
				UserProfileInfo.shared.GetUserNameForFont()
			});
		}
		this.aniLevel.SetAnimation(GUIMainMenuUserInfo.GetLevelIconIndexWithAccountState());
		// The icon is moved by the gap between its world position and its rect's left-top, plus 30
		// on each axis. For a world position of (20,40) and a left-top of (5,15), this gives
		// (45,55).
		SERect iconRect;
		this.aniLevel.GetBoundaryRect(out iconRect);
		Vector2 position = this.aniLevel.GetWorldPosition() - iconRect.leftTop;
		this.aniLevel.SetPosition(position.x + 30f, position.y + 30f);
		this.aniLevel.UpdateAnimationRecursively();
		// The rect is read again after the update so the text sits 10 units right of the icon's
		// final right edge, centered on its middle.
		this.aniLevel.GetBoundaryRect(out iconRect);
		this.textInfo.SetWorldPosition(iconRect.right + 10f, iconRect.center.y);
		this.textInfo.UpdateAnimationRecursively();
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST)
		{
			this.aniLevel.gameObject.SetActive(false);
			// Guests swap the level icon for a sprite laid out the same way, and the name text is
			// repositioned next to it. A new sprite is created on each guest call.
			this.sprFacebook = SpritePlay.CreateSpritePlay(this.panel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_SINGLE_MULTI.ISP", 2);
			this.sprFacebook.GetBoundaryRect(out iconRect);
			position = this.sprFacebook.GetWorldPosition() - iconRect.leftTop;
			this.sprFacebook.SetPosition(position.x + 30f, position.y + 30f);
			this.sprFacebook.UpdateAnimationRecursively();
			this.sprFacebook.GetBoundaryRect(out iconRect);
			this.textInfo.SetWorldPosition(iconRect.right + 10f, iconRect.center.y);
			this.textInfo.UpdateAnimationRecursively();
		}
		else
		{
			// For non-guest accounts, any guest sprite from an earlier call is hidden and the
			// level icon returns.
			if (this.sprFacebook != null)
			{
				this.sprFacebook.gameObject.SetActive(false);
			}
			this.aniLevel.gameObject.SetActive(true);
			UserProfileInfo.shared.CreateLevelText(this.aniLevel);
		}
	}

	public void Show()
	{
		PlayObjectTransitionColor.CreateTransitionFadeIn(this.panel, 0.5f, null);
	}

	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransitionFadeOut(this.panel, 0.5f, null);
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch (code)
		{
		case NOTIFY_EVENT_CODE.LOGIN:
			// Return code 0 marks success. Failed login or conversion events leave the panel as it
			// was.
			if (retCode == 0u)
			{
				this.UpdateInfo();
			}
			break;
		case NOTIFY_EVENT_CODE.CONVERT_USER:
			if (retCode == 0u)
			{
				this.UpdateInfo();
			}
			break;
		}
	}

	protected override void OnDestroy()
	{
		// While the application is quitting, the method returns before the base cleanup, before
		// clearing shared and before removing the touch handler.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		base.OnDestroy();
		GUIMainMenuUserInfo.shared = null;
		InputControl.shared.DEL_DelegateMethod(111);
	}
}

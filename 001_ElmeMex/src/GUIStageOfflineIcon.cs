/*
 * Keeps a clickable offline-notice icon in the stage UI that is shown only while the server
 * reports no login, and records in bShow whether the icon is wanted. Show and Hide fade the icon's
 * alpha over 0.3 seconds, and the fade-out deactivates the icon when it ends. Server LOGIN and
 * DISCONNECT_FROM_SERVER events call Show and Hide. TouchBegin, registered under input ID 214,
 * opens a confirm dialog when the fully opaque icon is tapped.
 */
using ElmeMex.Game.BigFish2;
using UnityEngine;

public class GUIStageOfflineIcon : BFPacketHandler
{
	public static GUIStageOfflineIcon shared;

	private AnimationPlay aniIcon;

	public bool bShow;

	protected override void Awake()
	{
		base.Awake();
		shared = this;
		aniIcon = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN + "UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", 8);
		aniIcon.SetPosition(895f, 68f);
		if (!BFProxyServer.shared.Server.IsLogin)
		{
			Show();
		}
		else
		{
			bShow = false;
			aniIcon.SetColor(new Color(1f, 1f, 1f, 0f));
			aniIcon.gameObject.SetActive(value: false);
		}
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 214);
	}

	private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (!aniIcon.gameObject.activeSelf)
		{
			return false;
		}
		// Taps during a fade, while alpha is not exactly 1, are ignored.
		if (aniIcon.GetColor().a != 1f)
		{
			return false;
		}
		// A login noticed at tap time hides the icon and returns false without opening the dialog.
		if (BFProxyServer.shared.Server.IsLogin)
		{
			Hide();
			return false;
		}
		if (aniIcon.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060470u);
			return true;
		}
		return false;
	}

	public void Show()
	{
		// bShow is set even when logged in, so a later DISCONNECT_FROM_SERVER event brings the
		// icon back.
		bShow = true;
		if (BFProxyServer.shared.Server.IsLogin)
		{
			return;
		}
		aniIcon.gameObject.SetActive(value: true);
		PlayObjectTransitionManager.shared.Remove(aniIcon);
		PlayObjectTransitionColor.CreateTransition(aniIcon, new Color(1f, 1f, 1f, 1f), 0.3f, 0, null);
	}

	public void Hide()
	{
		bShow = false;
		if (aniIcon.gameObject.activeSelf)
		{
			PlayObjectTransitionManager.shared.Remove(aniIcon);
			PlayObjectTransitionColor.CreateTransition(aniIcon, new Color(1f, 1f, 1f, 0f), 0.3f, 0, PlayObjectTransitionEndDelegate_FadeOut);
		}
	}

	private void PlayObjectTransitionEndDelegate_FadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		aniIcon.gameObject.SetActive(value: false);
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch (code)
		{
		case NOTIFY_EVENT_CODE.LOGIN:
			// A successful login (retCode 0) hides the icon only when bShow is false.
			if (retCode == 0 && !bShow)
			{
				Hide();
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if (bShow)
			{
				Show();
			}
			break;
		}
	}

	protected override void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			base.OnDestroy();
			shared = null;
			InputControl.shared.DEL_DelegateMethod(214);
		}
	}
}

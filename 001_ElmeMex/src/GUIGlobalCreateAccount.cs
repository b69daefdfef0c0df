/*
 * Runs the account-creation popup, which offers a Facebook button and, when BF2Global reports no
 * built-in Facebook id, a guest button. The static CreateAccount entry point keeps at most one
 * instance, tracked in shared. The popup's touches are routed here through the dialog's
 * begin-touch intercept. The Facebook path goes TryJoin, then CheckUserID, then Login if the
 * server asks for it. The guest path requests a guest id. Each server reply comes back through
 * ServerEventHandler, and every outcome is reported through the static actionCreateAccount
 * callback.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

public class GUIGlobalCreateAccount : BFPacketHandler
{
	GUIGlobalDialog		dialog;
	PlayObjectPanel		panel;
	
	/// <summary>
	/// Static so that the server-event and cancel handlers can report the outcome. Each call to
	/// CreateAccount replaces it.
	/// </summary>
	protected static System.Action<bool, enACCOUNT_TYPE>	actionCreateAccount;
	
	SpritePlay			btnFaceBook;
	SpritePlay			btnGuest;
	
	/// <summary>
	/// Holds "Unknown" until a successful GET_GUEST_ID reply overwrites it with the id the server
	/// sent.
	/// </summary>
	public static string guestID = "Unknown";
	
	/// <summary>
	/// Set in Awake, which Unity runs during AddComponent. Cleared again in Hide and OnDestroy, and
	/// it is the guard that stops CreateAccount from opening a second popup.
	/// </summary>
	protected static GUIGlobalCreateAccount shared;
	
	protected override void Awake()
	{
		base.Awake();
		
		shared = this;
	}
	
	void PrivateShow()
	{
		dialog = GUIGlobalDialog.Create();
		// Uses a 560 by 220 minimum size and adds no dialog buttons, so every touch reaches
		// TouchBegin through the intercept set below.
		dialog.Show(401070070, 560, 220);
		
		panel = PlayObjectPanel.CreatePanel(dialog.panel);
		dialog.deleBeginMethod_Intercept	= TouchBegin;
		dialog.deleHide_End					= Hide_End;
		
		// Full scale is needed here so that the boundary read below reflects the real layout
		// before the scale is dropped to zero.
		dialog.panel.SetScale(1.0f);
		dialog.panel.UpdateAnimationRecursively();
		
		bool	bFaceBook = false;
		if (BF2Global.shared.isFacebookID_BuiltIn() == false)
		{
			bFaceBook = true;
		}
		
		// The Facebook button is always shown. When the guest button is also present, the two sit
		// at x -120 and 120; otherwise the Facebook button is centred.
		btnFaceBook	= SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_BUTTON.ISP", 3);
		if (bFaceBook)
		{
			btnGuest	= SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_BUTTON.ISP", 2);
			btnGuest.SetPosition(120.0f, 80.0f);
			btnGuest.CreateText(401010090);
			btnFaceBook.SetPosition(-120.0f, 80.0f);
		}
		else
		{
			btnFaceBook.SetPosition(0, 80.0f);
		}
		
		panel.UpdateAnimationRecursively();
		
		SERect	retRect;
		dialog.panel.GetBoundaryRect(out retRect);
		// Moves the dialog text 20 units beyond the top-centre of the measured dialog bounds,
		// above the buttons.
		dialog.text.SetWorldPosition(retRect.centerUp + new Vector2(0.0f, 20.0f));
		dialog.text.SetCenterUpAlignment();
		
		// A full-screen image starts fully transparent and fades to half-opaque black over 0.5
		// seconds, inside the dialog panel.
		SpritePlay	blackSessionCover = SpritePlay.CreateEntireImage();
		blackSessionCover.SetColor(new Color(0, 0, 0, 0.0f));
		PlayObjectTransitionColor.CreateTransition(blackSessionCover, new Color(0.0f, 0.0f, 0.0f, 0.5f), 0.5f);
		
		dialog.panel.playObjectManager.InsertToFront(blackSessionCover);
		
		// Resetting to zero scale makes the dialog's own scale-up transition grow it from nothing.
		dialog.panel.SetScale(0.0f);
		dialog.panel.UpdateAnimationRecursively();
	}

	public static void	CreateAccount(System.Action<bool, enACCOUNT_TYPE>	actionCreateAccount_)
	{
		// Returns silently while a popup exists, so the new callback is dropped rather than
		// replacing the active one.
		if (shared != null)
		{
			return ;
		}
		
		actionCreateAccount	= actionCreateAccount_;
		
		GameObject	go = new GameObject("GUIGlobalCreateAccount");
		GUIGlobalCreateAccount	createAccount = go.AddComponent<GUIGlobalCreateAccount>();
		
		createAccount.PrivateShow();
	}
	
	void Hide()
	{
		// Clearing shared first lets CreateAccount open a new popup even while this one is still
		// fading out. The final cleanup happens later in Hide_End.
		shared				= null;
		
		dialog.Hide();
		dialog.deleBeginMethod_Intercept = null;
		dialog			= null;
	}
	
	// Request..Send..
	// Request..Send..
	// Request..Send..
	// Request..Send..
	// Request..Send..
	private bool		requestSend_CheckFacebookID(bool bConnect)
	{
		// When bConnect is false, nothing is sent. Instead a retry dialog is opened that resends
		// through this same method, or reports a Facebook failure if cancelled.
		if (bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.CHECK_USER_ID);
			
			BFProxyServer.shared.Server.CheckUserID(USER_TYPE_CODE.FACEBOOK, BF2FacebookJoin.strAccountID);
			
			return true;
		}
		else
		{
			OpenRetryDialogNotLogin(requestSend_CheckFacebookID, FacebookCheckUserID_Failed);
		}
		
		return	false;
	}
	
	/// <summary>
	/// Receives the outcome of BF2FacebookJoin.TryJoin. When the join succeeded, the account id is
	/// checked on the server; otherwise failure is reported and the popup stays open.
	/// </summary>
	void	FacebookJoinResult(bool bCreate)
	{
		Debug.Log("FacebookJoinResult/FacebookJoinResult/FacebookJoinResult");
		
		if (bCreate)
		{
			RequestNotLogin(requestSend_CheckFacebookID);
		}
		else
		{
			actionCreateAccount(false, enACCOUNT_TYPE.FACEBOOK);
		}
	}
	
	/// <summary>
	/// Reports a Facebook failure without hiding the popup, so the user can choose again. It
	/// returns true so that a dialog button wired to it closes that dialog.
	/// </summary>
	private bool		FacebookCheckUserID_Failed()
	{
		actionCreateAccount(false, enACCOUNT_TYPE.FACEBOOK);
		
		return	true;
	}
	private bool		requestSend_FacebookLogin(bool bConnect)
	{
		if (bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LOGIN);
			
			User	user 		= new User();
			USER_TYPE_CODE	tc	= USER_TYPE_CODE.FACEBOOK;
			
			Debug.Log("Try Facebook : " + BF2FacebookJoin.strAccountID);
			
			user.TypeCode		= tc;
			user.UserID			= BF2FacebookJoin.strAccountID;
			// The password is derived from the Facebook account id by AccountInfo rather than
			// entered by the user.
			user.Pwd			= AccountInfo.GetMakingPassword(BF2FacebookJoin.strAccountID);
			
			BFProxyServer.shared.Server.Login(user, BF2TableElementString.LocaleCode);

			return true;
		}
		else
		{
			OpenRetryDialogNotLogin(requestSend_FacebookLogin, FacebookCheckUserID_Failed);
		}
		
		return	false;
	}
	
	private bool		requestSend_GetGuestID(bool bConnect)
	{
		if (bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_GUEST_ID);
			
			BFProxyServer.shared.Server.GetGuestID();

			return true;
		}
		else
		{
			OpenRetryDialogNotLogin(requestSend_GetGuestID, GetGuestID_Cancel);
		}
		
		return	false;
	}
	
	// InputControl
	// InputControl
	// InputControl
	// InputControl
	// InputControl
	public bool	TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Both buttons are tested independently against the touch's screen-rate position. The
		// method always returns true, so the touch counts as handled either way.
		if (btnFaceBook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			Debug.Log("GUIGlobalCreateAccount - TouchBegin");			

			BF2Sound.PlayButtonPush();			

			BF2FacebookJoin.TryJoin(FacebookJoinResult);
		}

		if (btnGuest != null)
		{
			if (btnGuest.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				BF2Sound.PlayButtonPush();
				
				RequestNotLogin(requestSend_GetGuestID);
			}
		}
		
		return	true;
	}
	
	/// <summary>
	/// Cancel on the guest retry dialog still reports guest success and hides the popup, with
	/// guestID left at whatever value it already held.
	/// </summary>
	private bool	GetGuestID_Cancel()
	{
		actionCreateAccount(true, enACCOUNT_TYPE.GUEST);
		
		Hide();		
		
		return	true;
	}
	
	/// <summary>
	/// Used both for the OK button of the sync question and directly when no question is needed. It
	/// moves on to the main title scene.
	/// </summary>
	private bool	Sync_Ignore()
	{
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE, true);
		
		return	true;
	}
	
	private bool	Sync_Want()
	{
		AccountInfo.shared.Logout(true);
		
		return	true;
	}
	
	// Event Process..
	// Event Process..
	// Event Process..
	// Event Process..
	// Event Process..
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
	
		// Each reply clears bWaitingResponse. Every failure branch below reopens a retry dialog
		// bound to the sender that produced that reply.
		switch (code)
		{
			case NOTIFY_EVENT_CODE.LOGIN:
				bWaitingResponse = false;
				if (retCode == 0)
				{
					// On login success, the account is stored as Facebook and marked valid. The
					// user is only asked about syncing when the server reports IsSync as false.
					AccountInfo.shared.SetAccount(enACCOUNT_TYPE.FACEBOOK, BF2FacebookJoin.strAccountID);
					AccountInfo.shared.SetbValidate(true);
					
					if (BFProxyServer.shared.Server.Me.IsSync == false)
					{
						DelegateMethod_Dialog_Btn	delegateBtn_Want			= Sync_Want;
						DelegateMethod_Dialog_Btn	delegateBtn_Ignore			= Sync_Ignore;
						
						// Create_YesNo takes the yes handler first, so the OK button runs
						// Sync_Ignore and the Cancel button runs Sync_Want.
						GUIGlobalDialog	dialog = GUIGlobalDialog.Create_YesNo(delegateBtn_Ignore, delegateBtn_Want);
						
						dialog.Show(401070360);
					}
					else
					{
						Sync_Ignore();
					}
				}
				else if (retCode == 120121042)
				{
					GUIGlobalDialog	dialog = GUIGlobalDialog.Create_Confirm(FacebookCheckUserID_Failed);
					
					dialog.Show(401060440);
				}
				else
				{
					OpenRetryDialogNotLogin(requestSend_FacebookLogin, FacebookCheckUserID_Failed);
				}
				break;
				
			case NOTIFY_EVENT_CODE.CHECK_USER_ID:
				bWaitingResponse = false;
				if (retCode == 0)
				{
					// When param1 is false, success is reported straight away without logging in.
					// When it is true, a login request is sent through RequestNotLogin.
					bool	bCreate = (bool)param1;
					if (bCreate == false)
					{
						actionCreateAccount(true, enACCOUNT_TYPE.FACEBOOK);
					}
					else
					{
						RequestNotLogin(requestSend_FacebookLogin);
					}
				}
				else
				{
					OpenRetryDialogNotLogin(requestSend_CheckFacebookID, FacebookCheckUserID_Failed);
				}
				break;
				
			case NOTIFY_EVENT_CODE.GET_GUEST_ID:
				bWaitingResponse = false;
				if (retCode == 0)
				{
					guestID = (string)param1;
					actionCreateAccount(true, enACCOUNT_TYPE.GUEST);
					
					Hide();
				}
				else
				{
					OpenRetryDialogNotLogin(requestSend_GetGuestID, GetGuestID_Cancel);
				}
				break;
				
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				// A disconnect only reopens a retry when a reply was still pending. The sender to
				// retry is chosen by comparing it against delegateSendPacket_Called.
				if (bWaitingResponse)
				{
					if (delegateSendPacket_Called == requestSend_GetGuestID)
					{
						OpenRetryDialogNotLogin(requestSend_GetGuestID, GetGuestID_Cancel);
					}
					else if (delegateSendPacket_Called == requestSend_CheckFacebookID)
					{
						OpenRetryDialogNotLogin(requestSend_CheckFacebookID, FacebookCheckUserID_Failed);
					}
					else if (delegateSendPacket_Called == requestSend_FacebookLogin)
					{
						OpenRetryDialogNotLogin(requestSend_FacebookLogin, FacebookCheckUserID_Failed);
					}
				}
				bWaitingResponse = false;
				break;
		}
	}
	
	/// <summary>
	/// Called by the dialog after its fade-out, once the dialog panel has been destroyed. It
	/// removes this popup's own panel and its GameObject.
	/// </summary>
	private void	Hide_End()
	{					
		if (panel != null)
		{
			panel.Destroy();
		}
		panel = null;
		
		DestroyImmediate(this.gameObject);
	}
	
	protected override void OnDestroy()
	{
		// During application quit no cleanup runs, and base.OnDestroy is also skipped.
		if (BF2Global.bOnApplicationQuit)
		{
			return ;
		}
		
		base.OnDestroy();
		
		if (dialog != null)
		{
			dialog.Hide();
			dialog.deleBeginMethod_Intercept = null;
			
			dialog			= null;
		}
		if (panel != null)
		{
			panel.Destroy();
			panel = null;
		}
		
		shared			= null;
	}
}

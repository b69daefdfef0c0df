/*
 * Builds and runs the challenge dialog on its own GameObject. Show creates it, builds the UI and
 * takes every touch. In START, OK sends a join-lobby request, and a successful JOIN_LOBBY reply
 * switches the dialog to WAIT. From WAIT, a game-start notice loads the stage scene. A cancel, a
 * timeout, the challenger leaving or a disconnect all go through ProcessChallengeCancel and the
 * LEAVE_LOBBY path to Close, whose transition end destroys the object and calls the close
 * delegate.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

/// <summary>
/// Modal shown to a player a friend has challenged to a match. Accepting joins the lobby, where
/// the server puts the player in the challenger's room, and the match starts as for the
/// challenger; declining or waiting too long closes it.
/// </summary>
public class GUIGlobalMultiChallenge : BFPacketHandler
{
	public enum CHALLENGE_STATE
	{
		START = 0,
		WAIT,
	}

	public static GUIGlobalMultiChallenge shared = null;

	private PlayObjectPanel		playObjectRootPanel;
	private AnimationPlay		aniMultiChallengeWindow;
	private SETextMesh_Play		txtNotice;
	private SpritePlay			sprChallengeOK;
	private SpritePlay			sprChallengeNO;
	private CHALLENGE_STATE		currentChallengeState = CHALLENGE_STATE.START;
	private CloseDialog_End		deleClose_End;
	private string				userName;
	protected internal uint		userSN;
	private float				fWaitingTime;
	/// <summary>
	/// Set as soon as leaving is requested, which stops the timeout in FixedUpdate from firing
	/// again.
	/// </summary>
	private bool				bRequestedLeaveLobby;
	/// <summary>
	/// Set when the game-start notice arrives, so OnDestroy leaves MultiplayActive on for the
	/// match.
	/// </summary>
	private bool				bStarted;

	public static GUIGlobalMultiChallenge Show(CloseDialog_End deleClose, string userName_, uint userSN_)
	{
		// Only one dialog can exist at a time. AddComponent runs Awake at once, and Awake sets
		// shared, so a second Show before this dialog is destroyed returns null.
		if(shared != null)
		{
			return null;
		}
		GUIGlobalMultiChallenge script = new GameObject("multiChallengeGO").AddComponent<GUIGlobalMultiChallenge>();
		script.deleClose_End = deleClose;
		script.userName = userName_;
		script.userSN = userSN_;
		script.Init_UIs();

		// The key must match the DEL_DelegateMethod in OnDestroy.
		InputControl.shared.ADD_DelegateMethod(script.TouchBegin, null, null, -69993);
		return script;
	}

	protected override void Awake()
	{
		base.Awake();
		shared = this;
	}

	private void Init_UIs()
	{
		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		playObjectRootPanel.SetPosition(-BF2Global.shared.GetCurrentGUICustum().GetWorldPosition() + BF2Screen.center);

		PlayObjectPanel panel = PlayObjectPanel.CreatePanel(playObjectRootPanel);
		panel.SetPosition(-BF2Screen.center);
		SpritePlay sprGrayMask = SpritePlay.CreateEntireImage(panel);
		sprGrayMask.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
		sprGrayMask.SetPosition(480, 320);

		aniMultiChallengeWindow = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MULTI_CHALLENG_WINDOW/MULTI_CHALLENGE_WINDOW.ANI", 0);
		aniMultiChallengeWindow.SetPosition(BF2Screen.center);
		aniMultiChallengeWindow.playEndDelegate = SetMultiChallengeDefaultWindow;

		PlayObjectPanel panelElements = PlayObjectPanel.CreatePanel(panel);
		panelElements.SetPosition(BF2Screen.center);

		sprChallengeOK = GUIHelperClass.CreateButton(panelElements, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010);
		sprChallengeOK.SetPosition(-116, 116);
		sprChallengeOK.SetScale(0.8f);

		sprChallengeNO = GUIHelperClass.CreateButton(panelElements, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020);
		sprChallengeNO.SetPosition(116, 116);
		sprChallengeNO.SetScale(0.8f);

		// "<name> challenges you."
		txtNotice = SETextMesh_Play.CreateTextMeshPlay(panelElements, 403060200);
		txtNotice.textMesh.SetAppendFormatInTable(0, userName);
		txtNotice.SetCenterAlignment();
		txtNotice.SetPosition(0, 36);
		PlayObjectTransitionColor.CreateTransitionFadeIn(panelElements, 0.25f);

		playObjectRootPanel.UpdateAnimationRecursively();
	}

	private void SetMultiChallengeDefaultWindow(PlayObjectBase obj)
	{
		// Runs when the opening clip 0 ends and moves the window on to clip 1, with its end flag
		// and loop count reset.
		aniMultiChallengeWindow.SetAnimation(1);
		aniMultiChallengeWindow.bEndAnimation = false;
		aniMultiChallengeWindow.SetMaxLoopCnt(0);
	}

	/// <summary>
	/// Every touch is taken, so nothing behind the dialog reacts.
	/// </summary>
	private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// In START, OK accepts and NO closes without any server request.
		if(currentChallengeState == CHALLENGE_STATE.START)
		{
			if(sprChallengeOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				BF2Sound.PlayButtonPush();
				ProcessChallengeOK();
			}
			else if(sprChallengeNO.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
			{
				BF2Sound.PlayButtonPush();
				Close();
			}
		}
		else if(sprChallengeOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			// While waiting the one button cancels.
			BF2Sound.PlayButtonPush();
			ProcessChallengeCancel();
		}
		return true;
	}

	private void ProcessChallengeOK()
	{
		// MultiplayActive goes on before the request, and OnDestroy turns it off again unless the
		// match started. The state stays START until the JOIN_LOBBY reply arrives.
		MultiplayData.shared.MultiplayActive = true;
		sprChallengeNO.InActive();
		sprChallengeOK.SetPosition(0, 116);
		// The remaining button is centred and gets the label of the table entry the NO button
		// used.
		sprChallengeOK.GetTextMesh_Play().textMesh.SetText(BF2Table.shared.GetElement_STRING(401010020).GetString());
		Request(requestSend_JoinLobby);
	}

	private bool requestSend_JoinLobby(bool bConnect)
	{
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.JOIN_LOBBY);
			BFProxyServer.shared.Server.JoinLobby();
			return true;
		}
		// With no connection, a confirm dialog appears, and confirming it runs
		// ProcessChallengeCancel.
		GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
		return false;
	}

	private bool ProcessChallengeCancel()
	{
		RequestIfLogin(requestSend_LeaveLobby);
		return true;
	}

	private bool requestSend_LeaveLobby(bool bConnect)
	{
		// Set before the connection check so the timer stops either way. With no connection the
		// dialog closes at once; otherwise the LEAVE_LOBBY reply closes it.
		bRequestedLeaveLobby = true;
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LEAVE_LOBBY);
			BFProxyServer.shared.Server.LeaveLobby();
			return true;
		}
		Close();
		return false;
	}

	private void Close()
	{
		// Shrinks the whole dialog to zero over one second, and destruction waits for the end of
		// that transition.
		PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1.0f, 1000, deleTransitionEnd);
	}

	private void deleTransitionEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Unity delays Destroy until the end of the frame, so the close delegate still runs on a
		// live object. OnDestroy then clears the delegate.
		Destroy(gameObject);
		if(deleClose_End != null)
		{
			deleClose_End();
		}
	}

	void FixedUpdate()
	{
		// The challenger gives up after 35 s without a match.
		if(currentChallengeState == CHALLENGE_STATE.WAIT && bRequestedLeaveLobby == false)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts game time
			// at the fixed rate.
			fWaitingTime += Time.deltaTime;
			if(fWaitingTime >= 35.0f)
			{
				ProcessChallengeCancel();
				GUIGlobalDialog.Create_Confirm(null).Show(403060240);
			}
		}
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);

		switch(code)
		{
		case NOTIFY_EVENT_CODE.JOIN_LOBBY:
			// A reply is handled only while this dialog is waiting for it. On failure a dialog
			// appears, and confirming it cancels.
			if(bWaitingResponse == false)
				break;
			bWaitingResponse = false;
			if(retCode == 0)
			{
				currentChallengeState = CHALLENGE_STATE.WAIT;
				txtNotice.textMesh.SetTable(403060210);
			}
			else
			{
				GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
			}
			break;

		case NOTIFY_EVENT_CODE.NOTIFY_GAME_STARTED:
			if(currentChallengeState != CHALLENGE_STATE.WAIT)
				break;
			// Only a waiting dialog acts here. The stage comes from the cached multi room's map,
			// and the angler and mode come from the last ones played; then the asset check for the
			// stage scene starts.
			StageManager.stageID = BFProxyServer.shared.CachedMultiRoom.MapCode;
			StageManager.s_angler = UserProfileInfo.shared.lastPlayedAngler;
			StageManager.s_playMode = UserProfileInfo.shared.lastPlayedMode;
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);
			bStarted = true;
			break;

		case NOTIFY_EVENT_CODE.LEAVE_LOBBY:
			Close();
			break;

		case NOTIFY_EVENT_CODE.NOTIFY_USER_LEFT_LOBBY:
			if(currentChallengeState == CHALLENGE_STATE.WAIT)
			{
				GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(403060220);
			}
			break;

		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if(bWaitingResponse)
			{
				GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
			}
			bWaitingResponse = false;
			break;
		}
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
		{
			return;
		}

		base.OnDestroy();

		if(playObjectRootPanel != null)
		{
			playObjectRootPanel.Destroy();
		}
		// MultiplayActive stays on only when the match started. Clearing shared lets Show open a
		// new dialog, and the input key matches the one Show added.
		if(bStarted == false && MultiplayData.shared != null)
		{
			MultiplayData.shared.MultiplayActive = false;
		}
		deleClose_End = null;
		shared = null;
		InputControl.shared.DEL_DelegateMethod(-69993);
	}
}

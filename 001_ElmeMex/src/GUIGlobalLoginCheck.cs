using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;

/// <summary>
/// Makes sure the player is logged in to the game server and the local data is synced to it,
/// then reports the result. Only one check runs at a time: a check asked for while one runs waits
/// for the same result. With the retry dialog a failure offers to try again.
/// </summary>
public class GUIGlobalLoginCheck : BFPacketHandler
{
	// Called with the result of the running check.
	public static Action<bool>	actionLoginCheck;
	public static bool			bProgressLoginCheck = false;
	public static bool			bLastResult = false;

	bool						bSilently;
	bool						bRetryDialog;

	public static void LoginCheck(Action<bool> actionResult = null, bool silently = false)
	{
		Begin(actionResult, silently, false);
	}

	public static void LoginCheckWithRetryDialog(Action<bool> actionResult)
	{
		Begin(actionResult, false, true);
	}

	/// <summary>
	/// action runs after the check whatever its result.
	/// </summary>
	public static void LoginCheckForSync(Action action)
	{
		LoginCheck(bResult => { if(action != null) action(); }, false);
	}

	static void Begin(Action<bool> actionResult, bool silently, bool bRetry)
	{
		if(bProgressLoginCheck)
		{
			actionLoginCheck += actionResult;
			return;
		}
		actionLoginCheck = actionResult;
		bProgressLoginCheck = true;

		GUIGlobalLoginCheck check = new GameObject("GUIGlobalLoginCheck").AddComponent<GUIGlobalLoginCheck>();
		check.bSilently = silently;
		check.bRetryDialog = bRetry;
		check.Check();
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	void Check()
	{
		// Without an account there is nobody to log in.
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
		{
			Finish(false);
			return;
		}
		if(BFProxyServer.shared.Server.IsInitialized && BFProxyServer.shared.Server.IsLogin)
		{
			BFAllDataSyncToServer.TrySync(Finish);
			return;
		}
		// The server's address is in the server list, loaded once (a continued player's first check).
		if(GLSLoader.shared == null || GLSLoader.shared.bResult == false)
		{
			GLSLoader.LoadGLS_Async(bLoaded => { if(bLoaded) RequestNotLogin(requestSend_Login); else Failed(); });
			return;
		}
		RequestNotLogin(requestSend_Login);
	}

	bool requestSend_Login(bool bConnect)
	{
		if(bConnect == false)
		{
			Failed();
			return false;
		}
		if(bSilently == false)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LOGIN);
		}
		BFProxyServer.shared.Server.Login(AccountInfo.shared.MakeUserForLogin(), BF2TableElementString.LocaleCode);
		return true;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);

		switch(code)
		{
		case NOTIFY_EVENT_CODE.LOGIN:
			if(bWaitingResponse == false)
				break;
			bWaitingResponse = false;
			if(bSilently == false)
			{
				GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.LOGIN);
			}
			if(retCode == 0)
			{
				BFAllDataSyncToServer.TrySync(Finish);
			}
			else
			{
				Failed();
			}
			break;

		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if(bWaitingResponse)
			{
				bWaitingResponse = false;
				if(bSilently == false)
				{
					GUIGlobalWaitingServerResponse.Shared().PopResponse(NOTIFY_EVENT_CODE.LOGIN);
				}
				Failed();
			}
			break;
		}
	}

	void Failed()
	{
		if(bRetryDialog)
		{
			GUIGlobalDialog.Create_YesNo(Retry, Cancel).Show(401070200u);
		}
		else
		{
			Finish(false);
		}
	}

	bool Retry()
	{
		Check();
		return true;
	}

	bool Cancel()
	{
		Finish(false);
		return true;
	}

	void Finish(bool bResult)
	{
		bLastResult = bResult;
		bProgressLoginCheck = false;
		Action<bool> call = actionLoginCheck;
		actionLoginCheck = null;
		Destroy(gameObject);
		if(call != null)
		{
			call(bResult);
		}
	}
}

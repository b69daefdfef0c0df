/*
 * Checks that the current Facebook session belongs to the account stored in AccountInfo, reporting
 * true or false through a static callback and destroying its own GameObject once it has answered.
 * Awake asks the graph API for "me" when the session is valid, or feeds an OAuth error into the
 * same handler when it is not. A matching ID marks the account validated. A different ID, an auth
 * error or a failed relogin leads to logout and then to retry, account-check or offline dialogs,
 * or straight to offline play when bSilent is set. Settings live in static fields, so a second
 * ValidateCheck call overwrites the first one's callback and flags.
 */
using ElmeMex.Game.BigFish2;
using System.Collections.Generic;
using System;

using UnityEngine;

public class BF2FacebookValidateCheck : MonoBehaviour {

	public static Action<bool>	actionValidateCheckResult = null;
	public static bool			bImmediateTryLogin		= false;
	public static bool			bSilent		= false;

	/// <summary>
	/// Incremented for every created instance and never decremented in this class.
	/// </summary>
	public static int			count = 0;
	/// <summary>
	/// Set by FacebookReLogin so ReloginFailed can choose the wrong-connection message over the
	/// generic error; cleared after each failure is handled.
	/// </summary>
	private bool				bTryRelogin = false;

	public static BF2FacebookValidateCheck ValidateCheck(Action<bool> actionValidateCheckResult_, bool bImmediateTryLogin_, bool bSilent_)
	{
		bImmediateTryLogin = bImmediateTryLogin_;
		actionValidateCheckResult = actionValidateCheckResult_;
		bSilent	=	bSilent_;
	    GameObject obj	=	new GameObject("BF2FacebookValidateCheck");
		return obj.AddComponent<BF2FacebookValidateCheck>();
	}
	
	void Awake()
	{
		// The object survives scene loads, so a pending graph request or dialog can still reach
		// these handlers after a scene change.
		DontDestroyOnLoad(gameObject);

		Debug.Log(string.Empty);
		++count;

		if( SEFacebook.shared.isValidSession() == false)
		{
			// Example: an invalid session arrives as OAuth with sub code UNKNOWN; unless bSilent
			// is set, this logs out and reaches the default case, which relogs in at once when
			// bImmediateTryLogin is set or asks first.
			requestCompletionHandler(enFACEBOOK_ERROR_CODE.OAuth, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN, "maybe expired", null);
		}
		else
		{
			SEFacebook.shared.requestGraph("me", requestCompletionHandler);
		}
	}
	
	void requestCompletionHandler( enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error, Dictionary<string, object> result )
	{
		if( error == null )
		{
			Debug.Log("requestGraph OK");
			// A successful reply without an id falls back to requesting the user ID through
			// BF2FacebookHandler via ReloginOK.
			if( result.ContainsKey("id"))
				UserIDSuccess(SEFacebook.shared.getAccessToken(), result["id"] as string);
			else
				ReloginOK();
		}
		else
		{
			Debug.Log("requestGraph Result - enFACEBOOK_ERROR_CODE = "+errorCode+",enFACEBOOK_ERROR_SUB_CODE = "+errorSubCode+", msg = "+error);

			// 조용히 오프라인 플레이 모드로 들어간다. 
			if(bSilent)
			{
				OfflinePlay();
				return;
			}

			if( errorCode ==enFACEBOOK_ERROR_CODE.OAuth || errorCode == enFACEBOOK_ERROR_CODE.API_Session)
			{												
			    SEFacebook.shared.Logout();

				// AccessToken expiration
				switch(errorSubCode)
				{
				case enFACEBOOK_ERROR_SUB_CODE.User_Checkpointed:
				case enFACEBOOK_ERROR_SUB_CODE.Unconfirmed_User:
					GUIGlobalDialog dlg;
					dlg = GUIGlobalDialog.Create();
					dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, CheckAccount		, 401010010 );	// 계정 확인
					dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, OfflinePlay			, 401010120	);	// 아니오
					dlg.Show(401070190);	//"계정에 문제가 있어 계정에 로그인 할 수 없습니다."
					break;
				default:
					// FacebookReLogin clears bImmediateTryLogin, so only the first auth failure
					// relogs in without asking.
					if(bImmediateTryLogin == false)
					{
						dlg = GUIGlobalDialog.Create();
						dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES	, FacebookReLogin		, 401010100 );	// 다시 시도하기
						dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, OfflinePlay			, 401010120	);	// 아니오
						dlg.Show(401070120);	//"오류가 발생했습니다.";
					}
					else
						FacebookReLogin();
					break;
				}
			}
			else
			{
				Debug.Log("Reason is not account issue. anyway requestGraph OK");
				// Errors other than OAuth or API_Session are not treated as account problems:
				// passing the stored ID makes the comparison in UserIDSuccess match, so validation
				// passes.
				UserIDSuccess(string.Empty, AccountInfo.shared.GetAccountID());
				return;
			}
		}
	}
	
	void UserIDSuccess( string accessToken, string accountID)
	{
		// The registered ID must equal the ID the login reports; only then is the account flagged
		// as valid.
		if(AccountInfo.shared.GetAccountID().Equals(accountID))
		{
			Debug.Log("UserIDSuccess OK.. register ID : "+AccountInfo.shared.GetAccountID()+". login ID : "+accountID);
			AccountInfo.shared.SetbValidate(true);
			actionValidateCheckResult(true);
			DestroyImmediate(gameObject);
		}
		else
		{
			SEFacebook.shared.Logout();
			Debug.Log("UserIDSuccess, But Not identical facebook ID.. register ID : "+AccountInfo.shared.GetAccountID()+". login ID : "+accountID);
			// UNKNOWN codes send ReloginFailed to its retry dialog unless it is silent or offline;
			// it still sees bTryRelogin, so a mismatch found after a relogin shows the
			// wrong-connection message.
			ReloginFailed(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN);
			bTryRelogin = false;
		}
	}
	
	void UserIDFailed( enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error)
	{
		ReloginFailed(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN);
	}

	void ReloginOK()
	{
    	BF2FacebookHandler.shared.GetUserID(UserIDSuccess, UserIDFailed);
	}
	
	/// <summary>
	/// Checks run in this order: silent mode, no network, account problems, changed password, then
	/// a retry-or-offline dialog.
	/// </summary>
	void ReloginFailed( enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE subErrorCode )
	{
		if(bSilent)
		{
			OfflinePlay();
			return;
		}

		if( Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIGlobalDialog.Create_Confirm(OfflinePlay).Show(401060190);	// "네트워크 연결상태가 인터넷 서비스를 이용하기 적합하지 않습니다.\n오프라인으로 플레이할 경우 일부 기능이 제한됩니다."
			return;
		}
		else if( subErrorCode == enFACEBOOK_ERROR_SUB_CODE.Unconfirmed_User || subErrorCode == enFACEBOOK_ERROR_SUB_CODE.User_Checkpointed)
		{
			GUIGlobalDialog dlg;
			dlg = GUIGlobalDialog.Create();
			dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, CheckAccount		, 401010010 );	// 계정 확인
			dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, OfflinePlay			, 401010120	);	// 아니오
			dlg.Show(401070190);	//"계정에 문제가 있어 계정에 로그인 할 수 없습니다."
		}
		else if( subErrorCode == enFACEBOOK_ERROR_SUB_CODE.Password_Changed)
		{
			// A changed password goes to offline play without showing any dialog.
			OfflinePlay();
			return;
		}
		else
		{
			GUIGlobalDialog dlg;
			dlg = GUIGlobalDialog.Create();
			dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES	, FacebookReLogin		, 401010100 );	// 다시 시도하기
			dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, OfflinePlay			, 401010120	);	// 아니오
			if(bTryRelogin)
				dlg.Show(401070130);	//"잘못된 연결입니다.";
			else
				dlg.Show(401070120);	//"오류가 발생했습니다.";
		}	
		bTryRelogin = false;
	}
	
	bool CheckAccount()
	{
	    // After the site is opened, a retry-or-offline dialog is shown so the user can log in
	    // again once the account is sorted out.
	    Application.OpenURL("http://www.facebook.com");
		
		GUIGlobalDialog dlg;
		dlg = GUIGlobalDialog.Create();
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES	, FacebookReLogin		, 401010100 );	// 다시 시도하기
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, OfflinePlay			, 401010120	);	// 아니오
		dlg.Show(401070190);	//"계정에 문제가 있어 계정에 로그인 할 수 없습니다."
		return true;
	}
	
	bool OfflinePlay()
	{
		// The only place this class reports false; silent failures, offline choices and the
		// no-network confirm all end here.
		actionValidateCheckResult(false);
		DestroyImmediate(gameObject);
		return true;
	}
	
	bool FacebookReLogin()
	{
		bImmediateTryLogin = false;
		bTryRelogin = true;
		// Success continues at ReloginOK, which fetches the user ID for the match check; failure
		// goes to ReloginFailed.
		BF2FacebookHandler.shared.TryLogin(ReloginOK, ReloginFailed);
		return true;
	}
}

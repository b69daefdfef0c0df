/*
 * Runs a Facebook join: TryJoin stores a result callback in a static field and spawns a GameObject
 * with this component. Its Awake ends any current session and starts a login. A completed login
 * leads to a user ID request. Success stores the account ID, reports true and destroys the object;
 * login or ID failures report false or offer retry and offline dialogs. The callback is invoked
 * directly, so callers must pass a non-null one.
 */
using ElmeMex.Game.BigFish2;
using System;

using UnityEngine;

public class BF2FacebookJoin : MonoBehaviour {

	
	public static BF2FacebookJoin shared;

	public static string strAccountID = string.Empty;
	protected static Action<bool> actionJoinResult;

	public static BF2FacebookJoin TryJoin(Action<bool> actionJoinResult_)
	{
		// If shared is already set, it is returned as is and the new callback is not stored.
		if( shared != null) return shared;
		actionJoinResult = actionJoinResult_;

	    GameObject obj	=	new GameObject("BF2FacebookJoin");
		return obj.AddComponent<BF2FacebookJoin>();
	}
	
	void Awake()
	{
		// Logout exceptions are swallowed so that a failed logout cannot stop the fresh login
		// below.
		try
		{
	    	SEFacebook.shared.Logout();
		}
		catch
		{
		}
	
		BF2FacebookHandler.shared.TryLogin(LoginComplete, LoginFailed);
	}
	
	void LoginComplete()
	{
		TryGetUserID();
	}
	
	bool TryGetUserID()
	{
    	BF2FacebookHandler.shared.GetUserID(UserIDSuccess, UserIDFailed);
		return true;
	}
	
	/// <summary>
	/// Returns bool so it can serve as a dialog button handler; it reports false and then destroys
	/// the object.
	/// </summary>
	bool FacebookJoinFailed()
	{
		try
		{
			SEFacebook.shared.Logout();
		}
		catch
		{
		}

		actionJoinResult(false);
		DestroyImmediate(gameObject);
		return true;
	}
	
	void LoginFailed( enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE subErrorCode )
	{
		if( Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIGlobalDialog.Create_Confirm(FacebookJoinFailed).Show(401060160);	// "네트워크 연결상태가 인터넷 서비스를 이용하기 적합하지 않습니다."
			return;
		}
		else
		{
			// False is reported and the object destroyed before the account dialog is built, so
			// the caller hears of the failure whatever the user picks there.
			FacebookJoinFailed();
			if( subErrorCode == enFACEBOOK_ERROR_SUB_CODE.Unconfirmed_User || subErrorCode == enFACEBOOK_ERROR_SUB_CODE.User_Checkpointed)
			{
				GUIGlobalDialog dlg;
				dlg = GUIGlobalDialog.Create();
				dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, CheckAccount	, 401010010 );	// 계정 확인
				dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO		, null			, 401010120	);	// 아니오
				dlg.Show(401070190);	//"계정에 문제가 있어 계정에 로그인 할 수 없습니다."
			}
			else if( subErrorCode == enFACEBOOK_ERROR_SUB_CODE.Password_Changed)
			{
			}
		}	
	}
	
	bool CheckAccount()
	{
	    Application.OpenURL("http://www.facebook.com");
		return true;
	}
	
	void UserIDSuccess( string accessToken, string accountID)
	{
		// Stored in a static field so the ID stays readable after this object is destroyed.
		strAccountID = accountID;
		actionJoinResult(true);
		DestroyImmediate(gameObject);
	}
	
	void UserIDFailed( enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error)
	{
		GUIGlobalDialog dlg = GUIGlobalDialog.Create();
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, TryGetUserID		, 401010100 );	// 다시 시도하기
		dlg.AddButton(enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, FacebookJoinFailed		, 401010020	);	// 오프라인으로 플레이하기
		dlg.Show(401070100);	//"오류가 발생했습니다.";
	}
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;
	}
}

/*
 * Runs a chain of confirmation dialogs that sets the player's account state and reports success or
 * failure through a static callback. Login stores the callback and creates a GameObject carrying
 * this component. Awake then picks the first dialog from network reachability and the stored
 * account type. Each dialog button is wired to one of the bool methods, which update AccountInfo
 * or the Facebook session and open the next dialog, or finish through LoginOK or LoginFailed.
 * Those two methods invoke actionLogin with the result and destroy the host object.
 */
using UnityEngine;
using System;

public class GUIGlobalLogin : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance, and a later Login call replaces the callback that
	/// an earlier instance would report to.
	/// </summary>
	public static					Action<bool>							actionLogin;

	public static void Login( Action<bool> actionLogin_ )
	{
		actionLogin					=	actionLogin_;

		// Adding the component runs Awake, which opens the first dialog; the object then lives
		// until LoginOK or LoginFailed destroys it.
		GameObject						login						=	new GameObject( "GUIGlobalLogin" );
		login.AddComponent<GUIGlobalLogin>();
	}

	void Awake()
	{
		// With no network, the login fails as soon as the confirm dialog is dismissed.
		if ( Application.internetReachability == NetworkReachability.NotReachable )
		{
			GUIGlobalDialog.Create_Confirm( LoginFailed ).Show( 401060190 );
		}
		else if ( AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST )
		{
			// A guest account is offered the Facebook join; declining fails the login.
			GUIGlobalDialog.Create_YesNo( TryFacebookJoin, LoginFailed ).Show( 401070260 );
		}
		else if ( AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK )
		{
			// A Facebook account is offered a logout; declining fails the login.
			GUIGlobalDialog.Create_YesNo( TryFacebookLogout, LoginFailed ).Show( 401070280 );
		}
		else
		{
// Any other account type gets a two-button dialog: YES records a guest account, and NO shows the
// same question again through Try_UnknownToGuest_GameServerFailed.
GUIGlobalDialog createdialog								=	GUIGlobalDialog.Create();
createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,	Try_UnknownToGuest_GameServerSuccess,
														401010110 );
createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		Try_UnknownToGuest_GameServerFailed,
														401010020 );
createdialog.Show( 401070200 );
		}
	}
	
	bool Try_UnknownToGuest_GameServerSuccess()
	{
		// Records a guest account under a fixed id and marks it valid, then moves straight to the
		// Facebook join offer instead of finishing.
		AccountInfo.shared.SetAccount( enACCOUNT_TYPE.GUEST, "GuestID" );
		AccountInfo.shared.SetbValidate( true );
		GUIGlobalDialog.Create_YesNo( TryFacebookJoin, LoginFailed ).Show( 401070260 );
		return true;
	}
	
	bool Try_UnknownToGuest_GameServerFailed()
	{
		// Repeats the first question, but here NO ends the login, so declining twice fails.
		GUIGlobalDialog createdialog							=	GUIGlobalDialog.Create();
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,	Try_UnknownToGuest_GameServerSuccess,
																401010110 );
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		LoginFailed,		
																401010020 );
		createdialog.Show( 401070200 );
		return true;
	}

	bool TryCreate()
	{
		GameServerConnected();
		return true;
	}

	void GameServerConnected()
	{
		// Marks the account valid before the confirm dialog; dismissing that dialog finishes
		// through LoginOK.
		AccountInfo.shared.SetbValidate( true );
		GUIGlobalDialog.Create_Confirm( LoginOK ).Show( 401060150 );
	}
	
	bool	Try_OverlapFacebook_DoOverlap()
	{
		// 덮어 씌워진 경우의 계정으로 정보를 설정하고 끝낸다.
		AccountInfo.shared.SetAccount( enACCOUNT_TYPE.FACEBOOK, BF2FacebookJoin.strAccountID );
		AccountInfo.shared.SetbValidate( true );
		LoginOK();
		return true;
	}

	bool Try_GuestLogout_Gameserver_Success()
	{
		// 게스트 로그아웃 진행		
		AccountInfo.shared.Logout( true );
		return true;
	}
	
	bool Try_GuestLogout_Gameserver_Failed()
	{
		LoginFailed();
		return true;
	}

	bool TryGuestLogOut()
	{
        // Asks once more before the guest logout: YES logs out through AccountInfo, and NO fails
        // the login.
        GUIGlobalDialog createdialog                            =   GUIGlobalDialog.Create();
        createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES, Try_GuestLogout_Gameserver_Success,
                                                                401010110 );
        createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO, Try_GuestLogout_Gameserver_Failed,
                                                                401010120 );
        createdialog.Show( 401070200 );
		
		return true;
	}

	bool Try_OverlapFacebook_GuestLogout()
	{		
		// 페이스북 로그아웃
		SEFacebook.shared.Logout();

        // The Facebook session is dropped first, then the player chooses whether to also log out
        // the guest; NO fails the login.
        GUIGlobalDialog.Create_YesNo( TryGuestLogOut, LoginFailed ).Show( 401070240 );

		return true;
	}
	
	bool Try_OverlapFacebook_Cancel()
	{
		// 페이스북 로그아웃
		SEFacebook.shared.Logout();
		// Cancelling the overlap still ends the Facebook session before reporting failure.
		LoginFailed();
		return true;
	}

	bool Try_UnknownToFacebook_Gameserver_Overlap()
	{
		// Three-way choice: YES adopts the Facebook account, NEUTRAL drops the Facebook session
		// and offers a guest logout, and NO cancels.
		GUIGlobalDialog createdialog					=	GUIGlobalDialog.Create();
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,		Try_OverlapFacebook_DoOverlap,
																401010070 );
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NEUTRAL,	Try_OverlapFacebook_GuestLogout,
																401010140 );
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		Try_OverlapFacebook_Cancel,
																401010020 );
		createdialog.Show( 401080010 );

		return true;
	}

	bool Try_UnknownToFacebook_Gameserver_Success()
	{
		// BF2FacebookJoin.strAccountID is read here, so this path depends on the join step having
		// set it.
		AccountInfo.shared.SetAccount( enACCOUNT_TYPE.FACEBOOK, BF2FacebookJoin.strAccountID );
		AccountInfo.shared.SetbValidate( true );
		LoginOK();
		return true;
	}

	bool Try_UnknownToFacebook_Gameserver_Failed()
	{
		// Ends the Facebook session and clears validation before failing, so a failed connect
		// leaves the account unvalidated.
		SEFacebook.shared.Logout();
		AccountInfo.shared.SetbValidate( false );
		LoginFailed();
		return true;
	}
	
	bool Try_UnknownToGuest_Gameserver_Success()
	{
		AccountInfo.shared.SetAccount( enACCOUNT_TYPE.GUEST, "GuestID" );
		AccountInfo.shared.SetbValidate( true );
		LoginOK();
		return true;
	}
	
	bool Try_UnknownToGuest_Gameserver_Failed()
	{
		LoginFailed();
		return true;
	}

	void actionCreateAccountResult( bool bCreated, enACCOUNT_TYPE accountType )
	{
		// When bCreated is false, a confirm dialog whose dismissal reopens account creation
		// through OpenCreateAccount is shown, so the flow repeats until creation succeeds.
		if ( bCreated == true )
		{
			if ( accountType == enACCOUNT_TYPE.FACEBOOK )
			{
				GUIGlobalDialog createdialog					=	GUIGlobalDialog.Create();
				// SetText replaces the label of each returned button with a literal string.
				createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,		Try_UnknownToFacebook_Gameserver_Success,
																		401010110 ).GetTextMesh_Play().textMesh.SetText( "is NewID" );
				createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NEUTRAL,	Try_UnknownToFacebook_Gameserver_Overlap,
																		401010110 ).GetTextMesh_Play().textMesh.SetText( "Overlap" );
				createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		Try_UnknownToFacebook_Gameserver_Failed,
																		401010120 ).GetTextMesh_Play().textMesh.SetText( "ConnectFail" );
				createdialog.Show( 401070200 );
			}
			else if ( accountType == enACCOUNT_TYPE.GUEST )
			{
				GUIGlobalDialog createdialog					=	GUIGlobalDialog.Create();
				createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,		Try_UnknownToGuest_Gameserver_Success,
																		401010110 ).GetTextMesh_Play().textMesh.SetText( "Connect" );
				createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		Try_UnknownToGuest_Gameserver_Failed,
																		401010120 ).GetTextMesh_Play().textMesh.SetText( "ConnectFail" );
				createdialog.Show( 401070200 );
			}
			else
			{
				// A created account of any other type restarts creation, with this same method as
				// the callback.
				GUIGlobalCreateAccount.CreateAccount( actionCreateAccountResult );
			}
		}
		else
		{
			GUIGlobalDialog.Create_Confirm( OpenCreateAccount ).Show( 401060130 );
		}
	}
	
	bool OpenCreateAccount()
	{
		GUIGlobalCreateAccount.CreateAccount( actionCreateAccountResult );
		return true;
	}
	
	bool CreateAccount()
	{
		GUIGlobalCreateAccount.CreateAccount( actionCreateAccountResult );
		return true;
	}
	
	bool TryFacebookLogout_Gameserver_Success()
	{
		SEFacebook.shared.Logout();
		// Clears both the Facebook session and the stored account.
		AccountInfo.shared.Logout( true );
		return true;
	}

	bool TryFacebookLogout_Gameserver_Failed()
	{
		LoginFailed();
		return true;
	}

	bool TryFacebookLogout()
	{
        GUIGlobalDialog createdialog                            =   GUIGlobalDialog.Create();
        createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES, TryFacebookLogout_Gameserver_Success,
                                                                401010110 );
        createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO, TryFacebookLogout_Gameserver_Failed,
                                                                401010020 );
        createdialog.Show( 401070200 );
		
		return true;
	}

	bool Try_GuestToFacebook_Gameserver_Success()
	{
		// Shows the same three-way choice that actionCreateAccountResult offers for a newly
		// created Facebook account.
		GUIGlobalDialog createdialog					=	GUIGlobalDialog.Create();
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,		Try_UnknownToFacebook_Gameserver_Success,
																401010110 ).GetTextMesh_Play().textMesh.SetText( "is NewID" );
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NEUTRAL,	Try_UnknownToFacebook_Gameserver_Overlap,
																401010110 ).GetTextMesh_Play().textMesh.SetText( "Overlap" );
		createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,		Try_UnknownToFacebook_Gameserver_Failed,
																401010120 ).GetTextMesh_Play().textMesh.SetText( "ConnectFail" );
		createdialog.Show( 401070200 );
		return true;
	}

	bool Try_GuestToFacebook_Gameserver_Failed()
	{
		// Ends the Facebook session joined through TryFacebookJoin before failing.
		SEFacebook.shared.Logout();
		LoginFailed();
		return true;
	}

	void FacebookJoinResult( bool bJoinComplete )
	{
		// A finished join asks for a game-server connect; a failed join fails the login at once.
		if ( bJoinComplete == true )
		{
			GUIGlobalDialog createdialog					=	GUIGlobalDialog.Create();
			createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.YES,	Try_GuestToFacebook_Gameserver_Success,
																401010110 );
			createdialog.AddButton( enGUI_GLOBAL_DIALOG_BTN.NO,	Try_GuestToFacebook_Gameserver_Failed,
																401010020 );
			createdialog.Show( 401070200 );
		}
		else
		{
			LoginFailed();
		}
	}

	bool TryFacebookJoin()
	{
		// Returns immediately; the outcome arrives later through FacebookJoinResult.
		BF2FacebookJoin.TryJoin( FacebookJoinResult );
		return true;
	}
	
	bool LoginOK()
	{
		// Shows a literal message with id 0 and no button handler, then reports true and destroys
		// the host object.
		GUIGlobalDialog.Create_Confirm( null ).Show( 0,
													 "Login Success & GameServer Connected" );
		actionLogin( true );
		Destroy( gameObject );
		return true;
	}
	
	bool LoginFailed()
	{
		// Reports false and destroys the host; most decline and failure branches above end here.
		actionLogin( false );
		Destroy( gameObject );
		return true;
	}

	void OnDestroy()
	{
    }

}

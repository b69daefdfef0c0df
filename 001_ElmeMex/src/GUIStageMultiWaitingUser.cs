/*
 * One row of the multiplayer waiting list, holding a status indicator sprite, the player's
 * nickname and their multiplayer rank, all laid out on one panel at x 200, 350 and 610. The
 * constructor builds the row from a MultiplayUser and sets the indicator once. CheckSignaled must
 * be called again whenever the user's offline or signaled state changes.
 */
using UnityEngine;
using ElmeMex.Client;
using ElmeMex.DataStorage;

public class GUIStageMultiWaitingUser
{
	public PlayObjectPanel					panel;
	public MultiplayUser					multiUser;
	public SpritePlay						sprIndicator;
	public SETextMesh_Play					textNickName;
	public SETextMesh_Play					textRanking;

	public GUIStageMultiWaitingUser( PlayObjectPanel panelParent, MultiplayUser multiUser_ )
	{
		multiUser = multiUser_;
		panel = PlayObjectPanel.CreatePanel( panelParent, "MultiUser : "+multiUser.serverUserInfo.Nickname );

		sprIndicator = SpritePlay.CreateSpritePlay( panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/MULTI_INDICATE.ISP.bytes", 2 );
		sprIndicator.SetPosition( 200, 0 );

		textNickName = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__UI__MULTI_FISH__GAME_START_STANDBY_WND__USER_NICKNAME );
		textNickName.SetCenterAlignment();
		textNickName.SetPosition( 350, 0 );
		textNickName.textMesh.SetText( multiUser.serverUserInfo.Nickname );

		// A MultiRank of 0 shows a separate fixed string instead of a number; any other value is
		// written into the ranking text.
		if( multiUser.serverUserInfo.MultiRank == 0 )
			textRanking = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__1_4_NEW_USERS_IS_DASHED );
		else
		{
			textRanking = SETextMesh_Play.CreateTextMeshPlay( panel, (uint)StringManager.eSTRING.KOREAN__UI__MULTI_FISH__GAME_START_STANDBY_WND__TOP_OR_BOTTOM_OF_USER_RANKING );
			textRanking.textMesh.SetText( multiUser.serverUserInfo.MultiRank.ToString() );
		}
		textRanking.SetCenterAlignment();
		textRanking.SetPosition( 610, 0 );

		CheckSignaled();
	}

	/// <summary>
	/// The offline state is checked first, so it overrides being signaled. Motion 1 is used for a
	/// signaled user and also for the local player, regardless of their signal. Motion 0 is used
	/// for anyone else.
	/// </summary>
	public void CheckSignaled()
	{
		if( multiUser.bOffline == true )
		{
			sprIndicator.SetMotion( 2 );
		}
		else if(	multiUser.serverUserInfo.IsSignaled == true
				||	(multiUser == MultiplayData.shared.GetMyUser())
		)
		{
			sprIndicator.SetMotion( 1 );
		}
		else
		{
			sprIndicator.SetMotion( 0 );
		}
	}
}

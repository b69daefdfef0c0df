/*
 * Builds and drives the multiplayer result screen. GUIStageMultiResult_UserDetail is one row per
 * player with flag, regame check, nickname, perfect bonus, multi points and reward coin. Show
 * creates the header, rank animation, column captions aligned to the first row, and the restart
 * and exit buttons, then hides all of it and installs GUIMultiplayMultiResultAction_HideAllGUI.
 * After that, FixedUpdate and touches on the MULTI_RESULT layer are passed to whichever step
 * SetActionState last installed. Steps bring pieces on screen with MoveToUp.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;


public class GUIStageMultiResult_UserDetail {
	protected internal PlayObjectPanel			panel;
	protected internal SETextMesh_Play			textNickName;
	protected internal SETextMesh_Play			textPerfect;
	protected internal SETextMesh_Play			textMultiPoint;
	protected internal SETextMesh_Play			textRewardCoin;
	protected internal SpritePlay				sprCountry;
	protected internal AnimationPlay			aniRegameCheck;
	protected internal MultiplayUser			multiUser;

	/// <summary>
	/// Columns sit at fixed x offsets inside the row panel: flag -150, check -104, nickname 0,
	/// perfect 200, points 400, coin 600.
	/// </summary>
	public GUIStageMultiResult_UserDetail( PlayObjectPanel parentPanel, MultiplayUser multiUser_, MultiGameResult gameResult, int rank ) {
		multiUser = multiUser_;
		panel = PlayObjectPanel.CreatePanel(parentPanel, "UserDetail : "+multiUser.serverUserInfo.Nickname);

		textNickName = SETextMesh_Play.CreateTextMeshPlay(panel, 403050040 );
		textNickName.SetCenterAlignment(); 
		textNickName.textMesh.SetText( NickName.MakeUserNameForFont(multiUser.serverUserInfo.Nickname) );
		textNickName.SetPosition( 0, 0 );

		//403040095	[%d]개
		//403040085	[%d] pts
		//403040105	[%d] pts
		textPerfect = SETextMesh_Play.CreateTextMeshPlay(panel, 403040105 );
		textPerfect.SetCenterAlignment();
		// Each column's table string receives its result value in format slot 0.
		textPerfect.textMesh.SetAppendFormatInTable( 0, gameResult.SumPerfectBonus );
		textPerfect.SetPosition( 200, 0);

		textMultiPoint = SETextMesh_Play.CreateTextMeshPlay(panel, 403040085 );
		textMultiPoint.SetCenterAlignment();
		textMultiPoint.textMesh.SetAppendFormatInTable( 0, gameResult.RewardMultiPoint );
		textMultiPoint.SetPosition( 400, 0);

		textRewardCoin = SETextMesh_Play.CreateTextMeshPlay(panel, 403040095 );
		textRewardCoin.SetCenterAlignment();
		textRewardCoin.textMesh.SetAppendFormatInTable( 0, gameResult.RewardCoin );
		textRewardCoin.SetPosition( 600, 0);

		// The flag sprite frame is the player's country code.
		sprCountry = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "NATIONAL_FLAG/UI_NATIONAL_FLAG.ISP", (int)multiUser.serverUserInfo.CountryCode);
		sprCountry.SetPosition(-150,0);
		sprCountry.SetScale(0.9f);

		aniRegameCheck = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.HUD+"UI_CHECKING.ANI", 0);
		aniRegameCheck.SetPosition(-104, 0);
		// The check starts at scale 0 with bEndAnimation set. SetRegame(true) clears the flag and
		// scales it to 1, and it plays a single loop.
		aniRegameCheck.bEndAnimation = true;
		aniRegameCheck.SetMaxLoopCnt( 1 );
		aniRegameCheck.SetScale( 0 );

		SetRegame( multiUser.bRegame );
	}

	public void SetRegame( bool bRegame ) {
		if( bRegame ) {
			aniRegameCheck.gameObject.SetActive(true);
			aniRegameCheck.bEndAnimation = false;
			aniRegameCheck.SetScale( 1 );
		} else {
			// false only deactivates the check; its scale and flag are left as they were.
			aniRegameCheck.gameObject.SetActive(false);
		}
	}
}

public class GUIStageMultiResult : MonoBehaviour {
	/// <summary>
	/// Whole seconds shown on the restart button's label.
	/// </summary>
	public const float fRestartRemainingTime = 15;

	public static GUIStageMultiResult shared = null;

	protected internal PlayObjectPanel		panel;
	protected internal SETextMesh_Play		textNoticeGameEnd;
	protected internal SETextMesh_Play		textResult;
	protected internal AnimationPlay		aniRank;
	protected internal SETextMesh_Play		textCongraMsg;
	protected internal SETextMesh_Play		textRank;
	protected internal PlayObjectPanel		panel_Caption;
	protected internal SETextMesh_Play		textNickName;
	protected internal SETextMesh_Play		textPerfect;
	protected internal SETextMesh_Play		textMultiPoint;
	protected internal SETextMesh_Play		textRewardCoin;
	protected internal GUIStageMultiResult_UserDetail[]
											userDetails;

	protected internal SpritePlay			btnRestart;
	protected internal SETextMesh_Play		textChallengeMsg;
	protected internal SETextMesh_Play		textChallengeMsg_No;
	protected internal SETextMesh_Play		textChallengeNo;
	protected internal SETextMesh_Play		textChallengeNo_Glow;
	protected internal SpritePlay			btnExit;

	private ActionStepStateBase actionState;


	public static bool bIsImWinnerForPublishStory;
	
	public GUIStageMultiResult() {
	}
	
	private void Awake() {
		shared = this;
		// Stays disabled until Show, so Unity does not call FixedUpdate before a step exists.
		enabled = false;
	}

	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch ) {
		if( actionState != null )
			actionState.TouchBegin( vLTPos, touch );
		// Always reports the touch as handled, even when no step is set or the step returns false.
		return true;
	}

	void FixedUpdate() {
		if( actionState != null )
			actionState.FixedUpdate();
	}

	public bool IsShow() {
		// True once Show has built the panel.
		return panel != null;
	}

	public void Show() {
		shared = this;

		panel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared);
		panel.name = "GUIStageMultiResult";
		panel.SetPosition(0,0);

		textNoticeGameEnd = SETextMesh_Play.CreateTextMeshPlay(panel, 403020250);
		textNoticeGameEnd.SetCenterAlignment();
		textNoticeGameEnd.SetPosition( 480, 320 );

		textResult = SETextMesh_Play.CreateTextMeshPlay(panel, 403020170);
		textResult.SetCenterAlignment();
		textResult.SetPosition( 480, 50 );
	
		//403020180	[%s]님 축하합니다!!
		textCongraMsg = SETextMesh_Play.CreateTextMeshPlay(panel, 403020180);
		textCongraMsg.SetCenterAlignment();
		textCongraMsg.SetPosition( 480, 225 );
		textCongraMsg.gameObject.SetActive(false);

		// Results whose UserSN is missing from dicUsers are skipped; their null entries are
		// dropped after the loop. Rows keep their result index. idxMe stays 0 if the local user
		// is not found.
		int cntUser = MultiplayData.shared.listMultiGameResult.Count;
		userDetails = new GUIStageMultiResult_UserDetail[cntUser];
		int idxMe = 0;

		for( int i=0; i<MultiplayData.shared.listMultiGameResult.Count; ++i ) {	
			if( !MultiplayData.shared.dicUsers.ContainsKey( MultiplayData.shared.listMultiGameResult[i].UserSN ) ) continue;
			if( MultiplayData.shared.listMultiGameResult[i].UserSN == MultiplayData.shared.GetMyUser().serverUserInfo.UserSN ) {
				idxMe = i;
			}

			MultiplayUser multiUser = MultiplayData.shared.dicUsers[MultiplayData.shared.listMultiGameResult[i].UserSN];
			userDetails[i] = new GUIStageMultiResult_UserDetail( panel, multiUser, MultiplayData.shared.listMultiGameResult[i], i );
			userDetails[i].panel.SetPosition( 200, 360+50*i );
		}
		userDetails = System.Array.FindAll( userDetails, d => d != null );
		
		
		
		MultiplayUser myUser = MultiplayData.shared.GetMyUser();
		// The rank animation frame and the rank string both come from idxMe. Third place (idxMe 2)
		// uses frame 2 and string 403020210.
		aniRank = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT+"MULTIPLAY/MULTI_RESULT.ANI", idxMe);
		aniRank.SetPosition( 480, 135 );

		// This is also true when the local user was not found, since idxMe then stays 0.
		bIsImWinnerForPublishStory = idxMe == 0;

		textRank = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)(403020190+10*idxMe));
		textRank.SetCenterAlignment();
		textRank.SetPosition( 480, 260 );
		textRank.gameObject.SetActive(false);

		panel_Caption = PlayObjectPanel.CreatePanel(panel, "Caption");
		// Captions take their x positions from the first remaining row, so at least one row must
		// exist here.
		panel_Caption.SetPosition( userDetails[0].panel.GetPosition().x, 320 );
		textNickName = SETextMesh_Play.CreateTextMeshPlay(panel_Caption, 403040070 );
		textNickName.SetCenterAlignment();
		textNickName.SetPosition( userDetails[0].textNickName.GetPosition() );

		textPerfect = SETextMesh_Play.CreateTextMeshPlay(panel_Caption, 403040100 );
		textPerfect.SetCenterAlignment();
		textPerfect.SetPosition( userDetails[0].textPerfect.GetPosition() );

		textMultiPoint = SETextMesh_Play.CreateTextMeshPlay(panel_Caption, 403040080 );
		textMultiPoint.SetCenterAlignment();
		textMultiPoint.SetPosition( userDetails[0].textMultiPoint.GetPosition() );

		textRewardCoin = SETextMesh_Play.CreateTextMeshPlay(panel_Caption, 403040090 );
		textRewardCoin.SetCenterAlignment();
		textRewardCoin.SetPosition( userDetails[0].textRewardCoin.GetPosition() );


		btnRestart	= GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 403010170);
		// The restart label shows 15.
		btnRestart.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0, (int)fRestartRemainingTime );
		btnRestart.SetPosition( 220, 590 );

		textChallengeMsg = SETextMesh_Play.CreateTextMeshPlay(panel, 403020260);
		textChallengeMsg.SetPosition( 355, 550 );

		textChallengeMsg_No = SETextMesh_Play.CreateTextMeshPlay(textChallengeMsg, 403020260, 1);
		// The second message line sits one line height plus 5 below the first, and the count text
		// follows right after it.
		textChallengeMsg_No.SetPosition( 0, textChallengeMsg.GetSize().y+5 );

		textChallengeNo = SETextMesh_Play.CreateTextMeshPlay(textChallengeMsg_No, 403050050);
		textChallengeNo.SetPosition( textChallengeMsg_No.GetSize().x, 0 );
		textChallengeNo.textMesh.SetText( "0" );
		
		// Animations are updated first so the count text's size and world position are current.
		// The glow copy is then centred on it.
		panel.UpdateAnimationRecursively();
		textChallengeNo_Glow = SETextMesh_Play.CreateTextMeshPlay(panel, 403050050);
		textChallengeNo_Glow.SetCenterAlignment();
		textChallengeNo_Glow.SetWorldPosition( textChallengeNo.GetWorldPosition().x + textChallengeNo.GetSize().x/2, textChallengeNo.GetWorldPosition().y+ textChallengeNo.GetSize().y/2 );

		
		btnExit		= GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 403010180);
		btnExit.SetPosition( 740, 590 );
		
		panel.UpdateAnimationRecursively();
		// Everything is built hidden; steps reveal pieces, and MoveToUp switches its target back
		// on.
		panel.SetActiveRecursively( false );

		panel.gameObject.SetActive(true);


		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, (int)enINPUT_LAYER.MULTI_RESULT );
		
		SetActionState( new GUIMultiplayMultiResultAction_HideAllGUI() );
		// The first step is installed and the stage map switches to static image mode with 0.5.
		BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode( 0.5f, null);

		// Enabling starts FixedUpdate forwarding to the step.
		enabled = true;
	}

	public void SetActionState( ActionStepStateBase actionState_ ) {
		// The old step's StateOff runs before the new one's StateOn. actionState_ must not be
		// null, because StateOn is called on it.
		if( actionState != null )
			actionState.StateOff();

		actionState = actionState_;

		actionState.StateOn();
	}


	/// <summary>
	/// Moves pob to y 700 with x unchanged, shows it, then slides it back over distance/2000
	/// seconds. Starting from y 320, the distance is 380, which gives 0.19 s. Callers set fDelay on
	/// the returned transition.
	/// </summary>
	public static PlayObjectTransitionPosition MoveToUp( PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_ ) {
		Vector2 originalPos = pob.GetPosition();
		Vector2 newPos = originalPos;
		newPos.y = 700;
		float dist = Vector2.Distance( originalPos, newPos );
		pob.SetPosition( newPos );
		pob.SetActiveRecursively( true );
		pob.UpdateAnimationRecursively();
		return PlayObjectTransitionPosition.CreateTransition( pob, originalPos, dist/2000, 1000, delegate_ );
	}

	private void OnDestroy() {
		// When the application is quitting, cleanup is skipped.
		if( BF2Global.bOnApplicationQuit )
			return;

		shared = null;
		// The static of the show-button step is cleared together with this one.
		GUIMultiplayMultiResultAction_ShowButton.shared = null;
		
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.MULTI_RESULT );
	}
}

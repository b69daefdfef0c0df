/*
 * Shows a stage's global or friend ranking in a dialog and animates the player's own row flying
 * into its place in the list. Show adds the component, and its Awake builds the dialog, the
 * titles, a masked three-row scroll view and the effects. SetRankingMode then requests the ranking
 * with this object as the receiver, and Result fills the rows. The fade-in started in Result ends
 * in a chain of callbacks (fade-in end, Step1, Step2, then the font effect's end) that move the
 * row and may offer to post the rank. Closing goes through dialog.Hide, whose end callback
 * Hide_End destroys the panel and this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIGlobalStageRanking_RankChanged : MonoBehaviour, StageRanking_RequestInterface
{
	protected internal GUIGlobalDialog dialog;
	
	private PlayObjectPanel panel;
	private SETextMesh_Play textTitle;
	private SETextMesh_Play textExplain;
	private GUIGlobalStageRanking_User detailUserMyRanking;
	private PlayObjectPanel panelMyRankingScale;
	
	private AnimationPlay aniFireworks;
	private AnimationPlay aniFontEffect;
	private SpritePlay sprMaskTop;
	private SpritePlay sprMaskBottom;
	private PlayObjectPanel panelScroll;
	
	/// <summary>
	/// Rows for every received entry except the player's own, in ranking order; index myPos is the
	/// slot the player's row is inserted at.
	/// </summary>
	private List<GUIGlobalStageRanking_User> listRank = new List<GUIGlobalStageRanking_User>();
	private float fListX = 20;
	private float fViewMinY;
	private float fViewMaxY;
	private float fScrollMinY;
	/// <summary>
	/// Vertical distance between rows; the view window is three rows tall.
	/// </summary>
	private float fYGap = 39;	
	private uint stageID;
	private bool bFriendRanking;
	
	private SpritePlay sprBtnClose;
	
	private int EffectStep;
	private float EffectTime;
	private Vector2 vToPos;
	/// <summary>
	/// Index of the player's entry in the received ranking, or -1 when it is absent; equals
	/// listRank.Count when the player is last.
	/// </summary>
	private int myPos;
	
	void Awake()
	{
		SESoundTable.shared.GetSoundInfo( enSoundType.ETC, 17 );
		dialog = GUIGlobalDialog.Create();
		dialog.Show( 0, 572, 340 );
		panel = PlayObjectPanel.CreatePanel( dialog.panel );
		
		// Touch and back input of the dialog is routed here; Hide_End runs once the dialog has
		// finished hiding.
		dialog.deleBeginMethod_Intercept = TouchBegin;
		dialog.deleMoveMethod_Intercept = TouchMove;
		dialog.deleEndMethod_Intercept = TouchEnd;
		dialog.deleBackPressedMethod_Intercept = BackPressed;
		dialog.deleHide_End = Hide_End;
		
		// Scale is forced to 1 while children are placed, so world positions are computed at full
		// size; it is set back to 0 at the end of Awake.
		dialog.panel.SetScale( 1f );
		dialog.panel.UpdateAnimationRecursively();
		sprBtnClose = GUIHelperClass.CreateButton( dialog.panel, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 401010010 );
		sprBtnClose.SetWorldPosition( dialog.boundaryRect.middleBottom + new Vector2( 0, -50 ) );
		
		panel = PlayObjectPanel.CreatePanel( dialog.panel, "GUIRankingDetailPage" );
		panel.UpdateAniMatrix();
		
		textTitle = SETextMesh_Play.CreateTextMeshPlay( panel );
		textTitle.SetWorldPosition( dialog.boundaryRect.leftTop + new Vector2(30, 43) );
		textTitle.SetLeftCenterAlignment();
		
		textExplain = SETextMesh_Play.CreateTextMeshPlay( panel );
		textExplain.SetWorldPosition( dialog.boundaryRect.leftTop + new Vector2(30, 93) );
		textExplain.SetLeftCenterAlignment();
		
		// The window starts 115 below the dialog top and is three rows plus one pixel tall, e.g.
		// 3*39+1 = 118.
		fViewMinY = dialog.boundaryRect.top + 115;
		fViewMaxY = fViewMinY + 3 * fYGap + 1;
		fListX = dialog.boundaryRect.left + 30;
		
		// The masks hide rows outside the window: the top one spans y -100 to fViewMinY, the
		// bottom one starts at fViewMaxY and runs 100 past 960.
		sprMaskTop = SpritePlay.CreateMask( panel );
		sprMaskTop.SetWorldPosition( 0, -100 );
		sprMaskTop.SetScalePixel( 960f, fViewMinY + 100 );
		sprMaskBottom = SpritePlay.CreateMask( panel );
		sprMaskBottom.SetWorldPosition( 0, fViewMaxY );
		sprMaskBottom.SetScalePixel( 960f, 960f - fViewMaxY + 100 );
		// Rows live in panelScroll, whose local y is the scroll offset; its parent pins that
		// origin to the window's top-left corner.
		PlayObjectPanel objScroll = PlayObjectPanel.CreatePanel( panel, "ScrollPosition" );
		objScroll.SetWorldPosition( new Vector2( fListX, fViewMinY ) );
		panelScroll = PlayObjectPanel.CreatePanel( objScroll, "Scroll" );
		panelScroll.SetPosition( 0, 0 );
		
		aniFireworks = AnimationPlay.CreateAnimationPlay( dialog.panel, BF2FilePath.EFFECT + "EFFECT_FIREWORKS.ANI", 1 );
		aniFireworks.gameObject.SetActive( false );
		aniFontEffect = AnimationPlay.CreateAnimationPlay( dialog.panel, BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", 36 );
		aniFontEffect.gameObject.SetActive( false );
		
		dialog.panel.SetScale( 0f );
		dialog.panel.UpdateAnimationRecursively();
	}
    void PublishStorySuccess()
    {
    }
	/// <summary>
	/// Runs when the ranking fade-in ends. With no player entry there is nothing to animate;
	/// otherwise it computes the target slot, starts the row's first move and pushes the rows below
	/// it down.
	/// </summary>
	public void PlayObjectTransitionEndDelegate_RankingFadeIn( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		if( myPos == -1 )
			return;
		// The dialog is set to scale 1 while positions are read, so they are full-size values, and
		// the old scale is restored afterwards.
		float scale = dialog.panel.GetScale().x;
		dialog.panel.SetScale(1f);
		dialog.panel.UpdateAnimationRecursively();
		// Target slot: the scroll origin for an empty list, one gap under the last row when the
		// player is last, otherwise the row now at myPos.
		if( listRank.Count == 0 )
			vToPos = panelScroll.GetWorldPosition();
		else if( myPos >= listRank.Count )
			vToPos = listRank[listRank.Count - 1].panel.GetWorldPosition() + new Vector2( 0, fYGap );
		else
			vToPos = listRank[myPos].panel.GetWorldPosition();
		// The row sits at minus half its size inside panelMyRankingScale, so subtracting that
		// offset lands the row's corner, not the pivot, on the slot.
		vToPos -= detailUserMyRanking.panel.GetPosition();
		// vMiddle lies 80% of the way to the target, e.g. current y 200 and target 100 give 120;
		// the row overshoots there at scale 1.3 before Step1.
		Vector2 vMiddle = vToPos + ( panelMyRankingScale.GetWorldPosition() - vToPos ) * 0.2f;
		PlayObjectTransitionWorldPosition trans = PlayObjectTransitionWorldPosition.CreateTransition( panelMyRankingScale, vMiddle, 0.5f, 1000, PlayObjectTransitionEndDelegate_Step1 );
		trans.fDelay = 0.25f;
		PlayObjectTransitionScale trans2 = PlayObjectTransitionScale.CreateTransition( panelMyRankingScale, new Vector2( 1.3f, 1.3f ), 0.5f, 1000 );
		trans2.fDelay = 0.25f;
		
		dialog.panel.SetScale(scale);
		dialog.panel.UpdateAnimationRecursively();
		// Rows from myPos on slide one gap down to open the slot the player's row lands in.
		for( int i = myPos; i < listRank.Count; ++i )
		{
			PlayObjectTransitionPosition.CreateTransition( listRank[i].panel, listRank[i].panel.GetPosition() + new Vector2( 0, fYGap ) , 0.5f, -1000, null );
		}
	}
	/// <summary>
	/// Over 0.1 s the row reaches vToPos and returns to scale 1, with a sound; Step2 runs when the
	/// move ends.
	/// </summary>
	public void PlayObjectTransitionEndDelegate_Step1( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		EffectStep = 1;
		EffectTime = 0f;
		PlayObjectTransitionWorldPosition.CreateTransition( panelMyRankingScale, vToPos, 0.1f, -1000, PlayObjectTransitionEndDelegate_Step2 );
		PlayObjectTransitionScale.CreateTransition( panelMyRankingScale, new Vector2( 1f, 1f ), 0.1f, -1000 );
		SESoundManager.shared.PlayClip( enSoundType.ETC, 17 );
	}
	/// <summary>
	/// Plays the font effect once; its end delegate decides whether to offer posting the rank.
	/// </summary>
	public void PlayObjectTransitionEndDelegate_Step2( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		aniFontEffect.SetMaxLoopCnt( 1 );
		aniFontEffect.bEndAnimation = false;
		aniFontEffect.gameObject.SetActive( true );
		aniFontEffect.playEndDelegate = PlayEndDelegate_FontEffect;
	}
	void PlayEndDelegate_FontEffect( PlayObjectBase obj )
	{
		aniFontEffect.gameObject.SetActive( false );
		// The offer needs a logged-in server session, CntShowOffStage under 5, a rank from 1 to 3
		// and a market other than TSTORE.
		if( BFProxyServer.shared.Server.IsLogin && BFProxyServer.shared.Server.Me.CntShowOffStage < 5 )
		{
			if( detailUserMyRanking.userInfo.m_ranking >= 1 && detailUserMyRanking.userInfo.m_ranking <= 3 && BF2Global.serviceMarket != enSERVICE_MARKET.TSTORE )
			{
				BF2TableElementString tbl = BF2Table.shared.GetElement_STRING( 411070050 );
				string str = tbl.AppendFormat( 0, detailUserMyRanking.userInfo.m_ranking );
				GUIGlobalDialog.Create_YesNo( publishStory ).Show( 411070050, str );
			}
		}
	}
	/// <summary>
	/// Rows above the player move +10 in y and the rest -15 over 0.1 s; the last transition created
	/// carries the Step4 callback, or Step4 runs at once when there are no rows.
	/// </summary>
	public void PlayObjectTransitionEndDelegate_Step3( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		EffectStep = 3;
		EffectTime = 0f;
		PlayObjectTransitionPosition trans = null;
		for( int i = myPos - 1; i >= 0 ; --i )
			trans = PlayObjectTransitionPosition.CreateTransition( listRank[i].panel, listRank[i].panel.GetPosition() + new Vector2( 0, 10 ) , 0.1f, -1000, null );
		for( int i = myPos; i < listRank.Count; ++i )
			trans = PlayObjectTransitionPosition.CreateTransition( listRank[i].panel, listRank[i].panel.GetPosition() + new Vector2( 0, -15 ) , 0.1f, -1000, null );
		if( trans != null )
			trans.delegateEnd = PlayObjectTransitionEndDelegate_Step4;
		else
			PlayObjectTransitionEndDelegate_Step4( enPLAYOBJECT_TRANSITION.POSITION, null );
	}
	public void PlayObjectTransitionEndDelegate_Step4( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		EffectStep = 4;
		EffectTime = 0f;
	}
	/// <summary>
	/// Yes handler of the posting dialog: accounts whose type is not FACEBOOK log in first with
	/// FacebookLoginResult as callback, others call it directly; it returns true either way.
	/// </summary>
	bool publishStory()
	{
		if( AccountInfo.shared.AccountType != enACCOUNT_TYPE.FACEBOOK )
		{
			GUIGlobalLoginStateChange.Login( FacebookLoginResult );
		}
		else
		{
            FacebookLoginResult(true);
		}
        
		return true;
	}
	
	/// <summary>
	/// On success it formats the post from the user name and rank and picks one of three images:
	/// rank 1, rank 2, or any other rank.
	/// </summary>
	void FacebookLoginResult( bool bResult )
	{
		if( bResult )
		{
			BF2TableElementString tbl = BF2Table.shared.GetElement_STRING( 411020110 );
			string strPublish = tbl.AppendFormat( 0, UserProfileInfo.shared.GetUserName(),
					detailUserMyRanking.userInfo.m_ranking );//{0} 님께서 {1} 랭킹에 등록되엇습니다.
			
			if( detailUserMyRanking.userInfo.m_ranking == 1 )
				BF2FacebookHandler.shared.publishStory( PublishStoryResult, strPublish, 
					"https://cdn.example/mainasset/sns/gold_trophy.jpg" );
			else if( detailUserMyRanking.userInfo.m_ranking == 2 )
				BF2FacebookHandler.shared.publishStory( PublishStoryResult, strPublish,
					"https://cdn.example/mainasset/sns/silver_trophy.jpg" );
			else
				BF2FacebookHandler.shared.publishStory( PublishStoryResult, strPublish,
					"https://cdn.example/mainasset/sns/bronze_trophy.jpg" );
		}
	}

	/// <summary>
	/// Reports the post to the server as a SHOW_OFF_STAGE action whatever bResult is.
	/// </summary>
	void PublishStoryResult(bool bResult )
	{
		PacketHandler_Action.DoAction( null, (byte)ElmeMex.Game.BigFish2.ACTION_ID.SHOW_OFF_STAGE,
		                              (uint)enPUBLISH_STORY_KIND.RANKING_ENTER, 0, 0, 0 );
	}
	/// <summary>
	/// Receives the requested ranking: picks the friend or global arrays, rebuilds the rows, parks
	/// the player's row below the window and scrolls so the target slot is visible.
	/// </summary>
	public void Result( bool bFromServer, StageRankingData stageRankingData )
	{
		CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfo;
		CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo myRankingInfo;
		if( bFriendRanking )
		{
			rankingInfo = stageRankingData.friendRankInfo;
			myRankingInfo = stageRankingData.friendMyInfo;
		}
		else
		{
			rankingInfo = stageRankingData.rankInfo;
			myRankingInfo = stageRankingData.myInfo;
		}
		// The fade-in's end callback runs later and relies on listRank, myPos and the scroll
		// offset set below.
		PlayObjectTransitionColor.CreateTransitionFadeIn( panel, 0.25f, PlayObjectTransitionEndDelegate_RankingFadeIn );
		
		listRank.Clear();
		panelScroll.GetPlayObjectManager().DestroyAllObject(false);
		myPos = -1;
		// The player's entry is skipped and later entries move up one slot, so the list has no
		// gap; e.g. with myPos 2, entry 3 is placed at 2*fYGap.
		for( int i = 0; i < rankingInfo.Length; ++i )
		{
			if( myRankingInfo == rankingInfo[i] )
			{
				myPos = i;
			}
			else
			{
				GUIGlobalStageRanking_User user = new GUIGlobalStageRanking_User( panelScroll, rankingInfo[i] );
				listRank.Add( user );
				user.SetZTest();
				if( myPos != -1 )
					user.panel.SetPosition( 0, (i - 1) * fYGap );
				else
					user.panel.SetPosition( 0, i * fYGap );
			}
		}
		// With no entry for the player, a placeholder of rank 0 and score 0 is shown and myPos
		// stays -1; m_param1 holds the account ID only for FACEBOOK accounts.
		if( myRankingInfo == null )
		{
			myRankingInfo = new CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo();
			myRankingInfo.m_nickname = UserProfileInfo.shared.GetUserName();
			myRankingInfo.m_ranking = 0;
			myRankingInfo.m_score = 0;
			if( AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK )
				myRankingInfo.m_param1 = AccountInfo.shared.GetAccountID();
			else
				myRankingInfo.m_param1 = "0";
		}
		float scale = dialog.panel.GetScale().x;
		dialog.panel.SetScale(1f);
		dialog.panel.UpdateAnimationRecursively();
		
		if( panelMyRankingScale == null )
			panelMyRankingScale = PlayObjectPanel.CreatePanel( panel );
		// The player's row is built once and updated by Set on later results; when built it is
		// centered on panelMyRankingScale, so the 1.3 scale grows about its middle.
		if( detailUserMyRanking != null )
		{
			detailUserMyRanking.Set( myRankingInfo );
		}
		else
		{
			detailUserMyRanking = new GUIGlobalStageRanking_User( panelMyRankingScale, myRankingInfo );
		
			detailUserMyRanking.panel.UpdateAnimationRecursively();
			Vector2 vCenter = detailUserMyRanking.panel.GetSize() / 2;
			detailUserMyRanking.panel.SetPosition( -vCenter );
		}
		

		panelMyRankingScale.UpdateAniMatrix();
		// Starts the row 10 below the window at the list's x, corner-aligned in the same way as
		// vToPos.
		panelMyRankingScale.SetWorldPosition( new Vector2( fListX, fViewMaxY + 10 ) - detailUserMyRanking.panel.GetPosition() );
		
		// Offset that shows the last three rows, e.g. 10 rows give -7*39 = -273.
		fScrollMinY = -( listRank.Count - 3 ) * fYGap;
		// Keeps the target slot in the window: last place shows slots Count-2 to Count; absent,
		// first place or three rows or fewer stay at 0; otherwise the slot sits in the middle,
		// e.g. 10 rows and myPos 5 give -156, showing slots 4 to 6.
		if( listRank.Count >= 3 && listRank.Count == myPos )
			panelScroll.SetPosition( 0, -(listRank.Count - 2) * fYGap );
		else if( myPos <= 0 || listRank.Count <= 3 )
			panelScroll.SetPosition( 0, 0 );
		else if( myPos == listRank.Count - 1 )
			panelScroll.SetPosition( 0, -(myPos - 2) * fYGap );
		else
			panelScroll.SetPosition( 0, -(myPos - 1) * fYGap );
		dialog.panel.SetScale(scale);
		dialog.panel.UpdateAnimationRecursively();
		
		// Fireworks play once, after 0.1 s, only when the player is in the ranking.
		if( myPos != -1 )
		{
			aniFireworks.SetMaxLoopCnt( 1 );
			aniFireworks.bEndAnimation = false;
			aniFireworks.SetActiavteWithDelay( 0.1f );
		}
	}	
	
	/// <summary>
	/// Must run after Awake, since it writes to textTitle and textExplain; the request passes this
	/// object, so Result receives the data.
	/// </summary>
	void SetRankingMode( uint stageID_, bool bFriendRanking_ )
	{
		stageID = stageID_;
		bFriendRanking = bFriendRanking_;
		if( bFriendRanking )
		{
			textTitle.textMesh.SetTable( 401040400 );//친구 랭킹
			textExplain.textMesh.SetTable( 401020140 );
		}
		else
		{
			textTitle.textMesh.SetTable( 401040390 );//글로벌 랭킹
			textExplain.textMesh.SetTable( 401020130 );
		}
		UserStageRankingInfo.shared.RequestStageRankingData( stageID, false, 50, this, true );
	}
	/// <summary>
	/// AddComponent runs Awake at once, so the dialog exists before SetRankingMode uses it.
	/// </summary>
	public static GUIGlobalStageRanking_RankChanged Show( uint stageID_, bool bFriendRanking_ )
	{
		GameObject gb = new GameObject( "GUIGlobalStageRanking_RankChanged" );
		GUIGlobalStageRanking_RankChanged st = gb.AddComponent<GUIGlobalStageRanking_RankChanged>();
		st.SetRankingMode( stageID_, bFriendRanking_ );
		
		return st;
	}
	/// <summary>
	/// Back is swallowed while the panel is in a transition; otherwise the dialog hides and stops
	/// forwarding input here.
	/// </summary>
	bool BackPressed()
	{
		if( PlayObjectTransitionManager.shared.IsContain( panel ) )
			return true;
		dialog.Hide();
		dialog.deleBeginMethod_Intercept = null;
		dialog.deleBackPressedMethod_Intercept = null;
		dialog = null;
		return true;
	}
	
	static int testIndex = 0;
	/// <summary>
	/// Every touch is consumed; touches do nothing while the panel is inactive or transitioning,
	/// and one inside the close button hides the dialog.
	/// </summary>
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if( panel.gameObject.activeSelf == false )
			return true;
		if( PlayObjectTransitionManager.shared.IsContain( panel ) )
			return true;
		if( sprBtnClose.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) )
		{
			dialog.Hide();
			dialog.deleBeginMethod_Intercept = null;
			dialog.deleEndMethod_Intercept = null;
			dialog.deleMoveMethod_Intercept = null;
			dialog = null;
		}
		return true;
	}
	public void TouchMove( Vector2 vLTPos, BF2Touch touch )
	{
	}
	public void TouchEnd( Vector2 vLTPos, BF2Touch touch )
	{
	}
	
	void FixedUpdate()
	{
		float fPrevTime = EffectTime;
		EffectTime += Time.deltaTime;
		switch( EffectStep )
		{
		case 1:
			break;
		}
	}

	/// <summary>
	/// Called after the dialog has hidden; destroys the panel and then this GameObject, whose
	/// OnDestroy then finds panel already null.
	/// </summary>
	void Hide_End()
	{
		if( panel != null )
			panel.Destroy();
		panel = null;
        UnityEngine.Object.Destroy( gameObject );
	}
	/// <summary>
	/// Skipped while the application quits; otherwise releases the panel if Hide_End has not.
	/// </summary>
	void OnDestroy()
	{
		if( BF2Global.bOnApplicationQuit )
			return;
		if( panel != null )
			panel.Destroy();
		panel = null;
	}
}

/*
 * Shows the in-stage multiplayer scoreboard, one GUIStageMultiUser row per player, laid out left
 * to right in ranking order. Awake builds the rows from MultiplayData, sorts them, places them in
 * slots and sets up a hidden crown over slot 0. UpdateGauge turns each server score into a gauge
 * fraction, then UpdateRanking re-sorts the list and slides every panel to its new slot. The end
 * callbacks of those slides move the crown to a new leader and announce the local player's rank
 * change. FixedUpdate steps each row's gauge animation and plays a counting sound while any gauge
 * is still moving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.DataStorage;

public class GUIStageMultiUserInfo : MonoBehaviour
{
	private	PlayObjectPanel					panel;
	/// <summary>
	/// Kept sorted by SortByGaugePos after Awake and after each UpdateRanking, so index 0 is the
	/// leader and the index is the slot used by GetUserInfoPanelPosition.
	/// </summary>
	public	List<GUIStageMultiUser>			listMultiUser = new List<GUIStageMultiUser>();
	/// <summary>
	/// Row that currently holds the crown; null until the first leader with a non-zero score is
	/// seen, which is when the crown first fades in.
	/// </summary>
	private	GUIStageMultiUser				multiUserLeader = null;
	/// <summary>
	/// Starts at -1 so the first rank found for the local player always differs and triggers the
	/// rank message.
	/// </summary>
	private int								myPrevRanking = -1;
	private AnimationPlay					aniCrown;

	public static GUIStageMultiUserInfo		shared = null;
	private	bool							bPlayedProgressSound = false;
	
	void Awake()
	{
		GUIStageMultiUserInfo.shared = this;
		panel						= PlayObjectPanel.CreatePanel( GUIStageCustum.shared, "GUIStageMultiUserInfo" );

		foreach( MultiplayUser multiUser in MultiplayData.shared.dicUsers.Values )
		{
			// The local player's row uses the stage's angler; every other row gets a random one,
			// because the int overload of Random.Range excludes its max and the +1 makes
			// BRANDEN_HALLOWEEN reachable.
			enANGLER	angler;
			if( multiUser.serverUserInfo.Nickname.Equals(UserProfileInfo.shared.GetUserName()) )
				angler = StageManager.shared.angler;
			else
				angler = (enANGLER)UnityEngine.Random.Range( 0, (int)enANGLER.BRANDEN_HALLOWEEN + 1 );

			listMultiUser.Add( new GUIStageMultiUser( panel, multiUser, angler ) );
		}

		// Sorting before placement makes the first layout match the current scores.
		listMultiUser.Sort( SortByGaugePos );
		for( int i = 0; i < listMultiUser.Count; i++ )
		{
			listMultiUser[i].panel.SetPosition( GetUserInfoPanelPosition(i) );
		}

		// Needs at least one user in dicUsers, since listMultiUser[0] below would otherwise throw.
		// The crown is placed once, relative to slot 0, and never moved, because the leader always
		// slides into slot 0.
		aniCrown = AnimationPlay.CreateAnimationPlay( panel, BF2FilePath.BUILTIN+"UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", 
														(int)ElmeMex.Datadefine.AnimationPlay_ANI_MAIN_LEVEL_MESSAGE_ICON.CROWN );
		aniCrown.SetScalePixelByWidth(40);
		aniCrown.SetPosition( listMultiUser[0].panel.GetPosition() + new Vector2(-7, 33) );
		aniCrown.gameObject.SetActive(false);
		// Starts inactive and fully transparent so the first fade-in in the leader callback has
		// something to fade from.
		aniCrown.SetColor( new Color(1, 1, 1, 0) );
	}

	/// <summary>
	/// Spreads 170-px panels evenly over a 680-px strip starting at x 108, with equal gaps at both
	/// ends and between panels. For 4 users the gap is 0, giving x 108, 278, 448, 618. For 2 users
	/// the gap is 340/3 ≈ 113.3, giving ≈221.3 and ≈504.7.
	/// </summary>
	Vector2 GetUserInfoPanelPosition(int index)
	{
		float	fNotUsedArea = ( 680f - (listMultiUser.Count * 170f) ) / (listMultiUser.Count + 1f);
		return new Vector2( 108 + fNotUsedArea + (170 + fNotUsedArea) * index, 32 );
	}

	/// <summary>
	/// Orders rows by higher Score first, with ties broken by higher UserSN first. It returns 0
	/// only when both values match, so distinct users keep a stable order.
	/// </summary>
	int SortByGaugePos( GUIStageMultiUser user1, GUIStageMultiUser user2 )
	{
		if( user1.multiUser.serverUserInfo.Score > user2.multiUser.serverUserInfo.Score )
			return -1;

		if( user1.multiUser.serverUserInfo.Score < user2.multiUser.serverUserInfo.Score )
			return 1;

		// 같으면
		if( user1.multiUser.serverUserInfo.UserSN > user2.multiUser.serverUserInfo.UserSN )
			return -1;

		if( user1.multiUser.serverUserInfo.UserSN < user2.multiUser.serverUserInfo.UserSN )
			return 1;

		return 0;
	}

	public void UpdateGauge()
	{
		for (int i = 0; i < listMultiUser.Count; ++i)
		{
			Debug.Log("--- Multiplay Score : " + listMultiUser[i].multiUser.serverUserInfo.Nickname + " = " + listMultiUser[i].multiUser.serverUserInfo.Score);
			// Scores are scaled down by 100 and divided by the stage's clear value. For example,
			// Score 2500 with a clear value of 50 gives 25 / 50 = 0.5, and anything at or over the
			// clear value is capped at a full gauge.
			float	fWeight = listMultiUser[i].multiUser.serverUserInfo.Score / 100.0f;
			float	fGaugePos = fWeight / StageManager.shared.GetClearExp();
			if( fGaugePos >= 1.0f )
				fGaugePos = 1.0f;
			listMultiUser[i].SetGauge( fGaugePos, false );
		}

		// Re-ranking runs after every gauge target is set, so the slide animations and rank
		// callbacks see the new scores.
		UpdateRanking();
	}

	public GUIStageMultiUser GetGUIMultiUser( string strNickName )
	{
		for (int i = 0; i < listMultiUser.Count; ++i)
		{
			if( listMultiUser[i].multiUser.serverUserInfo.Nickname.Equals(strNickName) == false )
				continue;

			return listMultiUser[i];
		}

		return null;
	}

	void PlayObjectTransitionEndDelegate_LeaderPosEnd
	(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Only a change of leader with a non-zero top score moves the crown, so an all-zero start
		// leaves it hidden.
		if( multiUserLeader != listMultiUser[0] )
		if( listMultiUser[0].multiUser.serverUserInfo.Score != 0 )
		{
			if( multiUserLeader == null )
			{
				aniCrown.gameObject.SetActive(true);
				PlayObjectTransitionColor.CreateTransitionFadeIn( aniCrown, 0.25f, null );
			}

			multiUserLeader						= listMultiUser[0];
			aniCrown.SetAnimation( (int)ElmeMex.Datadefine.AnimationPlay_ANI_MAIN_LEVEL_MESSAGE_ICON.CROWN );
			aniCrown.playEndDelegate			= this.PlayEndDelegate_Crown;
			aniCrown.bEndAnimation				= false;
			aniCrown.SetMaxLoopCnt(1);
		}

		// When the local player is the leader, UpdateRanking attaches only this leader callback to
		// their panel, so the local-player rank logic is forwarded from here.
		GUIStageMultiUser multiUser = GetGUIMultiUser( MultiplayData.shared.GetMyUser().serverUserInfo.Nickname );
		if( multiUser.panel == playObjectBase )
		{
			PlayObjectTransitionEndDelegate_MyPosEnd( transitionType, playObjectBase );
		}
	}

	void PlayObjectTransitionEndDelegate_MyPosEnd
	(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Finds the index of the panel that just finished sliding. The zero-score count covers
		// only entries up to and including that panel, because the loop stops there.
		int		myCurrRanking = -1;
		int		numOfZeroScore = 0;

		for( int i = 0; i < listMultiUser.Count; ++i )
		{
			if( listMultiUser[i].multiUser.serverUserInfo.Score == 0 )
				numOfZeroScore++;

			if( listMultiUser[i].panel == playObjectBase )
			{
				myCurrRanking = i;
				break;
			}
		}

		// Score가 모두 0일때도 not 처리
		if(		numOfZeroScore < listMultiUser.Count 
			&&	myPrevRanking != myCurrRanking
			&&	myCurrRanking != -1
		)
		{
			// The message string id is the first-rank id plus 10 per rank index, so rank index 2
			// uses base + 20.
			GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.MULTI_RANKING, 
											(uint)StringManager.eSTRING.KOREAN__RANK_FIRST__ADD__UI_MAIN_MULTI_MESSAGE+myCurrRanking*10, false );
			myPrevRanking = myCurrRanking;
		}
	}

	void UpdateRanking()
	{
		// Looks up the local player's row before sorting; the reference stays valid after Sort, so
		// it can be matched against the new order.
		GUIStageMultiUser multiUser = null;
		string	myNickName = MultiplayData.shared.GetMyUser().serverUserInfo.Nickname;

		for (int i = 0; i < listMultiUser.Count; ++i)
		{
			if( listMultiUser[i].multiUser.serverUserInfo.Nickname.Equals(myNickName) == true )
			{
				multiUser = listMultiUser[i];
				break;
			}
		}

		listMultiUser.Sort( SortByGaugePos );

		for( int i = 0; i < listMultiUser.Count; i++ )
		{
			// Slot 0 gets the leader callback and the local player's slot gets the rank callback.
			// A local player in slot 0 gets only the leader callback, which forwards to the rank
			// callback.
			if( i == 0 )
				PlayObjectTransitionPosition.CreateTransition( listMultiUser[i].panel, GetUserInfoPanelPosition(i), 1.0f, 1000, 
									new PlayObjectTransitionEndDelegate( PlayObjectTransitionEndDelegate_LeaderPosEnd ) );
			else if( multiUser == listMultiUser[i] )
				PlayObjectTransitionPosition.CreateTransition( listMultiUser[i].panel, GetUserInfoPanelPosition(i), 1.0f, 1000, 
									new PlayObjectTransitionEndDelegate( PlayObjectTransitionEndDelegate_MyPosEnd ) );
			else
				PlayObjectTransitionPosition.CreateTransition( listMultiUser[i].panel, GetUserInfoPanelPosition(i), 1.0f, 1000 );
		}
	}
	
	public void PlayEndDelegate_Crown( PlayObjectBase obj )
	{
		// Acts only when the clip that just ended is CROWN_EXP. It then switches to CROWN with
		// SetMaxLoopCnt(0).
		if( aniCrown.CurrAniIdx == (int)ElmeMex.Datadefine.AnimationPlay_ANI_MAIN_LEVEL_MESSAGE_ICON.CROWN_EXP )		// 크라운 경험
		{
			aniCrown.SetAnimation( (int)ElmeMex.Datadefine.AnimationPlay_ANI_MAIN_LEVEL_MESSAGE_ICON.CROWN );
			aniCrown.bEndAnimation			= false;
			aniCrown.SetMaxLoopCnt(0);
		}
	}

	public bool AllLeave()
	{
		return true;
	}

	/// <summary>
	/// Removes the first row whose nickname matches and destroys its panel; the remaining panels
	/// keep their positions until the next UpdateRanking. The count check below runs even when no
	/// row matched.
	/// </summary>
	public void Leave( string strNickName )
	{
		for( int i = 0; i < listMultiUser.Count; i++ )
		{
			if( listMultiUser[i].multiUser.serverUserInfo.Nickname.Equals(strNickName) == false )
				continue;
			
			listMultiUser[i].panel.Destroy();
			listMultiUser[i].panel = null;
			listMultiUser.RemoveAt(i);

			break;
		}

		// With fewer than two players left, the stage is paused and a confirm dialog is shown with
		// AllLeave as its button handler.
		if( listMultiUser.Count < 2 )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			GUIGlobalDialog.Create_Confirm( new DelegateMethod_Dialog_Btn(AllLeave) ).Show( (uint)StringManager.eSTRING.KOREAN__UI__ALERT__NICKNAME_TEXT_3_NUMBER_OF_USERS_WHO_DO_NOT_RESPOND_TO_THE_SAM );
		}
	}

	public bool Disconnected_Exit()
	{
		return true;
	}

	void Disconnected()
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
		GUIGlobalDialog.Create_Confirm( new DelegateMethod_Dialog_Btn(Disconnected_Exit) ).Show( (uint)StringManager.eSTRING.KOREAN__UI__ALERT_OR__NICKNAME_TEXT_HAS_BEEN_DISCONNECTED__DDD__MSG_PORT_IS_ALREADY_REMATCHING_THE_SCENE__DDD__ );
	}

	/// <summary>
	/// Each row's FixedUpdate advances its gauge toward its target, and a row counts as changed
	/// while its shown position still differs from its target.
	/// </summary>
	void FixedUpdate()
	{
		bool	bChanged = false;
		for (int i = 0; i < listMultiUser.Count; ++i)
		{
			listMultiUser[i].FixedUpdate();
			if( listMultiUser[i].fGaugePos != listMultiUser[i].fToGaugePos )
				bChanged = true;
		}

		if( bChanged == true )
		{
			// The counting sound is only started when it is not already playing, and the flag
			// records that this component started it.
			if
			(	SESoundManager.shared.isPlaying
				(	SESoundTable.shared.GetSoundInfo( enSoundType.OBJECT, (int)ElmeMex.Datadefine.enSOUND_OBJECT.COUNTING_UP_SOUND )
				) == false
			)
			{
				SESoundManager.shared.PlayClip( enSoundType.OBJECT, (int)ElmeMex.Datadefine.enSOUND_OBJECT.COUNTING_UP_SOUND );
				bPlayedProgressSound = true;
			}
		}
		else
		{
			// The sound is stopped once all gauges settle, but only if this component started it.
			if( bPlayedProgressSound == true )
			{
				SESoundManager.shared.StopClip( enSoundType.OBJECT, (int)ElmeMex.Datadefine.enSOUND_OBJECT.COUNTING_UP_SOUND );
				bPlayedProgressSound = false;
			}
		}
	}

	void OnDestroy()
	{
		// During application quit, shared is left as it is.
		if( BF2Global.bOnApplicationQuit == true )
			return;

		GUIStageMultiUserInfo.shared = null;
	}
}

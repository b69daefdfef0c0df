/*
 * Awake builds a hidden panel under the ranking main panel, holding a title and a row list. Show
 * records the board kind, and the fish if there is one, and sends one request. The matching reply
 * rebuilds up to MAX_ROW rows through PrivateShow. On first show PrivateShow fades the page in and
 * then hides the stage map; Hide fades the page out again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

/// <summary>
/// One leaderboard of the ranking screen: single, multi, aquarium, a minigame or one fish's
/// record. It asks the ranking server for the board and lists its rows under the board's name.
/// </summary>
public class GUIRankingDetailPage : BFPacketHandler
{
	/// <summary>
	/// The aquarium request asks for this many rows, and PrivateShow draws no more than this for
	/// any board.
	/// </summary>
	const int		MAX_ROW = 10;
	/// <summary>
	/// Rows are spaced 42 apart: row 0 sits at 0 and row 9 at 378.
	/// </summary>
	const float		ROW_GAP = 42f;

	protected internal PlayObjectPanel	panel;
	public bool							bShow;
	SETextMesh_Play						textTitle;
	PlayObjectPanel						panelList;
	List<GUIGlobalStageRanking_User>	listRow = new List<GUIGlobalStageRanking_User>();
	enRANKING_KIND						rankingKind;
	BF2TableElementFish					tableFish;

	protected override void Awake()
	{
		base.Awake();

		panel = PlayObjectPanel.CreatePanel(GUIRankingMain.shared.panel, "GUIRankingDetailPage");
		panel.SetPosition(-BF2Screen.center);

		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 408040180u);
		textTitle.SetPosition(480, 80);
		textTitle.SetCenterAlignment();

		panelList = PlayObjectPanel.CreatePanel(panel, "GUIRankingDetailPage_List");
		panelList.SetPosition(270, 130);

		panel.gameObject.SetActive(false);
	}

	public void Show(enRANKING_KIND kind)
	{
		Show(kind, null);
	}

	/// <summary>
	/// Only the FISH kind reads tableFish, so FISH must come through this overload with a non-null
	/// fish.
	/// </summary>
	public void Show(enRANKING_KIND kind, BF2TableElementFish tableFish_)
	{
		rankingKind = kind;
		tableFish = tableFish_;
		Request(requestSend_GetRanking);
	}

	bool requestSend_GetRanking(bool bConnect)
	{
		if(bConnect == false)
		{
			return false;
		}
		if(rankingKind == enRANKING_KIND.AQUARIUM)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_AQUA_RANKING);
			BFProxyServer.shared.Server.GetAquaRanking(MAX_ROW);
		}
		else
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_TOP_RANKING);
			BFProxyServer.shared.Server.GetTopRanking(GetRankMode());
		}
		return true;
	}

	RANK_MODE GetRankMode()
	{
		switch(rankingKind)
		{
		case enRANKING_KIND.MUTLI:			return RANK_MODE.MULTI;
		case enRANKING_KIND.MINI_CASTING:	return RANK_MODE.CASTING;
		case enRANKING_KIND.MINI_LONGCAST:	return RANK_MODE.TOBY;
		case enRANKING_KIND.MINI_TREASURE:	return RANK_MODE.TREASURE;
		case enRANKING_KIND.MINI_SHARK:		return RANK_MODE.SHARK;
		case enRANKING_KIND.FISH:			return GetFishRankMode(tableFish.UIID);
		default:							return RANK_MODE.SINGLE;
		}
	}

	/// <summary>
	/// The reverse of the world record's mapping: 201010430 is FISH_430, 201050010 is FISH_50010.
	/// </summary>
	static RANK_MODE GetFishRankMode(uint fishUIID)
	{
		// The subtraction is unsigned, so a UIID below 201010000 wraps to a huge value and fails
		// the test. For example, 201000120 takes the second branch, gives 120 and becomes
		// FISH_120. Codes under 1000 are zero-padded, so 50 becomes FISH_050.
		uint code = fishUIID - 201010000u < 10000u ? fishUIID - 201010000u : fishUIID - 201000000u;
		RANK_MODE mode;
		// If no member has that name, TryParse leaves mode at the enum's zero value, and that mode
		// is what gets requested.
		Enum.TryParse("FISH_" + (code < 1000u ? code.ToString("000") : code.ToString()), out mode);
		return mode;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);

		switch(code)
		{
		case NOTIFY_EVENT_CODE.GET_TOP_RANKING:
		case NOTIFY_EVENT_CODE.GET_AQUA_RANKING:
			// A reply is ignored when none is pending or when its type does not fit the current
			// kind. For example, a GET_AQUA_RANKING reply while MULTI is showing compares true
			// with false and is skipped. A non-zero result clears the wait but leaves the page
			// unchanged.
			if(bWaitingResponse == false || (code == NOTIFY_EVENT_CODE.GET_AQUA_RANKING) != (rankingKind == enRANKING_KIND.AQUARIUM))
				break;
			bWaitingResponse = false;
			if(retCode == 0)
			{
				PrivateShow((CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1);
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK:
			bWaitingResponse = false;
			break;
		}
	}

	void PrivateShow(CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] rankingInfos)
	{
		if(rankingKind == enRANKING_KIND.FISH)
		{
			textTitle.textMesh.SetText(tableFish.GetElementStrName().GetString());
		}
		else
		{
			textTitle.textMesh.SetTable(GetTitleTableID());
		}

		// Old rows are destroyed before the new ones are built, so a reload replaces the list.
		panelList.GetPlayObjectManager().DestroyAllObject(false);
		listRow.Clear();
		for(int i = 0; i < rankingInfos.Length && i < MAX_ROW; i++)
		{
			GUIGlobalStageRanking_User row = new GUIGlobalStageRanking_User(panelList, rankingInfos[i]);
			row.panel.SetPosition(0, i * ROW_GAP);
			listRow.Add(row);
		}

		// Only the first show fades in, after a 0.5 delay; later replies just refresh the rows and
		// the title.
		if(bShow == false)
		{
			bShow = true;
			panel.gameObject.SetActive(true);
			PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, PlayObjectTransitionEndDelegate_Show).fDelay = 0.5f;
		}
		panel.UpdateAnimationRecursively();
	}

	/// <summary>
	/// The board names of the ranking type menu.
	/// </summary>
	uint GetTitleTableID()
	{
		switch(rankingKind)
		{
		case enRANKING_KIND.MUTLI:			return 408040190u;
		case enRANKING_KIND.AQUARIUM:		return 408040195u;
		case enRANKING_KIND.MINI_CASTING:	return 408040200u;
		case enRANKING_KIND.MINI_LONGCAST:	return 408040210u;
		case enRANKING_KIND.MINI_TREASURE:	return 408040220u;
		case enRANKING_KIND.MINI_SHARK:		return 408040221u;
		default:							return 408040180u;
		}
	}

	public void Hide()
	{
		// The bShow guard makes a second Hide do nothing. Removing pending transitions first stops
		// a fade-in that is still running.
		if(bShow == false)
		{
			return;
		}
		bShow = false;
		PlayObjectTransitionManager.shared.Remove(panel);
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Hide);
	}

	void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs once the fade-in ends and turns off the current map's stage transform.
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
	}

	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Waiting room before a multiplayer match. It lists the room's users by rank and waits until every
/// opponent has signalled, or until the 4-second timeout. It then plays a countdown from a string
/// table, fades out and destroys itself.
/// </summary>
public class GUIStageMultiWaiting : BFPacketHandler
{
	//-----------------------------------------------------------------------------------
	//	맴버 변수들
	PlayObjectPanel panelMultiInfo;
	SETextMesh_Play textTitle;
	SETextMesh_Play textNickNameCaption;
	SETextMesh_Play textRankingCaption;
	SETextMesh_Play textDifficult;
	SETextMesh_Play textDescription;
	List<GUIStageMultiWaitingUser> listWaitingUsers = new List<GUIStageMultiWaitingUser>();
	
	int countDownIndex = 0; // 현재 카운트 다운 인덱스
	
	bool bCountDownStarted;	// 카운트 다운이 시작되었는지를 알립니다.
	float fTime = 0f;
	bool bSignaled = false;
	
	//-----------------------------------------------------------------------------------
	//	Unity 지원 함수들
	
		// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		
		// 멀티 참가 및 정보 표시 패널
		panelMultiInfo = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		
		// 스테이지 이름	
		textTitle = SETextMesh_Play.CreateTextMeshPlay( panelMultiInfo, StageManager.shared.tableStage.GetStringNameInGame() );
		textTitle.SetCenterAlignment();
		textTitle.SetPosition(480, 170);
		
		// 닉네임 캡션
		textNickNameCaption = SETextMesh_Play.CreateTextMeshPlay( panelMultiInfo, 403040250u );
		textNickNameCaption.SetCenterAlignment();
		textNickNameCaption.SetPosition(350, 300);
		
		
		// 랭킹 캡션
		textRankingCaption = SETextMesh_Play.CreateTextMeshPlay( panelMultiInfo, 403040260u );
		textRankingCaption.SetCenterAlignment();
		textRankingCaption.SetPosition(610f, 300);
		
		
		// 설명 문자열
		textDescription = SETextMesh_Play.CreateTextMeshPlay( GUIStageCustum.shared, 403020230u);
		textDescription.SetCenterAlignment();
		textDescription.SetPosition( 480f, 320 );
		textDescription.gameObject.SetActive(false);
		
		// 캐릭터 목록 스프레딩
		int i = 0;
		// One row per entry in dicUsers. Rows are placed in rank order, 50 apart from y 350,
		// so the third user sits at 450.
		foreach(MultiplayUser muser in MultiplayData.shared.dicUsers.Values)
		{
			listWaitingUsers.Add( new GUIStageMultiWaitingUser(panelMultiInfo, muser) );
			listWaitingUsers[listWaitingUsers.Count - 1].panel.SetPosition(0, 350 + (i*50));
			
			++i;
		}
		
		// 대기 유저 목록 재정렬
		// 정렬 순서 : 랭킹 -> UserSN
		listWaitingUsers.Sort( SortByRanking );
		for(i = 0; i < listWaitingUsers.Count; ++i)
		{
			listWaitingUsers[i].panel.SetPosition(0, 350 + (i*50));
		}
		
		// 스테이지 오브젝트 처리
		StageManager.shared.SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
		
		
		// 인풋 이벤트
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 202);
	}
		
	// sort by ranking
	int SortByRanking(GUIStageMultiWaitingUser user1, GUIStageMultiWaitingUser user2)
	{
		// Higher MultiRank comes first; on equal rank the higher UserSN comes first. Returns 0
		// only when both are equal.
		if (user1.multiUser.serverUserInfo.MultiRank > user2.multiUser.serverUserInfo.MultiRank) { return -1;}
		if (user1.multiUser.serverUserInfo.MultiRank < user2.multiUser.serverUserInfo.MultiRank) { return 1;}
		
		if (user1.multiUser.serverUserInfo.UserSN > user2.multiUser.serverUserInfo.UserSN) { return -1;}
		if (user1.multiUser.serverUserInfo.UserSN < user2.multiUser.serverUserInfo.UserSN) { return 1;}
		
		return 0;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	
	void PlayObjectTransitionEndDelegate_FadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Destroys only this component, not its GameObject.
		Destroy(this);
	}
	
	void PlayObjectTransitionEndDelegate_CountDownFadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// 다음 카운트 다운으로
		countDownIndex++;
		
		// 끝났다면!
		if(textDescription.textMesh.GetTable().Strings.Length <= countDownIndex)
		{
			// 스테이지 메뉴 표시
			GUIStageSystemBtn.shared.Show();
			
			// 밝게하면서
			PlayObjectTransitionColor.CreateTransition(StageManager.shared, Color.white, 1f, 0);
			// FadeOut
			PlayObjectTransitionColor.CreateTransitionFadeOut(panelMultiInfo, 1f, PlayObjectTransitionEndDelegate_FadeOut);
			
			return;
		}
		
		// 그렇지 않다면 바로 출력
		ShowCountDownText();
	}

	void ShowCountDownText()
	{
		textDescription.gameObject.SetActive(true);
		
		// 문자열 설정
		textDescription.textMesh.SetTable(403020240u, countDownIndex);
		textDescription.SetScale(1f);	// 원래 크기
		textDescription.SetColor(Color.white);
		
		
		// Only the first three entries have a sound; any later entry plays silently.
		if (countDownIndex == 0) { SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enFishingStandbySound.CountDown1); }
		else if (countDownIndex == 1) { SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enFishingStandbySound.CountDown2); }
		else if (countDownIndex == 2) { SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enFishingStandbySound.CountDown3); }
		
		// 확대와 사라짐 연출
		if(textDescription.textMesh.GetTable().Strings.Length <= countDownIndex + 1)
		{
			// 카운트 다운의 마지막 필드입니다.\n확대 연출 시기를 조율합니다.
			PlayObjectTransitionScale.CreateTransition(textDescription, new Vector2(2.5f, 2.5f), 0.5f, 0);	// 확대
			// Each fade's end callback advances the countdown, so every entry must finish with
			// one.
			PlayObjectTransitionColor.CreateTransition(textDescription, new Color(1f, 1f, 1f, 0f), 1f, 0, PlayObjectTransitionEndDelegate_CountDownFadeOut);
		}
		else
		{
			PlayObjectTransitionScale.CreateTransition(textDescription, new Vector2(2.5f, 2.5f), 1f, 0);	// 확대
			PlayObjectTransitionColor.CreateTransitionFadeOut(textDescription, 1f, PlayObjectTransitionEndDelegate_CountDownFadeOut);
		}
	}

	// 유저정보 캐릭터가 모두 움직이고 시작되어야합니다.
	public void DoCountDown()
	{
		// 한 번만 호출
		if(bCountDownStarted)
		{
			return;
		}
		
		// Set before the first text so repeated signal checks (timeout plus server notices) cannot
		// restart the countdown.
		bCountDownStarted = true;
		
		// 첫 카운트 다운을 시전합니다잇
		ShowCountDownText();
	}
	
	
	// 취소버튼이 눌려졌다.
	bool Cancel()
	{
		// 취소처리		
		return true;
	}

	//-----------------------------------------------------------------------------------
	// 네트워크 처리

	// 다른 유저가 나갔다!
	public void MultiCancel()
	{
		PlayObjectTransitionColor.CreateTransitionFadeOut(textDescription, 0.25f, null);
		GUIGlobalDialog.Create_Confirm(Cancel).Show(
				403060110u // 다른 유저가 게임을 시작하기 전에 방을 나갔습니다.\n대기방으로 이동합니다.
		);
	}	
	
	// 참가한 인원들중 누군가가 나갔다!
	public void MultSomeLeave()
	{
		PlayObjectTransitionColor.CreateTransitionFadeOut(textDescription, 0.25f, null);
		GUIGlobalDialog.Create_Confirm(Cancel).Show(
				403060120u	// 참가자 중 누군가가 방을 나갔습니다!\n대기방으로 이동합니다.
		);
	}
	
	//=============================================================================
	// event handler
	
	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return true;
	}
	
	/// <summary>
	/// Refreshes each row. The countdown starts only when every opponent in the cached room is
	/// signalled; with no opponents it starts at once.
	/// </summary>
	void CheckSignaled()
	{
		foreach(GUIStageMultiWaitingUser user in listWaitingUsers)
		{
			user.CheckSignaled();
		}
		
		// 한명이라도 신호를 받지 않았으면 진입하지 않습니다.
		foreach(ElmeMex.Game.BigFish2.DeleUser user in BFProxyServer.shared.CachedMultiRoom.Oppos)
		{
			if(user.IsSignaled == false)
			{
				return;
			}
		}
		
		// 모두 신호를 받았기 때문에 카운트 다운 시작
		DoCountDown();
	}
	
	void FixedUpdate()
	{
		// 최대 4초내로 움직이지 않으면 다음 상황으로 진입합니다.
		fTime += Time.deltaTime;
		// Fires only after 4 s and while the full-screen fade exists and is inactive; if
		// SEEntireFade.Shared() is null it never fires.
		if(fTime > 4f &&
			SEEntireFade.Shared() != null &&
			SEEntireFade.Shared().gameObject.activeSelf == false &&
			!bSignaled)
		{
			// Disabling stops FixedUpdate, so this block runs once.
			enabled = false;
			BFProxyServer.shared.CachedMultiRoom.SignalOthers();
			CheckSignaled();
			bSignaled = true;
		}
	}
	
	protected override void ServerEventHandler(
		ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code,	// 이벤트코드
		uint retCode,									// 성공시 0, 실패시 에러코드
		object param1,									// 반환파라메터 1
		object param2)									// 반환파라메터 2
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch (code)
		{
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_OPPO_ENTERED_ROOM:
			if((bool)param1 == false)
			{
				CheckSignaled();
			}
			break;
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_OPPO_SIGNALED:
			CheckSignaled();
			break;
		}
	}
		
	protected override void OnDestroy()
	{
		// On application quit, base.OnDestroy and the input-handler removal are skipped too.
		if(BF2Global.bOnApplicationQuit == true)	{ return; }
		
		// The input delegate must be removed with the same id 202 used in Awake.
		base.OnDestroy();
		
		// Release
		textDescription.Destroy();
		textDescription = null;
		
		// input event
		InputControl.shared.DEL_DelegateMethod(202);
	}
}

////////////////////////////////////////////////////////////////////
// 게임 종료 알림 표시.
////////////////////////////////////////////////////////////////////
using UnityEngine;

/// <summary>
/// Shows the result caption by fading in the result text and sliding the caption panel up, then
/// hands over to the per-user detail state when the slide ends.
/// </summary>
public class GUIMultiplayMultiResultAction_Caption : ActionStepStateBase
{
    public GUIMultiplayMultiResultAction_Caption()
    {
        ;
    }

    public override void FixedUpdate()
    {
        ;
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMultiResult.shared.SetActionState(new GUIMultiplayMultiResultAction_UserDetail());
    }

    public override void StateOn()
    {
        GUIStageMultiResult.shared.textResult.gameObject.SetActive(true);
        // The fade has no callback; only the end of the panel slide advances the state.
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.textResult, 0.25f, null);
        GUIStageMultiResult.MoveToUp(GUIStageMultiResult.shared.panel_Caption, PlayObjectTransitionEndDelegate);
    }

    public override void StateOff()
    {
        ;
    }
}

////////////////////////////////////////////////////////////////////
// 시작시 전체적으로 화면에 보이는 요소를 모두 숨김.
////////////////////////////////////////////////////////////////////
public class GUIMultiplayMultiResultAction_HideAllGUI : ActionStepStateBase
{
    /// <summary>
    /// The last play object given a fade-out; when its fade ends, the custom stage GUI is switched
    /// on with its controller panel hidden.
    /// </summary>
    private PlayObjectBase pob_last;

    public GUIMultiplayMultiResultAction_HideAllGUI()
    {
        ;
    }

    public override void FixedUpdate()
    {
        ;
    }

    public void PlayObjectTransitionEndDelegate_FadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // Each faded object is deactivated when its fade ends; only pob_last also switches the
        // custom stage GUI on.
        playObjectBase.gameObject.SetActive(false);

        if (pob_last == playObjectBase)
        {
            GUIStageCustum.shared.gameObject.SetActive(true);
            GUIStageCustum.shared.panelController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Attached only to the first faded object, so the switch to NoticeGameEnd and the full sound
    /// stop happen once, as soon as that object's fade ends rather than after all fades.
    /// </summary>
    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMultiResult.shared.SetActionState(new GUIMultiplayMultiResultAction_NoticeGameEnd());
        SESoundManager.shared.AllStop();
        PlayObjectTransitionEndDelegate_FadeOut(transitionType, playObjectBase);
    }

    public override void StateOn()
    {
        SESoundManager.shared.StopClip(enSoundType.OBJECT, 9);

        // MonoBehaviour 전부 off
        MonoBehaviour[] behs = GUIStageMultiResult.shared.gameObject.GetComponents<MonoBehaviour>();
        // Disables every MonoBehaviour on the result GUI's object except the result GUI itself,
        // which keeps driving the action states.
        foreach (MonoBehaviour b in behs)
        {
            if (b == GUIStageMultiResult.shared)
            {
                continue;
            }
            b.enabled = false;
        }

        // Clears all running transitions first, so the fades created below start without older
        // transitions on the same objects.
        PlayObjectTransitionManager.shared.ClearAll();

        // 페이드 아웃을 걸자!
        bool bFirst = true;
        // Example: with objects A, stage-left, B and C, A gets the state-advancing callback, B and
        // C get the plain fade-out one, and C becomes pob_last. If every object is skipped, no
        // fade starts and the state never advances.
        foreach (PlayObjectBase pob in PlayObjectRoot.shared.GetPlayObjectManager().listPlayObjectManager)
        {
			// hide pass list
            if (pob == StageLeftMode.shared)
                continue;
            if (pob == GUIStageMultiResult.shared.panel)
                continue;
				
            pob_last = pob; // 가장 최하단의 오브젝트입니다.

            if (bFirst)
            {
                PlayObjectTransitionColor.CreateTransitionFadeOut(pob, 0.5f, PlayObjectTransitionEndDelegate);
            }
            else
            {
                PlayObjectTransitionColor.CreateTransitionFadeOut(pob, 0.5f, PlayObjectTransitionEndDelegate_FadeOut);
            }

            bFirst = false;
        }

        // 앉은 상태 그대로의 낚시에 대한 예외처리
        if (GUIFishingReel.shared != null)
        {
            GUIFishingReel.shared.Hide();
        }
    }

    public override void StateOff()
    {
        ;
    }
}

////////////////////////////////////////////////////////////////////
// 게임 종료 텍스트 표시.
////////////////////////////////////////////////////////////////////
public class GUIMultiplayMultiResultAction_NoticeGameEnd : ActionStepStateBase
{
    /// <summary>
    /// Time since the fade-in finished; it grows only while bFadeIn is true.
    /// </summary>
    private float fShowTime = 0.0f;
    /// <summary>
    /// Set by the fade-in callback and cleared once the fade-out starts, so the fade-out is created
    /// only once.
    /// </summary>
    private bool bFadeIn = false;

    public GUIMultiplayMultiResultAction_NoticeGameEnd()
    {
        ;
    }

    public override void FixedUpdate()
    {
        if (bFadeIn)
        {
            fShowTime += Time.deltaTime;

            // Example: a 1 second fade-in, 3 seconds fully shown and a 3 second fade-out come to
            // about 7 seconds before Caption starts.
            if (fShowTime >= 3.0f)
            {
                PlayObjectTransitionColor.CreateTransitionFadeOut(GUIStageMultiResult.shared.textNoticeGameEnd, 3f, PlayObjectTransitionEndDelegate_Out);
                bFadeIn = false;
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        bFadeIn = true;
    }

    public void PlayObjectTransitionEndDelegate_Out(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMultiResult.shared.SetActionState(new GUIMultiplayMultiResultAction_Caption());
    }

    public override void StateOn()
    {
        GUIStageMultiResult.shared.textNoticeGameEnd.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.textNoticeGameEnd, 1.0f, PlayObjectTransitionEndDelegate);
    }

    public override void StateOff()
    {
        ;
    }
}

////////////////////////////////////////////////////////////////////
// 랭크등수 애니메이션 (멀티)
////////////////////////////////////////////////////////////////////
public class GUIMultiplayMultiResultAction_RankAni : ActionStepStateBase
{
    public GUIMultiplayMultiResultAction_RankAni()
    {
        ;
    }

    public override void FixedUpdate()
    {
        ;
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GUIStageMultiResult.shared.SetActionState(new GUIMultiplayMultiResultAction_ShowButton());
    }

    /// <summary>
    /// Runs when the rank animation ends after its single loop. The rank text fades in 0.1 seconds
    /// after the congratulation message, and only the rank fade's end moves on to ShowButton.
    /// </summary>
    private void PlayEndDelegate(PlayObjectBase obj)
    {
        GUIStageMultiResult.shared.textCongraMsg.gameObject.SetActive(true);
        GUIStageMultiResult.shared.textRank.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.textCongraMsg, 0.25f, null);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.textRank, 0.25f, PlayObjectTransitionEndDelegate).fDelay = 0.1f;
    }

    public override void StateOn()
    {
        GUIStageMultiResult.shared.aniRank.SetActiveRecursively(true);
        GUIStageMultiResult.shared.aniRank.playEndDelegate = PlayEndDelegate;
        GUIStageMultiResult.shared.aniRank.SetMaxLoopCnt(1);
    }

    public override void StateOff()
    {
        ;
    }
}

////////////////////////////////////////////////////////////////////
// 다시하기, 나가기 버튼 애니메이션 (싱글은 나가기만, 멀티는 다시하기, 나가기)
////////////////////////////////////////////////////////////////////
public class GUIMultiplayMultiResultAction_ShowButton : ActionStepStateBase
{
    /// <summary>
    /// Set by a restart tap. It blocks further restart taps and lets FixedUpdate refresh the
    /// challenge message when the regame count changes.
    /// </summary>
    public bool bWaitingOtherPlayer = false;
    /// <summary>
    /// Seconds left for a regame; StateOn sets 15.99, so the truncated display starts at 15.
    /// </summary>
    private float fWaitingTime = 0.0f;
    /// <summary>
    /// Regame count last shown by UpdateChallengeMsg; FixedUpdate compares against it so it
    /// refreshes only on a change.
    /// </summary>
    private int prevCount = 2;

    public GUIMultiplayMultiResultAction_ShowButton()
    {
        // The static shared field ends up pointing at the most recently constructed instance.
        shared = this;
    }

    static public GUIMultiplayMultiResultAction_ShowButton shared = null;

    public override void FixedUpdate()
    {
        // Runs only while the countdown is above zero; after the timeout FixedUpdate does nothing.
        if (fWaitingTime > 0.0f)
        {
            fWaitingTime -= Time.deltaTime;

			// 다시하기 시간 초과 체크
            if (fWaitingTime <= 0.0f)
            {
                fWaitingTime = 0.0f;

                // 시간 지나면 다시하기 버튼 천천히 흐리츄르르르렁 종료될때까지는 변하면 안됨 위에서 처리
                PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnRestart);
                // After this fade the restart alpha is no longer 1, so TouchBegin ignores the
                // restart button from then on.
                PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnRestart, new Color(1f, 1f, 1f, 0f), 0.5f, 0, null);
                // The exit button comes back, also when only others asked for a regame.
                PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnExit);
                PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnExit, new Color(1f, 1f, 1f, 1f), 0.5f, 0, null);

                // 내가 리게임 하기를 희망했다면
                if (bWaitingOtherPlayer == true)
                {
                    bWaitingOtherPlayer = false;
                }
            }
            else if (bWaitingOtherPlayer == true && MultiplayData.shared.GetRegameUserCount() != prevCount)
            {
                UpdateChallengeMsg();
            }

            // The remaining time is truncated: 15.99 shows 15, and after the timeout 0 is shown.
            GUIStageMultiResult.shared.btnRestart.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0, (int)fWaitingTime );
        }
    }
		
	/// <summary>
	/// Shows who asked first and how many asked for a regame, and fades out the exit button. It
	/// returns early when no one asked, when the room is frozen with no opponents, or after the
	/// user-left notice, and in those cases prevCount stays unchanged.
	/// </summary>
	public void UpdateChallengeMsg()
	{
		int cnt = MultiplayData.shared.GetRegameUserCount();
		// 다시하기 신청한 사람이 없을 경우 무시합니다.
		if (cnt == 0)
		{
			return;
		}
		
		// 호스트인데 상대가 없는 경우
		if (BFProxyServer.shared.CachedMultiRoom.IsFrozen && BFProxyServer.shared.CachedMultiRoom.Oppos.Count == 0)
		{
			return;
		}
		
		// 상대가 방을 나갔습니다 처리가 끝났음. 이것은 무시합니다.
		if (MultiplayData.shared.bNOTIFY_USER_LEFT_LOBBY_RECIVED == true)
		{
			return;
		}
		

		// 나가기 flickering
		PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnExit);
		PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnExit, new Color(1f, 1f, 1f, 0f), 0.5f);
		
		// The message fades in only the first time; later calls just update the number and replay
		// the glow.
		if (!GUIStageMultiResult.shared.textChallengeMsg.gameObject.activeSelf)
		{
			GUIStageMultiResult.shared.textChallengeMsg.SetActiveRecursively(true);
			GUIStageMultiResult.shared.textChallengeMsg.textMesh.SetAppendFormatInTable(0, MultiplayData.shared.firstRegameTryUser);
            GUIStageMultiResult.shared.textChallengeNo_Glow.gameObject.SetActive(true);
            PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.textChallengeMsg, 0.5f, null);
		}
		
		// 번호 갱신
		GUIStageMultiResult.shared.textChallengeNo.textMesh.SetText(" " + cnt);
		GUIStageMultiResult.shared.textChallengeNo_Glow.textMesh.SetText(" " + cnt);
		// Each time this runs, the glow copy of the number grows to twice its size and fades out
		// over 0.5 seconds.
		PlayObjectTransitionScale.CreateTransition(GUIStageMultiResult.shared.textChallengeNo_Glow, new Vector2(2f, 2f), 0.5f);
		PlayObjectTransitionColor.CreateTransitionFadeOut(GUIStageMultiResult.shared.textChallengeNo_Glow, 0.5f, null);
		
		// Update matrix
		GUIStageMultiResult.shared.textChallengeNo_Glow.UpdateAniMatrix();
		GUIStageMultiResult.shared.textChallengeMsg.UpdateAnimationRecursively();
		
		
		prevCount = cnt;
	}
	

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Restart takes a tap only when the button is fully opaque, this player has not already
        // asked, opponents remain and no user-left notice has arrived.
        if (GUIStageMultiResult.shared.btnRestart.GetColor().a == 1f &&
            bWaitingOtherPlayer == false &&
			BFProxyServer.shared.CachedMultiRoom.Oppos.Count > 0 &&
			// 리게임을 신청하고 있는 동안 모두 나가버리고
			// 타이머가 끝나고, 나가버리면........ 이 상황에 대한 예외처리!
            !MultiplayData.shared.bNOTIFY_USER_LEFT_LOBBY_RECIVED &&
            GUIStageMultiResult.shared.btnRestart.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();

            // 내 상태를 변경한다
            bWaitingOtherPlayer = true;

            // 나가기 버튼을 흐리츄르르르르르렁하게 사라지도록 변경
            PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnExit, new Color(1f, 1f, 1f, 0f), 0.5f, 0, null);
            
            // 다시하기 이벤트 전송!
            MultiplayData.shared.RequestRegame();
            
            return true;
        }
        else if (GUIStageMultiResult.shared.btnExit.GetColor().a == 1f &&
            GUIStageMultiResult.shared.btnExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();

            // 나가기 메크로
            BFProxyServer.shared.Server.LeaveLobby();
            LoadingManager.bGoDirectToMulti = true;

            // The lobby is left before the asset bundle check; GotoWorldMapResult changes scene
            // only when it is given permission.
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoWorldMapResult, SCENE_LEVEL_NAME.WORLD_MAP);
            
            return true;
        }

        return false;
    }
    private void GotoWorldMapResult( bool bPermit )
    {
        if( !bPermit )  return;
        
        // 메인 타이틀로 이동
        BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE );
    }
    
    public override void StateOn()
    {
		// 다시하기 버튼 fade in
		if (BFProxyServer.shared.CachedMultiRoom.Oppos.Count > 0)
		{
        	GUIStageMultiResult.shared.btnRestart.SetActiveRecursively(true);
	        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.btnRestart, 0.25f, null);
		}
        
        GUIStageMultiResult.shared.btnExit.SetActiveRecursively(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(GUIStageMultiResult.shared.btnExit, 0.25f, null);
        
        // 15.99f
        fWaitingTime = 15.99f;
        
        // 갱신
        UpdateChallengeMsg();
    }

    public override void StateOff()
    {
        ;
    }
}

////////////////////////////////////////////////////////////////////
// 사용자 결과 상세 (몇 라운드인지, 승리 패배 여부, 친밀도)
////////////////////////////////////////////////////////////////////
public class GUIMultiplayMultiResultAction_UserDetail : ActionStepStateBase
{
    /// <summary>
    /// Index of the detail panel now sliding; it starts at 0 and is advanced in the slide-end
    /// callback.
    /// </summary>
    private int index;

    public GUIMultiplayMultiResultAction_UserDetail()
    {
        ;
    }

    public override void FixedUpdate()
    {
        ;
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        ++index;

        // Example: with three user details, panels 0, 1 and 2 slide up one after another, and the
        // end of the third slide switches to RankAni.
        if (index >= GUIStageMultiResult.shared.userDetails.Length)
        {
            GUIStageMultiResult.shared.SetActionState(new GUIMultiplayMultiResultAction_RankAni());
        }
        else
        {
            GUIStageMultiResult.MoveToUp(GUIStageMultiResult.shared.userDetails[index].panel, PlayObjectTransitionEndDelegate);
        }
    }

    public override void StateOn()
    {
        // Needs at least one entry in userDetails, since index 0 is read directly.
        GUIStageMultiResult.MoveToUp(GUIStageMultiResult.shared.userDetails[index].panel, PlayObjectTransitionEndDelegate);
    }

    public override void StateOff()
    {
        ;
    }
}

/*
 * Runs the world-map stage picker. Awake builds a selection animation around the map, registers
 * one touchable animation per listed stage in dicStageFloat, and hooks touch input when
 * multiplayer is off. A touch, real or synthesized in FixedUpdate from
 * WorldMapManager.preSelectStageID, goes through TouchBegin. TouchBegin either calls Select
 * directly or, for minigame stages, fetches the top ranking first and calls Select from
 * ServerEventHandler. Select plays the stage's opening clip and fades the other buttons; when the
 * clip ends, PlayEndDelegate opens a detail or lock panel, and UnSelect plays the closing clip and
 * restores the map. From the first tick, TryWorldMapNoticeDialog chains notice dialogs, most of
 * which call it again when closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapSelect : BFPacketHandler
{
    /// <summary>
    /// Selection animation with two clips per stage: clip selectIdx*2 opens a stage and clip
    /// selectIdx*2+1 closes it. Its bEndAnimation flag doubles as the "not animating" test in
    /// TouchBegin.
    /// </summary>
    protected internal AnimationPlay aniWorldMapSelect;
    /// <summary>
    /// Base map animation found by name for the current theme. Its position is the offset removed
    /// from every map layer, and its play manager receives the stage buttons.
    /// </summary>
    public AnimationPlay aniWorldMapBasic = null;

	/// <summary>
	/// Stage whose opening clip was played by Select. It stays set through the closing clip and is
	/// cleared only when the UnSelect colour transition ends.
	/// </summary>
	public BF2TableElementStage tableSelectedStage;
    protected internal AnimationPlay aniWorldMapGrade = null;
    /// <summary>
    /// Static, so the first-entry grade animation is created at most once per process, even if this
    /// component is created again.
    /// </summary>
    protected static bool bWorldMapGradeShow = false;
    /// <summary>
    /// Stage last touched in TouchBegin. It is kept so that requestSend_GetRanking and
    /// ServerEventHandler can call Select after the ranking request returns.
    /// </summary>
    BF2TableElementStage tableSelectStage = null;

	public static WorldMapSelect shared = null;
    /// <summary>
    /// Index of the open selection clip pair, or -1 when nothing is selected. TouchBegin refuses
    /// input while it is set, and PlayEndDelegate acts only while it is set.
    /// </summary>
    int selectIndex = -1;
    /// <summary>
    /// Maps each listed stage to its button or marker animation. It is used for hit-testing, for
    /// the random start delay, for finding the highlighted stage and for fading.
    /// </summary>
    protected internal Dictionary<BF2TableElementStage, AnimationPlay> dicStageFloat = new Dictionary<BF2TableElementStage, AnimationPlay>();

    /// <summary>
    /// Makes the start-up work in FixedUpdate run once.
    /// </summary>
    bool bFirstUpdate = true;
    /// <summary>
    /// Lets the grade animation be resumed only once from the notice chain.
    /// </summary>
    bool bNeedCheckFirstEnterWorldMapNotice = true;

    protected override void Awake()
    {
        base.Awake();

        // Set before the ancient-theme block below, which adds to dicStageFloat through shared.
        shared = this;
        string aniFile = string.Empty;
        if (WorldMapManager.shared.theme == StaticUserData.THEME.ANCIENT)
        {
            aniFile = BF2FilePath.WORLDMAP + "PREHISTORIC/WORLDMAP_" + WorldMapManager.shared.theme + "_STAGE_SELECT.ANI";
        }
        else
        {
            aniFile = BF2FilePath.WORLDMAP + "PRESENT/WORLDMAP_" + WorldMapManager.shared.theme + "_STAGE_SELECT.ANI";
        }

        AnimationData ad = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, aniFile));
        // Flag is set on the animation data loaded from the same file before the play object is
        // created from it.
        ad.bDontRendering = true;

        aniWorldMapSelect = AnimationPlay.CreateAnimationPlay(aniFile, 0);
        aniWorldMapSelect.bAlwaysChildPlay = true;

        // Starts in the ended state, so TouchBegin accepts input until Select clears the flag.
        aniWorldMapSelect.bEndAnimation = true;
        aniWorldMapSelect.playEndDelegate = PlayEndDelegate;

        if (WorldMapManager.shared.theme == 301)
        {
            aniWorldMapBasic = BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("WORLDMAP_BASIC.ANI.BYTES");
        }
        else if (WorldMapManager.shared.theme == StaticUserData.THEME.ANCIENT)
        {
            aniWorldMapBasic = BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("PRE_WORLDMAP_ISLAND.ANI");
        }
        // The select animation takes the base map's position, and every layer object is then
        // shifted back by that same offset. For example, with the base map at (100,50), an object
        // at (120,60) moves to (20,10).
        aniWorldMapSelect.SetPosition(aniWorldMapBasic.GetPosition());

        Vector2 OffsetPos = aniWorldMapBasic.GetPosition();

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.BG).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B3).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B2).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B1).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.B0_5).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.F1).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.F1_5).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

        foreach (PlayObjectBase obj in BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.F2).stageTransform.playObjectManager.listPlayObjectManager)
            obj.SetPosition(obj.GetPosition() - OffsetPos);

		WorldMapManager.shared.parentPlayObject.playObjectManager.InsertToLast(aniWorldMapSelect);

		// WorldMapManager is detached from its old parent before being reinserted as a child of
		// the select animation, so the map content follows that animation's colour transitions.
		WorldMapManager.shared.Detach();

        aniWorldMapSelect.playObjectManager.InsertToLast(WorldMapManager.shared);

        // The first-entry grade animation appears only on a true first visit: stage 301010010
        // never cleared, failed or continued, no multiplayer, theme 301, at most one launch, and
        // not already shown.
        if (UserStageInfo.shared.GetStageInfo(301010010).clearCount == 0
			&& UserStageInfo.shared.GetStageInfo(301010010).failedCount == 0
			&& !UserStagePlayingData.shared.IsContinuesDataOn(301010010)
            && !MultiplayData.shared.MultiplayActive
			&& bNeedCheckFirstEnterWorldMapNotice
			&& WorldMapManager.shared.theme == 301
			&& UserProfileInfo.shared.launchCount <= 1
            && !bWorldMapGradeShow)
        {
            aniWorldMapGrade = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.WORLDMAP + "PRESENT/WORLDMAP_GRADE.ANI", 0);
            // It is created in the ended state; TryWorldMapNoticeDialog later starts it for one
            // loop, and its end delegate removes it and resumes the notice chain.
            aniWorldMapGrade.playEndDelegate = this.PlayEndDelegate_WorldMap_Grade;
            aniWorldMapGrade.bEndAnimation = true;
            bWorldMapGradeShow = true;
        }

        PlayObjectBase po = aniWorldMapBasic.GetPlayObjectBaseBackTrackForName("MapSelectLayer");

        // Folder id is theme*100+1. For theme 301 that is folder 30101, the folder
        // PlayEndDelegate_Float searches.
        BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, WorldMapManager.shared.theme * 100 + 1);
        foreach (BF2TableElementStage stage in folder.GetElements())
        {
			UserStagePlayInfo userStageInfo = UserStageInfo.shared.GetStageInfo(stage.UIID);
            
            // Only UIIDs that are multiples of 10 get a button; for example, 301010030 passes and
            // 301010031 is skipped.
            if (stage.UIID % 10 != 0) continue;

            // These two stages are skipped here; in the ancient theme they are registered further
            // down with cave animations, under their own unlock rules.
            if (stage.UIID == 302010060) continue;
            if (stage.UIID == 302010050) continue;

            AnimationPlay ap = null;
            bool bAdd = true;
            if (stage.UIID == 301010090) // 어드벤쳐 마을
            { 
                if (stage.IsCanPlay())
                {
                    // Reuses an animation owned elsewhere, so it is only registered for
                    // hit-testing and is not inserted into the base map's manager. If the stage
                    // can't be played, nothing is registered for it.
                    ap = WorldMap_Opening_AL.aniAL;
                    bAdd = false;
                }
            }
			else if(stage.UIID == 301010080) // 스토리 플레이 마을
			{
                if (stage.IsCanPlay(false))
                {
                    // Clip 1 (the one with the intro) plays when this stage was played last after
                    // 301010090 was cleared, or when it has never been cleared; otherwise clip 0
                    // plays. This button gets no float end delegate.
                    if (UserStageInfo.shared.GetStageInfo(301010090).clearCount != 0 && UserProfileInfo.shared.lastPlayedStageID == 301010080)
                    {
                        ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 1);
                    }
                    else if (UserStageInfo.shared.GetStageInfo(301010080).clearCount == 0)
                    {
                        ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 1);
                    }                    
                    else
                    {
                        ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 0);
                    }
                }                
			}
			else
            {
                if (stage.IsCanPlay_PrevStageCheck())
                {
                    ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 1);
                    // Playable buttons start hidden on clip 1 for one loop. FixedUpdate shows them
                    // after a random delay, and PlayEndDelegate_Float then switches them to clip 3
                    // or clip 0.
                    ap.playEndDelegate = PlayEndDelegate_Float;
                    ap.gameObject.SetActive(false);
                    ap.SetMaxLoopCnt(1);
                }
                else
                {
                    // Locked stages use clip 2 and are marked as ended.
                    ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 2);
                    ap.bEndAnimation = true;
                }

                ap.linkTrackIndex = -1;
            }

			if(ap != null)
			{
                if (bAdd)
                {
                    // Buttons go ten layers above the MapSelectLayer object, so they draw over it.
                    aniWorldMapBasic.GetPlayObjectManager().Insert(po.nLayerInManager + 10, ap);
                }
                dicStageFloat.Add(stage, ap);
			}
        }

        if (MultiplayData.shared.MultiplayActive == false) // 멀티 아니면 돈벌어라
        {
            // Second folder, theme*100+2, used only outside multiplayer.
            BF2TableFolder FolderMoney = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, WorldMapManager.shared.theme * 100 + 2);
            if (FolderMoney != null)
            {
                foreach (BF2TableElementStage stage in FolderMoney.GetElements())
                {
                    if (BF2Global.serviceMarket == enSERVICE_MARKET.TSTORE && stage.GetMinigameType() == enMINIGAME_TYPE.PHOTO_STUDIO)
                        continue;

                    UserStagePlayInfo userStageInfo = UserStageInfo.shared.GetStageInfo(stage.UIID);

                    AnimationPlay ap = null;

                    if (stage.IsCanPlay())
                    {
                        ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 1);
                        if (ap != null)
                        {
                            // Animations with a single clip are shown statically on clip 0.
                            // Multi-clip ones use the same hidden intro and float handoff as the
                            // story buttons.
                            if (ap.GetAnimationData().GetAniInfoCount() <= 1)
                            {
                                ap.SetAnimation(0);
                            }
                            else
                            {
                                ap.gameObject.SetActive(false);
                                ap.playEndDelegate = PlayEndDelegate_Float;
                                ap.SetMaxLoopCnt(1);
                            }
                        }
                    }
                    else
                    {
                        ap = AnimationPlay.CreateAnimationPlay(BF2FilePath.WORLDMAP_BUTTONS + string.Empty + stage.GetResName(), 2);

                        if (ap != null)
                        {
                            if (ap.GetAnimationData().GetAniInfoCount() <= 1)
                            {
                                ap.SetAnimation(2);
                            }
                            ap.bEndAnimation = true;
                        }
                    }

                    if (ap != null)
                    {
                        aniWorldMapBasic.GetPlayObjectManager().Insert(po.nLayerInManager + 10, ap);
                        dicStageFloat.Add(stage, ap);
                    }
                }
            }
        }

        if (WorldMapManager.shared.theme == StaticUserData.THEME.ANCIENT)
        {
            // Once 302010040 is cleared, b5 reduces to the stored bStage5 flag or 302010050
            // already cleared; b6 follows the same rule, one stage later.
            bool b5 = UserStageInfo.shared.theme2_CustumInfo.bStage5 || UserStageInfo.shared.GetStageInfo(302010050).clearCount > 0 || UserStageInfo.shared.GetStageInfo(302010040).clearCount == 0;
            bool b6 = UserStageInfo.shared.theme2_CustumInfo.bStage6 || UserStageInfo.shared.GetStageInfo(302010060).clearCount > 0 || UserStageInfo.shared.GetStageInfo(302010050).clearCount == 0;

            // Cave markers are created on the current map rather than inserted into the base map,
            // and use clip 1 for stage 50 and clip 3 for stage 60.
            if (b5 && UserStageInfo.shared.GetStageInfo(302010040).clearCount > 0)
                shared.dicStageFloat.Add(BF2Table.shared.GetElement_STAGE(302010050), AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.WORLDMAP + "PREHISTORIC/PRE_WORLDMAP_CAVE.ANI", 1));

            if (b6 && UserStageInfo.shared.GetStageInfo(302010050).clearCount > 0)
                shared.dicStageFloat.Add(BF2Table.shared.GetElement_STAGE(302010060), AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.WORLDMAP + "PREHISTORIC/PRE_WORLDMAP_CAVE.ANI", 3));
        }

        if (MultiplayData.shared.MultiplayActive == false)
        {
            // Registered under id 301, the id OnDestroy removes. In multiplayer no touch handler
            // is added, so stages can't be picked from here.
            InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 301);
        }
        else
        {
            // 멀티 플레이일 경우 아이템 모드와 스테이지 모드의 색을 회색조로 표시한다.
            aniWorldMapSelect.SetColor(new Color(0.4f, 0.4f, 0.4f, 1.0f));
        }
    }

    /// <summary>
    /// Called when the grade animation finishes its loop. Clearing the reference unblocks
    /// TouchBegin, and the confirm dialog re-enters the notice chain, which now skips the grade
    /// branch.
    /// </summary>
    public void PlayEndDelegate_WorldMap_Grade(PlayObjectBase obj)
    {
        aniWorldMapGrade.Destroy();
        aniWorldMapGrade = null;

        GUIGlobalDialog.Create_Confirm(TryWorldMapNoticeDialog).Show(402060080);
    }

    /// <summary>
    /// Handles only the end of intro clip 1. It finds the stage by scanning dicStageFloat for this
    /// play object, then settles the button on highlight clip 3 or plain clip 0.
    /// </summary>
    public void PlayEndDelegate_Float(PlayObjectBase obj)
    {
        AnimationPlay playForFloat = obj as AnimationPlay;

        if (playForFloat.CurrAniIdx == 1) 
        {
            BF2TableElementStage stageFloat = null;
            foreach (KeyValuePair<BF2TableElementStage, AnimationPlay> sf in dicStageFloat)
            {
                if (sf.Value == playForFloat)
                {
                    stageFloat = sf.Key;
                }
            }

            // 어드밴쳐 마을 Clear 했다면...
            if (UserStageInfo.shared.GetStageInfo(301010090).clearCount > 0)
            {
                // After 301010090 is cleared, the highlighted button is the last played stage,
                // unless that stage is a minigame map.
                if (stageFloat != null && stageFloat.UIID == UserProfileInfo.shared.lastPlayedStageID && stageFloat.isMinigameMap() == false)
                {
                    playForFloat.SetAnimation(3);
                }
                else
                {
                    playForFloat.SetAnimation(0);
                }
            }
            else
            {
                // 아직 어드밴쳐 마을 Clear 하지 않았다면...
                // 할수 있는 레벨의 스토리 플레이 중 최고 레벨을 찾는다.
                BF2TableElementStage stageCanPlay = null;
                // Otherwise the highlight goes to the last stage, in folder order, that is not a
                // minigame and passes the previous-stage check.
                BF2TableFolder stagePlayFolder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101);
                foreach (BF2TableElementStage stage in stagePlayFolder.GetElements())
                {
                    // 등급 보너스 스테이지 빼고 최고 레벨 스테이지 찾기
                    if (stage.isMinigameMap() == false)
                    {
                        if (stage.IsCanPlay_PrevStageCheck())
                        {
                            stageCanPlay = stage;
                        }
                    }
                }

                // 최고 레벨의 마을이라면
                if (stageCanPlay == stageFloat)
                {
                    playForFloat.SetAnimation(3);
                }
                else
                {
                    playForFloat.SetAnimation(0);
                }
            }

            // Clears the ended state and resets the one-loop limit set in Awake for the chosen
            // clip.
            playForFloat.bEndAnimation = false;
            playForFloat.SetMaxLoopCnt(0);
        }
    }

    /// <summary>
    /// Runs when a select animation clip ends. After UnSelect, selectIndex is already -1, so the
    /// end of the closing clip does nothing here.
    /// </summary>
    public void PlayEndDelegate(PlayObjectBase obj)
    {
        if (obj == aniWorldMapSelect && selectIndex != -1)
        {
            if (tableSelectedStage.isMinigameMap())
            {
                if(tableSelectedStage.GetMinigameType() == enMINIGAME_TYPE.PHOTO_STUDIO)
                {
                    GUIWorldMapSelectDetail_PhotoStudio.shared.Show();
                }
                else
                {
                    if(tableSelectStage.IsCanPlay(false))
                    {
                        GUIWorldMapSelectDetail_Minigame.shared.Show();
                    }
                    else
                    {
                        if (GUIWorldMapLockInfos_Minigame.shared != null)
                            GUIWorldMapLockInfos_Minigame.shared.Show();
                    }

                }
            }
            else
            {
                // The SuperUser flag opens the detail panel even for stages that can't be played
                // yet.
                if (BF2Global.shared.SuperUser || tableSelectedStage.IsCanPlay())
                {
                    if (GUIWorldMapSelectDetail.shared != null)
                    {
                        GUIWorldMapSelectDetail.shared.Show();
                    }
                }
                else
                {
                    if (GUIWorldMapLockInfos.shared != null)
                        GUIWorldMapLockInfos.shared.Show();
                }
            }

        }
    }

    /// <summary>
    /// Shows at most one pending notice per call. Most dialogs pass this method as their close
    /// callback, so the chain moves on to the next notice. Each branch clears its flag before the
    /// chain re-enters; when nothing is pending, the method returns true without showing anything.
    /// </summary>
    public bool TryWorldMapNoticeDialog()
    {
        if (WorldMapManager.shared.bWorldMapUpgraded)
        {
            GUIGlobalDialog.Create_Confirm(TryWorldMapNoticeDialog).Show(402060020);
            WorldMapManager.shared.bWorldMapUpgraded = false;
        }
		else if(aniWorldMapGrade != null && bNeedCheckFirstEnterWorldMapNotice == true)
		{
			// Starts the paused grade animation for one loop; PlayEndDelegate_WorldMap_Grade
			// continues the chain when it ends.
			aniWorldMapGrade.bEndAnimation = false;
			aniWorldMapGrade.SetMaxLoopCnt(1);
            bNeedCheckFirstEnterWorldMapNotice = false;
		}
        else if (UserGiftBoxInfo.shared.CheckNewGiftAndNotice(TryWorldMapNoticeDialog))
        {

        }
        else if (GUIPopupFishingBelsaFen.bIsClearForFriendRequest)
        {
            GUIPopupFishingBelsaFen.bIsClearForFriendRequest = false;

            bool bFacebookInvite = false;
            // The invite prompt appears only when logged in, with fewer than 25 invites so far, at
            // least one invitable user, and a market other than TSTORE. Non-FACEBOOK accounts are
            // sent through login first.
            if (BFProxyServer.shared.Server.IsLogin && 
                BFProxyServer.shared.Server.Me.CntInviteFriend < 25 && 
                BF2FacebookHandler.shared.CheckInviteAbleUserCount() > 0 && 
                BF2Global.serviceMarket != enSERVICE_MARKET.TSTORE)
            {    // 소셜 친구 초대
                if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK)
                    GUIGlobalDialog.Create_YesNo(this.InviteFacebookFriend, TryWorldMapNoticeDialog).Show(411070040);
                else
                    GUIGlobalDialog.Create_YesNo(this.FacebookLogin, TryWorldMapNoticeDialog).Show(411070040);
                bFacebookInvite = true;
            }

            // When no prompt was shown, the chain moves on at once, so the next pending notice can
            // still appear.
            if (!bFacebookInvite)
                TryWorldMapNoticeDialog();
        }
        else if (GUIStageMultiResult.bIsImWinnerForPublishStory)
        {
            GUIStageMultiResult.bIsImWinnerForPublishStory = false;
            bool bFacebookPublish = false;

            // The same pattern as the invite prompt, for the winner story: a limit of fewer than 5
            // and only while multiplayer is active.
            if (BFProxyServer.shared.Server.IsLogin &&
                BFProxyServer.shared.Server.Me.CntShowOffMulti < 5 &&
                BF2Global.serviceMarket != enSERVICE_MARKET.TSTORE &&
                MultiplayData.shared.MultiplayActive)
            {    // 소셜 친구 초대
                if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK)
                    GUIGlobalDialog.Create_YesNo(this.PublishFacebook_Multi, TryWorldMapNoticeDialog).Show(411070090);
                else
                    GUIGlobalDialog.Create_YesNo(this.FacebookLogin_MultiPublish, TryWorldMapNoticeDialog).Show(411070090);
                bFacebookPublish = true;
            }

            if (!bFacebookPublish)
                TryWorldMapNoticeDialog();
        }

        return true;
    }

    private bool PublishFacebook_Multi()
    {
        // Slot 0 of the table string is filled with the user's name.
        string str_message = BF2Table.shared.GetElement_STRING(411020120).AppendFormat(0, UserProfileInfo.shared.GetUserName());

        BF2FacebookHandler.shared.publishStory(PublishFacebook_MultiResult, str_message, "https://cdn.example/mainasset/sns/gold_trophy.jpg");

        return true;
    }

    /// <summary>
    /// Shared by the invite path and the publish path: after the action is reported, the notice
    /// chain continues whatever the result.
    /// </summary>
    private void PublishFacebook_ActionResult(bool bResult)
    {
        TryWorldMapNoticeDialog();
    }

    private void PublishFacebook_MultiResult(bool bResult)
    {
        // The action is reported to the server only after a successful publish; a failure goes
        // straight back to the notice chain.
        if (bResult)
            PacketHandler_Action.DoAction(PublishFacebook_ActionResult, 5, 1, 0, 0, 0);
        else
            TryWorldMapNoticeDialog();
    }

    private bool FacebookLogin_MultiPublish()
    {
        GUIGlobalLoginStateChange.Login(FacebookLoginResult_MultiPublish);

        return true;
    }

    /// <summary>
    /// After a successful login, the publish prompt is offered again; a failed login ends this
    /// branch.
    /// </summary>
    private void FacebookLoginResult_MultiPublish(bool bResult)
    {
        if (bResult)
            GUIGlobalDialog.Create_YesNo(this.PublishFacebook_Multi, TryWorldMapNoticeDialog).Show(411070040);
        else
            TryWorldMapNoticeDialog();
    }

    private bool FacebookLogin()
    {
        GUIGlobalLoginStateChange.Login(FacebookLoginResult);

        return true;
    }

    private void FacebookLoginResult(bool bResult)
    {
        if (bResult)
            GUIGlobalDialog.Create_YesNo(this.InviteFacebookFriend, TryWorldMapNoticeDialog).Show(411070040);
        else
            TryWorldMapNoticeDialog();
    }

    private bool InviteFacebookFriend()
    {
        // When offline, a confirm dialog is shown instead, and closing it continues the notice
        // chain.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GUIGlobalDialog.Create_Confirm(TryWorldMapNoticeDialog).Show(401060190);
            return true;
        }

        BF2FacebookHandler.shared.friendRequestRandom(InviteFacebookFriend_Result, 5);
        return true;
    }

    private void InviteFacebookFriend_Result(int invitedCount)
    {
        // When nobody was invited, nothing is reported and the chain continues.
        if (invitedCount <= 0)
        {
            TryWorldMapNoticeDialog();
            return;
        }

        PacketHandler_Action.DoAction(PublishFacebook_ActionResult, 2, (uint)invitedCount, 0, 0, 0);
    }

	void FixedUpdate()
	{
        // Waits until PlayObjectRoot.prevShared is null before doing the one-time start-up.
        if (bFirstUpdate && PlayObjectRoot.prevShared == null)
        {
            // Every registered animation is activated after a random delay between 0.1 and 1.0
            // seconds, so the buttons don't appear together.
            foreach (AnimationPlay floatPlay in this.dicStageFloat.Values)
                floatPlay.SetActiavteWithDelay(Random.Range(0.1f, 1.0f));

            if (WorldMapManager.shared.bWorldMapUpgraded)
            {
                GUIGlobalDialog.Create_Confirm(TryWorldMapNoticeDialog).Show(402060020);
                WorldMapManager.shared.bWorldMapUpgraded = false;
            }
            else
            {
                TryWorldMapNoticeDialog();
            }

            bFirstUpdate = false;
        }

        // A pending pre-selection is replayed as a touch at the centre of that stage's bounds. The
        // ID is cleared only when TouchBegin accepts it, so the replay repeats on each tick while
        // input is blocked.
        if (WorldMapManager.preSelectStageID != 0)
        {
            foreach (KeyValuePair<BF2TableElementStage, AnimationPlay> sf in dicStageFloat)
            {
                if (sf.Key.UIID == WorldMapManager.preSelectStageID)
                {
                    SERect rect;
                    sf.Value.GetBoundaryRect(out rect);
                    BF2Touch touch = new BF2Touch();
                    touch.position = BF2Touch.GetLTScreenToTouchPos(rect.center);

                    if (TouchBegin(Vector2.zero, touch))
                    {
                        WorldMapManager.preSelectStageID = 0;
                    }

                    break;
                }
            }
        }
	}

    /// <summary>
    /// Returns true when the touch was used. Input is refused while the grade animation exists,
    /// while the select animation is playing or fading, or while a stage is selected.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
		if(aniWorldMapGrade != null)
			return false;
		
        if (aniWorldMapSelect.bEndAnimation == false)
            return false;

        if (PlayObjectTransitionManager.shared.IsContain(aniWorldMapSelect))
            return false;

        if (selectIndex != -1)
            return false;

        foreach (KeyValuePair<BF2TableElementStage, AnimationPlay> sf in dicStageFloat)
        {
            // The first animation hit, in dictionary order, takes the touch.
            if (sf.Value.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
            {
                BF2Sound.PlayButtonPush();

				if(sf.Key.UIID == 301010090)
				{
					UserStagePlayInfo info = UserStageInfo.shared.GetStageInfo(sf.Key.UIID);
					if(info.GetMinigameRemainingTime() > 0)
					{
						// Remaining seconds are converted to whole hours by integer division, with
						// a minimum of 1. For example, 7300 s gives 2, and 1800 s gives 0, which
						// becomes 1.
						int remainingHour = info.GetMinigameRemainingTime()/60/60;
						if(remainingHour == 0)
							remainingHour = 1;
						
						GUIGlobalDialog.Create_Confirm(null).Show(409060040).text.textMesh.SetAppendFormatInTable(0, new object[]{remainingHour});
						return true;
					}
				}

				tableSelectStage = sf.Key;
				if (sf.Key.isMinigameMap())
				{
                    // Minigame stages fetch the top ranking first; Select runs from the request
                    // callback or the server event.
                    RequestIfLogin(this.requestSend_GetRanking);
				}
				else
				{
                    Select(sf.Key);
				}

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when a ranking request was sent, and Select then waits for ServerEventHandler.
    /// If there is no connection, or the minigame type has no ranking mode here, it selects at once
    /// and returns false.
    /// </summary>
    bool requestSend_GetRanking(bool bConnect)
    {
        if (bConnect)
        {
            if (tableSelectStage.GetMinigameType() == enMINIGAME_TYPE.TREASURE)
            {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_TOP_RANKING);
                BFProxyServer.shared.Server.GetTopRanking(ElmeMex.Game.BigFish2.RANK_MODE.TREASURE);
                return true;
            }
            else if (tableSelectStage.GetMinigameType() == enMINIGAME_TYPE.CASTING)
            {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_TOP_RANKING);
                BFProxyServer.shared.Server.GetTopRanking(ElmeMex.Game.BigFish2.RANK_MODE.CASTING);
                return true;
            }
            else if (tableSelectStage.GetMinigameType() == enMINIGAME_TYPE.LONGCAST)
            {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_TOP_RANKING);
                BFProxyServer.shared.Server.GetTopRanking(ElmeMex.Game.BigFish2.RANK_MODE.TOBY);
                return true;
            }
            else if (tableSelectStage.GetMinigameType() == enMINIGAME_TYPE.SHARK)
            {
                GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_TOP_RANKING);
                BFProxyServer.shared.Server.GetTopRanking(ElmeMex.Game.BigFish2.RANK_MODE.SHARK);
                return true;
            }
        }

        Select(tableSelectStage);
        return false;
    }

    protected override void ServerEventHandler(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
    {
        base.ServerEventHandler(code, retCode, param1, param2);

        switch (code)
        {
            case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_TOP_RANKING:
                // Ignores responses this handler is not waiting for.
                if (bWaitingResponse == false)
                    break;

                bWaitingResponse = false;
                if (retCode == 0)
                {
                    CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] infos = (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1;
                    if (infos.Length > 0)
                    {
                        // LONGCAST scores are stored divided by 100; for example, 12345 becomes
                        // 123.45.
                        if (tableSelectStage.GetMinigameType() == enMINIGAME_TYPE.LONGCAST)
                            UserStageInfo.shared.GetStageInfo(tableSelectStage.UIID).minigame_world_bestScore = (float)infos[0].m_score / 100;
                        else
                            UserStageInfo.shared.GetStageInfo(tableSelectStage.UIID).minigame_world_bestScore = infos[0].m_score;

                        UserStageInfo.shared.GetStageInfo(tableSelectStage.UIID).minigame_world_bestUser = infos[0].m_nickname;
                    }
                }

                // Select runs even after an error or an empty ranking, so the detail panel still
                // opens.
                this.Select(tableSelectStage);

                break;
            case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK:
                // If the connection drops while waiting, the pending response is popped and the
                // stage is selected without ranking data.
                if (bWaitingResponse == true)
                {
                    GUIGlobalWaitingServerResponse.Shared().PopResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_USER_RANKING);
                    this.Select(tableSelectStage);
                }
                bWaitingResponse = false;
                break;
        }
    }

    /// <summary>
    /// Maps the stage to a clip pair and starts its opening clip. It does not check selectIndex
    /// itself; TouchBegin does that before calling it.
    /// </summary>
    public void Select(BF2TableElementStage tableStage)
    {
        // UIID 301010030 gives 30 after % 10000, then 3 after / 10, then index 2, so the opening
        // clip is 4 and the closing clip is 5.
        int selectIdx = (int)tableStage.UIID % 10000 / 10 - 1;
        // Stages without a clip pair are ignored; for example, 12 clips give 6 pairs, so only
        // indexes 0 to 5 are accepted.
        if (aniWorldMapSelect.GetAnimationData().GetAniInfoCount() / 2 <= selectIdx)
        {
            return;
        }

        tableSelectedStage = tableStage;

        aniWorldMapSelect.SetAnimation(selectIdx *2);
        aniWorldMapSelect.bEndAnimation = false;
        aniWorldMapSelect.SetMaxLoopCnt(1);

        PlayObjectTransitionColor.CreateTransition(aniWorldMapSelect, new Color(0.4f, 0.4f, 0.4f, 1.0f), 1.0f);

        this.selectIndex = selectIdx;
        foreach (KeyValuePair<BF2TableElementStage, AnimationPlay> sf in dicStageFloat)
        {
            // Every other stage button fades to transparent over one second, and the selected one
            // stays visible.
            if (this.tableSelectedStage != sf.Key)
                PlayObjectTransitionColor.CreateTransition(sf.Value, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
        }

		GUIWorldMapWholeViewBtns.shared.Hide();
    }

    public void UnSelect()
    {
        if (selectIndex == -1)
            return;

        // Plays the closing clip of the open pair. Resetting selectIndex first makes
        // PlayEndDelegate ignore the end of this clip.
        aniWorldMapSelect.SetAnimation(selectIndex * 2 + 1);
        aniWorldMapSelect.bEndAnimation = false;
        aniWorldMapSelect.SetMaxLoopCnt(1);

        selectIndex = -1;
        foreach (KeyValuePair<BF2TableElementStage, AnimationPlay> sf in dicStageFloat)
        {
            PlayObjectTransitionColor.CreateTransition(sf.Value, new Color(1.0f, 1.0f, 1.0f, 1.0f), 1.0f);
        }

        if (MultiplayData.shared.MultiplayActive)
        {
            // In multiplayer, the transition keeps the current grey colour; it runs only so that
            // the end delegate fires.
            PlayObjectTransitionColor.CreateTransition(aniWorldMapSelect, aniWorldMapSelect.GetColor(), 1.0f, 0, PlayObjectTransitionEndDelegate_UnSelect);
        }
        else
        {
            PlayObjectTransitionColor.CreateTransition(aniWorldMapSelect, new Color(1.0f, 1.0f, 1.0f, 1.0f), 1.0f, 0, PlayObjectTransitionEndDelegate_UnSelect);
        }
    }

    /// <summary>
    /// Runs when the UnSelect colour transition ends. Only then is the selected stage cleared and
    /// the view buttons shown again.
    /// </summary>
    public void PlayObjectTransitionEndDelegate_UnSelect(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        this.tableSelectedStage = null;

		GUIWorldMapWholeViewBtns.shared.Show();
    }

    protected override void OnDestroy()
    {
        // During application quit, this returns early, so neither the base cleanup nor the input
        // removal runs.
        if (BF2Global.bOnApplicationQuit)
            return;

        base.OnDestroy();

        shared = null;

        // Removes the touch handler registered under id 301 in Awake.
        InputControl.shared.DEL_DelegateMethod(301);
    }
}

/*
 * Builds and runs a shop screen with two modes. The time-machine mode opens a yes/no coin dialog
 * from the lever, asks the server to change the shop theme, then saves the other theme and loads
 * the world map scene. The bait-making mode lists aquarium fish, lets the player tick some and
 * sends them off, then removes them from local aquarium data. Show creates the component, panels
 * and animations in a fixed order, and Awake registers the touch and back handlers. Animation end
 * callbacks drive the step-by-step changes, and bFishBaitCreateState locks input while an action
 * runs. OnExit starts leaving static image mode, and UnSetStaticImageModeComplete does the
 * teardown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// GUITimeMachine 畠苳梴
public class GUITimeMachine : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the latest live screen; through it
    /// other code can reach public members such as MakeFishBitePacketEnd, SetScrollControlState and
    /// CheckFishNothingMessage.
    /// </summary>
    public static GUITimeMachine shared = null;

    private PlayObjectPanel playObjectRootPanel;
    /// <summary>
    /// Placed at -center inside a root panel placed at center, so the offsets cancel; every widget
    /// below is then positioned from BF2Screen.center.
    /// </summary>
    private PlayObjectPanel panelLT;

    private SETextMesh_Play txtTimeMachineTitle;
    private SETextMesh_Play txtFishBaitTitle;
    private SETextMesh_Play txtFishNothingMessage;
    private AnimationPlay aniTimeMachineDisplayMain;
    /// <summary>
    /// Saved draw layer of the first main animation, so OnBiteMakeMainDisplay can insert a
    /// recreated animation at the same slot.
    /// </summary>
    private int timeMachineLayer;

    private AnimationPlay aniDisplayBG;
    /// <summary>
    /// Holds indices into listFishScroll.listContainer, not fish serial numbers; GOBiteMakeRun
    /// turns them into aquarium indices and serials.
    /// </summary>
    private List<int> listSelectedFish = new List<int>();
    private GUIScroll<GUIFishContainer> listFishScroll;

    private AnimationPlay aniDisplayFront;
    private AnimationPlay aniTimeBtn;
    private AnimationPlay aniBiteBtn;
    private AnimationPlay aniPowerBtn;

    private SERect rtTimeMachineLever;

    /// <summary>
    /// Cast to int and used directly as an animation index on the main animation;
    /// deleMoveFromTimeMachine plays the next index (+1) to start a trip.
    /// </summary>
    enTIMEMACHINE_DISPLAY currTimeMachineDisplay;
    bool bPastMainShop;
    /// <summary>
    /// Set in touchBegin each time the lever opens the dialog: 500 by default, 200 when the saved
    /// theme is PAST; checked against coins in deleMoveFromTimeMachineMoneyCheck.
    /// </summary>
    int moveTimeMachineNeedCoin;

    /// <summary>
    /// True while the time-machine mode is selected; the button end callbacks read it to decide
    /// which button goes back to its idle animation.
    /// </summary>
    bool bCurrentTimeMachineDisplay;
    /// <summary>
    /// While true, touchBegin and BackPressed return without acting; set during bait making and
    /// once a trip starts.
    /// </summary>
    bool bFishBaitCreateState;

    delegateClickButton deleClickExit;

    // 畠苳梴 Ь、
    
    static public GUITimeMachine Show(delegateClickButton deleExit)
    {
        // Resets time scale so animations and the fixed-step scroll update run at normal speed
        // even if it was changed before.
        Time.timeScale = 1.0f;

        GameObject objGUITimeMachine = new GameObject("GUITimeMachine");
        GUITimeMachine guiTimeMachine = objGUITimeMachine.AddComponent<GUITimeMachine>();

        guiTimeMachine.Init_BackgroundStaticImage();

        PlayObjectBase parentBase = BF2Global.shared.GetCurrentGUICustum();
        if (parentBase == PlayObjectRootGUI.shared)
        {
            // When the current custom GUI is the GUI root itself, the panels are attached to
            // PlayObjectRoot instead.
            parentBase = PlayObjectRoot.shared;
        }

        guiTimeMachine.playObjectRootPanel = PlayObjectPanel.CreatePanel(parentBase, "playObjectRootPanel");
        guiTimeMachine.playObjectRootPanel.SetPosition(BF2Screen.center);

        guiTimeMachine.panelLT = PlayObjectPanel.CreatePanel(guiTimeMachine.playObjectRootPanel);
        guiTimeMachine.panelLT.SetPosition(-BF2Screen.center);

        // Order matters: Init_Data sets bPastMainShop before Init_UIs_Front chooses the title
        // text. The scroll must exist before OnTimeMachineMainDisplay hides its panel.
        guiTimeMachine.Init_Data();
        guiTimeMachine.Init_UIs(guiTimeMachine.panelLT);
        guiTimeMachine.Init_Scroll(guiTimeMachine.panelLT);
        guiTimeMachine.Init_UIs_Front(guiTimeMachine.panelLT);

        guiTimeMachine.bCurrentTimeMachineDisplay = true;
        // bStart true makes the time button play animation 6 rather than 7.
        guiTimeMachine.OnTimeMachineMainDisplay(true);

        guiTimeMachine.deleClickExit = deleExit;
        SESoundManager.shared.PlayClip(enSoundType.NPC, 51);

        // On the first visit the tutorial overlay is created on top of this screen.
        if (UserProfileInfo.shared.bIsTutorialComplete_TIMEMACHINE == false)
            TimeMachineTutorial.Show(null);

        return guiTimeMachine;
    }

    void Init_UIs(PlayObjectBase parentBase)
    {
        SpritePlay sprImage = SpritePlay.CreateEntireImage(parentBase);

        // Created inactive so the first OnTimeMachineMainDisplay call passes its IsActive() ==
        // false guard and starts animation 1.
        aniTimeMachineDisplayMain = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 1);
        aniTimeMachineDisplayMain.SetPosition(BF2Screen.center);
        aniTimeMachineDisplayMain.eventOccurDelegate = EventOccurDelegate_PlayMachine;
        aniTimeMachineDisplayMain.playEndDelegate = deleTimeMachineDisplayEnd;
        aniTimeMachineDisplayMain.InActive();
        // Read after creation so the layer is the one this animation actually got in the manager.
        timeMachineLayer = aniTimeMachineDisplayMain.GetLayerInManager();

        // Background of the bait mode; it starts active, and OnTimeMachineMainDisplay hides it
        // right away.
        aniDisplayBG = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 14);
        aniDisplayBG.SetPosition(BF2Screen.center);
    }

    /// <summary>
    /// Only custom events whose custumData1 is 500 make the stage vibrate call; every other event
    /// is ignored.
    /// </summary>
    void EventOccurDelegate_PlayMachine(PlayObjectBase obj, AnimationEventBase eventBase)
    {
        if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
        {
            AnimationEventCustum eventCustum = eventBase as AnimationEventCustum;
            if(eventCustum.custumData1 == 500)      // 鲤姥苳赤
            {
                StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.NONE);
            }
        }
    }

    void Init_UIs_Front(PlayObjectBase parentBase)
    {
        // Its end callback, deleTimeMachineDisplayFront, reveals the fish list after animation 1
        // and runs the bait request after animation 12.
        aniDisplayFront = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 13);
        aniDisplayFront.SetPosition(BF2Screen.center);
        aniDisplayFront.playEndDelegate = deleTimeMachineDisplayFront;
        aniDisplayFront.eventOccurDelegate = EventOccurDelegate_PlayMachine;

        aniTimeBtn = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 6);
        aniTimeBtn.SetPosition(BF2Screen.center);
        aniTimeBtn.playEndDelegate = deleAniTimeButton;

        aniBiteBtn = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 11);
        aniBiteBtn.SetPosition(BF2Screen.center);
        aniBiteBtn.playEndDelegate = deleAniBiteButton;

        aniPowerBtn = AnimationPlay.CreateAnimationPlay(parentBase, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", 15);
        aniPowerBtn.SetPosition(BF2Screen.center);

        // The title table ID depends on the theme; touchBegin uses the same two IDs for the
        // dialog's place name.
        if(bPastMainShop == true)
        {
            txtTimeMachineTitle = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405040130);
        }
        else
        {
            txtTimeMachineTitle = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405040120);
        }

        txtTimeMachineTitle.SetPosition(BF2Screen.center.x - 8f, BF2Screen.center.y - 126f);
        txtTimeMachineTitle.SetCenterAlignment();

        // Bait title sits at the same spot as the time-machine title; the mode switches show only
        // one of them.
        txtFishBaitTitle = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405040160);
        txtFishBaitTitle.SetPosition(BF2Screen.center.x - 8f, BF2Screen.center.y - 126f);
        txtFishBaitTitle.SetCenterAlignment();

        txtFishNothingMessage = SETextMesh_Play.CreateTextMeshPlay(parentBase, 405040170);
        txtFishNothingMessage.SetPosition(BF2Screen.center.x - 10f, BF2Screen.center.y);
        txtFishNothingMessage.SetCenterAlignment();
        // Hidden until CheckFishNothingMessage finds an empty list.
        txtFishNothingMessage.InActive();
    }

    void Init_Data()
    {
        bPastMainShop = (UserProfileInfo.shared.theme == (uint)SHOP_MAIN_THEME.PAST);
        // Fixed lever hit area, tested in touchBegin against the touch's LT screen position rate.
        rtTimeMachineLever.Set(811f, 190f, 94f, 94f);
        // The starting display is JURASSIC in the non-past theme and CONTEMPORARY in the past
        // theme, so a trip always heads to the other era.
        if (bPastMainShop == false)
            currTimeMachineDisplay = enTIMEMACHINE_DISPLAY.JURASSIC;
        else
            currTimeMachineDisplay = enTIMEMACHINE_DISPLAY.CONTEMPORARY;
    }

    void Init_Scroll(PlayObjectBase parentBase)
    {

        // 玩 狼 傍芵 翕 啊 牧啁碍 疲匙(促，甘 綠痔疲) - chapters
        listFishScroll = GUIScroll<GUIFishContainer>.Create(parentBase, SCROLL_TYPE.VERTICAL, 252.0f, 688.0f, 228.0f, 436.0f, 44.0f, 4, 10.0f, 28, Vector2.zero, new Vector2(960.0f, 228.0f), new Vector2(0.0f, 500.0f), new Vector2(960.0f, 140.0f));
        listFishScroll.SetDelegateMethod(null, deleProcessScrollInButtons, null, null, null);


        // 逛 鬣 杭 崎 促匙 碍矣捧檬 坷宏钦钎 悸泼
        List<CatchedFishInfoAquariumIndex> listAquaInfos = new List<CatchedFishInfoAquariumIndex>();
        AquariumData aquariumData = UserAquariumInfo.Shared().GetAquariumData();

        // Collects every fish in every aquarium that passes bIsPermissionBaitFish, keeping its
        // aquarium index (as a byte) so it can be removed later.
        for (int i = 0; i < aquariumData.aquariumAll.Length; i ++)
        {
            foreach (KeyValuePair<ulong, CatchedFishInfo> fishInfo in aquariumData.aquariumAll[i].dicCatchedFishInfo)
            {
                //軒检栏搁 淀历瘤 扔 搬惫

                // 付档挪 鹅淤困父 哭率窍靛客.
                if (fishInfo.Value.bIsPermissionBaitFish() == false)
                    continue;

                listAquaInfos.Add(new CatchedFishInfoAquariumIndex((byte)i, fishInfo.Value));
            }
        }

        // 秦寸夯哭胶 公霸 喊 GUI 傍芵客狼 呕狼促烙篱傲扁
        listAquaInfos.Sort(delegate(CatchedFishInfoAquariumIndex x, CatchedFishInfoAquariumIndex y) { return y.catchedFish.userFishInfo.fWeight.CompareTo(x.catchedFish.userFishInfo.fWeight); });
        for (int i = 0; i < listAquaInfos.Count; i++)
        {
            // Each container keeps its aquarium index and serial number, which GOBiteMakeRun reads
            // back.
            GUIFishContainer newContainer = new GUIFishContainer(listFishScroll.listRootObjectPanel, listAquaInfos[i].catchedFish.userFishInfo, listAquaInfos[i].aquariumIndex, listAquaInfos[i].catchedFish.sn);
            // The item position i is the same index that listSelectedFish later stores.
            listFishScroll.AddItem(newContainer, i);
        }

        // Recalculated only after all items are added, so the scroll bounds cover the whole list.
        listFishScroll.CalculateScrollMinimumY();
        listFishScroll.RefreshScrollList();
    }

    void Init_BackgroundStaticImage()
    {
        BF2Stage.shared.GetCurrentMap().stageTransform.SetStaticImageMode(0f, this);
    }

    /// <summary>
    /// No work is needed when static image mode finishes.
    /// </summary>
    void SetStaticImageModeComplete()
    {
    }

    /// <summary>
    /// Stops all sounds before playing the exit clip; destruction happens later in
    /// UnSetStaticImageModeComplete.
    /// </summary>
    void OnExit()
    {
        SESoundManager.shared.AllStop();

        BF2Stage.shared.GetCurrentMap().stageTransform.UnSetStaticImageMode(0f, this);
		SESoundManager.shared.PlayClip(enSoundType.NPC, 50);
    }

    void UnSetStaticImageModeComplete()
    {
        // DestroyImmediate runs OnDestroy at once, so panels and input handlers are gone before
        // deleClickExit runs and the tutorials are torn down.
        GameObject.DestroyImmediate(gameObject);
        if (this.deleClickExit != null)
            this.deleClickExit();

        if (TimeMachineTutorial.shared != null)
        {
            TimeMachineTutorial.shared.DestroyTutorial();
        }
        if (AncientMakeBaitTutorial.shared != null)
        {
            AncientMakeBaitTutorial.shared.DestroyTutorial();
        }
    }

    /// <summary>
    /// Toggles the first container under the touch; the break limits it to one toggle per touch.
    /// The check mark mirrors membership in listSelectedFish.
    /// </summary>
    void deleProcessScrollInButtons(BF2Touch touch)
    {
        for (int i = 0; i < listFishScroll.listContainer.Count; i++)
        {
            if (listFishScroll.listContainer[i].CheckBoundaryRectListItemAll(touch.GetLTScreenPositionRate()) == true)
            {
                if (listSelectedFish.Contains(i) == true)
                {
                    listFishScroll.listContainer[i].sprCheckButton_Mark.InActive();
                    listSelectedFish.Remove(i);

                }
                else
                {
                    listFishScroll.listContainer[i].sprCheckButton_Mark.Active();
                    listSelectedFish.Add(i);
                }
                
                break;
            }
        }
    }

    /// <summary>
    /// Guarded by the main animation's active flag, so tapping while already in this mode does not
    /// restart it. Hides every bait-mode widget, including the scroll panel.
    /// </summary>
    void OnTimeMachineMainDisplay(bool bStart)
    {
        if (aniTimeMachineDisplayMain.IsActive() == false)
        {
            SESoundManager.shared.AllStop();

            if (aniTimeMachineDisplayMain != null)
            {
                aniTimeMachineDisplayMain.Active();
                aniTimeMachineDisplayMain.SetAnimation(1);
            }

            txtTimeMachineTitle.Active();
            txtFishBaitTitle.InActive();
            txtFishNothingMessage.InActive();
            aniDisplayBG.InActive();
            listFishScroll.listRootObjectPanel.InActive();
            aniDisplayFront.InActive();

            if(bStart == true)
                aniTimeBtn.SetAnimation(6);
            else
                aniTimeBtn.SetAnimation(7);

            aniBiteBtn.SetAnimation(11);

            playObjectRootPanel.UpdateAnimationRecursively();
        }
    }

    /// <summary>
    /// Guarded by the front animation's active flag. The main animation is destroyed and rebuilt on
    /// currTimeMachineDisplay, left inactive, so a later OnTimeMachineMainDisplay passes its guard
    /// and plays the intro again.
    /// </summary>
    void OnBiteMakeMainDisplay()
    {
        if (aniDisplayFront.IsActive() == false)
        {
            SESoundManager.shared.AllStop();

            if(UserProfileInfo.shared.bIsTutorialComplete_ANCIENT_MAKEBAIT == false)
            {
                AncientMakeBaitTutorial.Show(null);
            }

            // AbFileData偺 Release岆祑 俊矾
            if (aniTimeMachineDisplayMain != null)
            {
                aniTimeMachineDisplayMain.Destroy();
                aniTimeMachineDisplayMain = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE/SHOP_TIMEMACHINE.ANI", (int)currTimeMachineDisplay);
                aniTimeMachineDisplayMain.SetPosition(BF2Screen.center);
                aniTimeMachineDisplayMain.playEndDelegate = deleTimeMachineDisplayEnd;
                // Inserted at the saved layer so the rebuilt animation keeps the original draw
                // slot.
                panelLT.playObjectManager.Insert(timeMachineLayer, aniTimeMachineDisplayMain);
                aniTimeMachineDisplayMain.InActive();
            }

            txtTimeMachineTitle.InActive();
            txtFishBaitTitle.Active();
            aniDisplayBG.Active();
            listFishScroll.listRootObjectPanel.InActive();
            aniDisplayFront.Active();
            // The list stays hidden here; it is shown when animation 1 ends.
            aniDisplayFront.SetAnimation(1);

            aniTimeBtn.SetAnimation(8);
            aniBiteBtn.SetAnimation(10);

            playObjectRootPanel.UpdateAnimationRecursively();
        }
    }

    /// <summary>
    /// Only shows the message; nothing here hides it again.
    /// </summary>
    public void CheckFishNothingMessage()
    {
        if(listFishScroll.listContainer.Count <= 0)
        {
            txtFishNothingMessage.Active();
        }
    }

    /// <summary>
    /// Does nothing with no selection. Starts front animation 12 once, locking scroll and input;
    /// when 12 ends, deleTimeMachineDisplayFront calls GOBiteMakeRun.
    /// </summary>
    void GOBiteMake()
    {
        if (listSelectedFish.Count <= 0)
            return;

        if (aniDisplayFront.CurrAniIdx != 12)
        {
            SetScrollControlState(false);
            aniDisplayFront.SetAnimation(12);
        }
    }

    /// <summary>
    /// Builds two parallel lists in selection order, each aquarium index paired with its fish
    /// serial at the same position.
    /// </summary>
    void GOBiteMakeRun()
    {
        List<byte> listAquaNumIndex = new List<byte>();
        List<ulong> listFishSN = new List<ulong>();
        for (int i = 0; i < listSelectedFish.Count; i++)
        {
            listAquaNumIndex.Add(listFishScroll.listContainer[listSelectedFish[i]].aquariumIndex);
            listFishSN.Add(listFishScroll.listContainer[listSelectedFish[i]].fishSN);
        }
        MakeFishBitePacket.Process(listAquaNumIndex, listFishSN);
    }

    /// <summary>
    /// Both lists are read by index i, so listAquariumNumIndex_ must be at least as long as
    /// listFishSN_. After removal the data is saved, alarm data recalculated and the empty message
    /// checked.
    /// </summary>
    public void MakeFishBitePacketEnd(List<byte> listAquariumNumIndex_, List<ulong> listFishSN_)
    {
        // scroll練습 茶 秦具窃
        listFishScroll.ClearContainerList(listSelectedFish);
        SetScrollControlState(true);
        listSelectedFish.Clear();

        // 酒慢府俊辑 力芭
        for(int i = 0; i < listFishSN_.Count; i++)
        {
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[listAquariumNumIndex_[i]].dicCatchedFishInfo.Remove(listFishSN_[i]);
            
        }

        UserAquariumInfo.Shared().SaveToLocal();
        UserAquariumInfo.Shared().CalculateFishWarningLocalAlarmData_Unconditional();

        CheckFishNothingMessage();

    }

    /// <summary>
    /// One switch for both locks: false stops scrolling and sets bFishBaitCreateState, true undoes
    /// both.
    /// </summary>
    public void SetScrollControlState(bool bControl)
    {
        listFishScroll.SetScrollControl(bControl);
        bFishBaitCreateState = !bControl;
    }

    /// <summary>
    /// Puts the time button back on idle animation 6 only while the time-machine mode is selected.
    /// </summary>
    void deleAniTimeButton(PlayObjectBase obj)
    {
        if (obj == aniTimeBtn)
        {
            if (bCurrentTimeMachineDisplay == true)
            {
                if (aniTimeBtn.CurrAniIdx != 6)
                {
                    aniTimeBtn.SetAnimation(6);
                }
            }
        }
    }

    /// <summary>
    /// Puts the bite button back on animation 9 only while the bait mode is selected.
    /// </summary>
    void deleAniBiteButton(PlayObjectBase obj)
    {
        if (obj == aniBiteBtn)
        {
            if (bCurrentTimeMachineDisplay == false)
            {
                if (aniBiteBtn.CurrAniIdx != 9)
                {
                    aniBiteBtn.SetAnimation(9);
                }
            }
        }
    }

    /// <summary>
    /// Animation 1 (intro) is followed by the current display animation. Animations 3 and 5 end a
    /// trip: they set the matching GO value, switch to 0 and load the map. Which of the two plays
    /// depends on currTimeMachineDisplay + 1 in deleMoveFromTimeMachine.
    /// </summary>
    void deleTimeMachineDisplayEnd(PlayObjectBase obj)
    {
        if (obj == aniTimeMachineDisplayMain)
        {
            switch (aniTimeMachineDisplayMain.CurrAniIdx)
            {
                case 1:     // 檬晨
                    aniTimeMachineDisplayMain.SetAnimation((int)currTimeMachineDisplay);
                    break;

                case 3:     // 烹苞扁 林府
                    currTimeMachineDisplay = enTIMEMACHINE_DISPLAY.JURASSIC_GO;
                    aniTimeMachineDisplayMain.SetAnimation(0);
                    MoveTargetWorldMapScene();
                    break;

                case 5:     // 惑措家芭 林府
                    currTimeMachineDisplay = enTIMEMACHINE_DISPLAY.CONTEMPORARY_GO;
                    aniTimeMachineDisplayMain.SetAnimation(0);
                    MoveTargetWorldMapScene();
                    break;
            }
        }
    }

    /// <summary>
    /// Front animation 1 leads to 13 and reveals the list; 12 sends the bait request and then goes
    /// to 13.
    /// </summary>
    void deleTimeMachineDisplayFront(PlayObjectBase obj)
    {
        if (obj == aniDisplayFront)
        {
            if(aniDisplayFront.CurrAniIdx == 1)
            {
                aniDisplayFront.SetAnimation(13);
                listFishScroll.listRootObjectPanel.Active();
                CheckFishNothingMessage();
            }else if(aniDisplayFront.CurrAniIdx == 12)
            {
                GOBiteMakeRun();
                aniDisplayFront.SetAnimation(13);
            }
        }
    }

    /// <summary>
    /// JURASSIC_GO saves the PAST theme; any other value saves CONTEMPORARY. Both set
    /// LoadingManager.bTimeMachine and request the world map scene.
    /// </summary>
    void MoveTargetWorldMapScene()
    {
        if(currTimeMachineDisplay == enTIMEMACHINE_DISPLAY.JURASSIC_GO)     // 抖具角奄肺 捞悼
        {
            UserProfileInfo.shared.theme = (uint)SHOP_MAIN_THEME.PAST;
            UserProfileInfo.shared.SaveToLocal();
            LoadingManager.bTimeMachine = true;
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP, true);
        }
        else                                                                // 泅犁肺 捞悼 
        {
            UserProfileInfo.shared.theme = (uint)SHOP_MAIN_THEME.CONTEMPORARY;
            UserProfileInfo.shared.SaveToLocal();
            LoadingManager.bTimeMachine = true;
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP, true);

            UserInvenItem invenItem = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_LURE);
            if(invenItem != null)
            {
                // On the way to the contemporary theme, an equipped lure with one of these three
                // IDs is unequipped.
                if(invenItem.GetID() == 503040040 || invenItem.GetID() == 503040050 || invenItem.GetID() == 503040060)
                {
                    UserInventoryInfo.shared.UnEquipedInventoryItem(enTABLE_EQUIP_SUB.EQUIP_LURE);
                }
            }
        }
    }

    /// <summary>
    /// Handlers added here are removed in OnDestroy by DEL_DelegateMethod(0) and
    /// DEL_DelegateMethod_BackPressed(0).
    /// </summary>
    void Awake()
    {
        shared = this;

        InputControl.shared.ADD_DelegateMethod(touchBegin);

        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed);
    }

    /// <summary>
    /// Always reports the back press as handled. It is ignored while input is locked, and it exits
    /// only when no global dialog is showing.
    /// </summary>
    bool BackPressed()
    {
        if(bFishBaitCreateState == true)
        {
            return true;
        }

        if (GUIGlobalDialog.bIsShowingDialog() == false)
        {
            OnExit();
        }
        return true;
    }

    void FixedUpdate()
    {
        // Guards frames before Init_Scroll runs and after OnDestroy clears the field.
        if (listFishScroll == null)
            return;

        listFishScroll.UpdateScroll();
    }

    void OnDestroy()
    {
		// During application quit it returns at once, leaving shared and the input handlers
		// untouched.
		if (BF2Global.bOnApplicationQuit)
			return;

        shared = null;

        if (listFishScroll != null)
        {
            listFishScroll.Destroy();
        }
        listFishScroll = null;

        if (playObjectRootPanel != null)
        {
            playObjectRootPanel.Destroy();
            playObjectRootPanel = null;
        }

        InputControl.shared.DEL_DelegateMethod(0);
        InputControl.shared.DEL_DelegateMethod_BackPressed(0);
    }

    /// <summary>
    /// Checks in a fixed order: lever, power button, time button, bite button; the first match
    /// acts. Every path returns true.
    /// </summary>
    public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (bFishBaitCreateState == true)
            return true;

        if (rtTimeMachineLever.PtInRect(touch.GetLTScreenPositionRate()) == true)
        {
            // With the main animation active, the lever opens the cost dialog; with the fish list
            // visible instead, it starts bait making.
            if (aniTimeMachineDisplayMain.IsActive() == true) // 屈板钱
            {
                string params_s = BF2Table.shared.GetElement_STRING(405040120).GetString();
                moveTimeMachineNeedCoin = 500;
                if (UserProfileInfo.shared.theme == (uint)SHOP_MAIN_THEME.PAST)
                {
                    params_s = BF2Table.shared.GetElement_STRING(405040130).GetString();
                    moveTimeMachineNeedCoin = 200;
                }

                // The place name is argument 0 and the coin cost is the second value, e.g. "…"
                // with 200 in the PAST theme.
                string strMsg = BF2Table.shared.GetElement_STRING(405070070).AppendFormat(0, params_s, moveTimeMachineNeedCoin);

                GUIGlobalDialog guiDialog = GUIGlobalDialog.Create_YesNo(deleMoveFromTimeMachineMoneyCheck);
                guiDialog.Show(405070070, strMsg);


                return true;
            }
            else if (listFishScroll.listRootObjectPanel.IsActive() == true)
            {
                GOBiteMake();
                return true;
            }
        }

        if (aniPowerBtn.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
        {
            OnExit();
            return true;
        }

        if (aniTimeBtn.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
        {
            // The time button is ignored while the front animation is on its intro (1).
            if (aniDisplayFront.CurrAniIdx != 1)
            {
                aniTimeBtn.SetAnimation(7);
                bCurrentTimeMachineDisplay = true;
                OnTimeMachineMainDisplay(false);
                return true;
            }

        }

        if (aniBiteBtn.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
        {
            // The bite button is ignored while the main animation is on its intro (1).
            if (aniTimeMachineDisplayMain.CurrAniIdx != 1)
            {
                aniBiteBtn.SetAnimation(10);
                bCurrentTimeMachineDisplay = false;
                OnBiteMakeMainDisplay();
                return true;
            }

        }

        return true;
    }

    void ConfirmFromServer(bool bConfirmed)
    {
        if (bConfirmed == true)
        {
            this.deleMoveFromTimeMachine();
        }
    }

    /// <summary>
    /// Yes handler of the cost dialog. Without enough coins it opens a dialog leading to the shop
    /// bank; otherwise it requests CHANGE_THEME to the other theme, and ConfirmFromServer starts
    /// the trip only on success.
    /// </summary>
    bool deleMoveFromTimeMachineMoneyCheck()
    {
        if ((uint)moveTimeMachineNeedCoin > UserProfileInfo.shared.GetCoin())
        {
            GUIGlobalDialog guiDialog = GUIGlobalDialog.Create_YesNo(BuyCoinMessageOK);
            guiDialog.Show(404070040);
        }
        else
        {
            // Only CONTEMPORARY targets PAST; any other theme value targets CONTEMPORARY.
            if (UserProfileInfo.shared.theme == (uint)SHOP_MAIN_THEME.CONTEMPORARY)
            {
                PacketHandler_Action.DoAction(ConfirmFromServer, (byte)ElmeMex.Game.BigFish2.ACTION_ID.CHANGE_THEME, (uint)SHOP_MAIN_THEME.PAST, 0, 0, 0);
            }
            else
            {
                PacketHandler_Action.DoAction(ConfirmFromServer, (byte)ElmeMex.Game.BigFish2.ACTION_ID.CHANGE_THEME, (uint)SHOP_MAIN_THEME.CONTEMPORARY, 0, 0, 0);

            }
        }

        return true;
    }

    /// <summary>
    /// Hides all three buttons, plays the next display animation once, fades the title and locks
    /// input; deleTimeMachineDisplayEnd loads the map when that animation ends.
    /// </summary>
    bool deleMoveFromTimeMachine()
    {

        aniTimeBtn.InActive();
        aniBiteBtn.InActive();
        aniPowerBtn.InActive();

        aniTimeMachineDisplayMain.bEndAnimation = false;
        aniTimeMachineDisplayMain.SetAnimation((int)currTimeMachineDisplay + 1);
        aniTimeMachineDisplayMain.SetMaxLoopCnt(1);

        PlayObjectTransitionColor.CreateTransitionFadeOut(txtTimeMachineTitle, 1f, null);
        bFishBaitCreateState = true;

        return true;
    }

    /// <summary>
    /// Opens the shop category UI on the bank tab and hides the stage and this screen;
    /// OnExitCategoryUI shows both again.
    /// </summary>
    bool BuyCoinMessageOK()
    {
        MainShopCategoryUI guiCategory = MainShopCategoryUI.CreateCategoryUIAll(OnExitCategoryUI);
        guiCategory.SetCategoryOptionAll();
        guiCategory.CategoryIndex = SHOP_TAB_INDEX.BANK;

        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
        playObjectRootPanel.InActive();

        return true;
    }

    void OnExitCategoryUI(bool buyItem)
    {
        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
        playObjectRootPanel.Active();
    }
};

/*
 * Drives the main shop scene. Awake stores the instance in shared, then picks one of four
 * shop-state singletons from the user's stored shop state. That state loads the stage map and the
 * BGM clip. Awake then finds the touchable animation objects and registers touch and back-button
 * handlers on the SHOP_MAIN input layer. Which objects are found, and which touch routine later
 * runs, depends on whether the profile theme is PRE_HISTORIC. Each FixedUpdate ticks the Kuma
 * speech bubble timers and, once the fade object is inactive, runs one login check followed by a
 * purchase sync. OnDestroy resets the state singletons and removes the input handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopMainManager : MonoBehaviour
{
    /// <summary>
    /// Holds the live instance from Awake until OnDestroy; the state classes call ShowKumaSpeech
    /// through it.
    /// </summary>
    public static ShopMainManager shared = null;

    //----------------------------------------------------------------------
    // TREE
    void OnDestroy()
    {
        // While the application is quitting, all cleanup is skipped, so the state singletons,
        // shared and the input registrations stay as they are.
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }

        // Resets each state class's static instance, so the next shop visit gets fresh objects
        // from Shared().
        DestroyShopState();

        shared = null;

        // Removes the touch and back-button handlers that Awake added for the SHOP_MAIN layer.
        InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.SHOP_MAIN);
        InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.SHOP_MAIN);
    }

    void Awake() 
    {
        // Assigned first because the state objects' ShowKumaSpeech, called at the end of this
        // method, reaches this instance through shared.
        shared = this;

        // ShopStateGood.InitKumaOK keeps reporting false while GUIAchievementReward.shared is
        // null, and this component is attached before any state is chosen.
        gameObject.AddComponent<GUIAchievementReward>();

        // Order matters here. BGMObject must be found before SetShopState hands it to
        // LoadShopStage, and the dictionary must be filled before SetShopState looks the state up.
        InitCamera();
        InitShopSound();
        InitShopState();

        // The daily coin-cycle check runs before SetShopState reads _ShopState_ from the same
        // UserUseCoinDataInfo object.
        CheckShopUseCoin();
        // The button lookups and InitKumaSpeech below query BF2Stage.shared.GetCurrentMap(), so
        // they come after the state has called BF2Stage.SetInitStage.
        SetShopState();

        InitKumaSpeech();

        //----------------------
        aniInven = AnimationPlay.CreateAnimationPlay(PlayObjectRoot.shared, BF2FilePath.BUILTIN_SHOP + "SHOP_MAIN/UI_SHOP_BAG.ANI");
        aniInven.SetScale(1.3f);
        aniInven.SetPosition(65.0f, 65.0f);

        // Adds a centered text label, filled from a text table entry, to the bag animation.
        SETextMesh_Play TMPlay = SETextMesh_Play.CreateTextMeshPlay(aniInven, 401040480);
        TMPlay.linkTrackIndex = -1;
        TMPlay.SetPosition(0.0f, 29.0f);
        TMPlay.SetCenterAlignment();

        // The PRE_HISTORIC map exposes its buttons as named tracks of one menu animation, and
        // TouchProcess_Past uses them. Every other theme uses tracks of the SHOP_MAIN_DEV
        // animation through TouchProcess. TouchBegin_ShopButton repeats this same test, so each
        // routine reads the fields filled here.
        if (UserProfileInfo.shared.theme == (uint)STAGE_THEME_KIND.PRE_HISTORIC)
        {
            SetShopAniButtons_Past();
        }
        else
        {
            SetShopAniButtons();
        }

        // Only the begin handler does work; the move and end handlers are empty.
        InputControl.shared.ADD_DelegateMethod(TouchBegin_ShopButton, TouchMove_ShopButton, TouchEnd_ShopButton, (int)enINPUT_LAYER.SHOP_MAIN);
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)enINPUT_LAYER.SHOP_MAIN);

        // Shows the current state's line at once; later lines come from the idle countdown in
        // UpdateKumaSpeech.
        mainShopKumaState.ShowKumaSpeech();
    }

    /// <summary>
    /// Collision box value that TouchProcess compares with checkCollisionWithPoint; an area counts
    /// as hit only when the check returns 10.
    /// </summary>
    private enum SHOP_COLBOX
    {
        ID= 10,
    }
    //----------------------------------------------------------------------
    // PUBLIC
    private Dictionary<SHOP_STATE, ShopStateBase> DicMainShopKumaState = new Dictionary<SHOP_STATE, ShopStateBase>();
    /// <summary>
    /// State object chosen by SetShopState; it handles Kuma taps, the periodic speech and the
    /// retried init.
    /// </summary>
    private ShopStateBase mainShopKumaState;

    //----------------------------------------------------------------------
    // PRIVATE 
    private AnimationPlay aniMainShopDev;
    /// <summary>
    /// SHOP track of aniMainShopDev, carrying the AQUARIUM, BANK, ITEM, MAP and MEMBERS hit areas.
    /// </summary>
    private AnimationPlay aniMainShopMenu;
    /// <summary>
    /// Found by table ID on the current map for both themes.
    /// </summary>
    private AnimationPlay aniMainShopStrengthen;
    private AnimationPlay aniMainShopTimeMachine;

    /// <summary>
    /// Filled only by SetShopAniButtons_Past and left null for other themes.
    /// </summary>
    private PlayObjectBase pobMainShopKuma;
    private PlayObjectBase pobMainShopItemSign;
    private PlayObjectBase pobMainShopMapSign;
    private PlayObjectBase pobMainShopMemberSign;
    private PlayObjectBase pobMainShopAquariumSign;
    private PlayObjectBase pobMainShopBankSign;
    private PlayObjectBase pobMainShopExit;

    /// <summary>
    /// Bag animation, tested first by both touch routines.
    /// </summary>
    private AnimationPlay aniInven;

    private GameObject MainCameraObj;
    private GameObject UICameraObj;


    private GameObject BGMObject;

    //----------------------------------------------------------------------
    // Kuma Post
    public GUIGlobalSpeech kumaSpeech = new GUIGlobalSpeech();
    /// <summary>
    /// Countdown to the next automatic speech while the bubble is hidden; reset to 10 each time it
    /// fires.
    /// </summary>
    private float kumaSpeechDelayTime = 10.0f; 
    /// <summary>
    /// Remaining display time of the visible bubble. At zero or below, UpdateKumaSpeech does not
    /// count down, so the bubble stays until hidden elsewhere.
    /// </summary>
    private float fSpeechShowTime;

    /* Category */
    public MainShopCategoryUI mainShopCategoryUI;

    /// <summary>
    /// Cleared the first time FixedUpdate sees the fade inactive, so the login check and purchase
    /// sync start once per instance.
    /// </summary>
    private bool bNeedSyncToServer = true;

    //----------------------------------------------------------------------
    // Interface
    public GameObject GetMainCameraObj()
    {
        return MainCameraObj;
    }

    public GameObject GetUICameraObj()
    {
        return UICameraObj;
    }
    
    void InitCamera()
    {
        // UICameraObj is looked up by name and is null if no such object exists.
        MainCameraObj = Camera.main.gameObject;
        UICameraObj = GameObject.Find("UICameraObject");
    }

    public void SetActiveMainShop(bool active)
    {
        if (active)
            PlayObjectRoot.shared.Active();
        else
            PlayObjectRoot.shared.InActive();

        // Disabling the component stops FixedUpdate, which pauses the speech timers and the
        // pending server sync along with the play objects.
        this.enabled = active;
    }

    void CheckShopUseCoin()
    {
        UserUseCoinDataInfo.shared.CheckShopUseCoinCycle_Day();
    }
    
    //----------------------------------------------------------------------
    void SetShopAniButtons()
    {
        // The as cast yields null when the object found under the table ID is not an
        // AnimationPlay.
        aniMainShopStrengthen = BF2Stage.shared.GetCurrentMap().FindWithTableID(130420050) as AnimationPlay;
        aniMainShopTimeMachine = BF2Stage.shared.GetCurrentMap().FindWithTableID(130420040) as AnimationPlay;

        // Found by a substring of its animation file name; its SHOP track holds the category hit
        // areas.
        aniMainShopDev = PlayObjectRoot.shared.playObjectManager.FindAniPlayByContatins("SHOP_MAIN_DEV.ANI");
        aniMainShopMenu = aniMainShopDev.GetAniTrackPlayObjectBaseForName("SHOP") as AnimationPlay;

    }

    //----------------------------------------------------------------------
    void SetShopAniButtons_Past()
    {
        aniMainShopStrengthen = BF2Stage.shared.GetCurrentMap().FindWithTableID(130420050) as AnimationPlay;
        aniMainShopTimeMachine = BF2Stage.shared.GetCurrentMap().FindWithTableID(130420040) as AnimationPlay;

        // On the PRE_HISTORIC map, the Kuma, the signs and the exit are all named tracks of this
        // one menu animation.
        AnimationPlay menuPlay = BF2Stage.shared.GetCurrentMap().FindWithTableID(130420070) as AnimationPlay;

        pobMainShopKuma = menuPlay.GetAniTrackPlayObjectBaseForName("BEAR");
        pobMainShopItemSign = menuPlay.GetAniTrackPlayObjectBaseForName("ITEM");
        pobMainShopMapSign = menuPlay.GetAniTrackPlayObjectBaseForName("MAP");
        pobMainShopMemberSign = menuPlay.GetAniTrackPlayObjectBaseForName("MEMBER");
        pobMainShopAquariumSign = menuPlay.GetAniTrackPlayObjectBaseForName("AQUA");
        pobMainShopBankSign = menuPlay.GetAniTrackPlayObjectBaseForName("MONEY");
        pobMainShopExit = menuPlay.GetAniTrackPlayObjectBaseForName("Layer 22");
    }

    //----------------------------------------------------------------------
    void InitKumaSpeech()
    {
        // The bubble is placed at a fixed point with a lower-left text anchor. Its panel is
        // appended last to layer C's play object list on the current map.
        kumaSpeech.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT, 0.5f);
        kumaSpeech.SetPosition(new Vector2(414.0f, 254.0f));

        BF2Stage_Map_Layer layer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
        kumaSpeech.TextMeshPlay.SetAnchor(TextAnchor.LowerLeft);
        layer.stageTransform.playObjectManager.InsertToLast(kumaSpeech.GetPanel());
    }

    //----------------------------------------------------------------------
    void InitShopSound()
    {
        // Found by name. LoadShopStage sets its AudioSource clip, and the touch routines lower and
        // restore its volume through BGMScript.
        BGMObject = GameObject.Find("BGM");
    }

    void InitShopState()
    {
        // Cleared first so that a repeat call cannot throw on a duplicate key in Add.
        DicMainShopKumaState.Clear();

        // Each value is that class's lazily created singleton, which DestroyShopState later
        // resets.
        DicMainShopKumaState.Add(SHOP_STATE.BAD, ShopStateBad.Shared());
        DicMainShopKumaState.Add(SHOP_STATE.GOOD, ShopStateGood.Shared());
        DicMainShopKumaState.Add(SHOP_STATE.NORMAL, ShopStateNormal.Shared());
        DicMainShopKumaState.Add(SHOP_STATE.PAST, ShopStatePast.Shared());
    }

    //----------------------------------------------------------------------
    void DestroyShopState()
    {
        // Walks every SHOP_STATE value and looks each one up in the dictionary filled by
        // InitShopState.
        foreach (SHOP_STATE state in Enum.GetValues(typeof(SHOP_STATE)))
        {
            DicMainShopKumaState[state].DestroyShopState();
        }
    }

    //----------------------------------------------------------------------
    public void ShowKumaSpeech(uint tableID)
    {
        // Default display time is 6.
        ShowKumaSpeech(tableID, 6f);
    }

    public void ShowKumaSpeech(uint tableID, float fShowTime)
    {
        if (kumaSpeech == null)
        {
            return;
        }

        // Set even when the early return below fires, so repeating the line already shown changes
        // its remaining display time.
        fSpeechShowTime = fShowTime;

        // When the same table entry is already visible, the text is not reset and the scale-up is
        // not replayed.
        if (kumaSpeech.TextMeshPlay.GetTable() != null && kumaSpeech.TextMeshPlay.GetTable().UIID == tableID &&
            kumaSpeech.GetPanel().gameObject.activeSelf)
        {
            return;
        }

        // Text and layout are updated before the panel is activated and scaled up.
        kumaSpeech.TextMeshPlay.SetTable(tableID);
        kumaSpeech.UpdateTRS();
        kumaSpeech.GetPanel().gameObject.SetActive(true);
        kumaSpeech.Show_ScaleUP(0.5f);
    }

    //----------------------------------------------------------------------
    void HideSpeech()
    {
        if (kumaSpeech == null)
        {
            return;
        }

        // An already hidden bubble leaves the timer untouched.
        if (kumaSpeech.GetPanel().gameObject.activeSelf == false)
        {
            return;
        }

        // Zeroing the timer keeps UpdateKumaSpeech from counting down again while the panel scales
        // down.
        fSpeechShowTime = 0.0f;
        kumaSpeech.Hide_ScaleDOWN(0.5f);
    }

    //----------------------------------------------------------------------
    void UpdateKumaSpeech()
    {
        if (kumaSpeech == null)
        {
            return;
        }

        // While visible, the bubble is clipped and its display timer runs. While hidden, the idle
        // countdown runs instead. Example: with a 0.02 fixed step, the 10-second delay takes 500
        // hidden steps before the state's ShowKumaSpeech is called.
        if (kumaSpeech.GetPanel().gameObject.activeSelf)
        {
            // The clip rectangle is transformed by the inverse animation matrix of the current
            // map's stage transform before the bubble is clipped to it.
            SERect rectClip = new SERect(300.0f, 0.0f, 760.0f, 640.0f);
            rectClip.MultplyMatrix(BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse);
            kumaSpeech.ClipScale(rectClip);

            if (fSpeechShowTime > 0.0f)
            {
                fSpeechShowTime -= Time.deltaTime;

                // Hides once the remaining time reaches zero or below; HideSpeech also zeroes the
                // timer.
                if (fSpeechShowTime <= 0)
                {
                    HideSpeech();
                }
            }
            return;
        }
        else
        {
            kumaSpeechDelayTime -= Time.deltaTime;

            if (kumaSpeechDelayTime <= 0.0f)
            {
                mainShopKumaState.ShowKumaSpeech();
                kumaSpeechDelayTime = 10.0f;
            }
        }
    }

    //----------------------------------------------------------------------
    void FixedUpdate()
    {
        UpdateKumaSpeech();

        // Waits until the fade object exists and is inactive. The flag is cleared before the
        // check, so no later step starts another one, whatever the result.
        if (SEEntireFade.Shared() != null && SEEntireFade.Shared().gameObject.activeSelf == false && bNeedSyncToServer)
        {
            bNeedSyncToServer = false;
            GUIGlobalLoginCheck.LoginCheck(LoginCheckResult);
        }
    }

    /// <summary>
    /// The purchase sync result is received and no action follows.
    /// </summary>
    private void IAP_SyncToServer_Result(bool bResult)
    {
    }

    private void LoginCheckResult(bool bResult)
    {
        // Only a successful login check leads to the purchase sync.
        if (bResult)
            UserInAppPurchaseInfo.shared.SyncToServer(IAP_SyncToServer_Result);
    }

    /// <summary>
    /// Opens the category UI on the given tab and hides the current map's stage transform until
    /// OnExitCategoryUI shows it again. The exit callback is given at creation and the coin
    /// callback is added here; OnExitCategoryUI removes both.
    /// </summary>
    public void OnMainShopCategory(SHOP_TAB_INDEX tabIndex)
    {
        mainShopCategoryUI = MainShopCategoryUI.CreateCategoryUIAll(OnExitCategoryUI);
        mainShopCategoryUI.SetCategoryOptionAll();
        
        mainShopCategoryUI.AddDelegateBuyCoinProcess(OnBuyItem_Coin);

        mainShopCategoryUI.CategoryIndex = tabIndex;

        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
    }

    private bool OnAquariumOK()
    {
        // Requests the aquarium scene through the asset-bundle check and always reports true.
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.AQUARIUM);

        return true;
    }

    /// <summary>
    /// Chooses where leaving the shop goes. If the pause menu's SHOP entry led here, it clears that
    /// selection. It then goes to the world map when coming from a minigame, or otherwise restores
    /// the environment for StageManager.stageID and goes to the stage scene. Without that entry, a
    /// non-empty TargetScene is loaded via GotoTargetScene; otherwise it goes to the world map.
    /// </summary>
    void OnExitShop()
    {
        if (GUIStagePause.selectedMenu == enSTAGE_PAUSE_MENU.SHOP)
        {
            GUIStagePause.selectedMenu = enSTAGE_PAUSE_MENU.NONE;

            if (GUIStagePause.bExitFromMinigame)
            {
                BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
            }
            else
            {
                // The stage environment is set before the STAGE scene is requested.
                UserStagePlayingData.shared.SetStageManagerEnviroment(StageManager.stageID);
                BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE);
            }
        }
        else if(BF2SceneLevel.shared.TargetScene != null && BF2SceneLevel.shared.TargetScene != String.Empty)
        {
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoTargetScene, BF2SceneLevel.shared.TargetScene);
        }
        else
        {
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
        }
    }

    void GotoTargetScene(bool bPermit)
    {
        // Callback from the asset-bundle check; without permission, the scene change is dropped.
        if (bPermit == false)
        {
            return;
        }

        BF2SceneLevel.shared.GotoNextScene_Target();
    }

    /// <summary>
    /// Picks the state object stored for the user's shop state and lets it load its map and BGM
    /// clip into BGMObject. A state value with no dictionary entry makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    void SetShopState()
    {
        SHOP_STATE state = UserUseCoinDataInfo.shared._ShopState_;
        mainShopKumaState = DicMainShopKumaState[state];
        mainShopKumaState.LoadShopStage(BGMObject);

        //Kuma 퀘스트 팝업 해제할때 늦게나오는 버그가있어서 Shop Stage 로딩 후 두번째 실행되는 함수에서 초기화로 변경함
        RetryInitKumaState();
    }

    /// <summary>
    /// Polls InitKumaOK and reschedules itself one second later until it returns true. Only
    /// ShopStateGood overrides it; the other states return true at once. Invoke finds the method by
    /// its name string, so renaming it breaks the retry.
    /// </summary>
    void RetryInitKumaState()
    {
        if (mainShopKumaState.InitKumaOK() == false)
        {
            Invoke("RetryInitKumaState", 1.0f);
        }
    }

    /// <summary>
    /// Returns true without acting while PlayObjectRoot.prevShared is set, and false while a
    /// category UI exists; otherwise it leaves the shop and returns true. InputControl receives the
    /// result.
    /// </summary>
    bool BackPressed()
    {
        if (PlayObjectRoot.prevShared != null)
        {
            return true;
        }

        if (MainShopCategoryUI.shared != null)
        {
            return false;
        }

        OnExitShop();
        return true;
    }

    /// <summary>
    /// Dispatches by theme and always returns true.
    /// </summary>
    public bool TouchBegin_ShopButton(Vector2 vLTPos, BF2Touch touch)
    {
        if (UserProfileInfo.shared.theme == (uint)STAGE_THEME_KIND.PRE_HISTORIC)
        {
            TouchProcess_Past(vLTPos, touch);
        }
        else
        {
            TouchProcess(vLTPos, touch);
        }
        return true;
    }

    /// <summary>
    /// Tests hit areas in the order shown using boundary rectangles, and the first match ends the
    /// method. Unlike TouchProcess, a bag hit does not return, so the later areas are still tested
    /// for the same touch.
    /// </summary>
    void TouchProcess_Past(Vector2 vLTPos, BF2Touch touch)
    {
        if (aniInven.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            GUIInventory inven = GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler);
            inven.Show();
            inven.HideMainShopImage();
        }

        if (pobMainShopKuma.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            mainShopKumaState.OnKumaQuest();
            return;
        }

        if (pobMainShopItemSign.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnMainShopCategory(SHOP_TAB_INDEX.ITEM);
            return;
        }

        if (pobMainShopMapSign.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnMainShopCategory(SHOP_TAB_INDEX.MAP);
            return;
        }

        if (pobMainShopMemberSign.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnMainShopCategory(SHOP_TAB_INDEX.MEMBERS);
            return;
        }

        if (pobMainShopAquariumSign.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnMainShopCategory(SHOP_TAB_INDEX.AQUARIUM);
            return;
        }

        if (pobMainShopBankSign.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnMainShopCategory(SHOP_TAB_INDEX.BANK);
            return;
        }

        if (pobMainShopExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            OnExitShop();
            return;
        }

        if (aniMainShopStrengthen.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // Integer Random.Range(0, 100) gives 0 to 99, so 0 to 49 opens the gacha machine and
            // 50 to 99 the strengthen frame; both close through deleStrengthenEnd.
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                GUIGachaMachine.Create(deleStrengthenEnd);
            }
            else
            {                    
                GUIStrengthenMainFrame.Show(deleStrengthenEnd);
            }
            // Music drops to 0.3 while the screen is open; the end delegates call
            // ResetSoundVolume.
            BGMObject.GetComponent<BGMScript>().SetAbsoluteSoundVolume(0.3f);
            return;
        }

        if (aniMainShopTimeMachine.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            GUITimeMachine.Show(deleTimeMachineEnd);
            BGMObject.GetComponent<BGMScript>().SetAbsoluteSoundVolume(0.3f);
        }
    }

    /// <summary>
    /// Covers every non-prehistoric theme. The Kuma, category and exit areas are tracks of the dev
    /// animation or its SHOP track, and each counts only when checkCollisionWithPoint returns
    /// SHOP_COLBOX.ID. Strengthen and time machine use boundary rectangles, and the first hit in
    /// the order shown wins.
    /// </summary>
    void TouchProcess(Vector2 vLTPos, BF2Touch touch)
    {
        if (aniInven.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            GUIInventory inven = GUIInventory.CreateInventory(UserProfileInfo.shared.lastPlayedAngler);
            inven.Show();
            inven.HideMainShopImage();
            return;
        }

        // Tracks are looked up by name on every touch.
        if (aniMainShopDev.GetAniTrackPlayObjectBaseForName("KUMA1").checkCollisionWithPoint(
            touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            mainShopKumaState.OnKumaQuest();
            return;
        }

        if (aniMainShopMenu.GetAniTrackPlayObjectBaseForName("AQUARIUM").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnMainShopCategory(SHOP_TAB_INDEX.AQUARIUM);
            return;
        }

        if (aniMainShopMenu.GetAniTrackPlayObjectBaseForName("BANK").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnMainShopCategory(SHOP_TAB_INDEX.BANK);
            return;
        }

        if (aniMainShopMenu.GetAniTrackPlayObjectBaseForName("ITEM").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnMainShopCategory(SHOP_TAB_INDEX.ITEM);
            return;
        }

        if (aniMainShopMenu.GetAniTrackPlayObjectBaseForName("MAP").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnMainShopCategory(SHOP_TAB_INDEX.MAP);
            return;
        }

        if (aniMainShopMenu.GetAniTrackPlayObjectBaseForName("MEMBERS").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnMainShopCategory(SHOP_TAB_INDEX.MEMBERS);
            return;
        }

        if (aniMainShopDev.GetAniTrackPlayObjectBaseForName("EXIT").checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == (int)SHOP_COLBOX.ID)
        {
            OnExitShop();
            return;
        }

        if (aniMainShopStrengthen.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                GUIGachaMachine.Create(deleStrengthenEnd);
            }
            else
            {                    
                GUIStrengthenMainFrame.Show(deleStrengthenEnd);
            }
            BGMObject.GetComponent<BGMScript>().SetAbsoluteSoundVolume(0.3f);
            return;
        }

        if (aniMainShopTimeMachine.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            GUITimeMachine.Show(deleTimeMachineEnd);
            BGMObject.GetComponent<BGMScript>().SetAbsoluteSoundVolume(0.3f);
        }
    }

    /// <summary>
    /// Called when the gacha or strengthen screen ends, undoing the volume drop.
    /// </summary>
    void deleStrengthenEnd()
    {
        BGMObject.GetComponent<BGMScript>().ResetSoundVolume();
    }

    void deleTimeMachineEnd()
    {
        BGMObject.GetComponent<BGMScript>().ResetSoundVolume();
    }

    /// <summary>
    /// Removes both callbacks registered in OnMainShopCategory and shows the map's stage transform
    /// again.
    /// </summary>
    public void OnExitCategoryUI(bool buyItem)
    {
        mainShopCategoryUI.DelDelegateExitProcess(OnExitCategoryUI);
        mainShopCategoryUI.DelDelegateBuyCoinProcess(OnBuyItem_Coin);
        BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Registered as the category UI's coin callback; it takes no action.
    /// </summary>
    void OnBuyItem_Coin()
    {
    }

    /// <summary>
    /// Registered with InputControl alongside the begin handler; it takes no action.
    /// </summary>
    public void TouchMove_ShopButton(Vector2 vLTPos, BF2Touch touch)
    {
    }

    public void TouchEnd_ShopButton(Vector2 vLTPos, BF2Touch touch)
    {
    }
}

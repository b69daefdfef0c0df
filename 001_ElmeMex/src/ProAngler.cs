using UnityEngine;

public class ProAngler : MonoBehaviour
{
    // 에니메이션
    protected internal	AnimationPlay	aniExhaust = null;
    protected internal	AnimationPlay	aniConfuse = null;
    protected internal	AnimationPlay	aniExclamation = null;

    protected internal	AnimationPlay	animationPlay = null;
    protected internal	AnimationPlay	animationLightingPlay = null;

    protected internal	WellMadeFishingGut	fishingGut = null;
    private float			fConfuseTime = 0;

    public	int				comboCount = 0;
    public	bool			bNeedCheckComboRampage;
    public float		fReserveLightingTime = 0f;
    public	float			fLightingTime = 0f;

    public float fLowStaminaTime = 0f;
    // 성공 및 실패를 판단하기 위한 변수
    protected internal int currentFish_badCount = 0;
    protected internal int controlCount = 0;
    protected internal int shakeControlCount = 0;
    // 스타트 -----------------------------------------------
    protected internal	AnglerInfoData	anglerData = null;
    protected internal	enANGLER 	angler;

    public      enANGLER_ACTION_STATE	state = enANGLER_ACTION_STATE.STAND;
    internal	AnglerActionBase[]		actions = new AnglerActionBase[15];

    public EffectEnchant effectEncahnt = null;

    private int floatLayerInManager = -1;
    private FishingFloatAni fishingFloatAni;

    public static ProAngler shared = null;

#region Initialize
    private void Initialize_Action()
    {
        // 아무것도 없는 상태
		actions[(int)enANGLER_ACTION_STATE.IDLE] = new AnglerActionBase(this);
        // 존재하는 상태
		actions[(int)enANGLER_ACTION_STATE.STAND] = new AnglerActionStand(this);
        // 낚시대 준비중
		actions[(int)enANGLER_ACTION_STATE.CASTING_PREPARE] = new AnglerActionCastingPrepare(this);
        // 캐스팅중
		actions[(int)enANGLER_ACTION_STATE.CASTING] = new AnglerActionCasting(this);
        // 캐스팅 후 입질 대기
		actions[(int)enANGLER_ACTION_STATE.WAITING_BITE] = new AnglerActionWaitingBite(this);
        // 살짝 입질
		actions[(int)enANGLER_ACTION_STATE.NIBBLE] = new AnglerActionNibble(this);
        // 강 입질 (잡았냐 못잡았냐는 모름!)
		actions[(int)enANGLER_ACTION_STATE.BITE] = new AnglerActionBite(this);
        // 후킹중
		actions[(int)enANGLER_ACTION_STATE.HOOKING] = new AnglerActionHooking(this);
        // 후킹 후 물고기와 사투중
		actions[(int)enANGLER_ACTION_STATE.FISHING] = new AnglerActionFishing(this);
        // 낚시 성공
		actions[(int)enANGLER_ACTION_STATE.SUCCESS] = new AnglerActionSuccess(this);
        // 후킹 실패
		actions[(int)enANGLER_ACTION_STATE.MISSING] = new AnglerActionMissing(this);

        if( StageManager.shared.bMinigame )
        {
            // 미니게임 끝남
            actions[(int)enANGLER_ACTION_STATE.MINIGAME_END] = new AnglerActionMinigameEnd(this);
        }

        if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST ) {
            // 낚시대 준비중
    		actions[(int)enANGLER_ACTION_STATE.CASTING_PREPARE_LONGCAST] = new AnglerActionCastingPrepare_LongCast(this);
    		actions[(int)enANGLER_ACTION_STATE.CASTING_LONGCAST] = new AnglerActionCasting_LongCast(this);
    	}
        else if( StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE ) {
            // 보물찾기 낚시
            actions[(int)enANGLER_ACTION_STATE.FISHING_TREASURE] = new AnglerActionFishing_Treasure(this);
        }

        // The first stand comes from no state: a notice waits for a real change, once the stage's
        // GUI is up.
        actions[(int)enANGLER_ACTION_STATE.STAND].StateOn(enANGLER_ACTION_STATE.NONE);
    }

    public void LoadResources(enANGLER angler_)
    {
        angler = angler_;
        anglerData = AnglerInfo.shared.GetAnglerInfo(angler);
        bool bReload = false;
        if( animationPlay != null ) {
            fishingGut.Detach();
            animationPlay.Destroy();
            bReload = true;

            BF2SceneLevel.shared.UnLoadUnUsedAssets();
        }

		string aniPath = BF2FilePath.CHARACTER + anglerData.ResourceFile + ".ANI";

		animationPlay = AnimationPlay.CreateAnimationPlay(aniPath, 0);
        animationPlay.SetPosition(anglerData.Position.x * StageManager.shared.GetfStageRatio(), anglerData.Position.y);
        animationPlay.gameObject.name = "ProAngler";
        animationPlay.SetScale(StageManager.shared.GetfStageRatio());
        animationPlay.playEndDelegate = PlayEndDelegate;
        animationPlay.eventOccurDelegate = EventOccurDelegate;
        animationPlay.bAlwaysChildPlay = true;

        BF2Stage_Map_Layer stageMapLayer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
        if( bReload ) {
            stageMapLayer.stageTransform.playObjectManager.Insert(animationLightingPlay.nLayerInManager - 1, animationPlay);
        }
        else {
            stageMapLayer.stageTransform.playObjectManager.InsertToLast(animationPlay);

		    animationLightingPlay = AnimationPlay.CreateAnimationPlay(aniPath, 31);
            animationLightingPlay.gameObject.SetActive(false);
            animationLightingPlay.gameObject.name = "ProAngler-Lighting";
            animationLightingPlay.SetPosition(anglerData.Position);
            stageMapLayer.stageTransform.playObjectManager.InsertToLast(animationLightingPlay);

            aniExclamation = AnimationPlay.CreateAnimationPlay( BF2FilePath.EFFECT + "EFFECT_EMOTION.ANI", 0);
            aniExclamation.gameObject.SetActive( false );
            aniExclamation.SetPlayEnd_InActivate();
            
            stageMapLayer.stageTransform.playObjectManager.InsertToLast(aniExclamation);

            if( MultiplayData.shared.MultiplayActive ) {
                aniConfuse = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_EMOTION.ANI", 1);
                aniConfuse.gameObject.SetActive( false );

                aniExhaust = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "EFFECT_EMOTION.ANI", 2);
                aniExhaust.gameObject.SetActive( false );

                stageMapLayer.stageTransform.playObjectManager.InsertToLast(aniExhaust);
                stageMapLayer.stageTransform.playObjectManager.InsertToLast(aniConfuse);
            }

            GameObject aniWell = new GameObject("WellMadeFishingGut");
            fishingGut = aniWell.AddComponent<WellMadeFishingGut>();
            fishingGut.proAngler = this;
        }

        animationPlay.GetPlayObjectManager().InsertToLast(fishingGut);

        if( angler == enANGLER.BRANDEN || angler == enANGLER.BRANDEN_HALLOWEEN ) {
            aniExclamation.SetPosition(anglerData.Position + new Vector2(0f, -80));
        }
        else if( angler == enANGLER.JOE || angler == enANGLER.JOE_HALLOWEEN ) {
            aniExclamation.SetPosition(anglerData.Position + new Vector2(0f, -100));
        }
        else if( angler == enANGLER.ARIEL || angler == enANGLER.ARIEL_HALLOWEEN ) {
            aniExclamation.SetPosition(anglerData.Position + new Vector2(0f, -100));
        }

        if( MultiplayData.shared.MultiplayActive ) {
            if( angler == enANGLER.BRANDEN || angler == enANGLER.BRANDEN_HALLOWEEN ) {
                aniConfuse.SetPosition(anglerData.Position + new Vector2(0f, -135));
                aniExhaust.SetPosition(anglerData.Position + new Vector2(0f, -100));
            }
            else if( angler == enANGLER.JOE || angler == enANGLER.JOE_HALLOWEEN ) {
                aniConfuse.SetPosition(anglerData.Position + new Vector2(0f, -145));
                aniExhaust.SetPosition(anglerData.Position + new Vector2(0f, -120));
            }
            else if( angler == enANGLER.ARIEL || angler == enANGLER.ARIEL_HALLOWEEN ) {
                aniConfuse.SetPosition(anglerData.Position + new Vector2(0f, -145));
                aniExhaust.SetPosition(anglerData.Position + new Vector2(0f, -120));
            }
        }

        if( bReload ) {
            effectEncahnt = null;

            BF2TableElementEquip tableEquip;
            tableEquip = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
            if (tableEquip != null)
            {
                StageInvenItem.shared.ApplyItem(tableEquip);
                
            }
        }
    }

    private string lastFloatPath = string.Empty;
    public void LoadFloat(bool bFirstLoad) {
        int stepLayerNo = 0;
        string resPath;

        BF2TableElementEquip tableFloat = BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Float);

        if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST ) {
            // 토비 낚시대 사용
            resPath = BF2FilePath.MINIGAME + "MINI_TOBY.ANI";
            stepLayerNo = 28;
        }
        else if( tableFloat == null ) {
            resPath = "DATA/07_UI/HUD/UI_INGAME_DEFAULT_FLOAT.ANI";
            stepLayerNo = 13;
        }
        else {
            resPath = "DATA/07_UI/HUD/" + tableFloat.GetResName();
            stepLayerNo = 13;
        }

        if( !resPath.Equals(lastFloatPath) ) {
            if( fishingFloatAni != null ) {
                fishingFloatAni.Destroy();
            }

            fishingFloatAni = AnimationPlay.CreateAnimationPlay<FishingFloatAni>(resPath, stepLayerNo);
            fishingFloatAni.gameObject.SetActive(false);

            if( bFirstLoad ) {
                // 첫 로드에는 출력 순서를 제대로 조정하기 힘들기 때문에 가장 위쪽에 붙인다.
                BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, fishingFloatAni);
                floatLayerInManager = fishingFloatAni.nLayerInManager;
            }
            else {
                // 광원 역할이므로 자기가 원하는 광원보다는 위에, 물고기보다는 뒤에 있어야 한다.
                BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C).stageTransform.playObjectManager.Insert(floatLayerInManager, fishingFloatAni);
            }
        }

        lastFloatPath = resPath;
    }
#endregion

#region MonoMethod
	void Awake()
	{
        shared = this;

        LoadResources(StageManager.shared.angler);
        LoadFloat(true);

        Initialize_Action();
		InputControl.shared.ADD_DelegateMethod(
            (DelegateMethod_TouchBegin)TouchBegin,
            (DelegateMethod_TouchMove)TouchMove,
            (DelegateMethod_TouchEnd)TouchEnd, 
            223
        );
	}

    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
        return actions[(int)state].TouchBegin(vLTPos, touch);
    }

    public void TouchMove(Vector2 vLTPos, BF2Touch touch) {

    }
    public void TouchEnd(Vector2 vLTPos, BF2Touch touch) {

    }

    public void SetState(enANGLER_ACTION_STATE newState)
	{
        actions[(int)state].StateOff(newState);
        actions[(int)newState].StateOn(state);
        state = newState;
	}

    protected internal Vector3 vCurrentAcc;
    private float fAccelTime;
    private Vector3 vAccel;
    private float fLateUpdateTime;
    void FixedUpdate()
    {
        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
            return;

        if (fLowStaminaTime > 0)
        {
            fLowStaminaTime -= Time.deltaTime;
            if (fLowStaminaTime <= 0)
            {
                aniExhaust.bMotionChangeOccur = true;
                aniExhaust.gameObject.SetActive(false); 
            }
        }

        if (fConfuseTime > 0) {
            fConfuseTime -= Time.deltaTime;
            if( fConfuseTime <= 0 ) {
                aniConfuse.bMotionChangeOccur = true;
                aniConfuse.gameObject.SetActive( false );
            }
        }

        if( !MultiplayData.shared.MultiplayActive ) {
            // 폭탄 낚시대 피버타임 1분간 적용.
            UserStagePlayingData.shared.GetPlayingData().fFeverTime -= Time.deltaTime;
            if( UserStagePlayingData.shared.GetPlayingData().fFeverTime < 0 ) {
                UserStagePlayingData.shared.GetPlayingData().fFeverTime = 0;
            }
        }

        if(animationLightingPlay != null && animationLightingPlay.gameObject.activeSelf)
        {
            fLightingTime -= Time.deltaTime;
            if( fLightingTime <= 0 ) {
                fLightingTime = 0;

                // 빛의 강도를 높이기 위해, 돌아왔을때 
                // 한번 렌더까지 일단 끝내자

                animationLightingPlay.bMotionChangeOccur   = true;
                animationLightingPlay.gameObject.SetActive(false);

                animationPlay.gameObject.SetActive(true);

                if( state == enANGLER_ACTION_STATE.FISHING ) {
                    WellMadeFishingGut.shared.gameObject.SetActive(true);
                    FishingSilhouetteAni.shared.gameObject.SetActive(true);
                    FishingStaminaSpr.shared.gameObject.SetActive(true);

                    SetState(enANGLER_ACTION_STATE.MISSING);
                }
            }
        }
        else {
            if(fReserveLightingTime > 0.0f)
            {
                SetLighting(fReserveLightingTime);
            }
            actions[(int)state].FixedUpdate();
            if(effectEncahnt != null)
            {
                effectEncahnt.FixedUpdate();
            }
        }
    }

    void Update()
    {
        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0 && !StageManager.shared.bTutorialMode)
            return;

        actions[(int)state].LateUpdate();

        try
        {
            vCurrentAcc = Input.acceleration; //unity 엑셀 2012.3.12
            if (vCurrentAcc == Vector3.zero)
            {
            	// OS 낮으면 0으로 리턴하므로 직접 구할 수도 있긴 하지만..
            	// 그냥 플러그인에서 리턴해 주는 값을 넘겨받자. (네이티브로 플러그인이 받아옴..)
                #if UNITY_ANDROID && !UNITY_EDITOR
                using (AndroidJavaClass jc = new AndroidJavaClass("com.elmemex.support.UnitySupportPlugin"))
                {
                    if (jc == null)
                    {
                        Debug.Log("com.elmemex.support.UnitySupportPlugin is null");
                    }
                    else
                    {
                        Debug.Log("try get com.elmemex.support.UnitySupportPlugin");
                        float[] dataFloat = jc.CallStatic<AndroidJavaObject>("instance").Call<float[]>("getAccel");

                        vCurrentAcc.x = (float)dataFloat[0];
                        vCurrentAcc.y = (float)dataFloat[1];
                        vCurrentAcc.z = (float)dataFloat[2];
                    }
                }
                #endif
            }

	        if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
	            actions[(int)state].AddAccelerometer(vCurrentAcc, 0);
        }
        catch
        {

        }
    }

    void PlayEndDelegate(PlayObjectBase obj)
    {
        actions[(int)state].PlayEnd();
    }

    void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
    {
        actions[(int)state].EventOccur(eventBase);
    }

    public float GetRevisionPowerSize()
    {
        if (isLowStamina()) // 스테미너가 없을 때 10
            return 10.0f;
        return 15.0f;
    }

    public int GetAccuracy_Step1()
    {
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING) {
            return 20;
        }

        if (isLowStamina())
            return anglerData.accuracy_NoStamina_Step1;

        return anglerData.accuracy_Step1;
    }

    public int GetAccuracy_Step2()
    {
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING) {
            return 20;
        }

        if (isLowStamina())
            return anglerData.accuracy_NoStamina_Step2;

        return anglerData.accuracy_Step2;
    }

    public bool isLowStamina()
    {
        if( MultiplayData.shared.MultiplayActive ) {
            if( fLowStaminaTime > 0 )
                return true;
            return false;
        }

        if( IsFeverTime() ) {
            return false;
        }

        return UserStagePlayingData.shared.GetPlayingData().stamina <= 0;
    }

    void OnDestroy()
    {
        if( BF2Global.bOnApplicationQuit )
        {
            return;
        }

        shared = null;
        InputControl.shared.DEL_DelegateMethod(223);
    }

    public void FocusEndDelegate(PlayObjectBase playObjectBase) {
        actions[(int)state].FocusEnd();
    }
#endregion

//----------------------------- * ------------------------------

    void SetStaticImageModeComplete()
    {
        animationPlay.SetAnimation((int)enANGLER_ANI.MINIGAME_EXIT);
        animationPlay.bEndAnimation = false;
        animationPlay.SetMaxLoopCnt(0);

        if( GUIPopupFishingResult.shared != null ) {
            GUIPopupFishingResult.shared.Show();
        }
    }

//----------------------------- * ------------------------------
// 핵심 로직들

    public void AddBad(float fValue)
    {
        currentFish_badCount++;

        if( MultiplayData.shared.MultiplayActive ) {
            return;
        }

        UserStagePlayingData.shared.GetPlayingData().bad += fValue;
        if (UserStagePlayingData.shared.GetPlayingData().bad <= 0)
            UserStagePlayingData.shared.GetPlayingData().bad = 0;
        if (UserStagePlayingData.shared.GetPlayingData().bad >= 100)
            UserStagePlayingData.shared.GetPlayingData().bad = 100;

        if (GUIFishingGaugeBad.shared != null)
            GUIFishingGaugeBad.shared.SetGaugeWithValue(UserStagePlayingData.shared.GetPlayingData().bad);

        return;
    }

    public bool AddGood(float fValue, bool bControlGood)
    {
        return AddGood(fValue, bControlGood, false);
    }

    public bool AddGood(float fValue, bool bControlGood, bool bProgressSound)
    {
        int point = (int)(fValue * 100);
        fValue = (float)point / 100;

        UserStagePlayingData.shared.GetPlayingData().good += fValue;
        if( fValue >= 0 ) {
            if( StageManager.shared.bMinigame ) {
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GOOD);
            }
            else if ( SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE ) {
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GOOD);
            }
            else if( ((SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.HEAD_SHAKE]) as SmartFishActionHeadShake).bControlSuccess ) {
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.WOW);
            }
            else {
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GOOD);
            }
        }

        if( bControlGood && GUIStageMultiUserInfo.shared != null ) {
            MultiplayData.shared.fishing_controlPoint += (uint)(fValue * 100);

            GUIStageMultiUser guiMultiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(MultiplayData.shared.GetMyUser().serverUserInfo.Nickname);
            guiMultiUser.SetFishBonus((float)MultiplayData.shared.fishing_controlPoint / StageManager.shared.GetClearExp());
        }

        if (UserStagePlayingData.shared.GetPlayingData().good <= 0)
            UserStagePlayingData.shared.GetPlayingData().good = 0;

        if (UserStagePlayingData.shared.GetPlayingData().good >= StageManager.shared.GetClearExp())
            UserStagePlayingData.shared.GetPlayingData().good = StageManager.shared.GetClearExp();

        if( GUIFishingGaugeGood.shared != null )
            GUIFishingGaugeGood.shared.SetGaugeWithValue(UserStagePlayingData.shared.GetPlayingData().good, false, bProgressSound);

        return true;
    }

    public void AddStamina(float fValue)
    {
        if( StageManager.shared.bMinigame ) {
            return;
        }

        if( MultiplayData.shared.MultiplayActive ) {
            return;
        }

        if( StageManager.shared.bTutorialMode) {
            return;
        }

        UserStagePlayingData.shared.GetPlayingData().stamina += fValue;
        if (UserStagePlayingData.shared.GetPlayingData().stamina <= 0)
            UserStagePlayingData.shared.GetPlayingData().stamina = 0;

        if (UserStagePlayingData.shared.GetPlayingData().stamina >= StageInvenItem.shared.GetTableEquipFeatureMerge().TotalStamina)
            UserStagePlayingData.shared.GetPlayingData().stamina = StageInvenItem.shared.GetTableEquipFeatureMerge().TotalStamina;

        if ( GUIFishingGaugeStamina.shared != null )
        {
            GUIFishingGaugeStamina.shared.SetGaugeWithValue(UserStagePlayingData.shared.GetPlayingData().stamina);
        }

        if(GUIFishingStaminaFont.shared != null )
        {
            GUIFishingStaminaFont.shared.ShowFont(fValue);
        }
    }

    public int GetCurrentMaxComboConditionCount()
    {
        if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount == 0 ) {
            return 10;
        }
        else if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount == 1 ) {
            return 15;
        }
        else {
            return 20;
        }
    }

    public void ControlSuccess(bool bHeadShake, bool bShakePerfect)
    {
        if( !StageManager.shared.bTutorialMode ) {
            // 안나옴 for 5 times 라는 그러한 태그가 있음
            SmartFish.shared.goodControls_For_StaminaRecover++;
        }

        // 콤보보너스 처리
        float comboBonus = 0f;
        if( !MultiplayData.shared.MultiplayActive ) {
            if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH 
                && !StageManager.shared.bTutorialMode
                && !bShakePerfect
                && UserStagePlayingData.shared.GetPlayingData().comboMaxCount < FishGaugeInfo.shared.comboBonusForMax.Length ) {

                // 스테미너가 없는 상태라도 5회면 콤보를 적용해줌.
                if( SmartFish.shared.stamina > 0 || comboCount >= 5 ) {

                    if (comboCount < 0)
                        comboCount = 0;
                
                    comboCount++;

                    // 콤보 변경소리 및 변경불꽃
                    if( FishGaugeInfo.shared.isComboBounsCount(ProAngler.shared.comboCount) ) {
                        // 스테미너가 없는 상황에서의 보너스 콤보의 경우는 제외
                        if( !SmartFish.shared.IsLowStamina() ) {
                            // 콤보 보너스가 획득되는 순간
                            if(ProAngler.shared.comboCount == 10 || ProAngler.shared.comboCount == GetCurrentMaxComboConditionCount()) {
                                bNeedCheckComboRampage = true;
                            }
                        }
                    }

                    if( comboCount >= 5 ) {
                        if ( GUIFishingComboBase.shared != null ) {
                            GUIFishingComboBase.shared.Show();
                            GUIFishingComboBase.shared.SetGauge(comboCount);
                        }
                    }

                    comboBonus = FishGaugeInfo.shared.GetComboBonus(comboCount);

                    if(comboCount == GetCurrentMaxComboConditionCount()) {
                        comboBonus = FishGaugeInfo.shared.comboBonusForMax[UserStagePlayingData.shared.GetPlayingData().comboMaxCount];
                    }
                }
            }
        }

        if (controlCount < 0)
            controlCount = 0;
        controlCount++;

        if (bShakePerfect)
        {
            if (shakeControlCount < 0)
                shakeControlCount = 0;

            if (shakeControlCount < 5)
                GUIFishingFont.shared.ShowFont((enGUI_FISHING_FONT_ANI ) shakeControlCount, true);
            else
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GODLIKE, true);

            if( shakeControlCount > 0 ) {
                UserStagePlayingData.shared.GetPlayingData().perfectMovements[shakeControlCount - 1]--;
                UserProfileInfo.shared.perfectMovements[shakeControlCount - 1]--;
            }
            UserStagePlayingData.shared.GetPlayingData().perfectMovements[shakeControlCount]++;
            UserProfileInfo.shared.perfectMovements[shakeControlCount]++;

            shakeControlCount++;

            if (shakeControlCount == 1)
            {
                EffectBonusFishGroup.shared.ShowFishGroup(5, enBONUS_FISH_GROUP_TYPE.RANDOM);
            }
            else if (shakeControlCount == 2)
            {
                EffectBonusFishGroup.shared.ShowFishGroup(15, enBONUS_FISH_GROUP_TYPE.RANDOM);
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.SHOW_TIME);
            }
            else if (shakeControlCount == 3)
            {
                EffectBonusFishGroup.shared.ShowFishGroup(15, enBONUS_FISH_GROUP_TYPE.RANDOM);
            }
            else if (shakeControlCount == 4)
            {
                EffectBonusFishGroup.shared.ShowFishGroup(15, enBONUS_FISH_GROUP_TYPE.RANDOM);
            }
            else if (shakeControlCount == 5)
            {
                EffectBonusFishGroup.shared.ShowFishGroup(30, enBONUS_FISH_GROUP_TYPE.RANDOM);
                GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.SHOW_TIME);
            }

            if (shakeControlCount >= 5)
                shakeControlCount = 0;

            if (SmartFish.shared.stamina <= 0 && comboCount < 5) {
                // 스테미너가 없는 상황 + 오네스피드가 아닌것
                // 그냥 바는 바대로 채워주고...
                AddGood(0, true);
            }
            else {
                MultiplayData.shared.fishing_bonus++;
                AddGood(
                    StageManager.shared.GetfExpValueBy100Per(FishGaugeInfo.shared.GoodGaugeAdd_perfect + comboBonus), 
                    true
                );
            }

            AddStamina(FishGaugeInfo.shared.staminaAdd_perfect);

            if( GUIStageSinglePoint.shared != null ) {
                GUIStageSinglePoint.shared.SetReelingBonusRate(GUIStageSinglePoint.shared.reelingBonusRate + 1);
            }
        }
        else
        {
            if (bHeadShake)
            {
                if (shakeControlCount > 0)
                    shakeControlCount = 0;
                shakeControlCount--;

                if (GUIStageSinglePoint.shared != null)
                    GUIStageSinglePoint.shared.SetReelingBonusRate(1);
            }

            if(comboCount == GetCurrentMaxComboConditionCount()) {
                if( GUIFishingComboBase.shared != null ) {
                    // 보너스 포인트를 받자
                    Vector2 bonusGetPos = GUIFishingComboBase.shared.aniMax.GetWorldPosition();
                    bonusGetPos.y += 20f;

                    if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount == 0 ) {
                        // 10컴보
                        EffectBonusFishGroup.shared.ShowFishGroup(5, enBONUS_FISH_GROUP_TYPE.RANDOM);
                        GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.COMBO_20_1, true);

                        if( GUIStageSinglePoint.shared != null ) {
                            GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.comboStep1_Bonus, bonusGetPos);
                        }
                    }
                    else if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount == 1 ) {
                        // 15컴보
                        EffectBonusFishGroup.shared.ShowFishGroup(7, enBONUS_FISH_GROUP_TYPE.RANDOM);
                        GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.COMBO_20_2, true);

                        if( GUIStageSinglePoint.shared != null ) {
                            GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.comboStep2_Bonus, bonusGetPos);
                        }
                    }
                    else if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount == 2 ) {
                        // 20컴보
                        EffectBonusFishGroup.shared.ShowFishGroup(20, enBONUS_FISH_GROUP_TYPE.RANDOM);
                        GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.COMBO_20_3, true);
                        GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.SHOW_TIME);

                        if( GUIStageSinglePoint.shared != null ) {
                            GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.comboStep3_Bonus, bonusGetPos);
                        }
                    }

                    if( StageVibrate.shared.fNoneVibTime <= 0) {
                        StageVibrate.shared.VibrateScratch(0.5f);
                    }
                }
            }
            if (SmartFish.shared.stamina <= 0 && comboCount < 5) {
                // 스테미너가 없는 상황 + 오네스피드가 아닌것
                // 그냥 바는 바대로 채워주고...
                AddGood(0, true);
            }
            else {
                AddGood(StageManager.shared.GetfExpValueBy100Per(FishGaugeInfo.shared.controlAdd_good + comboBonus), true);
            }
        }

        if( GUIFishingComboBase.shared != null && !MultiplayData.shared.MultiplayActive ) {
            if( comboCount >= GetCurrentMaxComboConditionCount() ) {
                UserStagePlayingData.shared.GetPlayingData().maxComboCount[UserStagePlayingData.shared.GetPlayingData().comboMaxCount]++;

                UserStagePlayingData.shared.GetPlayingData().comboMaxCount++;
                comboCount = 0;
            }
        }
    }

    public void ControlFailed()
    {
        ControlFailed(true);
    }


    public void ControlFailed(bool bAddBad) {
        if( !MultiplayData.shared.MultiplayActive ) {
            comboCount = 0;

            if( UserStagePlayingData.shared.GetPlayingData().comboMaxCount < FishGaugeInfo.shared.comboBonusForMax.Length ) {
                UserStagePlayingData.shared.GetPlayingData().comboMaxCount = 0;
            }
        }

        if (GUIFishingComboBase.shared != null)
        {
            GUIFishingComboBase.shared.SetGauge(comboCount);
            GUIFishingComboBase.shared.Hide();
        }

        if (bAddBad) {
            if (controlCount > 0)
                controlCount = 0;
            controlCount--;

            if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH) {
                if (shakeControlCount > 0)
                    shakeControlCount = 0;
                shakeControlCount--;
            }

            SmartFish.shared.UnSet_GoodControls_For_StaminaRecover();
            AddBad(FishGaugeInfo.shared.BadGaugeAdd_badControl);
            GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.BAD, FishGaugeInfo.shared.BadGaugeAdd_badControl);
        }
    }

    public float GetMaxComboPoint()
    {
        float combo = 0;
        
        for (int i = 0; i < UserStagePlayingData.shared.GetPlayingData().maxComboCount.Length; i++)
        {
            combo += FishGaugeInfo.shared.comboBonusForMax[i] * UserStagePlayingData.shared.GetPlayingData().maxComboCount[i];
        }

        return combo;
    }

    public int GetPerfectControlPoint()
    {
        int point = 0;

        for( int i = 0; i < 5; i++ ) {
            if( i == 0 ) {
                point += UserStagePlayingData.shared.GetPlayingData().perfectMovements[i] * (int)FishGaugeInfo.shared.BadGaugeReduce_Great;
            }
            else if( i == 1 ) {
                point += UserStagePlayingData.shared.GetPlayingData().perfectMovements[i] * (int)FishGaugeInfo.shared.BadGaugeReduce_Perfect;
            }
            else if( i == 2 ) {
                point += UserStagePlayingData.shared.GetPlayingData().perfectMovements[i] * (int)FishGaugeInfo.shared.BadGaugeReduce_Excellent;
            }
            else if( i == 3 ) {
                point += UserStagePlayingData.shared.GetPlayingData().perfectMovements[i] * (int)FishGaugeInfo.shared.BadGaugeReduce_Fantastic;
            }
            else if( i == 4 ) {
                point += UserStagePlayingData.shared.GetPlayingData().perfectMovements[i] * (int)FishGaugeInfo.shared.BadGaugeReduce_GodLike;
            }
        }

        if (point <= 0)
            point = 0;
        if (point >= 100)
            point = 100;

        return point;
    }

    public bool IsFeverTime()
    {
        return UserStagePlayingData.shared.GetPlayingData().fFeverTime > 0;
    }

    public void SetFeverTime(bool bReload)
    {
        if( bReload ) {
            if( GUIFishingFeverTime.shared != null ) {
                GUIFishingFeverTime.shared.Show();
            }
            return;
        }
        else {
            UserStagePlayingData.shared.GetPlayingData().fFeverTime = FishDifficultInfo.shared.feverTime * 60;

            if( GUIFishingFeverTime.shared != null ) {
                GUIFishingFeverTime.shared.Show();
            }

            if( !MultiplayData.shared.MultiplayActive ) {
                if( GUIFishingFont.shared != null ) {
                    GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.FEVERTIME, true);
                }
                EffectSpecial.shared.ShowBurning();
            }
        }
    }

    public float GetfMaxDistance() {
        if( StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE ) {
            return 100.0f;
        }

        if( StageManager.shared.bTutorialMode ) {
            return 80.0f;
        }

        float fMax = anglerData.maxDistance + StageInvenItem.shared.GetTableEquipFeatureMerge().CastingRange;
        fMax *= StageManager.shared.GetfStageRatio();

        if( fMax <= 40.0f ) {
            fMax = 40.0f;
        }

        if( fMax >= 100.0f ) {
            fMax = 100.0f;
        }

        if( isLowStamina() ) {
            fMax *= (100.0f - FishDifficultInfo.shared.lowStamina_ReduceCastingPower) / 100.0f;
        }

        return fMax;
    }

    public float GetfHightensionBar() {
        float fBar = anglerData.highTensionBar + StageInvenItem.shared.GetTableEquipFeatureMerge().HighTensionZone;
        
        if( fBar >= 90.0f ) {
            fBar = 90.0f;
        }

        return fBar;
    }

    public void SetConfuse(float fTime) {
        fConfuseTime = fTime;

        aniConfuse.bEndAnimation = false;					//플레이면 true면 end가 발생.
        aniConfuse.SetFrameZero();
        aniConfuse.SetMaxLoopCnt(0);
        aniConfuse.gameObject.SetActive(true);
    }

    public bool IsConfuse() {
        return fConfuseTime > 0;
    }

    public void SetLowStaminaTime(float fTime) {
        fLowStaminaTime = fTime;

        aniExhaust.bEndAnimation = false;					//플레이면 true면 end가 발생.
        aniExhaust.SetFrameZero();
        aniExhaust.SetMaxLoopCnt(0);
        aniExhaust.gameObject.SetActive(true);

        if( state == enANGLER_ACTION_STATE.STAND ) {
            (actions[(int)enANGLER_ACTION_STATE.STAND] as AnglerActionStand).SetStandAnimation();
        }
    }

    public AnimationPlay GetAnimationPlay()
    {
        return animationPlay;
    }
    
    public void SetAnimation(enANGLER_ANI ani) {
        animationPlay.SetAnimation((int)ani);
    }

    public void SetLighting(float fTime)
    {
        // 가장 근본적인 이유는 레이어 문제임.
        // 광원 에니는 StepLayer <  물고기 레이어에 배치되고,
        // 그렇다고 낚시꾼들의 StepLayer보다 높다면?
        // 얘가 이동하는 애니때문에 변경이 없어도 항상 render를 하게 된다는 문제가 있음.
        if( state == enANGLER_ACTION_STATE.FISHING ) {
            // 1초 경과 전까지 예약으로 잡자.
            // 스마트 피쉬의 Init이 호출되지 못한 상태이다.
            if( SmartFish.shared.fActionPlayingTime < 1 ) {
                fReserveLightingTime = fTime;
                return;
            }

            if( ( 
                SmartFish.shared.state != enSMART_FISH_ACTION_STATE.SWIM &&
                SmartFish.shared.state != enSMART_FISH_ACTION_STATE.GROGGY 
                ) || SmartFish.shared.IsShaking() ) {
                fReserveLightingTime = fTime;
                return;
            }
        }
        else if( state != enANGLER_ACTION_STATE.STAND ) {
            fReserveLightingTime = fTime;
            return;
        }
        
        fReserveLightingTime = 0.0f;
        if(fLightingTime <= 0)
        {
            // 빛의 강도를 높이기 위해, 플래시를 터뜨리기 전에 
            // 한번 렌더까지 일단 끝내자

            animationPlay.gameObject.SetActive(false);
            if( state == enANGLER_ACTION_STATE.FISHING ) {
                WellMadeFishingGut.shared.gameObject.SetActive(false);
                FishingSilhouetteAni.shared.gameObject.SetActive(false);
                FishingStaminaSpr.shared.gameObject.SetActive(false);
            }

            animationLightingPlay.SetFrameZero();
            animationLightingPlay.SetMaxLoopCnt(0);
            animationLightingPlay.gameObject.SetActive(true);
        }
        fLightingTime = fTime;
    }

    public float GetUpgradeFishProbability()
    {
        float groundType = 0.0f;
        if( GUIWaterDepth.shared != null && GUIWaterDepth.shared.currentWaterDepth == StageManager.shared.activeWaterDepth ) {
            groundType = 2f;
        }

        float lureDepth = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
        float selectedDepth = (lureDepth / 15f) * 0.5f;

        float anglerType = anglerData.upgradeGrade;  // 낚시꾼 캐릭터별 업그레이드 확률

        float luckySetRate = 0f; // 킨의 10%를 제출;
        bool bLuckySet = false;

        if( GUICastingGauge.shared.IsExpectPower() ) {
            if( GUICastingGauge.shared.accSetLevel == 0 ) {
                luckySetRate = 5f; // 낚시꾼의 럭키세트보다는 강력..
                bLuckySet = true;
            }
            else if( GUICastingGauge.shared.accSetLevel == 1 ) {
                luckySetRate = 1.0f;
            }
        }

        BF2Stage_Cell cellManager = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
        BF2Stage_Cell_Info cell = cellManager.GetCellInfoFromScreenPos(BF2Screen.FlipY(WellMadeFishingGut.shared.vLure));

        float sameAreaCenterCell = 0;
        if( cell != null ) {
            cell = cell.GetFishGroupAreaCenterCell(true);
        }

        if( cell != null && bLuckySet == true ) {
            sameAreaCenterCell = 5f;
        }

        float feverAdd = 0.0f;
        if( IsFeverTime() ) {
            feverAdd = 10.0f;
        }

        float upgradeMastery = StageInvenItem.shared.GetTableEquipFeatureMerge().UpgradeMastery;
        float finalStage = 0.0f;
        if( StageManager.bTournamentMode ) {
            finalStage = 20.0f;
        }

        float simulation = 0.0f;
        if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION ) {
            simulation = 10f;
        }

        float probabilityOfWinning = groundType + selectedDepth + anglerType + luckySetRate + sameAreaCenterCell + feverAdd + upgradeMastery + finalStage + simulation;

        if( isLowStamina() ) {
            probabilityOfWinning *= 0.5f;
        }

        return probabilityOfWinning;
    }

    public float GetGoldenFishProbability()
    {
        float stayNormalProb = 0;
        if( StageManager.bTournamentMode ) {
            stayNormalProb = 10;
        }
        else {
            stayNormalProb = 0.5f; // 낚시대 보유수에 상관없이 동일한 확률을 가진다.
        }

        float lureDepth = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
        float selectedDepth = (lureDepth / 15f) * 0.1f;

        float feverAdd = 0.0f;
        if( IsFeverTime() ) {
            feverAdd = 1.0f;
        }

        float luckySetRate = 0.0f; // 킨의 10%를 제출;
        bool bLuckySet = false;

        if( GUICastingGauge.shared.IsExpectPower() ) {
            if( GUICastingGauge.shared.accSetLevel == 0 ) {
                luckySetRate = 1.0f;
                bLuckySet = true;
            }
        }

        BF2Stage_Cell cellManager = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
        BF2Stage_Cell_Info cell = cellManager.GetCellInfoFromScreenPos(BF2Screen.FlipY(WellMadeFishingGut.shared.vLure));
        if( cell != null ) {
            cell = cell.GetFishGroupAreaCenterCell(true);
        }

        float sameAreaCenterCell = 0;
        if( cell != null && bLuckySet == true ) {
            sameAreaCenterCell = 1f;

            if( cell.bGoldenFish ) {
                sameAreaCenterCell += 5f; // 특정 에리어 센터의 경우 황금붕어에 대한 장착아이템 효과 없음.
            }
        }

        float jacketEquipGoldenFish = StageInvenItem.shared.GetTableEquipFeatureMerge().GoldenFish;

        float simulation = 0.0f;
        if( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION ) {
            simulation = 5f;
        }

        float result = stayNormalProb + selectedDepth + feverAdd + luckySetRate + sameAreaCenterCell + jacketEquipGoldenFish + simulation;

        if( isLowStamina() ) {
            result *= 0.5f;
        }

        return result;
    }
	
    private void BossFishNotice()
	{
		GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD, 409020030u ,true);
	}
  
}

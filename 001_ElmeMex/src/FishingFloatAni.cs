/*
 * Runs the fishing float through its throw, landing, waiting, nibble, bite and hook, and picks the
 * biting fish with its grade, size and treasure box. Outside callers start each phase with
 * SetThrow, SetCastingDrop and OccurHooking. FixedPlay advances a three-step state machine every
 * tick: WAITING makes timed nibble rolls, NIBBLE either bites or falls back, and BITE counts down
 * the hooking window. PlayEndDelegate reacts when the float's own animation or the drop effect
 * ends, and it chains the follow-up animations by index. Shared singletons such as
 * WellMadeFishingGut (which holds the lure position), GUIFloatCamera, ProAngler and StageManager
 * are read and written throughout.
 */
using UnityEngine;

public class FishingFloatAni : AnimationPlay
{
	/// <summary>
	/// Decides how FixedPlay moves the lure while the treasure animation is active. NONE leaves the
	/// lure alone, FOLLOWING pins it to the animation's collision box, and RETURN pulls it back
	/// toward the casting point.
	/// </summary>
	private enum enTREASURE_HUNTER_FLOAT
	{
		NONE = 0,
		FOLLOWING,
		RETURN,
	}
	
    /// <summary>
    /// Splash effect that plays when the float lands and again when a bite starts. Its end is
    /// routed to PlayEndDelegate.
    /// </summary>
    public AnimationPlay aniFloatDropEff;

    /// <summary>
    /// Extra rotation in degrees applied while throw animation 13 plays. UpdateTRS steps it by 10
    /// and reverses direction once its magnitude passes 30, so the float sweeps between -40 and 40.
    /// </summary>
    public float thorwWaveAngle = 0;
    /// <summary>
    /// Sign of each 10-degree sway step. SetThrow resets it to 1.
    /// </summary>
    public float throwWaveDir = 1;

    /// <summary>
    /// Assigned in Awake. OnDestroy clears it unless the application is quitting.
    /// </summary>
    public static FishingFloatAni shared = null;

    /// <summary>
    /// Seconds accumulated in WAITING since the last nibble roll. It is reset each time a roll is
    /// made.
    /// </summary>
    public float fWaitingNibble = 0;
	public float fWaitingStepChange = 0;
	/// <summary>
	/// Seconds spent in BITE. FixedPlay_3Step compares it with the hooking window.
	/// </summary>
	public float fStep3Time = 0;

    /// <summary>
    /// Nonzero after a failed nibble roll, and this forces the next roll to succeed. As a result,
    /// two rolls in a row never both fail.
    /// </summary>
    public int Step1FailedCount = 0;
	
	/// <summary>
	/// When true, NIBBLE goes to BITE without waiting for the nibble animation and without the
	/// step-change roll. It is taken from the fish's bKeyFish flag, or set by a successful
	/// ImmediateBite roll.
	/// </summary>
	public bool bDirect3Step = false;
	
	/// <summary>
	/// FixedPlay dispatches on WAITING, NIBBLE and BITE. OccurHooking can hook only in NIBBLE or
	/// BITE.
	/// </summary>
	public enFISHING_FLOAT_STATE state = enFISHING_FLOAT_STATE.WAITING;
    public BF2TableElementFish tableBiteFish;

    /// <summary>
    /// Chosen in SetNibble and read by OccurHooking to pick the treasure animation. NONE means no
    /// box.
    /// </summary>
    public enTREASURE_BOX_TYPE treasureBoxType = enTREASURE_BOX_TYPE.NONE;
    public AnimationPlay aniTreasure;
	
	public enFISH_GRADE gradeFish = enFISH_GRADE.SMALL;
	public float fFishLength = 0;
	public float fFishWeight = 0;
	
	/// <summary>
	/// FixedPlay_1Step sets this to the fish-group center cell, which may be null. SetNibble then
	/// overwrites it with the cell directly under the lure, and OccurHooking lowers that cell's
	/// fish-group activation count.
	/// </summary>
	public BF2Stage_Cell_Info cellInfoNibble;
	/// <summary>
	/// True when FixedPlay_1Step found a fish-group center cell. It shortens the nibble period by 2
	/// seconds and adds 30 to the nibble chance.
	/// </summary>
	public bool bFishGroupNibble = false;
	
	/// <summary>
	/// Set by SetThrow and cleared the first time the drop effect ends outside BITE. This limits
	/// the GOOD message and the bonus effect to one per throw.
	/// </summary>
	public bool bNeedBonusGoodPoint = false;

	private enTREASURE_HUNTER_FLOAT nTreasureHunterFloat = enTREASURE_HUNTER_FLOAT.NONE;
	
    /// <summary>
    /// Registers the singleton before base.Awake runs. StageManager.shared and the current BF2Stage
    /// map must already exist, because both are read here.
    /// </summary>
    protected override void Awake()
    {
        shared = this;
        base.Awake();

        bAlwaysChildPlay = true;
        playEndDelegate = PlayEndDelegate;

        // LONGCAST uses a different drop effect. Every other mode uses the regular float-drop
        // animation.
        if (StageManager.shared.minigameType != enMINIGAME_TYPE.LONGCAST)
        {
            aniFloatDropEff = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.EFFECT + "UI_INGAME_FLOAT_DROP.ANI");
        }
        else
        {
            aniFloatDropEff = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.MINIGAME + "MINI_TOBY.ANI", 28);
        }

        // The treasure animation lives on the stage map's C layer and stays hidden until
        // OccurHooking finds a treasure box.
        aniTreasure = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD + "MINI_BONUS.ANI");
        aniTreasure.gameObject.SetActive(false);
        aniTreasure.SetScale(3.0f);
        BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.C, aniTreasure);

        aniFloatDropEff.SetScale(2.0f);
        aniFloatDropEff.gameObject.SetActive(false);
        // Sends the drop effect's end to the same handler as the float's own end; PlayEndDelegate
        // tells the two apart by comparing obj.
        aniFloatDropEff.playEndDelegate = PlayEndDelegate;
    }

    private void PlayEndDelegate(PlayObjectBase obj)
    {
        // Any end callback that arrives while the float is hidden is ignored.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (obj == aniFloatDropEff)
        {
            aniFloatDropEff.gameObject.SetActive(false);

            // In CASTING and TREASURE modes the effect is only hidden. All other modes continue
            // with the message and camera handling below.
            if (StageManager.shared.minigameType != enMINIGAME_TYPE.CASTING && StageManager.shared.minigameType != enMINIGAME_TYPE.TREASURE)
            {
                // During BITE this splash comes from SetBite, so the GOOD message and the bonus
                // are skipped and only the float camera is shown.
                if (state != enFISHING_FLOAT_STATE.BITE)
                {
                    bEndAnimation = false;

                    if (bNeedBonusGoodPoint == true)
                    {
                        bNeedBonusGoodPoint = false;

                        // The message ID depends on whether the angler is low on stamina.
                        if (ProAngler.shared.isLowStamina() == true)
                        {
                            GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD_LONG, 401020105);
                        }
                        else
                        {
                            GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.CUSTUM_MESSAGE_GOOD_LONG, 401020100);
                        }

                        // The bonus amount depends on accSetLevel: 300 at level 0, 50 at level 1
                        // and none at other levels. The effect is placed at the lure position
                        // converted to screen space through the C layer's matrix.
                        if (GUICastingGauge.shared.IsExpectPower() == true)
                        {
                            BF2Stage_Map_Layer stageLayer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
                            Vector2 scrPos = stageLayer.stageTransform.aniMatrix.MultiplyVector2(WellMadeFishingGut.shared.vLure);

                            if (GUICastingGauge.shared.accSetLevel == 0)
                            {
                                if (GUIStageSinglePoint.shared != null)
                                {
                                    GUIStageSinglePoint.shared.CreateBigBonusEffect(300, scrPos);
                                }
                            }
                            else if (GUICastingGauge.shared.accSetLevel == 1)
                            {
                                if (GUIStageSinglePoint.shared != null)
                                {
                                    GUIStageSinglePoint.shared.CreateBigBonusEffect(50, scrPos);
                                }
                            }
                        }

                        EffectCastingTarget.shared.CastingTargetOff();
                    }
                }
                // view GUI
                GUIFloatCamera.shared.Show();
            }
        }
        else if (obj == this)
        {
            // The float's own animation ended. In LONGCAST, the landing animation 30 started by
            // SetCastingDrop hands over to 29, which loops without limit (max loop 0).
            if (StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST)
            {
                if (CurrAniIdx == 30)
                {
                    SetAnimation(29);
                    bEndAnimation = false;
                    SetMaxLoopCnt(0);
                }
            }
            else
            {
                // When landing animation 12 ends, all step timers and the failure counter are
                // cleared and waiting loop 8 starts, which puts the float in WAITING.
                if (CurrAniIdx == 12)
                {
                    Step1FailedCount = 0;
                    fWaitingNibble = 0;
                    fWaitingStepChange = 0;
                    fStep3Time = 0;

                    SetAnimation(8);
                    bEndAnimation = false;
                    SetMaxLoopCnt(0);

                    state = enFISHING_FLOAT_STATE.WAITING;
                }
                else if (CurrAniIdx == 11 || CurrAniIdx == 10)
                {
                    // Bite animations 10 (small fish) and 11 (big fish) from SetBite are followed
                    // by animation 12.
                    SetAnimation(12);
                    bEndAnimation = true;
                }
            }
        }
    }

    /// <summary>
    /// Begins a throw by showing the float in its flying animation and entering THROW.
    /// SetCastingDrop is expected to follow when the lure lands.
    /// </summary>
    public void SetThrow()
    {
        bNeedBonusGoodPoint = true;
        
        if (StageManager.shared.minigameType != enMINIGAME_TYPE.LONGCAST)
        {
            SetAnimation(13);
        }
        else
        {
            SetAnimation(28);
        }

        gameObject.SetActive(true);

        // Places the float at the lure and rotates it with the line angle. The sway applies only
        // because CurrAniIdx is now 13.
        UpdateTRS(true);

        SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

        thorwWaveAngle = 0;
        throwWaveDir = 1;

        state = enFISHING_FLOAT_STATE.THROW;
    }

    /// <summary>
    /// Handles the landing. Outside CASTING, the float switches to a one-shot landing animation and
    /// is drawn unrotated. In CASTING mode only the splash plays and the float keeps its current
    /// animation.
    /// </summary>
    public void SetCastingDrop()
    {
        if (StageManager.shared.minigameType != enMINIGAME_TYPE.LONGCAST)
        {
            if (StageManager.shared.minigameType != enMINIGAME_TYPE.CASTING)
            {
                UpdateTRS(false);

                SetAnimation(12);
                // Removes this object's entry from PlayObjectRoot.dicPlayEndDelegate before the
                // one-shot animation restarts.
                PlayObjectRoot.dicPlayEndDelegate.Remove(this);

                bEndAnimation = true;
                SetMaxLoopCnt(1);
                UpdateAnimationRecursively();
            }

            // The splash plays once. When it ends, PlayEndDelegate hides it and shows the float
            // camera.
            aniFloatDropEff.gameObject.SetActive(true);
            aniFloatDropEff.SetAnimation(0);
            aniFloatDropEff.bEndAnimation = false;
            aniFloatDropEff.SetMaxLoopCnt(1);
        }
        else
        {
            UpdateTRS(false);

            SetAnimation(30);
            PlayObjectRoot.dicPlayEndDelegate.Remove(this);

            bEndAnimation = false;
            SetMaxLoopCnt(1);
            UpdateAnimationRecursively();
        }
    }
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Places the float at the lure. Its scale comes from the y component of the casting power, as
	/// (1 - y*1.75)*0.5, or with a factor of 0.8 in LONGCAST. For example, y = 0.2 gives 0.65*0.5 =
	/// 0.325, or 0.52 in LONGCAST.
	/// </summary>
	private void UpdateTRS(bool bNeedRotate)
	{
        Vector2 powerVec = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);

        float power = (1.0f - powerVec.y * 1.75f) * 0.5f;

        if (StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST)
        {
            power = (1.0f - powerVec.y * 1.75f) * 0.8f;
        }

		if (bNeedRotate == true)
		{
            if (CurrAniIdx == 13)
            {
                // The angle used is the current sway, which is stepped after use. Successive calls
                // therefore use 0, 10, 20, 30, 40, then 30 down to -40, and back again.
                SetTRS(WellMadeFishingGut.shared.vLure, -90 - WellMadeFishingGut.shared.fAngle + thorwWaveAngle, new Vector2(power, power));

                thorwWaveAngle += 10.0f * throwWaveDir;

                if (Mathf.Abs(thorwWaveAngle) > 30)
                {
                    throwWaveDir *= -1;
                }
            }
            else
            {
                SetTRS(WellMadeFishingGut.shared.vLure, -90 - WellMadeFishingGut.shared.fAngle, new Vector2(power, power));
            }
		}
		else
		{
            // A landed float is drawn with no rotation.
            SetTRS(WellMadeFishingGut.shared.vLure, 0, new Vector2(power, power));
		}
	}

    // 입질처리 
	private void SetNibbleAni()
	{
        // There is an even chance between nibble variant 14 (camera animation 5) and variant 15
        // (camera animation 6). Each plays once, and its end lets FixedPlay_2Step continue.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            GUIFloatCamera.shared.aniFloat.SetAnimation(5);

            SetAnimation(14);
            bEndAnimation = false;
            SetMaxLoopCnt(1);

        }
        else
        {
            GUIFloatCamera.shared.aniFloat.SetAnimation(6);

            SetAnimation(15);
            bEndAnimation = false;
            SetMaxLoopCnt(1);
        }
	}

	/// <summary>
	/// Picks the biting fish together with its grade, size, direct-bite flag and treasure box, then
	/// enters NIBBLE. If the table has no fish for the chosen ID, the animations and the state stay
	/// as they were.
	/// </summary>
	public void SetNibble()
	{
		BF2Stage_Cell cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
        cellInfoNibble = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(WellMadeFishingGut.shared.vLure));

		bool		   bWaterDepth = false;
		// Depth matches when the depth shown by the UI equals the stage's active depth. The match
		// is passed to the cell's random fish pick.
		if (GUIWaterDepth.shared != null && GUIWaterDepth.shared.currentWaterDepth == StageManager.shared.activeWaterDepth)
			bWaterDepth = true;
		
        uint biteFishUIID = 0;

        // Two specific stages force a fixed fish once the continuous success count reaches 3. All
        // other cases draw a fish from the cell.
        if(StageManager.shared.tableStage.UIID == 301010090 && UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount >= 3)
        {
            biteFishUIID = 201010440;
        }
        else if (StageManager.shared.tableStage.UIID == 301010091 && UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount >= 3)
        {
            biteFishUIID = 201010430;
        }
        else
        {
            biteFishUIID = cellInfoNibble.GetBiteFishRandom(bWaterDepth);

            // This holds when the ID modulo 1,000,000 falls between 10000 and 19999. A percent
            // roll against the golden-fish probability then upgrades to the ID plus 10000, but
            // only if the table has that element.
            if ((biteFishUIID % 1000000) / 10000 == 1)
            {
                if ((ProAngler.shared.GetGoldenFishProbability() >= UnityEngine.Random.Range(0.0f, 100.0f)) && (BF2Table.shared.GetElement_FISH(biteFishUIID + 10000) != null))
                {
                    biteFishUIID += 10000;
                }
            }
        }
		
		BF2TableElementFish biteFish = BF2Table.shared.GetElement_FISH(biteFishUIID);
		if (biteFish != null)
		{
            // animation set
            SetAnimation(9);
            bEndAnimation = false;
            SetMaxLoopCnt(0);

            // view float
            GUIFloatCamera.shared.aniFloat.SetAnimation(1);
            GUIFloatCamera.shared.aniFloat.bEndAnimation = false;
            GUIFloatCamera.shared.aniFloat.SetMaxLoopCnt(0);

			tableBiteFish = biteFish;
			
			UserFishCatchInfo catchInfo = UserFishRecord.shared.FishRecord.GetFishCatchInfo(tableBiteFish.UIID);
			
			enFISH_MASTERY myMastery = catchInfo.GetMastery();

			// Multiplay ignores the player's own mastery and uses the league instead: AMA gives
			// ADEPT, PRO gives EXPERT, and anything else gives MASTER. Tournament mode raises
			// mastery by one level, capped at 3.
			if (MultiplayData.shared.MultiplayActive == true)
			{
				if(UserProfileInfo.shared.lastPlayedLeague == enMULTI_LEAGUE.AMA)
				{
					myMastery = enFISH_MASTERY.ADEPT;
				}
				else if(UserProfileInfo.shared.lastPlayedLeague == enMULTI_LEAGUE.PRO)
				{
					myMastery = enFISH_MASTERY.EXPERT;
				}
				else
				{
					myMastery = enFISH_MASTERY.MASTER;
				}
			}
            else if (StageManager.bTournamentMode)
            {
                int masteryLevel = (int)myMastery;
                ++masteryLevel;
                if (masteryLevel >= 4)
                    masteryLevel = 3;

                myMastery = (enFISH_MASTERY)masteryLevel;
            }

			FishProByGrade proByGrade = FishProbabiltyInfo.shared.GetFishNibbleProbability(StageManager.shared.playMode, myMastery);
			
			gradeFish = proByGrade.GetRandomGrade();
			
			// The probability is truncated to an int before the comparison, so 39.9 does not reach
			// the 40 threshold.
			int nUpgradeFishProbability = (int)ProAngler.shared.GetUpgradeFishProbability();
			
			int nUpgradeFishCount = 0;

            if (nUpgradeFishProbability >= 40)
            {
                nUpgradeFishCount = 1;
            }
			
			if (MultiplayData.shared.MultiplayActive == true)
			{
				if (StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.HELP_BIGFISH) == true)
				{
					++nUpgradeFishCount;
				}
			}
			
			if (nUpgradeFishCount >= 3)
			{
				nUpgradeFishCount = 3;
			}
			
			// The upgrade count is capped at 3 and the resulting grade at 4. For example, a rolled
			// grade of 3 plus 2 upgrades gives 5, which is clamped to 4.
			int nCurrentGrade = (int)gradeFish + nUpgradeFishCount;
			
			if (nCurrentGrade >= 4)
			{
				nCurrentGrade = 4;
			}
			
			gradeFish = (enFISH_GRADE)nCurrentGrade;
			
			// While the stage with this ID has never been cleared, BIG and higher grades become
			// MEDIUM and all others become SMALL. Tutorial mode then forces SMALL.
			UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(301010010);
			if (stageInfo.clearCount == 0)
			{
				//1스테이지 소,중형만 출현
				if (gradeFish >= enFISH_GRADE.BIG)
				{
					gradeFish = enFISH_GRADE.MEDIUM;
				}
				else
				{
					gradeFish = enFISH_GRADE.SMALL;
				}
			}
			
			if (StageManager.shared.bTutorialMode == true)
			{
				gradeFish = enFISH_GRADE.SMALL;
			}
			
			// Weight and length are drawn from the grade's range, using the player's catch count
			// for this fish.
			fFishWeight = biteFish.GetWeight((int)gradeFish).GetfRandom(gradeFish, catchInfo.catchCount);
			fFishLength = biteFish.GetLength((int)gradeFish).GetfRandom(gradeFish, catchInfo.catchCount);
			
			// 미끼감아서 들어오는 애니메이션 출력.
			SetNibbleAni();

            ProAngler.shared.SetState(enANGLER_ACTION_STATE.NIBBLE);
			
			state = enFISHING_FLOAT_STATE.NIBBLE;
			
			//고수낚시법 스킬 적용확률
			bDirect3Step = biteFish.bKeyFish;
			
			// The ImmediateBite equipment percent is capped at 100. A positive value is rolled
			// against 0 to 100 and may force a direct bite.
			float fImmediateBiteProbability = 0;
			
			fImmediateBiteProbability += StageInvenItem.shared.GetTableEquipFeatureMerge().ImmediateBite;

			if (fImmediateBiteProbability >= 100)
				fImmediateBiteProbability = 100;
			
			if (fImmediateBiteProbability > 0 && fImmediateBiteProbability > UnityEngine.Random.Range(0.0f, 100.0f))
			{
				bDirect3Step = true;
			}

            // The treasure box is reset on every nibble and can be chosen only outside multiplay
            // and tutorial.
            treasureBoxType = enTREASURE_BOX_TYPE.NONE;
            if ((MultiplayData.shared.MultiplayActive == false) && (StageManager.shared.bTutorialMode == false))
            {
                // In this data element, entry 0 is the base percent, entry 1 is the BROWN share
                // and entry 2 is the GRAY share. The rest of 100 goes to WHITE.
                BF2TableElementData element = BF2Table.shared.GetElement_DATA(603000030);
                int treasureActiveProb = (element.datas[0] as TableElementDataInt).iValue;

                // 특기에 의한 보물상자 발생 확률 증가
                treasureActiveProb += (int)StageInvenItem.shared.GetTableEquipFeatureMerge().Treasure;

                // 셋째 물고기를 만날 경우 어두운 트레져 박스로 변경
                if (UserFishRecord.shared.FishRecord.GetCatchTotalCount() == 2)
                {
                    // A total catch count of exactly 2 forces BROWN without any roll.
                    treasureBoxType = enTREASURE_BOX_TYPE.BROWN;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) < treasureActiveProb)
                    {
                        // The shares form cumulative bands. For example, with shares 50 and 30, a
                        // roll of 65 leaves 15 after the subtraction, which is below 30, so the
                        // box is GRAY.
                        int typeProb = UnityEngine.Random.Range(0, 100);
                        if (typeProb < (element.datas[1] as TableElementDataInt).iValue)
                        {
                            treasureBoxType = enTREASURE_BOX_TYPE.BROWN;
                        }
                        else
                        {
                            typeProb -= (element.datas[1] as TableElementDataInt).iValue;
                            if (typeProb < (element.datas[2] as TableElementDataInt).iValue)
                            {
                                treasureBoxType = enTREASURE_BOX_TYPE.GRAY;
                            }
                            else
                            {
                                treasureBoxType = enTREASURE_BOX_TYPE.WHITE;
                            }
                        }
                    }
                }

                if (treasureBoxType != enTREASURE_BOX_TYPE.NONE)
                {
                    // The treasure animation is placed at the lure with the same non-LONGCAST
                    // scale formula that UpdateTRS uses.
                    Vector2 powerVec = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);

                    float power = (1.0f - powerVec.y * 1.75f) * 0.5f;

                    aniTreasure.SetTRS(WellMadeFishingGut.shared.vLure, 0, new Vector2(power, power));
                }
            }
		}
	}

	/// <summary>
	/// Enters BITE, playing the big-fish or small-fish bite animations on the float, the camera
	/// float and the water. The float, the line and the angler all switch to BITE together.
	/// </summary>
	public void SetBite()
	{
		// The gauge starts at 0, and FixedPlay_3Step raises it toward 5.
		GUIFloatCamera.shared.SetGauge(0);
		
		if (FishGrade.isBigFish(gradeFish) == true)
		{
			GUIFloatCamera.shared.aniFloat.SetAnimation(3);
		
			GUIFloatCamera.shared.aniWater.SetAnimation(1);
			GUIFloatCamera.shared.aniWater.gameObject.SetActive(true);
			GUIFloatCamera.shared.aniWater.bEndAnimation = false;
			GUIFloatCamera.shared.aniWater.SetMaxLoopCnt(1);
			
			SetAnimation(11);
		}
		else
		{
			GUIFloatCamera.shared.aniFloat.SetAnimation(2);
		
			GUIFloatCamera.shared.aniWater.SetAnimation(0);
			GUIFloatCamera.shared.aniWater.gameObject.SetActive(true);
			GUIFloatCamera.shared.aniWater.bEndAnimation = false;
			GUIFloatCamera.shared.aniWater.SetMaxLoopCnt(1);
			
			SetAnimation(10);
		}
		
		GUIFloatCamera.shared.aniFloat.bEndAnimation = false;
		GUIFloatCamera.shared.aniFloat.SetMaxLoopCnt(1);
		
		bEndAnimation = false;
		SetMaxLoopCnt(1);

        aniFloatDropEff.gameObject.SetActive(true);
        aniFloatDropEff.SetAnimation(0);
        aniFloatDropEff.bEndAnimation = false;
        aniFloatDropEff.SetMaxLoopCnt(1);

        // From here OccurHooking always succeeds, and FixedPlay_3Step starts counting the hooking
        // window.
        state = enFISHING_FLOAT_STATE.BITE;
        WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.BITE);

        ProAngler.shared.SetState(enANGLER_ACTION_STATE.BITE);

        GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.HOOK_IT);
    }
	
	/// <summary>
	/// Runs the WAITING tick. It works out the nibble period and, each time the wait reaches that
	/// period, rolls for a nibble.
	/// </summary>
	private void FixedPlay_1Step()
	{
        BF2Stage_Cell cell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
        cellInfoNibble = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(WellMadeFishingGut.shared.vLure)).GetFishGroupAreaCenterCell(true);

        fWaitingNibble += Time.deltaTime;
		
		float nibblePeriod = FishProbabiltyInfo.shared.nibblePeriod;

        // The stage level is (UIID % 10000) / 10. For example, a remainder of 45 gives level 4 and
        // a 4-second period. Levels outside 1 to 6 keep the period from FishProbabiltyInfo.
        int stageLevel = (int)((StageManager.shared.tableStage.UIID % 10000) / 10);
		if (stageLevel == 1 || stageLevel == 2 || stageLevel == 3)
		{
			nibblePeriod = 2.0f;
		}
		else if (stageLevel == 4 || stageLevel == 5 || stageLevel == 6)
		{
			nibblePeriod = 4.0f;
		}
		
		bFishGroupNibble = (cellInfoNibble != null);

        //폅지역 입질주기 감소
        if (bFishGroupNibble == true)
        {
            nibblePeriod -= 2f;
        }
        
        // The equipment NibbleTime is taken off the nibble period, before the 1 second
        // floor below.
        nibblePeriod -= StageInvenItem.shared.GetTableEquipFeatureMerge().NibbleTime;

		if (GUIWaterDepth.shared != null && GUIWaterDepth.shared.currentWaterDepth == StageManager.shared.activeWaterDepth)
			nibblePeriod -= 2;
		
		// The 1-second floor comes before the multiplay and fever overrides, so those overrides
		// can set the period to 0, which makes every tick roll. For example, level 5 gives 4
		// seconds, the fish group makes it 2, a NibbleTime of 0.5 makes it 1.5, and a depth match
		// gives -0.5, which is floored to 1.
		if (nibblePeriod <= 1.0f)
			nibblePeriod = 1.0f; // 최소 1초
			
		if (MultiplayData.shared.MultiplayActive == true)
		{
			if (StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.HELP_GROUNDBAIT) == true)
			{
				nibblePeriod = 0;
			}
		}

		if (ProAngler.shared.IsFeverTime() == true)
		{
			nibblePeriod = 0;
		}
		
		if (fWaitingNibble >= nibblePeriod)
		{
			fWaitingNibble = 0;

			float cellNibbleProb = 0;
			
			// The cell's nibble chances are indexed by play mode, and ONE_TOUCH reads index 0.
			if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			{
				cellNibbleProb = cell.nibble[0];
			}
			else
			{
				cellNibbleProb = cell.nibble[(int)StageManager.shared.playMode];
			}
			
			float fDITP = 0; //fishDensity/terrainType/grassArea/waterDepth/nibble/
			
			if (bFishGroupNibble == true)
			{
				fDITP += 30.0f;
			}

            // 피버타임 추가 확률
            if (ProAngler.shared.IsFeverTime() == true)
            {
                fDITP += 30.0f;
            }
			
			float fTotalNibbleProb = cellNibbleProb + fDITP;
			
			// The roll is a percent. Cell chance 20 plus 30 in a fish group gives a 50 percent
			// chance. A previous failure forces success.
			if (UnityEngine.Random.Range(0.0f, 100.0f) < fTotalNibbleProb || Step1FailedCount > 0)
			{
				Step1FailedCount = 0;
				
					SetNibble();
			}
			else
            {
				Step1FailedCount++;
			}
		}
	}

    /// <summary>
    /// Returns from NIBBLE to WAITING by resetting the camera float, the failure counter and the
    /// float's waiting loop, and puts the angler back to WAITING_BITE.
    /// </summary>
    public void _2To1Step()
	{
        // view none..
        GUIFloatCamera.shared.aniFloat.SetAnimation(0);
        GUIFloatCamera.shared.aniFloat.bEndAnimation = false;
        GUIFloatCamera.shared.aniFloat.SetMaxLoopCnt(0);

		Step1FailedCount = 0;

		// 초기화
		SetAnimation(8);
		SetMaxLoopCnt(0);

        ProAngler.shared.SetState(enANGLER_ACTION_STATE.WAITING_BITE);
		
		state = enFISHING_FLOAT_STATE.WAITING;
	}
	
	/// <summary>
	/// Runs the NIBBLE tick. It waits until the one-shot nibble animation has ended, or moves on at
	/// once when bDirect3Step is set.
	/// </summary>
	private void FixedPlay_2Step()
	{
		fWaitingStepChange += Time.deltaTime;
		
		if (bEndAnimation == true || bDirect3Step == true)
		{
			fWaitingStepChange = 0;
			
			// A result of -1 from GetRandomStepChange goes back to waiting, and any other result
			// bites. When bDirect3Step is set, the float always bites.
			if (FishProbabiltyInfo.shared.GetRandomStepChange(StageManager.shared.playMode, gradeFish) == -1 && bDirect3Step == false)
			{
				_2To1Step();
			}
			else
			{
				SetBite();
			}
		}
	}

	/// <summary>
	/// Runs the BITE tick, counting the hooking window and filling the camera gauge from 0 to 5.
	/// </summary>
	private void FixedPlay_3Step()
	{
		if (state != enFISHING_FLOAT_STATE.BITE)
			return;

		fStep3Time += Time.deltaTime;
		
		float abtTime = FishProbabiltyInfo.shared.GetStep3Time(StageManager.shared.playMode, gradeFish);
		
		// HookingTime from equipment lengthens the window.
		abtTime += StageInvenItem.shared.GetTableEquipFeatureMerge().HookingTime;
		
		// The window is split into five gauge units. For example, a 10-second window with 4
		// seconds elapsed gives a ratio of 2, so the gauge shows 2.
		float ratio = fStep3Time / (abtTime / 5.0f);
		
		GUIFloatCamera.shared.SetGauge((int)ratio);

		// When the window runs out, the fish is lost: the camera plays its miss animation, the
		// gauge is full and the angler goes to MISSING.
		if (fStep3Time >= abtTime)
		{
			fStep3Time = 0;
			
			// lose
			bEndAnimation = false;

			GUIFloatCamera.shared.aniFloat.SetAnimation(4);
			GUIFloatCamera.shared.aniFloat.gameObject.SetActive(true);
			GUIFloatCamera.shared.aniFloat.bEndAnimation = false;
			GUIFloatCamera.shared.aniFloat.SetMaxLoopCnt(1);
			
			GUIFloatCamera.shared.SetGauge(5);

            ProAngler.shared.SetState(enANGLER_ACTION_STATE.MISSING);
		}
	}
	
	/// <summary>
	/// Each tick moves the lure for the treasure animation first, then runs the step machine,
	/// repositions the float while the line moves, and finally advances the base animation.
	/// </summary>
	public override void FixedPlay()
	{
        if (aniTreasure.gameObject.activeSelf == true)
        {
            if (nTreasureHunterFloat == enTREASURE_HUNTER_FLOAT.FOLLOWING)
            {
                OrientedRect tempRect = aniTreasure.getCollisionBoxWithID(100);
                if (tempRect != null)
                {
					// The center of collision box 100 is converted from screen space to stage
					// space through the inverse map matrix.
					WellMadeFishingGut.shared.vLure = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse.MultiplyVector2(aniTreasure.getCollisionBoxWithID(100).GetCenter());
                }
            }
            else if (nTreasureHunterFloat == enTREASURE_HUNTER_FLOAT.RETURN)
            {
                // Each axis moves at most 3 units per tick toward the casting point.
                WellMadeFishingGut.shared.vLure.x = Mathf.MoveTowards(WellMadeFishingGut.shared.vLure.x, WellMadeFishingGut.shared.vCastingPoint.x, 3.0f);
                WellMadeFishingGut.shared.vLure.y = Mathf.MoveTowards(WellMadeFishingGut.shared.vLure.y, WellMadeFishingGut.shared.vCastingPoint.y, 3.0f);
            }
        }
		
		// 미끼챔 동작.
		if (ProAngler.shared.state != enANGLER_ACTION_STATE.HOOKING && StageManager.shared.bTutorialMode == false)
		{
			// The step machine is skipped while the angler is HOOKING and in tutorial mode.
			if (state == enFISHING_FLOAT_STATE.WAITING)
			{
				FixedPlay_1Step();
			}
			else if (state == enFISHING_FLOAT_STATE.NIBBLE)
			{
				FixedPlay_2Step();
			}
			else if (state == enFISHING_FLOAT_STATE.BITE)
			{
				FixedPlay_3Step();
			}
		}
		
		if (WellMadeFishingGut.shared.isMoving() == true)
		{
			UpdateTRS(true);
		}

		base.FixedPlay();
	}

	/// <summary>
	/// Hides the float and switches the angler to FISHING. This runs after a hook with no treasure,
	/// or when the treasure animation ends.
	/// </summary>
	private void SetFishingMode()
	{
		Hide();
		ProAngler.shared.SetState(enANGLER_ACTION_STATE.FISHING);
	}

    private void TreasureEvent_PlayEndDelegate(PlayObjectBase obj)
    {
        aniTreasure.gameObject.SetActive(false);

        SetFishingMode();
    }
	
	/// <summary>
	/// Reads the custom data of the treasure animation's custom events: 1 starts FOLLOWING, 2
	/// starts RETURN, and 3 shows the exclamation on the angler and, if present, the assistant.
	/// Other event types are ignored.
	/// </summary>
	private void TreasureEvent_EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if (eventBase.GetEventType() != enANI_EVENT_TYPE.CUSTUM)
			return; 

		if ((eventBase as AnimationEventCustum).custumData1 == 1)
		{
            nTreasureHunterFloat = enTREASURE_HUNTER_FLOAT.FOLLOWING;
        }
		else if ((eventBase as AnimationEventCustum).custumData1 == 2)
		{
			nTreasureHunterFloat = enTREASURE_HUNTER_FLOAT.RETURN;
		}
		else if ((eventBase as AnimationEventCustum).custumData1 == 3)
		{
			ProAngler.shared.aniExclamation.gameObject.SetActive(true);
			ProAngler.shared.aniExclamation.bEndAnimation = false;
			// Replays the exclamation's current animation once.
			ProAngler.shared.aniExclamation.SetAnimation(ProAngler.shared.aniExclamation.CurrAniIdx);
			ProAngler.shared.aniExclamation.SetMaxLoopCnt(1);
			
			if (ProAssistant.shared != null)
			{
				ProAssistant.shared.aniExclamation.gameObject.SetActive(true);
				ProAssistant.shared.aniExclamation.bEndAnimation = false;
				ProAssistant.shared.aniExclamation.SetAnimation(ProAssistant.shared.aniExclamation.CurrAniIdx);
				ProAssistant.shared.aniExclamation.SetMaxLoopCnt(1);
			}
		}
    }
	
	/// <summary>
	/// Called when the player tries to hook, and returns whether the hook succeeded. In NIBBLE the
	/// result is a random roll by mode and grade, in BITE it always succeeds, and in any other
	/// state it fails.
	/// </summary>
	public bool OccurHooking()
	{
		bool bHooking = false;
		
		if (state == enFISHING_FLOAT_STATE.NIBBLE)
		{
			bHooking = FishProbabiltyInfo.shared.GetbRandom2StepHooking(StageManager.shared.playMode, gradeFish);

            // The step timer is reset even when the hook fails. The state stays NIBBLE.
            fWaitingStepChange = 0;
		}
		else if (state == enFISHING_FLOAT_STATE.BITE)
		{
			bHooking = true;
		}
		
		if (bHooking == true)
		{
			GUIFloatCamera.shared.Hide();
			
            if (cellInfoNibble != null)
            {
                cellInfoNibble.DecreaseFishGroupActivationCount();
            }

			bEndAnimation = true;
			
			// The treasure animation plays only outside tutorial and multiplay. BROWN uses
			// animation 2, GRAY uses 1 and WHITE uses 0. When it ends,
			// TreasureEvent_PlayEndDelegate switches to fishing mode.
			if (StageManager.shared.bTutorialMode == false && MultiplayData.shared.MultiplayActive == false)
			{
				if (treasureBoxType != enTREASURE_BOX_TYPE.NONE)
				{
					if (treasureBoxType == enTREASURE_BOX_TYPE.BROWN)
					{
						aniTreasure.SetAnimation(2);
					}
					else if (treasureBoxType == enTREASURE_BOX_TYPE.GRAY)
					{
						aniTreasure.SetAnimation(1);
					}
					else
					{
						aniTreasure.SetAnimation(0);
					}

					aniTreasure.gameObject.SetActive(true);
					aniTreasure.bEndAnimation = false;
					aniTreasure.SetMaxLoopCnt(1);
					aniTreasure.playEndDelegate = TreasureEvent_PlayEndDelegate;
					aniTreasure.eventOccurDelegate = TreasureEvent_EventOccurDelegate;

					// The lure stays still until the animation's custom events set FOLLOWING or
					// RETURN.
					nTreasureHunterFloat = enTREASURE_HUNTER_FLOAT.NONE;
				}
				else
				{
					SetFishingMode();
				}
			}
			else
			{
				SetFishingMode();
			}

			return true;
		}
		
		return false;
	}

    protected override void OnDestroy()
    {
        // When the application is quitting, clearing the singleton and the base cleanup are both
        // skipped.
        if (BF2Global.bOnApplicationQuit == true)
        {
            return;
        }

        shared = null;
        base.OnDestroy();
    }
}

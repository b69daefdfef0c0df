/*
 * Runs the casting gauge HUD, where a needle sweeps across a bar and each tap fixes one part of
 * the cast. State moves NONE → SHOW (intro animation) → READY (set by the animation's end
 * callback) → POWER → ACC → COMPLETE, and Hide goes through HIDE back to NONE once the outro ends.
 * Positions are fractions of the bar width (0..1) that are multiplied by the pixel rectangle
 * rcEntireGauge. Each FixedUpdate recomputes the max power, the accuracy bands and the expected
 * power, then moves the needle and forces a fail or a grade when it falls back to 0. SetComplete
 * sends results to the angler's casting-prepare action, the timing effect and the casting button,
 * and GetfCastingPower exposes the chosen power.
 */
using UnityEngine;

public class GUICastingGauge : MonoBehaviour
{
    /// <summary>
    /// Read outside through State; Tap, isCastingProgress and the fill drawing in FixedUpdate all
    /// branch on it.
    /// </summary>
    private enCASTING_GAUGE_STATE state = enCASTING_GAUGE_STATE.NONE;
    public enCASTING_GAUGE_STATE State
    {
        get { return state; }
    }
    protected internal AnimationPlay aniBG;
    protected internal SpritePlay sprGauge;
    protected internal SpritePlay sprAcc1nd;
    SpritePlay sprAcc2nd;
    SpritePlay sprPowerRevision;
    protected internal AnimationPlay aniGaugeCap;
    AnimationPlay aniMaxPowerCursor;
    protected internal AnimationPlay aniGaugeExpectPower;
    AnimationPlay aniGaugeExpectAcc;
    SpritePlay sprTitle;

    PlayObjectBlink blinkAcc;
    AnimationPlay aniPerfectTimingEff;
    /// <summary>
    /// Power fixed on the power tap, as a gauge fraction; it is reset to 0 on a fresh attempt or a
    /// rejected tap, drawn as the fill once complete, and mapped to 0.01..1 by GetfCastingPower.
    /// </summary>
    public float fPowerSet;
    /// <summary>
    /// Recomputed every FixedUpdate from the current casting point; SetPower snaps to it and
    /// IsExpectPower compares against it.
    /// </summary>
    private float fExpectPowerRate;
    /// <summary>
    /// Pixel widths of the inner band (step 1) and of each of the two outer bands (step 2), laid
    /// out from the bar's left edge as step2 | step1 | step2.
    /// </summary>
    private float fAccStep1_Size;
    private float fAccStep2_Size;
    /// <summary>
    /// 0 for the inner band, 1 for either outer band, 2 for anything else; passed to the timing
    /// effect.
    /// </summary>
    public int accSetLevel;

    /// <summary>
    /// Gauge fraction that stands for zero cast power; max and expected power are mapped onto the
    /// range above it, and GetfCastingPower subtracts it back out.
    /// </summary>
    public float fGaugePowerStart = 0.05f;
    private float fAccSet = -1;
    /// <summary>
    /// Needle position from the previous step, kept so the tutorial checks can detect the needle
    /// crossing a mark between two steps.
    /// </summary>
    private float fPrevGaugePos = -1;
    /// <summary>
    /// Current needle position as a fraction of the width, clamped each step to 0..fMaxPower.
    /// </summary>
    private float fGaugePos = -1;
    /// <summary>
    /// Seconds the needle needs to cross the full width at speed 1; set by Show, then adjusted by
    /// equipment in FixedUpdate.
    /// </summary>
    private float fGaugeTime = 3;
    /// <summary>
    /// Pixel rectangle of the bar; every fraction is multiplied by its width to place sprites.
    /// </summary>
    SERect rcEntireGauge;
    private float fMaxPower = 1;
    /// <summary>
    /// +1 while the needle rises, -1 after it bounces off the max cursor or after a successful
    /// power tap.
    /// </summary>
    protected internal float fGaugeMovingDirection = 1;
    public bool bCheckedTutorial_Acc = false;
    public bool bCheckedTutorial_ExpectPower = false;
    /// <summary>
    /// Remembers whether the needle was inside a target zone on the last step, so the guide button
    /// fires only once per entry.
    /// </summary>
    bool bGuideBtnActivate;

    public static GUICastingGauge shared = null;
    void Awake() 
    {
        // Each Awake replaces the static reference, so shared points at the most recently woken
        // gauge.
        shared = this;

        // Animation index 2 is used in multiplayer and 0 otherwise, matching the intro indices
        // Show plays (Hide uses 3 and 1).
        if (MultiplayData.shared.MultiplayActive)
        {
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
                aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.HUD + "UI_INGAME_SIMUL_CASTING_GAGE.ANI", 2);
            else
                aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.HUD + "UI_INGAME_ARCADE_CASTING_GAGE.ANI", 2);
        }
        else
        {
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
                aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.HUD + "UI_INGAME_SIMUL_CASTING_GAGE.ANI", 0);
            else
                aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.HUD + "UI_INGAME_ARCADE_CASTING_GAGE.ANI", 0);
        }

        // The background's end callback moves SHOW to READY and finishes HIDE; the background
        // stays inactive until Show.
        aniBG.playEndDelegate = PlayEndDelegate;
        aniBG.bEndAnimation = true;
        aniBG.bAlwaysChildPlay = true;
        aniBG.gameObject.SetActive(false);

        // Collision box 101 of the background gives the bar rectangle that every position is
        // computed from; its bottom edge is pushed out by one.
        OrientedRect rc = aniBG.getCollisionBoxWithID(101);
        rcEntireGauge = rc.GetBoundaryRect();
        rcEntireGauge.bottom ++;

        // The fill starts at the bar's left edge with zero scale; FixedUpdate sets its pixel width
        // every step.
        sprGauge = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CAST_POWER.ISP", 0);

        sprAcc2nd = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CAST_PRECISE_2.ISP", 0);

        sprAcc1nd = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CAST_PRECISE_1.ISP", 0);
        // Blinks the inner accuracy band during the accuracy phase; its FixedUpdate is driven from
        // this class.
        blinkAcc = new PlayObjectBlink(sprAcc1nd, 0.15f, new Color(1, 1, 1, 0.2f));

        sprPowerRevision = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CAST_PRECISE_3.ISP", 0);
        sprPowerRevision.SetColor(new Color(1, 1, 1, 0.8f));

        sprGauge.SetPosition(new Vector2(rcEntireGauge.xMin, rcEntireGauge.yMin));
        sprGauge.SetScale(new Vector2(0, 0));
        aniGaugeCap = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CASTING_GAGE_OBJ.ANI", 0);


        aniGaugeCap.gameObject.SetActive(false);

        // The max-power cursor sits at the vertical centre of collision box 100, and
        // UpdateMaxPower sets its x; its text label is added only outside multiplayer.
        aniMaxPowerCursor = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CASTING_GAGE_OBJ.ANI", 4);
        aniMaxPowerCursor.bEndAnimation = true;
        aniMaxPowerCursor.SetPosition(0, aniBG.getCollisionBoxWithID(100).GetBoundaryRect().center.y);
        aniMaxPowerCursor.gameObject.SetActive(false);
        if (!MultiplayData.shared.MultiplayActive)
        {
            SETextMesh_Play text = SETextMesh_Play.CreateTextMeshPlay(aniMaxPowerCursor, 401040420u);
            text.linkTrackIndex = -1;
            text.SetCenterAlignment();
            text.SetPosition(0, -57);
        }

        aniGaugeExpectPower = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CASTING_GAGE_OBJ.ANI", 3);
        aniGaugeExpectPower.bEndAnimation = true;
        aniGaugeExpectPower.gameObject.SetActive(false);

        aniGaugeExpectAcc = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CASTING_GAGE_OBJ.ANI", 7);
        aniGaugeExpectAcc.SetMaxLoopCnt(0);
        aniGaugeExpectAcc.gameObject.SetActive(false);

        sprTitle = SpritePlay.CreateSpritePlay(aniBG, BF2FilePath.HUD + "UI_INGAME_CAST.ISP", 3);
        sprTitle.SetPosition(-235, -20);

        aniPerfectTimingEff = AnimationPlay.CreateAnimationPlay(aniBG, BF2FilePath.EFFECT + "UI_CASTING_PERFECT_TIMING.ANI", 0);
        aniPerfectTimingEff.gameObject.SetActive(false);
        // Shares PlayEndDelegate so the perfect-timing effect deactivates itself when it finishes.
        aniPerfectTimingEff.SetPosition(new Vector2(rcEntireGauge.xMin + 30, rcEntireGauge.yMax + 30));
        aniPerfectTimingEff.playEndDelegate = PlayEndDelegate;

    }

    /// <summary>
    /// Receives end callbacks from both the background and the perfect-timing effect. Any callback
    /// that arrives in SHOW moves to READY, so taps start the power phase only after the intro; in
    /// HIDE it returns to NONE and deactivates the whole gauge.
    /// </summary>
    public void PlayEndDelegate(PlayObjectBase obj)
    {
        if (obj == aniPerfectTimingEff)
        {
            aniPerfectTimingEff.gameObject.SetActive(false);
        }

        if (state == enCASTING_GAUGE_STATE.SHOW)
            state = enCASTING_GAUGE_STATE.READY;

        if (state == enCASTING_GAUGE_STATE.HIDE)
        {
            state = enCASTING_GAUGE_STATE.NONE;
            aniBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the needle and the choices for a fresh attempt; Show calls it outside tutorial mode,
    /// and FixedUpdate calls it when a tutorial needle falls back to 0.
    /// </summary>
    public void InitGaugeData()
    {
        bCheckedTutorial_ExpectPower = false;
        bCheckedTutorial_Acc = false;

        fAccSet = -1;
        fPowerSet = 0;
        fPrevGaugePos = fGaugePos = 0;
    }

    public void Show()
    {
        // A repeated Show during the intro or while waiting does nothing; any other state restarts
        // the gauge.
        if (state == enCASTING_GAUGE_STATE.SHOW || state == enCASTING_GAUGE_STATE.READY)
            return;

        aniBG.gameObject.SetActive(true);
        if (MultiplayData.shared.MultiplayActive)
            aniBG.SetAnimation(2); // MULTIPLAY
        else
            aniBG.SetAnimation(0);
        aniBG.bEndAnimation = false;
        aniBG.SetMaxLoopCnt(1);

        // The tutorial starts the needle halfway with power 0.5 and the cap visible, and keeps its
        // checked flags.
        if (StageManager.shared.bTutorialMode)
        {
            fAccSet = -1;
            fPowerSet = 0.5f;
            fPrevGaugePos = fGaugePos = 0.5f;

            aniGaugeCap.gameObject.SetActive(true);
        }
        else
        {
            InitGaugeData();

            aniGaugeCap.gameObject.SetActive(false);
        }

        if (StageManager.shared.bTutorialMode)
            fGaugeTime = 4;
        else if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING)
        {
            // Counts the table's thresholds that the minigame score has reached, stopping at the
            // first one it misses, and shortens the time by 10% for each: with a small tube and 3
            // thresholds met the time is 2.5 × 0.7 = 1.75 s.
            BF2TableElementData element = BF2Table.shared.GetElement_DATA(601000010);
            int iClearCnt = 0;
            foreach (TableElementDataRangeInt data in element.datas)
            {
                int iSecondMin = data.iMin;

                if (GUIStageMinigameCasting.shared.GetPoint() < iSecondMin)
                    break;

                iClearCnt++;
            }

            if (StageCellTouch.shared.aimTubeSize == enEFFECT_TUBE_SIZE.SMALL)
                fGaugeTime = 2.5f * (1.0f - iClearCnt * 0.1f);
            else
                fGaugeTime = 3.0f * (1.0f - iClearCnt * 0.1f);
        }
        else
        {
            // In other stages the time comes from the angler's data.
            fGaugeTime = StageManager.shared.proAngler.anglerData.GageProgressTime;

        }

        fGaugeMovingDirection = 1;

        accSetLevel = 0;
        aniGaugeExpectAcc.gameObject.SetActive(false);
        blinkAcc.End();
        sprPowerRevision.SetScalePixel(new Vector2(0, 0));
        aniPerfectTimingEff.gameObject.SetActive(false);

        aniGaugeExpectPower.SetAnimation(6);
        aniGaugeExpectPower.bEndAnimation = true;
        aniGaugeExpectPower.SetMaxLoopCnt(0);

        // Places the cursor and the bands now so they are right before the first FixedUpdate.
        UpdateMaxPower();
        UpdateAccStepSize();

        state = enCASTING_GAUGE_STATE.SHOW;

        if (GUIStageSinglePoint.shared != null)
            GUIStageSinglePoint.shared.Hide();
    }

    /// <summary>
    /// Maps the angler's max distance, read as a percentage, onto the bar above fGaugePowerStart:
    /// with a start of 0.05 and a distance of 60 the cap is 0.05 + 0.95 × 0.6 = 0.62, so the cursor
    /// sits at 62% of the width and the needle bounces there. It runs every FixedUpdate and so
    /// follows changes in the angler's value.
    /// </summary>
    void UpdateMaxPower()
    {
        fMaxPower = fGaugePowerStart + (1 - fGaugePowerStart) * (StageManager.shared.proAngler.GetfMaxDistance() / 100.0f);
        aniMaxPowerCursor.SetPosition(new Vector2(rcEntireGauge.xMin + rcEntireGauge.width * fMaxPower, aniMaxPowerCursor.GetPosition().y));

        aniMaxPowerCursor.gameObject.SetActive(true);
        aniMaxPowerCursor.UpdateAnimationRecursively();
    }
    /// <summary>
    /// In simulation the band widths come from the angler plus equipment bonuses, each floored at 5
    /// px; in other modes both are 0, which hides the bands and lowers SetPower's minimum power to
    /// 0. For example, step 1 = 20 and step 2 = 10 give an outer sprite from xMin to xMin + 40, an
    /// inner one from xMin + 10 to xMin + 30, and the marker at xMin + 20.
    /// </summary>
    void UpdateAccStepSize()
    {
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            fAccStep1_Size = StageManager.shared.proAngler.GetAccuracy_Step1();
            fAccStep2_Size = StageManager.shared.proAngler.GetAccuracy_Step2();

            fAccStep1_Size += StageInvenItem.shared.GetTableEquipFeatureMerge().ExpandAcc1Step;
            fAccStep2_Size += StageInvenItem.shared.GetTableEquipFeatureMerge().ExpandAcc2Step;

            if (fAccStep1_Size < 5.0f) fAccStep1_Size = 5.0f;
            if (fAccStep2_Size < 5.0f) fAccStep2_Size = 5.0f;
        }
        else
        {
            fAccStep1_Size = 0;
            fAccStep2_Size = 0;
        }

        sprAcc1nd.SetPosition(new Vector2(rcEntireGauge.xMin + fAccStep2_Size, rcEntireGauge.yMin));
        sprAcc1nd.SetScalePixel(new Vector2(fAccStep1_Size, rcEntireGauge.height));

        sprAcc2nd.SetPosition(new Vector2(rcEntireGauge.xMin, rcEntireGauge.yMin));
        sprAcc2nd.SetScalePixel(new Vector2(fAccStep1_Size + (fAccStep2_Size * 2), rcEntireGauge.height));

        aniGaugeExpectAcc.SetPosition(new Vector2(rcEntireGauge.xMin + fAccStep2_Size + fAccStep1_Size / 2, rcEntireGauge.yMax - 7));
    }

    /// <summary>
    /// Starts the outro, and PlayEndDelegate finishes the move to NONE when it ends. The
    /// single-point panel is shown again except in tutorials.
    /// </summary>
    public void Hide()
    {
        state = enCASTING_GAUGE_STATE.HIDE;

        if (MultiplayData.shared.MultiplayActive)
            aniBG.SetAnimation(3);
        else
            aniBG.SetAnimation(1);
        aniBG.bEndAnimation = false;
        aniGaugeExpectAcc.gameObject.SetActive(false);
        blinkAcc.End();

        if (GUIStageSinglePoint.shared != null && !StageManager.shared.bTutorialMode)
            GUIStageSinglePoint.shared.Show();
    }
    /// <summary>
    /// Handles one press and returns whether the gauge used it. A pending inventory tutorial hint
    /// from the fishing result is cleared first, whatever the state. READY starts the power phase
    /// with the cap at the bar's left edge and puts the angler into casting-prepare; POWER and ACC
    /// record the current needle position.
    /// </summary>
    public bool Tap()
    {

        if (GUIPopupFishingResult.shared != null && GUIPopupFishingResult.shared.blinkInvenTut_Character != null)
        {
            GUIPopupFishingResult.shared.blinkInvenTut_Character.End(true);
            GUIPopupFishingResult.shared.blinkInvenTut_Character = null;
            GUIPopupFishingResult.shared.aniInvenTut_Arrow.Destroy();
            GUIPopupFishingResult.shared.aniInvenTut_Arrow = null;
            ProAssistant.HideSpeech();
        }


        switch (state)
        {
            case enCASTING_GAUGE_STATE.READY:
                aniGaugeExpectAcc.gameObject.SetActive(false);
                blinkAcc.End();
                aniGaugeExpectPower.SetAnimation(6);
                aniGaugeExpectPower.bEndAnimation = false;
                // 캐스팅타겟 화살표 off
                EffectCastingTarget.shared.CastingTargetArrowOff();

                state = enCASTING_GAUGE_STATE.POWER;

                aniGaugeCap.gameObject.SetActive(true);
                aniGaugeCap.SetPosition(new Vector2(rcEntireGauge.xMin, rcEntireGauge.yMin));
                ProAngler.shared.SetState(enANGLER_ACTION_STATE.CASTING_PREPARE);
                return true;

            case enCASTING_GAUGE_STATE.POWER:
                SetPower();
                return true;

            case enCASTING_GAUGE_STATE.ACC:
                SetAcc();
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Grades the needle against the bands and snaps it inside the band it hit. fPadding is half
    /// the cap sprite's width less one, so the snapped cap stays within the band. With step 2 = 10,
    /// step 1 = 20 and a padding of 3.5: a gap of 24 px falls in 10..30, stays at 24 and gets level
    /// 0; 11 px also gets level 0 but moves to 13.5; 35 px gets level 1; 45 px gets level 2.
    /// </summary>
    void SetAcc()
    {
        state = enCASTING_GAUGE_STATE.COMPLETE;

        float fGap = fGaugePos * rcEntireGauge.width;

        float fPadding = (aniGaugeCap.GetAniTrackSpritePlay(1).GetCurrSprWidth() / 2 - 1);

        // A gap of exactly 0, as when FixedUpdate forces a grade at the left edge, fails every
        // test in simulation because the bands are at least 5 px, and gets level 2.
        if (0 < fGap && fGap < fAccStep2_Size)
        {
            if (fGap < fPadding)
                fGap = fPadding;
            else if (fGap > fAccStep2_Size - fPadding)
                fGap = fAccStep2_Size - fPadding;
            accSetLevel = 1;
        }
        else if (CheckGaugePosInAcc1Step())
        {
            if (fGap < fAccStep2_Size + fPadding)
                fGap = fAccStep2_Size + fPadding;
            else if (fGap > fAccStep2_Size + fAccStep1_Size - fPadding)
                fGap = fAccStep2_Size + fAccStep1_Size - fPadding;
            accSetLevel = 0;
        }
        else if (fAccStep2_Size + fAccStep1_Size < fGap && fGap <= fAccStep2_Size * 2 + fAccStep1_Size)
        {
            if (fGap < fAccStep2_Size + fAccStep1_Size + fPadding)
                fGap = fAccStep2_Size + fAccStep1_Size + fPadding;
            else if (fGap > fAccStep2_Size * 2 + fAccStep1_Size - fPadding)
                fGap = fAccStep2_Size * 2 + fAccStep1_Size - fPadding;
            accSetLevel = 1;
        }
        else
        {
            accSetLevel = 2;
        }

        aniGaugeExpectAcc.gameObject.SetActive(false);
        blinkAcc.End();

        // The snapped pixel gap becomes the needle position, so the cap is drawn where the grade
        // was taken.
        fPrevGaugePos = fGaugePos = fAccSet = fGap / rcEntireGauge.width;

        SetComplete();
    }
    /// <summary>
    /// Exact comparison: true when SetPower copied fExpectPowerRate into fPowerSet and the rate,
    /// recomputed every FixedUpdate, still holds that value.
    /// </summary>
    public bool IsExpectPower()
    {
        return (fPowerSet == fExpectPowerRate);
    }
    /// <summary>
    /// Both modes end here. The perfect-timing effect plays once, and only for level 0 at the
    /// expected power. The angler's casting-prepare action is then told to go fishing, the timing
    /// effect shows the level and the button switches to CAST_OUT.
    /// </summary>
    private void SetComplete()
    {
        state = enCASTING_GAUGE_STATE.COMPLETE;

        if (accSetLevel == 0 && IsExpectPower())
        {
            aniPerfectTimingEff.SetAnimation(0);

            aniPerfectTimingEff.gameObject.SetActive(true);
            aniPerfectTimingEff.bEndAnimation = false;

            aniPerfectTimingEff.SetMaxLoopCnt(1);

        }
        AnglerActionCastingPrepare action = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.CASTING_PREPARE] as AnglerActionCastingPrepare;
        action.SetGoFishing();
        EffectTimingEffect.shared.ShowTiming(accSetLevel);

        GUICastingButton.shared.SetState(enCASTING_BUTTON_STATE.CAST_OUT);

        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION &&
            GUIWaterDepth.shared != null) GUIWaterDepth.shared.Hide();
    }

    /// <summary>
    /// Without the tutorial flag this is a plain range test on the inner band.
    /// </summary>
    public bool CheckGaugePosInAcc1Step()
    {
        return CheckGaugePosInAcc1Step(false);
    }
    /// <summary>
    /// In tutorial mode with bTutorial set, it reports only the first downward crossing of the
    /// inner band's centre between the previous and the current step; it snaps the needle onto that
    /// centre and sets bCheckedTutorial_Acc, after which it returns false until the flag is
    /// cleared. Outside tutorial mode the flag is ignored.
    /// </summary>
    public bool CheckGaugePosInAcc1Step(bool bTutorial)
    {
        float fGap = fGaugePos * rcEntireGauge.width;

        if (StageManager.shared.bTutorialMode && bTutorial)
        {
            if (!bCheckedTutorial_Acc)
            {
                float fPrevGaugePosPX = fPrevGaugePos * rcEntireGauge.width;
                float fStandGaugePosPX = fAccStep2_Size + fAccStep1_Size / 2;

                if (fPrevGaugePosPX > fStandGaugePosPX && fGap <= fStandGaugePosPX)
                {
                    bCheckedTutorial_Acc = true;
                    fGaugePos = fStandGaugePosPX / rcEntireGauge.width;
                    return true;
                }
            }
            return false;
        }
        else
        {
            return (fAccStep2_Size <= fGap && fGap <= fAccStep2_Size + fAccStep1_Size);
        }
    }
    public bool CheckGaugePosInExpectPower()
    {
        return CheckGaugePosInExpectPower(false);
    }
    /// <summary>
    /// The tutorial form catches the step where the needle crosses the expected-power mark in its
    /// current direction, snaps onto the mark and sets bCheckedTutorial_ExpectPower. The normal
    /// form is true within the revision size in pixels of the mark: on a 400 px bar with a revision
    /// of 12 px, that is within 0.03 of the rate.
    /// </summary>
    public bool CheckGaugePosInExpectPower(bool bTutorial)
    {
        if (StageManager.shared.bTutorialMode && bTutorial)
        {
            if (!bCheckedTutorial_ExpectPower)
            {
                if (fGaugeMovingDirection == -1)
                {
                    if (fPrevGaugePos > fExpectPowerRate && fGaugePos <= fExpectPowerRate)
                    {
                        fGaugePos = fExpectPowerRate;
                        bCheckedTutorial_ExpectPower = true;
                        return true;
                    }
                }
                else
                {
                    if (fPrevGaugePos < fExpectPowerRate && fGaugePos >= fExpectPowerRate)
                    {
                        fGaugePos = fExpectPowerRate;
                        bCheckedTutorial_ExpectPower = true;
                        return true;
                    }
                }
            }
            return false;
        }
        else
        {
            return Mathf.Abs(fGaugePos * rcEntireGauge.width - fExpectPowerRate * rcEntireGauge.width) < ProAngler.shared.GetRevisionPowerSize();
        }
    }
    /// <summary>
    /// Records the power, snapping to the expected rate inside its window; outside it a sound plays
    /// and the raw position is used. Power short of the outer band's right edge is rejected: on a
    /// 400 px bar with bands 10 + 20 + 10, a tap below 0.1 resets fPowerSet to 0 and stays in
    /// POWER, so the needle keeps moving.
    /// </summary>
    void SetPower()
    {
        if (CheckGaugePosInExpectPower())
        {
            fPowerSet = fExpectPowerRate;

            aniGaugeExpectPower.SetAnimation(3);
            aniGaugeExpectPower.bEndAnimation = false;
            aniGaugeExpectPower.SetMaxLoopCnt(1);
        }
        else
        {
            aniGaugeExpectPower.SetAnimation(3);
            aniGaugeExpectPower.bEndAnimation = true;
            SESoundManager.shared.PlayClip(enSoundType.GUI, 5);

            fPowerSet = fGaugePos;
        }
        if (fPowerSet < (fAccStep2_Size * 2 + fAccStep1_Size) / rcEntireGauge.width)
        {
            fPowerSet = 0;
            return;
        }

        state = enCASTING_GAUGE_STATE.ACC;

        // The accuracy phase runs with the needle moving back toward the bands at the left end.
        if (fGaugeMovingDirection == 1)
        {
            fGaugeMovingDirection = -1;
        }


        // Simulation waits for an accuracy tap. Other modes complete at once, placing the needle
        // at the chosen power and grading it 0 for the expected power and 2 otherwise.
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            aniGaugeExpectAcc.gameObject.SetActive(true);
            blinkAcc.Start();
            aniGaugeExpectAcc.bEndAnimation = false;
            aniGaugeExpectAcc.SetMaxLoopCnt(0);
            aniGaugeExpectAcc.UpdateAnimationRecursively();
        }
        else
        {
            fGaugePos = fPowerSet;
            aniGaugeCap.SetPosition(new Vector2(rcEntireGauge.xMin + rcEntireGauge.width * fGaugePos, rcEntireGauge.yMin));
            accSetLevel = 0;
            if (!IsExpectPower())
            {
                accSetLevel = 2;
            }
            SetComplete();
        }

    }
    /// <summary>
    /// Reached when the needle falls back to 0 in POWER outside tutorials: hides the gauge,
    /// switches the button to CAST_OUT and returns the angler to standing.
    /// </summary>
    void SetFail()
    {
        Hide();
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION &&
            GUIWaterDepth.shared != null) GUIWaterDepth.shared.Hide();
        GUICastingButton.shared.SetState(enCASTING_BUTTON_STATE.CAST_OUT);

        ProAngler.shared.SetState(enANGLER_ACTION_STATE.STAND);
        EffectCastingTarget.shared.CastingTargetOff();
    }

    /// <summary>
    /// Does nothing while the map's pause count is positive, the blink included. Otherwise it
    /// rebuilds the layout every step, since the max distance, the band sizes and the casting point
    /// can change while the gauge is shown.
    /// </summary>
    public void FixedUpdate()
    {
        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
            return;

        blinkAcc.FixedUpdate();

        UpdateMaxPower();
        UpdateAccStepSize();

        Vector2 castingPoint = StageCellTouch.shared.vCastingPoint;
        // The casting point's two factors are summed and mapped above fGaugePowerStart: factors
        // 0.3 and 0.2 with a start of 0.05 give 0.05 + 0.5 × 0.95 = 0.525.
        Vector2 factorLength = CELL_CASTING_POWER.GetCastingPower(castingPoint);
        fExpectPowerRate = fGaugePowerStart + (factorLength.x + factorLength.y) * (1 - fGaugePowerStart);


        // gpos is only the displayed mark position: 0.7 while a casting-UI explanation tutorial is
        // active, otherwise the expected rate capped at the bar's end. The revision sprite covers
        // the window around it, twice the revision size wide.
        float gpos = 0;
        if (GUITutorialActionState_ExplainCastingUI.shared != null
           || GUITutorialActionState_ExplainCastingUI_Arcade.shared != null)
        {
            gpos = 0.7f;
        }
        else
        {
            gpos = fExpectPowerRate;
        }

        if (gpos >= 1)
            gpos = 1;

        aniGaugeExpectPower.SetPosition(new Vector2(rcEntireGauge.xMin + rcEntireGauge.width * gpos, rcEntireGauge.yMax - 7));
        aniGaugeExpectPower.gameObject.SetActive(true);

        float fPower = ProAngler.shared.GetRevisionPowerSize();
        sprPowerRevision.SetPosition(new Vector2(rcEntireGauge.xMin + rcEntireGauge.width * gpos - fPower, rcEntireGauge.yMin));
        sprPowerRevision.SetScalePixel(new Vector2(fPower * 2, rcEntireGauge.height));

        if (aniGaugeExpectPower.bEndAnimation)
            aniGaugeExpectPower.UpdateAnimationRecursively();

        if (state == enCASTING_GAUGE_STATE.POWER || state == enCASTING_GAUGE_STATE.ACC)
        {
            // Low stamina raises the speed by a percentage: a value of 20 makes the needle 1.2
            // times faster.
            float fGaugeSpeed = 1;
            if (ProAngler.shared.isLowStamina())
                fGaugeSpeed += (FishDifficultInfo.shared.lowStamina_CursorSpeedUP / 100.0f);

            // In tutorial mode the needle stands still while the assistant speaks.
            bool bIsSpeachON = true;
            if (StageManager.shared.bTutorialMode && ProAssistant.IsSpeechON())
                bIsSpeachON = false;

            // Equipment CastingSpeed is added to the travel time, and the result is floored at 1
            // s. Each step moves deltaTime / time of the width, so a 2 s time crosses the whole
            // bar in 2 s at speed 1.
            float fTime = fGaugeTime;

            fTime += StageInvenItem.shared.GetTableEquipFeatureMerge().CastingSpeed;
            if (fTime <= 1)
                fTime = 1;

            if (bIsSpeachON == true)
            {
                fPrevGaugePos = fGaugePos;
                fGaugePos += Time.deltaTime / fTime * fGaugeMovingDirection * fGaugeSpeed;

                if (StageManager.shared.bTutorialMode)
                {
                    // In tutorials the needle is pinned on the inner band centre (ACC) or on the
                    // expected-power mark (POWER), and the checked flag is cleared again. The
                    // previous position then equals the mark, so the strict crossing tests do not
                    // fire again on the next step.
                    if (!bCheckedTutorial_Acc && state == enCASTING_GAUGE_STATE.ACC)
                    {
                        if (CheckGaugePosInAcc1Step(true))
                        {
                            float fStandGaugePosPX = fAccStep2_Size + fAccStep1_Size / 2;
                            fGaugePos = fStandGaugePosPX / rcEntireGauge.width;
                            bCheckedTutorial_Acc = false;
                        }
                    }
                    else if (!bCheckedTutorial_ExpectPower && state == enCASTING_GAUGE_STATE.POWER)
                    {
                        if (CheckGaugePosInExpectPower(true))
                        {
                            fGaugePos = fExpectPowerRate;
                            bCheckedTutorial_ExpectPower = false;
                        }
                    }
                }
                else
                {
                    // Outside tutorials the guide button fires once on entering the expected-power
                    // window (POWER) or the inner band (ACC), and is re-armed on leaving it.
                    if ((state == enCASTING_GAUGE_STATE.ACC && CheckGaugePosInAcc1Step(true))
                       || (state == enCASTING_GAUGE_STATE.POWER && CheckGaugePosInExpectPower(true))
                       )
                    {
                        if (!bGuideBtnActivate)
                        {
                            GUICastingButton.shared.SetGuideBtnActive_Once();

                        }
                        bGuideBtnActivate = true;
                    }
                    else
                    {
                        bGuideBtnActivate = false;
                    }
                }
            }


            // A needle snapped onto a mark at the max cursor turns back on the next step, once the
            // tutorial's step has seen it reach the mark.
            if (fGaugePos > fMaxPower)
            {
                // The bounce also re-arms the tutorial's expected-power check, so the mark can be
                // caught again on the way down.
                fGaugePos = fMaxPower;
                fGaugeMovingDirection = -1;

                aniMaxPowerCursor.bEndAnimation = false;
                aniMaxPowerCursor.bLoopEndToFirstFrame = true;
                aniMaxPowerCursor.SetMaxLoopCnt(1);


                bCheckedTutorial_ExpectPower = false;
            }
            // Reaching 0 outside tutorials ends the attempt: a fail in POWER, a forced grade in
            // ACC.
            if (fGaugePos < 0)
            {
                fGaugePos = 0;

                if (!StageManager.shared.bTutorialMode)
                {
                    if (state == enCASTING_GAUGE_STATE.POWER)
                        SetFail();
                    else if (state == enCASTING_GAUGE_STATE.ACC)
                        SetAcc();
                }
            }
        }

        // In states at or after COMPLETE in the enum the fill shows the chosen power; before that
        // it follows the needle.
        if (state >= enCASTING_GAUGE_STATE.COMPLETE)
            sprGauge.SetScalePixel(new Vector2(rcEntireGauge.width * fPowerSet, rcEntireGauge.height));
        else
            sprGauge.SetScalePixel(new Vector2(rcEntireGauge.width * fGaugePos, rcEntireGauge.height));

        aniGaugeCap.SetPosition(new Vector2(rcEntireGauge.xMin + rcEntireGauge.width * fGaugePos, rcEntireGauge.yMin));

        // A tutorial needle that falls back to 0 restarts the power phase through READY and Tap,
        // with an assistant speech line chosen by play mode.
        if (StageManager.shared.bTutorialMode && fGaugeMovingDirection == -1 && fGaugePos == 0)
        {
            InitGaugeData();
            fGaugeMovingDirection = 1;
            state = enCASTING_GAUGE_STATE.READY;
            Tap();

            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
            {
                ProAssistant.Speech(407120060);
            }
            else
            {
                ProAssistant.Speech(407110080);
            }

        }

    }

    /// <summary>
    /// True from the power tap onward, COMPLETE and HIDE included: every state except NONE, SHOW
    /// and READY.
    /// </summary>
    public bool isCastingProgress()
    {
        if (state == enCASTING_GAUGE_STATE.NONE
           || state == enCASTING_GAUGE_STATE.SHOW
           || state == enCASTING_GAUGE_STATE.READY)
            return false;

        return true;
    }

    /// <summary>
    /// Inverse of the mapping in FixedUpdate: 0.525 with a start of 0.05 gives 0.5. Results at or
    /// below 0.01, a rejected power of 0 among them, return 0.01.
    /// </summary>
    public float GetfCastingPower()
    {
        float fPower = (fPowerSet - fGaugePowerStart) / (1 - fGaugePowerStart);
        if (fPower <= 0.01f)
            fPower = 0.01f;

        return fPower;
    }

    /// <summary>
    /// The static reference is left set while the application is quitting.
    /// </summary>
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
            return;

        shared = null;
    }
}

/*
 * Drives the on-screen fishing reel: it turns touches and per-frame auto-reeling into line taken
 * in through WellMadeFishingGut.ReelingWithCycle, and on each physics step it lets line out and
 * adds tension whenever the player is not winding. The path is TouchBegin/TouchMove/TouchEnd for
 * touch input and Update for automatic turns, both feeding Reeling, while FixedUpdate runs the
 * release, fade, warning-animation and sound logic. These methods share bReeling,
 * activateFingerId, fReelingIdleTime and the gear and handle angles. Calls must follow this order:
 * Awake builds the hidden animations, Show starts animation 0, and PlayEndDelegate registers the
 * input handlers only when that animation ends. Hide removes the handlers again.
 */
using UnityEngine;
using System;

public class GUIFishingReel : MonoBehaviour
{
    /// <summary>
    /// Singleton handle that Awake assigns and OnDestroy clears. Other code reaches the reel
    /// through it.
    /// </summary>
    public static GUIFishingReel shared;

    /// <summary>
    /// Countdown in seconds that FixedUpdate runs before it stops the REEL character clip. Reeling
    /// sets it to 0 after a whole foot of line change and to 0.05 after a smaller change.
    /// </summary>
    float fMinimumReelingPlayTime = 0.2f;

    /// <summary>
    /// Grows by Time.deltaTime on every unpaused FixedUpdate. Reeling resets it to 0 each time a
    /// full foot of line has moved, and SetfReelingStopTime can also reset it.
    /// </summary>
    private float fReelingStopTime;

    /// <summary>
    /// Phase clock for the stop-release cycle while reeling is held. It starts at
    /// -reelingActiveTime, and FixedUpdate advances it only while GetbReeling is true. Reeling a
    /// full foot, a new touch or Show puts it back to the start.
    /// </summary>
    private float fReelingIdleTime;

    /// <summary>
    /// Root reel animation. The gear and handle are child animations of it, built from sets 2 and 3
    /// of the same file.
    /// </summary>
    protected internal AnimationPlay aniReel;

    /// <summary>
    /// Accumulated gear rotation in degrees. Winding in Reeling lowers it, and letting line out in
    /// FixedUpdate raises it by 5 + 5 × difficulty per step.
    /// </summary>
    private float fGearAngle;

    /// <summary>
    /// Handle rotation in degrees. In drag mode it is set straight from the finger's angle, and in
    /// auto mode or release it is stepped.
    /// </summary>
    private float fHandleAngle;

    /// <summary>
    /// FixedUpdate fades the reel toward half alpha while this is non-negative. Show sets it to
    /// 9999 and a new touch sets it to 0.
    /// </summary>
    private float fIdleTime;

    private float fTouchTime;

    private float fTouchIdleTime;

    /// <summary>
    /// Sum of raw reel turns, negative when winding, taken before any multipliers. FixedUpdate
    /// decays it by 0.95 per step, so at 50 steps it falls to about 0.077 of its value.
    /// </summary>
    private float fCurrentReelingRate;

    /// <summary>
    /// Seconds of line let out while the player misses reeling. GetbReelingMissingRelease stops
    /// that release once this reaches 10. TouchEnd and Show reset it.
    /// </summary>
    private float fReleaseTime;

    /// <summary>
    /// Gains 1 each time a new touch starts reeling and drains at one per second in FixedUpdate,
    /// floored at 0.
    /// </summary>
    private float fShortTouchTime = 0.0f;

    AnimationPlay aniGear;

    AnimationPlay aniHandle;

    enFISHING_REEL_STATE state;

    /// <summary>
    /// True from an accepted touch until TouchEnd. In one-touch mode GetbReeling inverts it while
    /// the angler is confused.
    /// </summary>
    public bool bReeling;

    string defaultReelPath = BF2FilePath.HUD + "UI_REEL.ANI";

    /// <summary>
    /// Unit direction from the handle centre at the previous drag sample. A zero value means there
    /// is no previous sample, so the next drag produces no turn. Auto turns store zero here.
    /// </summary>
    Vector2 vPrevReelDir = Vector2.zero;

    /// <summary>
    /// Feet of line per full reel turn, passed to ReelingWithCycle. It also divides the auto speeds
    /// in Update.
    /// </summary>
    float fDefaultCycleToFeet = 3.0f;

    bool bReelingEnable = true;

    // The reel takes every touch it is offered, so it comes after the stage's other controls: the
    // rod and stick controls (233, 234) take the touches on their buttons first.
    const int iInputLayer = (int)enINPUT_LAYER.STAGE_ZOOM_INOUT + 1;

    /// <summary>
    /// Clears bReeling and stops both reel sounds whether reeling is being enabled or disabled, so
    /// a held touch must start again.
    /// </summary>
    public void SetbReelingEnable(bool bEnable)
    {
        bReelingEnable = bEnable;
        bReeling = false;

        SoundOff();
    }

    /// <summary>
    /// Running change in lure distance in feet across Reeling calls. Once its magnitude reaches 1
    /// it resets the idle and stop timers and returns to 0.
    /// </summary>
    float fReleaseLengthVariation;

    /// <summary>
    /// Half-width of the handle's collision box 101, used by isTouchReel as the inner radius of the
    /// touch ring.
    /// </summary>
    float fInnerWidth;

    /// <summary>
    /// Half-width of the handle's collision box 100, used as the outer radius of the touch ring.
    /// </summary>
    float fOuterWidth;

    /// <summary>
    /// Screen rectangle of the reel's collision box 100, captured when the show animation ends.
    /// FixedUpdate checks the lure against it.
    /// </summary>
    SERect boundaryRect;

    /// <summary>
    /// Needs GUIStageCustum.shared to exist already, because the reel animation is parented to its
    /// panelController. The object starts inactive and the component starts disabled, so Update and
    /// FixedUpdate do not run until Show.
    /// </summary>
    void Awake()
    {
        shared = this;
        this.aniReel = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, defaultReelPath);
        aniReel.gameObject.SetActive(false);

        aniReel.bEndAnimation = true;
        aniReel.playEndDelegate = new PlayEndDelegate(PlayEndDelegate);


        aniGear = AnimationPlay.CreateAnimationPlay(aniReel, defaultReelPath, 2);
        aniHandle = AnimationPlay.CreateAnimationPlay(aniReel, defaultReelPath, 3);
        fInnerWidth = aniHandle.getCollisionBoxWithID(101).GetBoundaryRect().width / 2f;
        fOuterWidth = aniHandle.getCollisionBoxWithID(100).GetBoundaryRect().width / 2f;

        enabled = false;
    }

    void Reeling(Vector2 vPosition)
    {
        Reeling(vPosition, 0.0f);
    }

    Vector2 vPrevTouchPosition;

    /// <summary>
    /// Turns one drag sample or one auto step into a reel turn. A non-zero fAutoReelingAngle is an
    /// automatic step in degrees, where negative winds. Otherwise the angle swept by the finger
    /// around the handle centre is used. Only a winding turn of at least 0.1° reaches the
    /// line-reeling part.
    /// </summary>
    void Reeling(Vector2 vPosition, float fAutoReelingAngle)
    {
        // The lure distance is taken before reeling so the change can be measured after
        // ReelingWithCycle.
        float fLastLength = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);

        float deltaAngle = 0.0f;
        float oldAngle = 0.0f;
        float newAngle = 0.0f;
        float fReelingRate = 0.0f;
        Vector2 dir = Vector2.zero;

        if (fAutoReelingAngle == 0)
        {
            Vector2 vCenter = aniHandle.getCollisionBoxWithID(100).GetBoundaryRect().center;
            dir = (vPosition - vCenter).normalized;
            // Touches within 10 units of the centre give an unstable direction and are ignored
            // without updating vPrevReelDir.
            if ((vPosition - vCenter).magnitude < 10.0f)
                return;

            oldAngle = BF2Math.GetAngle(vPrevReelDir);
            newAngle = BF2Math.GetAngle(dir);

            // These two lines handle wrap-around at 0/360. Going from 350 to 10 makes newAngle
            // 370, so the delta is +20. Going from 10 to 350 makes oldAngle 370, so the delta is
            // -20.
            if (oldAngle < 90 && newAngle > 270) oldAngle += 360;
            if (oldAngle > 270 && newAngle < 90) newAngle += 360;

            deltaAngle = newAngle - oldAngle;
            fReelingRate = 0.0f;
            // A jump of more than 150° is treated as a lost track and discarded, as is the first
            // sample after a reset.
            if (Mathf.Abs(deltaAngle) > 150f || vPrevReelDir == Vector2.zero)
                deltaAngle = 0.0f;
            else
                fReelingRate = deltaAngle / 360.0f;

            fHandleAngle = -newAngle;
        }
        else
        {
            deltaAngle = fAutoReelingAngle;
            fHandleAngle -= fAutoReelingAngle;
        }

        // For left-handed play the drag direction is mirrored so that the same physical winding
        // gives a negative delta. Auto steps are not mirrored.
        if (fAutoReelingAngle == 0 && StageManager.shared.bRightHand == false) deltaAngle = -deltaAngle;

        // Only negative deltas turn the gear and count as winding, and fReelingRate is recomputed
        // here in turns. An auto step of -24° gives -0.0667 turns.
        if (deltaAngle < 0.0f)
        {
            fGearAngle += deltaAngle;
            fReelingRate = deltaAngle / 360.0f;
            if (StageManager.shared.bRightHand == false)
                aniGear.GetAniTrackSpritePlay(0).SetRotate(-fGearAngle);
            else
                aniGear.GetAniTrackSpritePlay(0).SetRotate(fGearAngle);
        }

        if (StageManager.shared.bRightHand == false)
            aniHandle.GetAniTrackSpritePlay(0).SetRotate(-fHandleAngle);
        else
            aniHandle.GetAniTrackSpritePlay(0).SetRotate(fHandleAngle);

        // Any non-zero rate marks the matching angler action as reeling, in treasure and normal
        // fishing alike.
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
        {
            AnglerActionFishing_Treasure anglerAction
            = (AnglerActionFishing_Treasure)ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING_TREASURE];
            if (fReelingRate != 0.0f)
                anglerAction.SetbReeling(true);
        }
        else
        {
            AnglerActionFishing anglerAction
            = (AnglerActionFishing)ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING];
            if (fReelingRate != 0.0f)
                anglerAction.SetbReeling(true);
        }

        vPrevReelDir = dir;
        aniReel.UpdateAnimationRecursively();

        // Backward turns, auto or drag, stop here after the visual update, so they never take in
        // line.
        if (deltaAngle > -0.1f) return;

        if (Vector2.Distance(vPrevTouchPosition, vPosition) < 2.0f && deltaAngle == 0) return;
        vPrevTouchPosition = vPosition;

        // fCurrentReelingRate and the tutorial counter get the raw turn before the mode
        // multipliers below are applied.
        if (IsControlAble())
        {
            fCurrentReelingRate += fReelingRate;
            fReelingCycleForTutorialOff += fReelingRate;

            // Tutorial mode with a groggy fish winds 4× faster. Otherwise a multi item, a
            // knocked-out fish or the treasure minigame winds 6× faster. The tutorial branch
            // excludes the others.
            if (StageManager.shared.bTutorialMode)
            {
                if (SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY)
                {
                    fReelingRate *= 4.0f;
                }
            }
            else if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
            {
                fReelingRate *= 6.0f;
            }
            else if (SmartFish.shared.stamina == 0 && SmartFish.shared.knockOutCount > 1)
            {
                fReelingRate *= 6.0f;
            }
            else if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            {
                fReelingRate *= 6.0f;
            }

            float fReleaseSpeedModifier = 1.0f;

            // Tension gained since the touch began, measured against the snapshot that
            // SetEnviromentValueByTouch takes.
            float fRiseTensionAfterTouch = WellMadeFishingGut.shared.fTension - fTensionAtTouch;

            Vector2 vNormalizedCastingPower = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);

            float fTotalCastingPower = vNormalizedCastingPower.x + vNormalizedCastingPower.y;

            // A casting-power sum above 0.6 raises the modifier by 20 per unit. A sum of 0.7 gives
            // 1 + 0.1 × 20 = 3.
            if (fTotalCastingPower > 0.6f)
            {
                fReleaseSpeedModifier = 1.0f + (fTotalCastingPower - 0.6f) * 20.0f;
            }


            // In one-touch mode a tension rise over 0.2 gives at least 1 + rise × 7.5, clamped to
            // [1, 7.5]. A rise of 0.4 gives 4. The clamp also caps a casting modifier of 9 to 7.5.
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
            {
                if (fRiseTensionAfterTouch > 0.2f)
                {
                    fReleaseSpeedModifier = Mathf.Max(fReleaseSpeedModifier, 1.0f + (fRiseTensionAfterTouch * 7.5f));
                    if (fReleaseSpeedModifier <= 1.0f) fReleaseSpeedModifier = 1.0f;
                    if (fReleaseSpeedModifier >= 7.5f) fReleaseSpeedModifier = 7.5f;
                }
            }


            // A groggy fish, the treasure minigame or a multi item cancel any speed modifier.
            if (SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY
                || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE
                || SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
            {
                fReleaseSpeedModifier = 1.0f;
            }


            WellMadeFishingGut.shared.ReelingWithCycle(fReelingRate, fDefaultCycleToFeet, fReleaseSpeedModifier);
        }
        float fCurrLength = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);

        fReleaseLengthVariation += fCurrLength - fLastLength;

        // A full foot of change in either direction counts as real reeling and restarts the active
        // grace period.
        if (Mathf.Abs(fReleaseLengthVariation) >= 1.0f)
        {
            if (state != enFISHING_REEL_STATE.HIDE)
            {
                // The looping REEL clip plays in both branches. The branches differ only in how
                // soon FixedUpdate may stop the clip and in whether the timers reset.
                SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.CHARACTER, (int)enSeCharacterClipID.REEL);
                SESoundManager.shared.PlayClip(si.audioClip, true, false);
            }

            fMinimumReelingPlayTime = 0.0f;

            fReelingIdleTime = -FishDifficultInfo.shared.reelingActiveTime;
            fReelingStopTime = 0.0f;
            fReleaseLengthVariation = 0.0f;
        }
        else
        {
            if (state != enFISHING_REEL_STATE.HIDE)
            {
                SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.CHARACTER, (int)enSeCharacterClipID.REEL);
                SESoundManager.shared.PlayClip(si.audioClip, true, false);
            }

            fMinimumReelingPlayTime = 0.05f;
        }
    }
    /// <summary>
    /// Ring test around the handle centre: with an inner radius of 40 and an outer of 80, a touch
    /// 60 away is accepted and one 30 away is rejected.
    /// </summary>
    bool isTouchReel(Vector2 vPosition)
    {
        Vector2 vCenter = aniHandle.getCollisionBoxWithID(100).GetBoundaryRect().center;
        float fSqrDistance = Vector2.Distance(vCenter, vPosition);
        return (fSqrDistance >= fInnerWidth && fSqrDistance <= fOuterWidth);
    }

    /// <summary>
    /// Returns true for every touch, including ones that TouchMove then ignores.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        TouchMove( vLTPos, touch);
        return true;
    }

    /// <summary>
    /// Finger that owns the reel, where -1 means none. Touches from other fingers are ignored while
    /// one finger owns it.
    /// </summary>
    int activateFingerId = -1;
    /// <summary>
    /// Multiplies the tension FixedUpdate adds. It starts at 1, and every SetEnviromentValueByTouch
    /// call sets it to 2.
    /// </summary>
    protected internal float fTensionVariRateAtTouch = 1.0f;
    float fTensionAtTouch;

    /// <summary>
    /// Takes a new tension baseline for the one-touch modifier in Reeling.
    /// </summary>
    void SetEnviromentValueByTouch()
    {
        fTensionAtTouch = WellMadeFishingGut.shared.fTension;
        int lotte = UnityEngine.Random.Range(0, 100);
        fTensionVariRateAtTouch = 2.0f;
    }

    /// <summary>
    /// Starts reeling on the first acceptable touch and, in simulation or treasure play, feeds
    /// every later move to Reeling as a drag sample. In other modes holding the touch is enough and
    /// Update does the turning.
    /// </summary>
    public void TouchMove(Vector2 vLTPos, BF2Touch touch)
    {

        // While not reeling, ownership is cleared on every move, so any finger may start.
        if (bReeling == false)
        {
            activateFingerId = -1;
            SetEnviromentValueByTouch();
        }

        if (activateFingerId != -1 && activateFingerId != touch.fingerId) return;

        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0 || ProAngler.shared.animationLightingPlay.gameObject.activeSelf)
            return;
        if (bReelingEnable == false) return;

        // Outside minigames a knocked-out fish blocks touch reeling, and a multi item blocks it
        // always. Update auto-reels in both of those cases.
        if(StageManager.shared.bMinigame == false)
        {
            if (SmartFish.shared.stamina == 0 && SmartFish.shared.knockOutCount > 1)
                return;
        }

        if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE) return;

        // Where a touch may start reeling depends on the mode. Simulation and treasure need the
        // handle ring, one-touch accepts anywhere, and two-hand play takes only the right half of
        // the screen.
        if (bReeling == false)
        {
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION
                || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            {
                if (isTouchReel(touch.GetLTScreenPositionRate()) == false)
                    return;
            }
            else if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
            {

            }
            else if (SettingInfo.shared.bTwoHandPlay)
            {
                if (touch.GetLTScreenPositionRate().x < BF2Screen.center.x)
                    return;
            }

            // Starting a touch restarts the grace period before the stop-release cycle, and the
            // idle fade.
            fReelingIdleTime = -FishDifficultInfo.shared.reelingActiveTime;

            fIdleTime = 0.0f;
            bReeling = true;
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION
                || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
                Reeling(touch.GetLTScreenPositionRate());

            // activateFingerId was cleared above, so every start adds 1 to fShortTouchTime and
            // takes the new finger.
            if (activateFingerId == -1)
            {
                fShortTouchTime += 1.0f;
                activateFingerId = touch.fingerId;
                SetEnviromentValueByTouch();
            }
        }
        else
        {
            // After Hide, moves are ignored but bReeling stays set until TouchEnd.
            if (state == enFISHING_REEL_STATE.HIDE)
                return;

            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION
                || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
                Reeling(touch.GetLTScreenPositionRate());

            // Adopts the current finger when ownership was lost while reeling, for example after
            // an application pause.
            if (activateFingerId == -1)
            {
                activateFingerId = touch.fingerId;
            }
        }
    }

    /// <summary>
    /// Drops finger ownership and takes a new tension baseline, but leaves bReeling unchanged.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        activateFingerId = -1;
        SetEnviromentValueByTouch();
    }

    /// <summary>
    /// Clears ownership only for the owning finger. The rest of the method ends reeling for
    /// whichever finger lifts while the reel is shown.
    /// </summary>
    public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
    {
        if (activateFingerId == touch.fingerId)
        {
            activateFingerId = -1;
            SetEnviromentValueByTouch();
        }


        if (bReeling == false)
            return;
        if (state == enFISHING_REEL_STATE.HIDE)
            return;

        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION
            || StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            Reeling(touch.GetLTScreenPositionRate());


        SESoundManager.shared.StopClip(enSoundType.CHARACTER, (int)enSeCharacterClipID.REEL);
        // Gives the missing-reel release a fresh 10-second budget.
        fReleaseTime = 0.0f;
        bReeling = false;
    }

    /// <summary>
    /// When show animation 0 ends, the reel captures its rectangle and registers the touch
    /// handlers, so input is only taken once the reel has appeared. When animation 1 ends in HIDE
    /// state, the object is deactivated. When warning animation 4 ends with bEndAnimation set, the
    /// reel returns to animation 1.
    /// </summary>
    void PlayEndDelegate(PlayObjectBase obj)
    {
        if (aniReel.CurrAniIdx == 0)
        {
            boundaryRect = aniReel.getCollisionBoxWithID(100).GetBoundaryRect();
            InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, iInputLayer);

        }
        else if (aniReel.CurrAniIdx == 1 && state == enFISHING_REEL_STATE.HIDE)
        {
            aniReel.gameObject.SetActive(false);
            SoundOff();
        }
        else if (aniReel.CurrAniIdx == 4 && aniReel.bEndAnimation == true)
        {
            aniReel.SetAnimation(1);
            aniReel.bEndAnimation = true;
        }
    }


    /// <summary>
    /// Raw winding turns, negative when winding, used to close the reeling tutorial. FixedUpdate
    /// zeroes it after 3 seconds without a touch.
    /// </summary>
    float fReelingCycleForTutorialOff = 0.0f;

    /// <summary>
    /// A groggy, knocked-out fish is always controllable. Otherwise reeling needs a fish that is
    /// not shaking, the angler in a fishing state, no pause, no lighting animation and reeling
    /// enabled.
    /// </summary>
    bool IsControlAble()
    {
        if (SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY
            && SmartFish.shared.stamina == 0 && SmartFish.shared.knockOutCount > 1)
            return true;
        else
        {
            return (SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE
              && (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING
              || ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING_TREASURE)
              && BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() == 0
              && !ProAngler.shared.animationLightingPlay.gameObject.activeSelf
              && SmartFish.shared.IsShaking() == false && bReelingEnable);
        }
    }

    /// <summary>
    /// Sends auto-winding steps each frame. Treasure winds at ×10, but only in the treasure fishing
    /// state. A multi item winds at ×20 and a knocked-out fish at ×10. Held-touch arcade and
    /// one-touch modes use their difficulty speeds, and one-touch doubles its speed for a groggy
    /// fish. At deltaTime 0.02 the ×10 step is -360 × 0.02 / 3 × 10 = -24° per frame.
    /// </summary>
    void Update()
    {
        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
            return;
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
        {
            if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING_TREASURE)
            {
                Reeling(Vector2.zero,
                   -360.0f * Time.deltaTime / fDefaultCycleToFeet * 10f);
            }
        }
        else if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
        {
            Reeling(Vector2.zero,
                  -360.0f * Time.deltaTime / fDefaultCycleToFeet * 20f);
        }
        else if (SmartFish.shared.stamina == 0 && SmartFish.shared.knockOutCount > 1)
        {
            Reeling(Vector2.zero,
          -360.0f * Time.deltaTime / fDefaultCycleToFeet * 10f);
        }
        else if (GetbReeling() && StageManager.shared.minigameType != enMINIGAME_TYPE.TREASURE)
        {
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE)
            {
                Reeling(Vector2.zero,
                    -360.0f * Time.deltaTime / fDefaultCycleToFeet * FishDifficultInfo.shared.arcade_ReelSpeed);
            }
            else if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
            {
                if (SmartFish.shared.state == enSMART_FISH_ACTION_STATE.GROGGY)
                {
                    Reeling(Vector2.zero,
                   -360.0f * Time.deltaTime / fDefaultCycleToFeet * FishDifficultInfo.shared.one_touch_ReelSpeed * 2f);
                }
                else
                {
                    Reeling(Vector2.zero,
                   -360.0f * Time.deltaTime / fDefaultCycleToFeet * FishDifficultInfo.shared.one_touch_ReelSpeed);
                }
            }
        }

    }

    /// <summary>
    /// Decides whether line runs out while the player is not reeling. It never does in treasure
    /// play or after 10 seconds of release. It always does at high tension or outside the tutorial.
    /// Inside the tutorial it does only in one-touch mode.
    /// </summary>
    bool GetbReelingMissingRelease()
    {
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE) return false;
        if (fReleaseTime >= 10.0f) return false;

        if (WellMadeFishingGut.shared.IsHighTension())
            return true;

        if (StageManager.shared.bTutorialMode == false)
            return true;

        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH && StageManager.shared.bTutorialMode)
            return true;

        return false;
    }

    public bool GetbReleaseReel()
    {
        return bReleaseReel;
    }

    /// <summary>
    /// In one-touch mode a confused angler reels when not touching and stops when touching. Update
    /// and FixedUpdate read reeling through this method.
    /// </summary>
    public bool GetbReeling()
    {
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
        {
            if (ProAngler.shared.IsConfuse())
                return bReeling == false;
        }

        return bReeling;
    }

    /// <summary>
    /// Cleared at each FixedUpdate and set whenever line runs out in that step. It drives the GUI
    /// rotation sound.
    /// </summary>
    bool bReleaseReel = false;

    /// <summary>
    /// Runs the per-step reel behaviour: timers, fade, stop of the reeling sound, warning
    /// animation, line release and tension, release sound, touch timers and tutorial closing. The
    /// first two timers run even while paused.
    /// </summary>
    void FixedUpdate()
    {
        fShortTouchTime -= Time.deltaTime;
        if (fShortTouchTime <= 0.0f)
            fShortTouchTime = 0.0f;

        fCurrentReelingRate *= 0.95f;

        if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0 || ProAngler.shared.animationLightingPlay.gameObject.activeSelf)
            return;

        fReelingStopTime += Time.deltaTime;
        Color color = aniReel.GetColor();

        // The lure is mapped into screen space by the stage matrix so it can be compared with the
        // reel rectangle.
        Vector2 lurePosition = BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix.MultiplyVector2(WellMadeFishingGut.shared.vLure);

        // The reel fades in at one alpha unit per second while reeling with the lure outside the
        // reel's area. Otherwise it fades out to a floor of 0.5.
        if (GetbReeling() && boundaryRect.PtInRect(lurePosition) == false)
        {
            color.a += Time.deltaTime;
            if (color.a > 1.0f) color.a = 1.0f;
        }
        else
        {
            fIdleTime += Time.deltaTime;

            if (fIdleTime >= 0.0f)
            {
                color.a -= Time.deltaTime;
                if (color.a < 0.5f) color.a = 0.5f;
            }
            else
            {
                color.a += Time.deltaTime;
                if (color.a > 1.0f) color.a = 1.0f;
            }
        }
        aniReel.SetColor(color);

        // The REEL clip is only stopped once the idle clock is 0.2 s past its reset and
        // fMinimumReelingPlayTime has drained.
        if (fReelingIdleTime > -FishDifficultInfo.shared.reelingActiveTime + 0.2f)
        {
            fMinimumReelingPlayTime -= Time.deltaTime;
            if (fMinimumReelingPlayTime < 0.0f)
            {
                fMinimumReelingPlayTime = 0.0f;

                SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.CHARACTER, (int)enSeCharacterClipID.REEL);
                SESoundManager.shared.StopClip(si.audioClip);
            }
        }

        bReleaseReel = false;

        // Skipped while animation 0 plays with bEndAnimation false, which is how Show leaves it.
        if (aniReel.CurrAniIdx != 0 || (aniReel.CurrAniIdx == 0 && aniReel.bEndAnimation == true))
        {
            if (state != enFISHING_REEL_STATE.HIDE)
            {
                // High tension or a rampage with a non-groggy fish switches the reel to warning
                // animation 4 with a loop count of 0. Otherwise it settles on animation 1 for one
                // loop.
                if (
                    (WellMadeFishingGut.shared.IsHighTension() || SmartFish.shared.IsRampage())
                    && SmartFish.shared.state != enSMART_FISH_ACTION_STATE.GROGGY
                    )
                {
                    if (aniReel.CurrAniIdx != 4)
                    {
                        aniReel.SetAnimation(4);
                        aniReel.bEndAnimation = false;
                        aniReel.SetMaxLoopCnt(0);
                    }
                }

                else if (aniReel.CurrAniIdx != 1)
                {
                    aniReel.SetAnimation(1);
                    aniReel.bEndAnimation = true;
                    aniReel.SetMaxLoopCnt(1);
                }
            }
        }

        if (aniReel.CurrAniIdx == 4 || aniReel.bEndAnimation == true)
        {

            if (SmartFish.shared.state != enSMART_FISH_ACTION_STATE.GROGGY)
            {
                // A fish running away spins the reel backward by 5 + 5 × difficulty degrees per
                // step, so difficulty 2 gives 15°. This happens even while reeling, but tension is
                // added only when not reeling. One-touch mode applies ×6, and other modes apply
                // ×1.5 plus a further ×1.3 when the swim control is not good.
                if (SmartFish.shared.IsRampageAway())
                {
                    fGearAngle += 5.0f + 5.0f * SmartFish.shared.GetDifficult();
                    fHandleAngle -= 5.0f + 5.0f * SmartFish.shared.GetDifficult();
                    aniGear.GetAniTrackSpritePlay(0).SetRotate(fGearAngle);
                    aniHandle.GetAniTrackSpritePlay(0).SetRotate(fHandleAngle);
                    bReleaseReel = true;

                    float fReleaseLength = FishDifficultInfo.shared.GetReelingMissingTension(SmartFish.shared.GetDifficult()) * Time.deltaTime;

                    if(GetbReeling() == false)
                    {
                        float fRateBonus = 1 + StageInvenItem.shared.GetTableEquipFeatureMerge().ReelingTension / 100;
                        fReleaseLength *= fRateBonus;
                        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
                            WellMadeFishingGut.shared.AddTension(fReleaseLength * 6.0f * fTensionVariRateAtTouch);
                        else
                        {
                            SmartFishActionSwim smartFishAction
                            = (SmartFishActionSwim)SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM];
                            if (smartFishAction.bControlGood == false)
                                fReleaseLength *= 1.3f;

                            WellMadeFishingGut.shared.AddTension(fReleaseLength * fTensionVariRateAtTouch * 1.5f);
                        }
                    }
                }
                else if (GetbReeling() == false)
                {
                    // Missing a reel lets the fish swim back. A casting-power sum below 0.4
                    // lengthens this release: a sum of 0.3 gives 1 + 0.1 × 20 = 3×.
                    if (GetbReelingMissingRelease()
                        && SmartFish.shared.IsbCanMoveSwimReactionTime())
                    {
                        float fReleaseLength = FishDifficultInfo.shared.GetReelingMissingReleaseLength(StageManager.shared.playMode, SmartFish.shared.GetDifficult()) * Time.deltaTime;
                        float fTension = FishDifficultInfo.shared.GetReelingMissingTension(SmartFish.shared.GetDifficult()) * Time.deltaTime;

                        float fRest = 1f;

                        Vector2 vNormalizedCastingPower = CELL_CASTING_POWER.GetCastingPower(WellMadeFishingGut.shared.vLure);

                        float fTotalCastingPower = vNormalizedCastingPower.x + vNormalizedCastingPower.y;
                        if (fTotalCastingPower < 0.4)
                        {
                            if (SmartFish.shared.state != enSMART_FISH_ACTION_STATE.GROGGY)
                                fRest = 1f + ((0.4f - fTotalCastingPower) * 20);
                        }
                        fReleaseLength *= fRest;

                        // Line and tension change only when controllable. The gear animation and
                        // fReleaseTime follow bReelingEnable instead.
                        if (IsControlAble())
                        {
                            WellMadeFishingGut.shared.SwimToBackWithFeet(fReleaseLength);

                            float fRateBonus = 1 + StageInvenItem.shared.GetTableEquipFeatureMerge().ReelingTension / 100;
                            fTension *= fRateBonus;
                            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
                            {
                                // A fury fish raises the added tension 4× in one-touch mode and 2×
                                // in other modes.
                                if (SmartFish.shared.IsFury())
                                {
                                    WellMadeFishingGut.shared.AddTension(fTension * fTensionVariRateAtTouch * (4f));
                                }
                                else
                                {
                                    WellMadeFishingGut.shared.AddTension(fTension * fTensionVariRateAtTouch);
                                }
                            }

                            else
                            {
                                SmartFishActionSwim smartFishAction
                                = (SmartFishActionSwim)SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM];
                                if (smartFishAction.bControlGood == false)
                                    fTension *= 1.3f;
                                if (SmartFish.shared.IsFury())
                                {
                                    WellMadeFishingGut.shared.AddTension(fTension * fTensionVariRateAtTouch * (2f));
                                }
                                else
                                {
                                    WellMadeFishingGut.shared.AddTension(fTension * fTensionVariRateAtTouch);
                                }
                            }
                        }

                        if (bReelingEnable)
                        {
                            fGearAngle += 5.0f + 5.0f * SmartFish.shared.GetDifficult();
                            fHandleAngle -= 5.0f + 5.0f * SmartFish.shared.GetDifficult();
                            aniGear.GetAniTrackSpritePlay(0).SetRotate(fGearAngle);
                            aniHandle.GetAniTrackSpritePlay(0).SetRotate(fHandleAngle);
                            bReleaseReel = true;
                            fReleaseTime += Time.deltaTime;
                        }
                    }
                }
                else
                {
                    // Holding the reel without taking in a foot of line runs a cycle. The first
                    // part lasts reelingActiveTime and is free. Then line goes out for
                    // reelingStopReleaseTime, and the reel stays still until release plus stay
                    // time has passed. At that point the clock wraps to 0 and the release repeats.
                    // For example, with values 1, 0.5 and 1 the cycle is 1 s free, 0.5 s out, 1 s
                    // still, then out again.
                    fReelingIdleTime += Time.deltaTime;
                    if (fReelingIdleTime >= 0.0f)
                    {
                        if (fReelingIdleTime <= FishDifficultInfo.shared.reelingStopReleaseTime)
                        {
                            if (SmartFish.shared.IsbCanMoveSwimReactionTime())
                            {
                                float fReleaseLength = FishDifficultInfo.shared.GetReelingStopReleaseLength(SmartFish.shared.GetDifficult()) * Time.deltaTime;
                                if (IsControlAble())
                                {
                                    WellMadeFishingGut.shared.SwimToBackWithFeet(fReleaseLength);
                                }
                                // The gear turns even when not controllable, but the handle does
                                // not.
                                fGearAngle += 5.0f + 5.0f * SmartFish.shared.GetDifficult();
                                aniGear.GetAniTrackSpritePlay(0).SetRotate(fGearAngle);
                                bReleaseReel = true;
                            }
                        }
                        else
                        {
                            if (fReelingIdleTime >= FishDifficultInfo.shared.reelingStopReleaseTime + FishDifficultInfo.shared.reelingStopStayTime)
                                fReelingIdleTime = 0.0f;
                        }
                    }
                }
            }
        }

        if (state != enFISHING_REEL_STATE.HIDE)
        {
            if (bReleaseReel)
            {
                SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enUiSoundClipID.BIC_ROLATION_REEL);
                SESoundManager.shared.PlayClip(si.audioClip, true, false);
            }
            else
            {
                SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enUiSoundClipID.BIC_ROLATION_REEL);
                SESoundManager.shared.StopClip(si.audioClip);
            }
        }

        // The touch-held and touch-idle timers follow finger ownership, not bReeling.
        if (activateFingerId == -1)
        {
            fTouchIdleTime += Time.deltaTime;
            fTouchTime = 0.0f;
        }
        else
        {
            fTouchTime += Time.deltaTime;
            fTouchIdleTime = 0.0f;
        }


        if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
        {
            if(GUIStageLightTutorial.shared != null)
            {
                // After 3 seconds idle the tutorial counter restarts. Simulation closes its
                // tutorial after a net two winding turns, and other modes after three.
                if (GetfTouchIdleTime() >= 3f)
                {
                    fReelingCycleForTutorialOff = 0f;
                }
                else
                {
                    if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
                    {
                        if (fReelingCycleForTutorialOff <= -2f)
                        {
                            GUIStageLightTutorial.shared.OffTutorial_ReelingSimulation();
                        }
                    }
                    else
                    {
                        if (fReelingCycleForTutorialOff <= -3f)
                        {
                            GUIStageLightTutorial.shared.OffTutorial_ReelingArcade();
                        }
                    }
                }
            }
        }
    }

    public float GetfTouchTime()
    {
        return fTouchTime;
    }

    public float GetfShortTouchTime()
    {
        return fShortTouchTime;
    }

    public void SetfShortTouchTime(float fShortTouchTime_)
    {
        fShortTouchTime = fShortTouchTime_;
    }

    public void SetfReelingStopTime(float fReelingStopTime_)
    {
        fReelingStopTime = fReelingStopTime_;
    }

    public float GetfCurrentReelingRate()
    {
        return fCurrentReelingRate;
    }

    public float GetfReelingStopTime()
    {
        return fReelingStopTime;
    }

    public float GetfIdleTime()
    {
        return fIdleTime;
    }

    public float GetfTouchIdleTime()
    {
        return fTouchIdleTime;
    }

    /// <summary>
    /// True after 5 seconds without an owning finger.
    /// </summary>
    public bool IsLongTouchIdleTime()
    {
        return (fTouchIdleTime >= 5.0f);
    }

    /// <summary>
    /// Picks the equipped reel sprite and falls back to the bundled one. It swaps the sprite into
    /// the animation library with Release/Retain reference counting only when the sprite differs,
    /// then resets the reel state, plays show animation 0 and enables the component. Touch handlers
    /// are added later by PlayEndDelegate.
    /// </summary>
    public void Show()
    {
        BF2TableElementEquip equipInfo = BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Reel);
        SPRITE_DATA.SpriteData reelSpr = null;
        if (equipInfo != null)
        {
            reelSpr = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, BF2FilePath.HUD + equipInfo.GetResName()));
        }
        // 따로 정의된 리류가 없거나 읽기 실패한 경우에는 리소스 파일에 들어있는 기본 릴을 사용한다. 
        if( reelSpr == null ) {
            reelSpr = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, BF2FilePath.HUD + "UI_INGAME_REEL.ISP"));
        }

        AniLib animationLibrary = aniReel.GetAnimationData().aniLib;
        if (reelSpr != null && reelSpr != animationLibrary.libSprMot[0].sprData)
        {
            animationLibrary.libSprMot[0].sprData.Release();
            animationLibrary.libSprMot[0].sprData = reelSpr;
            animationLibrary.libSprMot[0].sprData.Retain();
        }


        aniGear.SetAnimation(2);
        aniHandle.SetAnimation(3);

        state = enFISHING_REEL_STATE.SHOW;
        aniReel.gameObject.SetActive(true);
        aniReel.SetAnimation(0);
        aniReel.bEndAnimation = false;
        aniReel.SetMaxLoopCnt(1);
        bReeling = false;
        fReelingIdleTime = -FishDifficultInfo.shared.reelingActiveTime;
        // A large idle value makes the reel start fading toward half alpha at once.
        fIdleTime = 9999f;



        fReleaseLengthVariation = 0.0f;

        enabled = true;

        fTouchIdleTime = 0.0f;
        fReleaseTime = 0.0f;
    }



    /// <summary>
    /// The null checks let this run during teardown, when the sound singletons may already be gone.
    /// </summary>
    void SoundOff()
    {
        if (SESoundTable.shared != null)
        {
            SESoundInfo si = SESoundTable.shared.GetSoundInfo(enSoundType.CHARACTER, (int)enSeCharacterClipID.REEL);
            if (SESoundManager.shared != null)
            {
                SESoundManager.shared.StopClip(si.audioClip);
            }

            si = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, (int)enUiSoundClipID.BIC_ROLATION_REEL);
            if (SESoundManager.shared != null)
            {
                SESoundManager.shared.StopClip(si.audioClip);
            }
        }
    }

    /// <summary>
    /// Removes the touch handlers at once and plays hide animation 1. PlayEndDelegate deactivates
    /// the object when that animation ends in HIDE state. Disabling the component stops Update and
    /// FixedUpdate.
    /// </summary>
    public void Hide()
    {
        InputControl.shared.DEL_DelegateMethod(iInputLayer);

        state = enFISHING_REEL_STATE.HIDE;
        aniReel.SetAnimation(1);
        aniReel.bEndAnimation = false;
        aniReel.SetMaxLoopCnt(1);
        enabled = false;

        SoundOff();
    }

    void OnDestroy()
    {
        shared = null;

        // On application quit the input and sound teardown is skipped, and only the singleton is
        // cleared.
        if (BF2Global.bOnApplicationQuit) return;
        InputControl.shared.DEL_DelegateMethod(iInputLayer);
        SoundOff();
    }
}

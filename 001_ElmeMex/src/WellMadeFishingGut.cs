/*
 * Simulates and draws a fishing line that runs from the angler's rod tip to the lure. DoCasting
 * builds a three-segment Bezier flight path to the chosen point and resets the per-cast fields.
 * FixedPlay then advances a state machine each tick that moves the lure and eases fDrawTension and
 * fLineWaveSize. PlayRenderObject reads those same fields to rebuild bezierRender and draw the
 * line, and RenderWaiting can raise fDrawTension again for the next tick. ReelingWithFeet moves
 * the lure across the stage cell grid and detours around cells where casting is disabled, while
 * AddTension and SetTension clamp the gameplay tension and count break points at either end of the
 * gauge.
 */
using System;
using UnityEngine;

public class WellMadeFishingGut : PlayObjectBase, IPlayObjectManager
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; other code reaches the single live instance through
    /// it.
    /// </summary>
    public static WellMadeFishingGut shared = null;

    /// <summary>
    /// Fixed anchor for the user-to-lure line that RenderWaiting intersects with the rod-side zone
    /// lines to decide how taut the drawn line must look.
    /// </summary>
    static Vector2 vUserPosition = new Vector2(10, 10);
    /// <summary>
    /// UpdateStartPoint looks this ID up among the angler animation's collision boxes; if no box
    /// has it, vStartPoint keeps its previous value.
    /// </summary>
    static int colidStartPoint = 0;                    	// 시작점 추출을 위한 충돌체 ID입니다.
    static float fCatchDistance = 100;                  // 잡히는 거리

    /// <summary>
    /// Target passed to DoCasting; RenderWaiting also measures its angle from straight up to
    /// stiffen near-vertical casts.
    /// </summary>
    protected internal Vector2 vCastingPoint;
    /// <summary>
    /// Reset to 0 on each cast; once it exceeds the equipped BreakPointCount, SetTension ends the
    /// fight instead of granting a recovery.
    /// </summary>
    protected int breakPointedCount;                    // 라인 브레이크 지점을 찍은 횟수입니다.
    /// <summary>
    /// Starts false and is set by DoCasting; until then FixedPlay and PlayRenderObject return
    /// early.
    /// </summary>
    protected bool bCastingSuccess;
    /// <summary>
    /// Gameplay tension, clamped by SetTension to 0..1, or to 0.3..0.7 in tutorial mode; unlike
    /// fDrawTension it drives break points, effects and vibration.
    /// </summary>
    protected internal float fTension;
    protected float fWaterDeep;                         // 떨어진 곳의 깊이 미터단위 해수면 기준
    /// <summary>
    /// Change it through SetState, which refuses to jump from LINE_BREAK_RECOVER to SWIM; only
    /// UpdateLineBreakRecover writes SWIM directly after its timer.
    /// </summary>
    protected internal enFISHING_GUT_STATE state;           // 낚시줄의 현재 상태.
    Vector2 vStartPoint = new Vector2(0, 0);   // 낚시줄시작점 위치.
    /// <summary>
    /// Fixed reference point used only to compute fReelAngle in FixedPlay.
    /// </summary>
    Vector2 vReelEndPoint = new Vector2(107, 768 - 150);// 캐스팅 위치 끝.
    /// <summary>
    /// Sideways wobble offset of the drawn line; most states step it by 0.05 per tick and reverse
    /// at magnitude 2, while casting steps it by 2.
    /// </summary>
    protected float fLineWaveSize;
    protected bool bReeling;
    protected bool bReelMode;
    /// <summary>
    /// Recomputed each FixedPlay from how the lure moved since the previous tick.
    /// </summary>
    protected internal float fAngle;                        // 낚시줄의 각도.
    /// <summary>
    /// Holds the fReelAngle value from the previous FixedPlay, so the two together show how the
    /// lure's bearing from vReelEndPoint is changing.
    /// </summary>
    protected internal float fReelPrevAngle;
    protected internal float fReelAngle;
    LineRenderer lineRenderer = new LineRenderer();
    /// <summary>
    /// Flight path of the cast, sampled at constant speed by UpdateCasting through
    /// fCastingFlyingFrameIdx.
    /// </summary>
    protected Bezier bezier = new Bezier();                 // 베지어 곡선
    protected SmoothSpeed smoothSpeed = new SmoothSpeed();  // Spped에 Smooth를 걸어주는 KeyFrame Animation

    /// <summary>
    /// 1 draws a taut line; lower values let RenderWaiting bow it further. UpdateMissing lets it
    /// drop to -0.1 and UpdateWaiting floors it at 0.
    /// </summary>
    protected float fDrawTension = 1;                       // 낚시줄의 장력.  낚시줄 그림 계산에 사용된다.
    protected int iWaveDir = 1;                               // 낚시줄 파동 방향

    protected int iHeadShakingTime;                           // 헤드 쉐이킹 시간.
    protected int iBiteTensionStayTimeInZone;                 // BITE상태에서 Zone에 안정되어있는 시간, 연속된 시간이어야 한다.

    protected internal Vector2 vLure = Vector2.zero;        // 미끼(낚시줄 끝).
    /// <summary>
    /// Overwritten near the start of every FixedPlay, so it marks the lure position at the last
    /// tick; isMoving and the tutorial catch guard compare against it.
    /// </summary>
    protected internal Vector2 vPrevLure = Vector2.zero;        // 미끼(낚시줄 끝). 이전 위치 기억용

    /// <summary>
    /// Fractional position in the constant-speed samples; it is truncated to an int when the curve
    /// is sampled.
    /// </summary>
    protected float fCastingFlyingFrameIdx;

    protected bool bWaitingTensionWave; // 기다리는 상태에서 파동을 치기 시작 했는가?
    /// <summary>
    /// Direction (+1 or -1) of the slow 0..0.2 slack oscillation that UpdateWaiting runs once the
    /// line has gone fully slack.
    /// </summary>
    protected float fWaitingTensionWaveDir = 1;

    /// <summary>
    /// Set the first time tension rises through 0.8 while fishing, so the assistant's warning
    /// speech plays only once per cast sequence; it is not reset in DoCasting.
    /// </summary>
    protected internal bool bTensionWarningSpeech;

    /// <summary>
    /// Cleared and refilled by every Render method, so nothing carries over between frames.
    /// </summary>
    protected internal Bezier bezierRender = new Bezier();  // 낚시줄을 그리기 위한 Curve - 렌더링시에만 쓰인다.
    /// <summary>
    /// Loaded in Awake; its color is overwritten before every draw to match the equipped line.
    /// </summary>
    protected Material matFishingGut;
    /// <summary>
    /// Flipped on every RenderBreakPointRecover call, so the zigzag swaps sides each frame and the
    /// line appears to vibrate.
    /// </summary>
    int waveDir = -1;

    /// <summary>
    /// Must be set before DoCasting or any render, because UpdateStartPoint dereferences it.
    /// </summary>
    protected internal ProAngler proAngler;
    /// <summary>
    /// Started when a cast begins and stopped when the flight reaches its end.
    /// </summary>
    SESoundInfo soundInfo_DragRelease;
    protected internal bool bEscape;  // 도망에 의한 낚시줄 끊김
    protected internal bool bBreak;   // 강한 장력에 의한 낚시줄 끊김
    /// <summary>
    /// Seconds spent in LINE_BREAK_RECOVER; reset by SetState, it ends recovery after 3 s and
    /// blocks AddTension during the first second.
    /// </summary>
    float fLineBreakRecoverStateTime;

    public WellMadeFishingGut() {}
    #region Unity Life Cycle
    /// <summary>
    /// shared is assigned before base.Awake so anything that base code triggers already finds this
    /// instance.
    /// </summary>
    protected override void Awake()
    {
        shared = this;
        base.Awake();
        matFishingGut = Resources.Load("Material/matFishingGut") as Material;
        soundInfo_DragRelease = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 21);
    }
    #endregion
    /// <summary>
    /// Every accepted change resets the recovery timer, including re-entering LINE_BREAK_RECOVER
    /// from itself, which restarts the 3 s.
    /// </summary>
    public void SetState(enFISHING_GUT_STATE newState)
    {
        if (state == enFISHING_GUT_STATE.LINE_BREAK_RECOVER
            && newState == enFISHING_GUT_STATE.SWIM)  // line recover 에서 .SWIM으로 가는 것 방지
        {
            return;
        }

        fLineBreakRecoverStateTime = 0;
        state = newState;
    }

    /// <summary>
    /// Slackens the drawn line by 2 per second down to -0.1; from 1 with a 1/60 s step it takes
    /// about 33 ticks to reach the floor.
    /// </summary>
    void UpdateMissing()
    {
        fDrawTension -= Time.deltaTime*2;
        if (fDrawTension <= -0.1f)
        {
            fDrawTension = -0.1f;
        }
    }

    void UpdateLineBreakRecover()
    {
        fLineBreakRecoverStateTime += Time.deltaTime;
        if (fLineBreakRecoverStateTime > 3f)
        {

            state = enFISHING_GUT_STATE.SWIM;
        }
    }

    /// <summary>
    /// While the fish is in its DOWN shake the line goes almost slack at 0.1; otherwise it is taut
    /// and wobbles like in BITE.
    /// </summary>
    void UpdateHeadShake()
    {
        if (SmartFish.shared.fishShake == enSMART_FISH_SHAKE.DOWN)
        {
            fDrawTension = 0.1f;
        }
        else
        {
            fDrawTension = 1f;
            // From 0 the wobble takes 40 ticks to reach 2, then 80 ticks to swing to -2, and so on
            // between about -2 and 2.
            fLineWaveSize += iWaveDir * 0.05f;
            if (Mathf.Abs(fLineWaveSize) >= 2f)
            {
                iWaveDir = -iWaveDir;
            }
        }
    }

    /// <summary>
    /// Shared by BITE and SWIM: keeps the line fully taut and only advances the wobble.
    /// </summary>
    void UpdateBite()
    {
        fDrawTension = 1f;
        fLineWaveSize += iWaveDir * 0.05f;
        if (Mathf.Abs(fLineWaveSize) >= 2f)
        {
            iWaveDir = -iWaveDir;
        }
    }

    /// <summary>
    /// First phase slackens the line from its current value at 1/GAME_FRAME per tick, so from 1 it
    /// reaches 0 after GAME_FRAME ticks; then it bobs between 0 and 0.2 at 0.005 per tick.
    /// RenderWaiting may raise fDrawTension in between, which delays this.
    /// </summary>
    void UpdateWaiting()
    {
        if (!bWaitingTensionWave)
        {
            // Multiplying by 1f forces float division so the step is not truncated to 0.
            fDrawTension -= 1/(BF2Global.GAME_FRAME*1f);
        }
        else
        {
            fDrawTension += fWaitingTensionWaveDir * 0.005f;
            if (fDrawTension > 0.2f)
            {
                fWaitingTensionWaveDir = -1f;
            }
            if (fDrawTension < 0f)
            {
                fWaitingTensionWaveDir = 1f;
            }
        }

        // Hitting 0 switches permanently, for this cast, to the bobbing phase.
        if (fDrawTension < 0)
        {
            fDrawTension = 0;
            bWaitingTensionWave = true;
        }

        fLineWaveSize += iWaveDir * 0.05f;
        if (Mathf.Abs(fLineWaveSize) >= 2f)
        {
            iWaveDir = -iWaveDir;
        }
    }

    /// <summary>
    /// Resets all per-cast state and builds the flight path; the lure then moves only when
    /// FixedPlay calls UpdateCasting.
    /// </summary>
    public void DoCasting(Vector2 vCastingPoint_)
    {
        bEscape = false;
        bBreak = false;

        // Every cast starts at tension 0.3, and the gauge is told with its second argument set to
        // true.
        fTension = 0.3f;
        if(GUIFishingTension.shared != null) GUIFishingTension.shared.SetTension(fTension, true);

        breakPointedCount = 0;
        
        vCastingPoint = vCastingPoint_;
        // Refresh the rod tip from the current animation so the path starts where the rod is drawn
        // now.
        UpdateStartPoint();


        bezier.ClearConstantSpeedValue();
        bezier.AllClear();

        LineEquation lineEquation = new LineEquation();


        float fMidRate = 0.5f;
        Vector2 vEndPoint = new Vector2(vCastingPoint.x, vCastingPoint.y);
        // Midpoint of the straight start-to-target line; it is bowed sideways below to make an
        // arc.
        Vector2 vMidPoint = vStartPoint + (vEndPoint - vStartPoint) * fMidRate;

        lineEquation.SetLineEquation(vStartPoint, vEndPoint);
        Vector2 vUpVec = new Vector2(0, 1);
        Vector2 vPHVec = lineEquation.GetPHVector(vUpVec);
        // The perpendicular is flipped so its y is non-negative when casting rightward and
        // non-positive otherwise, giving a consistent arc side for each direction.
        if (vStartPoint.x < vEndPoint.x)
        {
            if (vPHVec.y < 0)
            {
                vPHVec = -vPHVec;
            }
        }
        else
        {
            if (vPHVec.y > 0)
            {
                vPHVec = -vPHVec;
            }
        }

        float fScaling = 0.5f;


        // Unsigned angle, 0..180, between the cast and the +x axis; this local hides the fAngle
        // field.
        float fAngle = Vector2.Angle(Vector2.right, vCastingPoint - vStartPoint);
        vPHVec.Normalize();

        // 0 for a cast straight up, 1 for a horizontal one; a 45° cast gives 0.5 and bows the
        // midpoint by 0.5×80×0.5 = 20 units.
        float fAngleRate = Mathf.Abs(90 - fAngle) / 90f;
        vMidPoint = vMidPoint + vPHVec * (fAngleRate * 80 * fScaling);

        BezierControlPoint bezierControlPoint_StartToMid = new BezierControlPoint();
        BezierControlPoint bezierControlPoint_MidCurve = new BezierControlPoint();
        BezierControlPoint bezierControlPoint_MidToEnd = new BezierControlPoint();
        // The added term is zero, so the start point and its incoming handle both sit on
        // vStartPoint; the outgoing handle is 12.5 units toward the midpoint, rotated by 30°.
        bezierControlPoint_StartToMid.vec[1] = bezierControlPoint_StartToMid.vec[0] = vStartPoint + (vStartPoint - vStartPoint);
        Vector2 vAdd = vMidPoint - vStartPoint;
        BF2Math.v2Rotate(ref vAdd, 30);
        vAdd = vAdd.normalized * 25 * fScaling;
        bezierControlPoint_StartToMid.vec[2] = vStartPoint + vAdd;


        Vector2 vCurveVec = vCastingPoint - vStartPoint;
        // Handles of 15 units along the cast direction on both sides, so the path passes smoothly
        // through the midpoint.
        Vector2 vNormalCurveVec = vCurveVec.normalized * 30 * fScaling;
        bezierControlPoint_MidCurve.vec[0] = vMidPoint - vNormalCurveVec;
        bezierControlPoint_MidCurve.vec[1] = vMidPoint;
        bezierControlPoint_MidCurve.vec[2] = vMidPoint + vNormalCurveVec;

        Vector2 vAdd2 = vMidPoint - vCastingPoint;
        // The end's incoming handle points 12.5 units back toward the midpoint, rotated by -15°;
        // the outgoing handle is the end point itself.
        BF2Math.v2Rotate(ref vAdd2, -15);
        vAdd2 = vAdd2.normalized * 25 * fScaling;
        bezierControlPoint_MidToEnd.vec[0] = vCastingPoint + vAdd2;
        bezierControlPoint_MidToEnd.vec[1] = bezierControlPoint_MidToEnd.vec[2] = vCastingPoint + (vCastingPoint - vCastingPoint);

        bezier.AddControlPoint(bezierControlPoint_StartToMid);
        bezier.AddControlPoint(bezierControlPoint_MidCurve);
        bezier.AddControlPoint(bezierControlPoint_MidToEnd);
        Vector2 power = CELL_CASTING_POWER.GetCastingPower(vCastingPoint);
        // Flight length grows with casting power: a power whose components sum to 0.75 gives
        // 3×GAME_FRAME frames.
        int iFrame = (int)(BF2Global.GAME_FRAME * 4 * (power.x + power.y));
        if(StageManager.shared.minigameType==enMINIGAME_TYPE.LONGCAST)
            iFrame = (int)(iFrame / 0.7f);
        // The curve is sampled into twice iFrame constant-speed points; UpdateCasting advances
        // through them at four times the smoothed speed.
        bezier.CalculateConstantSpeed(iFrame * 2);

        smoothSpeed.Init();
        smoothSpeed.SetSmooth(iFrame / 2, iFrame / 2f, -1000);

        bCastingSuccess = true;
        fDrawTension = 1;
        fWaterDeep = 0;
        // SetState accepts CASTING from any state, including line-break recovery.
        SetState(enFISHING_GUT_STATE.CASTING);
        fLineWaveSize = 0;
        bReeling = false;
        bReelMode = false;
        // Lure and previous lure start equal at the rod tip, so isMoving reports false until the
        // lure moves.
        vPrevLure = vLure = vStartPoint;
        iHeadShakingTime = 0;
        iBiteTensionStayTimeInZone = 0;
        fCastingFlyingFrameIdx = 0;
        bWaitingTensionWave = false;
        fWaitingTensionWaveDir = 1;

        SESoundManager.shared.PlayClip(soundInfo_DragRelease);
    }

    /// <summary>
    /// Each tick samples the lure at the truncated index and then advances the index, so the lure
    /// lags the index by one step.
    /// </summary>
    void UpdateCasting()
    {
        bezier.GetCurvePoint((int)fCastingFlyingFrameIdx, ref vLure);

        smoothSpeed.Play();
        float fSpeed = smoothSpeed.GetfSmoothSpeed();
        if (fCastingFlyingFrameIdx < bezier.GetConstantSpeedTotalFrame() - 1)
        {
            // The PlaySpeed check makes the slowdown to half speed happen only once, when the
            // index passes the middle sample.
            if (fCastingFlyingFrameIdx >= bezier.GetConstantSpeedTotalFrame() / 2 && smoothSpeed.PlaySpeed == 1)
            {
                smoothSpeed.PlaySpeed = 0.5f;
            }
            fCastingFlyingFrameIdx += fSpeed * 4;

            if (fCastingFlyingFrameIdx >= bezier.GetConstantSpeedTotalFrame() - 1)
            {
                // Clamp to the last valid sample so GetCurvePoint never reads past the curve.
                fCastingFlyingFrameIdx = bezier.GetConstantSpeedTotalFrame() - 1;
            }
        }
        else
        {
            // Once the last sample has been drawn, the index is pushed to the total, which marks
            // the flight as finished in this same tick.
            fCastingFlyingFrameIdx = bezier.GetConstantSpeedTotalFrame();
        }


        // With a step of 2 the wobble runs 0, 2, 0, -2, 0, … each tick, a fast shimmer during the
        // flight.
        fLineWaveSize += iWaveDir * 2f;
        if (Mathf.Abs(fLineWaveSize) >= 2f)
        {
            iWaveDir = -iWaveDir;
        }

        // Flight done: stop the release sound and wait for a bite.
        if (fCastingFlyingFrameIdx >= bezier.GetConstantSpeedTotalFrame())
        {
            SESoundManager.shared.StopClip(soundInfo_DragRelease.audioClip);
            SetState(enFISHING_GUT_STATE.WAITING);
        }
    }

    /// <summary>
    /// Draws a straight zigzag line: points every 10 units starting 5 units from the rod, each
    /// pushed 1 unit sideways with alternating sign.
    /// </summary>
    void RenderBreakPointRecover()
    {
        bezierRender.AllClear();

        Vector2 vLineVec;
        Vector2 vLineNormalVec;
        Vector2 vCrossVec;
        float fLineDistance = 0f;

        vLineVec = vLure - vStartPoint;
        vLineNormalVec = vLineVec.normalized;
        vCrossVec = vLineNormalVec;
        BF2Math.v2Rotate(ref vCrossVec, 90);
        fLineDistance = vLineVec.magnitude;

        BezierControlPoint bezierControlPoint;
        LineEquation lineEquationLine = new LineEquation();
        lineEquationLine.SetLineEquation(vStartPoint, vLure);

        LineEquation lineEquationZoneMove = new LineEquation();
        lineEquationZoneMove.SetLineEquation(vUserPosition, vLure);

        LineEquation lineEquationDisAppearingZoneLeft = new LineEquation();
        Vector2 vDisAppearingZoneLeftLeftPoint = new Vector2(vStartPoint.x, 0);
        LineEquation lineEquationDisAppearingZoneLeft2 = new LineEquation();
        Vector2 vDisAppearingZoneLeftLeftPoint2 = new Vector2(0, vStartPoint.y);

        lineEquationDisAppearingZoneLeft.SetLineEquation(vStartPoint, vDisAppearingZoneLeftLeftPoint2);
        lineEquationDisAppearingZoneLeft2.SetLineEquation(vStartPoint, vDisAppearingZoneLeftLeftPoint);

        bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vStartPoint;
        bezierControlPoint.vec[1] = vStartPoint;
        bezierControlPoint.vec[2] = vStartPoint;
        bezierRender.AddControlPoint(bezierControlPoint);
        waveDir *= -1;
        int waveDir2 = waveDir;
        float fMeterGap = 10f;
        // For a 35-unit line the points sit at 5, 15 and 25, since 35 fails the strict less-than
        // test.
        for (float fLength = Vector2.Distance(vStartPoint, vLure), fDis = fMeterGap / 2f; fDis < fLength; fDis += fMeterGap)
        {
            Vector2 vWavePoint = vStartPoint + vLineNormalVec * fDis + vCrossVec * 1f * waveDir2;
            bezierControlPoint = new BezierControlPoint();
            bezierControlPoint.vec[0] = vWavePoint;
            bezierControlPoint.vec[1] = vWavePoint;
            bezierControlPoint.vec[2] = vWavePoint;
            bezierRender.AddControlPoint(bezierControlPoint);

            waveDir2 *= -1;
        }

        bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vLure;
        bezierControlPoint.vec[1] = vLure;
        bezierControlPoint.vec[2] = vLure;
        bezierRender.AddControlPoint(bezierControlPoint);



        // The color comes from the table element for applyItem_FishingGut, or white when no
        // element is found; SetPass must come before drawing.
        matFishingGut.SetPass(0);
        BF2TableElementEquip itemPOLE = BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_FishingGut);
        if (itemPOLE == null) matFishingGut.color = new Color(1f, 1f, 1f, 1f);
        else matFishingGut.color = itemPOLE.ItemInfo.EleStrName.colorOutline;
        bezierRender.DrawLine(BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix, matFishingGut.color);
    }

    /// <summary>
    /// Draws a bowed three-point curve from rod to lure, bowing less the tighter fDrawTension is;
    /// it also writes raised floors back into fDrawTension, which UpdateWaiting then continues
    /// from.
    /// </summary>
    void RenderWaiting()
    {
        bezierRender.AllClear();

        Vector2 vLineVec;
        Vector2 vLineNormalVec;
        Vector2 vCrossVec;
        float fLineDistance = 0f;

        vLineVec = vLure - vStartPoint;
        vLineNormalVec = vLineVec.normalized;
        vCrossVec = vLineNormalVec;
        BF2Math.v2Rotate(ref vCrossVec, 90);
        fLineDistance = vLineVec.magnitude;

        BezierControlPoint bezierControlPoint;

        LineEquation lineEquationLine = new LineEquation();
        lineEquationLine.SetLineEquation(vStartPoint, vLure);

        LineEquation lineEquationZoneMove = new LineEquation();
        lineEquationZoneMove.SetLineEquation(vUserPosition, vLure);

        LineEquation lineEquationDisAppearingZoneLeft = new LineEquation();
        Vector2 vDisAppearingZoneLeftLeftPoint = new Vector2(vStartPoint.x, 0);
        LineEquation lineEquationDisAppearingZoneLeft2 = new LineEquation();
        Vector2 vDisAppearingZoneLeftLeftPoint2 = new Vector2(0, vStartPoint.y);

        lineEquationDisAppearingZoneLeft.SetLineEquation(vStartPoint, vDisAppearingZoneLeftLeftPoint2);
        lineEquationDisAppearingZoneLeft2.SetLineEquation(vStartPoint, vDisAppearingZoneLeftLeftPoint);

        // Where the user-to-lure line crosses the first zone line from the rod tip; if that
        // crossing is not on the segment, the second zone line is used instead.
        Vector2 vCrossPointDisAppearingZone = lineEquationZoneMove.GetCrossPoint(lineEquationDisAppearingZoneLeft);

        if (!lineEquationDisAppearingZoneLeft.IsInLine(vCrossPointDisAppearingZone))
        {
            vCrossPointDisAppearingZone = lineEquationZoneMove.GetCrossPoint(lineEquationDisAppearingZoneLeft2);
        }

        Vector2 vLureDisAppearingAnchorVec = vLure - vUserPosition;
        Vector2 vLureToUserNomalVec = vLureDisAppearingAnchorVec.normalized;
        float vDisAppearingZoneDistance = vLureDisAppearingAnchorVec.magnitude;
        float vCrossPointDisAppearingZoneDistance = (vCrossPointDisAppearingZone - vUserPosition).magnitude;

        Vector2 vDisAppearingZoneLeftMidPoint;
        Vector2 vPerpHVector;
        float fBeginCurveRate = vCrossPointDisAppearingZoneDistance + (vDisAppearingZoneDistance - vCrossPointDisAppearingZoneDistance) * 0.4f;
        if (fBeginCurveRate > vDisAppearingZoneDistance)
        {
            fBeginCurveRate = vDisAppearingZoneDistance;
        }
        fBeginCurveRate += fLineWaveSize;

        float fTempTension = fDrawTension;
        //상한선 돌파시에 텐션 설정
        float distance = vDisAppearingZoneDistance - vCrossPointDisAppearingZoneDistance;
        // A negative distance forces a fully taut line; within 300 units the floor is (1 −
        // d/300)×1.2, so d = 150 gives at least 0.6 and d = 0 gives 1.2.
        if (distance < 0)
            fDrawTension = 1;
        else if (distance < 300)
        {
            float tensionUnderLimit = 1 - distance / 300;
            tensionUnderLimit += tensionUnderLimit * 0.2f;
            if (fDrawTension < tensionUnderLimit)
                fDrawTension = tensionUnderLimit;
        }
        float fliptnkLineAngle = Vector2.Angle(Vector2.up, vCastingPoint - vStartPoint);
        // Casts within 50° of straight up also get a floor of 1 − angle/50; a 20° cast keeps
        // fDrawTension at 0.6 or more.
        if (fliptnkLineAngle < 50f)
        {
            //넘어가는 각도 조정
            float tensionUnderLimit = 1 - fliptnkLineAngle / 50;
            if (fDrawTension < tensionUnderLimit)
                fDrawTension = tensionUnderLimit;
        }

        // Midpoint candidate: half the line length from the rod, along the rod-to-lure direction
        // rotated by 30°.
        Vector2 vHeap = vLure - vStartPoint;
        BF2Math.v2Rotate(ref vHeap, 30);
        vDisAppearingZoneLeftMidPoint = vStartPoint + vHeap.normalized * fLineDistance / 2f;
        vPerpHVector = lineEquationLine.GetPHVector(vDisAppearingZoneLeftMidPoint);
        // Offset by the vector GetPHVector returns for that point, shortened along its direction
        // by 50×(1 − fDrawTension); a taut line gets the full offset, a slack one up to 50 units
        // less.
        vDisAppearingZoneLeftMidPoint += vPerpHVector - vPerpHVector.normalized * (1 - fDrawTension) * 50f;  // 낚시대쪽의 벌어짐 조정

        bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vStartPoint;
        bezierControlPoint.vec[1] = vStartPoint;
        // A one-unit handle toward the midpoint sets the curve's starting direction without adding
        // length.
        bezierControlPoint.vec[2] = vStartPoint + (vDisAppearingZoneLeftMidPoint - vStartPoint).normalized;
        bezierRender.AddControlPoint(bezierControlPoint);

        float fDis_DisAppearingZoneLeftMidPointToLure = Vector2.Distance(vDisAppearingZoneLeftMidPoint, vLure);
        // Handle length is 30% of the rod-to-lure distance, capped at the midpoint-to-lure
        // distance; a 200-unit line gives 60 units unless the midpoint is closer than that to the
        // lure.
        float fCurveGap = fLineDistance * 0.3f;
        if (fCurveGap > fDis_DisAppearingZoneLeftMidPointToLure)
            fCurveGap = fDis_DisAppearingZoneLeftMidPointToLure;
        bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vDisAppearingZoneLeftMidPoint - vLineNormalVec * fCurveGap;
        bezierControlPoint.vec[1] = vDisAppearingZoneLeftMidPoint;
        bezierControlPoint.vec[2] = vDisAppearingZoneLeftMidPoint + vLineNormalVec * fCurveGap;
        bezierRender.AddControlPoint(bezierControlPoint);

        bezierControlPoint = new BezierControlPoint();
        // One-unit incoming handle from the midpoint side, so the curve meets the lure head-on.
        bezierControlPoint.vec[0] = vLure + (vDisAppearingZoneLeftMidPoint - vLure).normalized;
        bezierControlPoint.vec[1] = vLure;
        bezierControlPoint.vec[2] = vLure;
        bezierRender.AddControlPoint(bezierControlPoint);

        int iLineDistance = (int)bezierRender.GetfCurveTotalDistance(20);

        matFishingGut.SetPass(0);
        BF2TableElementEquip itemPOLE = BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_FishingGut);
        if (itemPOLE == null) matFishingGut.color = new Color(1f, 1f, 1f, 1f);
        else matFishingGut.color = itemPOLE.ItemInfo.EleStrName.colorOutline;
        bezierRender.DrawLine(BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix, matFishingGut.color);
    }

    /// <summary>
    /// Draws the line in flight as a ripple: points every 30 units starting at 10, alternating
    /// sides, each offset 0.8 times the previous one.
    /// </summary>
    void RenderCasting()
    {
        bezierRender.AllClear();

        Vector2 vLineVec;
        Vector2 vLineNormalVec;
        Vector2 vCrossVec;
        float fLineDistance = 0f;

        vLineVec = vLure - vStartPoint;
        vLineNormalVec = vLineVec.normalized;
        vCrossVec = vLineNormalVec;
        BF2Math.v2Rotate(ref vCrossVec, 90);
        fLineDistance = vLineVec.magnitude;

        BezierControlPoint bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vStartPoint;
        bezierControlPoint.vec[1] = vStartPoint;
        bezierControlPoint.vec[2] = vStartPoint + vLineNormalVec * 2;
        bezierRender.AddControlPoint(bezierControlPoint);

        // With fLineWaveSize 2 the offsets run 2, 1.6, 1.28, …, so the ripple fades toward the
        // lure.
        float fWaveSize = fLineWaveSize;

        for (float f = 10; f < fLineDistance; f += 30)
        {
            Vector2 vWavePoint = vStartPoint + vLineNormalVec * f + vCrossVec * fWaveSize;
            bezierControlPoint = new BezierControlPoint();
            bezierControlPoint.vec[0] = vWavePoint - vLineNormalVec * 2;
            bezierControlPoint.vec[1] = vWavePoint;
            bezierControlPoint.vec[2] = vWavePoint + vLineNormalVec * 2;
            bezierRender.AddControlPoint(bezierControlPoint);

            vCrossVec = -vCrossVec;
            fWaveSize *= 0.8f;
        }

        bezierControlPoint = new BezierControlPoint();
        bezierControlPoint.vec[0] = vLure - vLineNormalVec * 2;
        bezierControlPoint.vec[1] = vLure;
        bezierControlPoint.vec[2] = vLure;
        bezierRender.AddControlPoint(bezierControlPoint);

        
        matFishingGut.SetPass(0);
        BF2TableElementEquip itemPOLE = BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_FishingGut);
        if (itemPOLE == null) matFishingGut.color = new Color(1f, 1f, 1f, 1f);
        else matFishingGut.color = itemPOLE.ItemInfo.EleStrName.colorOutline;
        bezierRender.DrawLine(BF2Stage.shared.GetCurrentMap().stageTransform.aniMatrix, matFishingGut.color);
    }

    /// <summary>
    /// Converts the angler animation's collision box into stage coordinates with the inverse stage
    /// matrix and takes its centre as the rod tip.
    /// </summary>
    void UpdateStartPoint()
    {
        OrientedRect orientedRect = proAngler.GetAnimationPlay().getCollisionBoxWithID(colidStartPoint);
        if (orientedRect == null)
        {
            return;
        }

        orientedRect.MultiplyMatrix(BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse);
        vStartPoint = orientedRect.GetBoundaryRect().center;
    }

    /// <summary>
    /// Refreshes the rod tip every frame so the drawn line follows the angler's animation, then
    /// picks the drawing for the current state.
    /// </summary>
    public override void PlayRenderObject()
    {
        if (bCastingSuccess == false)
        {
            return;
        }

        UpdateStartPoint();

        switch (state)
        {
            case enFISHING_GUT_STATE.CASTING:
                {
                    RenderCasting();
                }
                break;
            case enFISHING_GUT_STATE.WAITING:
                {
                    RenderWaiting();
                }
                break;
            case enFISHING_GUT_STATE.BITE:
            case enFISHING_GUT_STATE.SWIM:
            case enFISHING_GUT_STATE.MISSING:
                // Once tension is high and all break points are spent, BITE, SWIM and MISSING show
                // the vibrating zigzag line instead of the curve.
                if (this.IsHighTension()
                    && StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointCount <= breakPointedCount)
                {
                    RenderBreakPointRecover();
                }
                else
                {
                    RenderWaiting();
                }
                break;
            case enFISHING_GUT_STATE.HEAD_SHAKE:
                {
                    // Without a jump animation nothing is drawn for this frame.
                    if (SmartFish.shared.aniJumpFish == null)
                        break;
                    // The curve is drawn to the jumping fish's collision box 100, converted to
                    // stage coordinates; vLure is restored afterwards so gameplay keeps the real
                    // lure position.
                    Vector2 vTempLure = vLure;
                    vLure = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse.MultiplyVector2(SmartFish.shared.aniJumpFish.getCollisionBoxWithID(100).GetCenter());
                    RenderWaiting();
                    vLure = vTempLure;
                }
                break;
            case enFISHING_GUT_STATE.LINE_BREAK_RECOVER:
                RenderBreakPointRecover();
                break;
        }
    }

    /// <summary>
    /// Exact comparison of the lure with its position at the last FixedPlay, including moves made
    /// by ReelingWithFeet since then.
    /// </summary>
    public bool isMoving()
    {
        return !vLure.Equals(vPrevLure);
    }

    /// <summary>
    /// FixedPlay counts it down to 0; while it is positive AddTension ignores all input.
    /// </summary>
    protected internal float fDontChangeTensionTime;//브레이크 후 텐션이 변하지 않는 시간
    /// <summary>
    /// When set, the next FixedPlay casts to (500, 500) and clears it.
    /// </summary>
    public bool bCastingTest;
    public void FixedPlay()
    {
        // The countdown runs before the cast check, so it keeps decreasing even when no cast is
        // active.
        fDontChangeTensionTime -= Time.deltaTime;
        if (fDontChangeTensionTime <= 0)
        {
            fDontChangeTensionTime = 0;
        }

        if (this.bCastingTest == true)
        {
            this.DoCasting(new Vector2(500, 500));
            this.bCastingTest = false;
        }

        if (bCastingSuccess == false)
        {
            return;
        }

        // Angles are taken before vPrevLure is overwritten, so they describe the movement since
        // the previous tick.
        this.fAngle = BF2Math.GetAngle(this.vLure - this.vPrevLure);
        this.fReelPrevAngle = this.fReelAngle;
        this.fReelAngle = BF2Math.GetAngle(this.vLure - this.vReelEndPoint);
        this.vPrevLure = vLure;

        switch (state)
        {
            case enFISHING_GUT_STATE.CASTING:
                UpdateCasting();
                break;
            case enFISHING_GUT_STATE.WAITING:
                UpdateWaiting();
                break;
            case enFISHING_GUT_STATE.BITE:
                UpdateBite();
                break;
            case enFISHING_GUT_STATE.SWIM:
                UpdateBite();
                break;
            case enFISHING_GUT_STATE.MISSING:
                UpdateMissing();
                break;
            case enFISHING_GUT_STATE.HEAD_SHAKE:
                UpdateHeadShake();
                break;
            case enFISHING_GUT_STATE.LINE_BREAK_RECOVER:
                UpdateLineBreakRecover();
                break;
        }
    }

    /// <summary>
    /// A false result from ReelingWithFeet means the move was refused or detoured, and that failure
    /// adds tension at swimToBack_District_Tension percent per second.
    /// </summary>
    public bool SwimToBackWithFeet(float fFeet)
    {
        bool bSuccess = ReelingWithFeet(fFeet, false);
        if (bSuccess == false)      // 성공하지못했다면 거슬림에 의한 장력
        {
            AddTension((Time.deltaTime * FishDifficultInfo.shared.swimToBack_District_Tension) / 100f);
        }
        return bSuccess;
    }

    //전진하면서 낚시줄을 푼다.
    public bool ReelingWithFeet(float fFeet)
    {
        // Same as the two-argument form, with detours around disabled cells allowed.
        return ReelingWithFeet(fFeet, false);
    }
    /// <summary>
    /// Scales the lure's casting power so its distance from the left-bottom corner changes by
    /// fFeet. Returns true for a direct move and false when refused or detoured; the one-touch
    /// rampage case and the tutorial guard return true.
    /// </summary>
    public bool ReelingWithFeet(float fFeet, bool bBlockingDisableArea)
    {
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
        {
            // In one-touch play a fish running away in a rampage cannot be reeled in: negative
            // moves report success without moving.
            if (SmartFish.shared != null && SmartFish.shared.IsRampageAway() && fFeet < 0)
                return true;
        }

        float fLength = CELL_SIZE.GetFeetLengthFromLB(vLure);

        // A tiny floor keeps the ratio below finite when the lure sits on the corner.
        if (fLength <= 0)
            fLength = 0.00001f;
        float fLength2 = fLength + fFeet;

        // Example: a lure 40 ft out with fFeet −10 gives rate 30/40 = 0.75; with fFeet −50 the
        // length goes negative and the rate is 0.
        float fRate = 0;
        if (fLength2 < 0)
            fRate = 0;
        else
            fRate = fLength2 / fLength;

        Vector2 vOldCastingPower = CELL_CASTING_POWER.GetCastingPower(vLure);
        Vector2 vNewCastingPower = vOldCastingPower * fRate;

        Vector2 vNewLure = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(vNewCastingPower);

        BF2Stage_Cell cell = BF2Stage.shared.GetCurrentMap().GetGameData().GetCell();
        // Cell lookups take screen positions with Y flipped.
        BF2Stage_Cell_Info vCellInfoFocus = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vNewLure));
        BF2Stage_Cell_Info vCellInfoOld = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vLure));
        float xDirectoin = 1f;
        if (vNewLure.x < vLure.x)
        {
            xDirectoin = -1f;
        }
        float yDirectoin = 1f;
        if (vNewLure.y < vLure.y)
        {
            yDirectoin = -1f;
        }

        // In the treasure minigame the vertical detour always uses a y direction of -1.
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            yDirectoin = -1;

        bool bYCorrected = false;
        // The target cell is missing or blocked: refuse when bBlockingDisableArea is set,
        // otherwise try a vertical detour, then a horizontal one.
        if (
            vCellInfoFocus == null
            || (
                    vCellInfoFocus != null
                    && vCellInfoFocus.bCastingEnable == false
                )
            )
        {
            if (bBlockingDisableArea == true)
            {
                return false;
            }

            if (vCellInfoFocus != null)
            {
                // An existing but blocked cell reached while moving outward forces the vertical
                // detour to use a y direction of -1.
                if (fFeet > 0)
                {
                    yDirectoin = -1;
                }
            }
            // Vertical detour: keep x power and add the y power of a point offset fFeet in pixels
            // vertically from the left-bottom corner; with y direction -1 and fFeet 2 the offset
            // is +2×FEET_TO_PIXEL.
            Vector2 vAddPoint = CELL_CASTING_POWER.GetCastingPower(BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM) + new Vector2(0, yDirectoin * -fFeet * CELL_SIZE.FEET_TO_PIXEL));
            vNewCastingPower.x = vOldCastingPower.x;
            vNewCastingPower.y = vOldCastingPower.y + vAddPoint.y;
            vNewLure = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(vNewCastingPower);

            vCellInfoFocus = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vNewLure));
            if (
                vCellInfoFocus == null
                || (
                        vCellInfoFocus != null
                        && vCellInfoFocus.bCastingEnable == false
                    )
                )
            {
                if (bBlockingDisableArea == true)
                {
                    return false;
                }

                if (vCellInfoFocus != null)
                {
                    //하드 코딩이 아니라 정확하게 하려면 해당 CELL방향으로만 검사를 해야한다.
                    if (vCellInfoFocus.GetbDisableXDirection(xDirectoin) == true && vCellInfoFocus.GetbDisableXDirection(-xDirectoin) == false)
                    {
                        xDirectoin *= -1f;
                    }
                }
                else
                {
                    // Off the grid, steer back inside the valid cell rectangle.
                    if (vNewLure.x <= CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMin)
                    {
                        xDirectoin = 1f;
                    }
                    else if (vNewLure.x >= CELL_SIZE.VALID_CELL_ENTIRE_RECT.xMax)
                    {
                        xDirectoin = -1f;
                    }
                }

                // Horizontal detour uses |fFeet| and keeps y power unchanged.
                Vector2 vAddPoint2 = CELL_CASTING_POWER.GetCastingPower(BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM) + new Vector2(xDirectoin * Mathf.Abs(fFeet) * CELL_SIZE.FEET_TO_PIXEL, 0));
                vNewCastingPower.x = vOldCastingPower.x + vAddPoint2.x;
                vNewCastingPower.y = vOldCastingPower.y;
                vNewLure = CELL_CASTING_POWER.GetCastingPowerToCastingPoint(vNewCastingPower);

                vCellInfoFocus = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vNewLure));
                if (
                    vCellInfoFocus == null
                    || (
                            vCellInfoFocus != null
                            && vCellInfoFocus.bCastingEnable == false
                        )
                    )
                {
                    // Both detours blocked: the lure stays put.
                    return false;
                }
            }

            // The detour moved the lure, but the function will still report false.
            bYCorrected = true;
        }

        vLure = vNewLure;

        if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
        {
            // While fishing, a lure that comes within CATCH_AREA_FEET of the corner is landed.
            if (CELL_SIZE.GetFeetLengthFromLB(vLure) <= CELL_SIZE.CATCH_AREA_FEET)
            {
                if (StageManager.shared.bTutorialMode == true)
                {
                    if (GUITutorialActionState_Groggy.shared == null)
                    {
                        // In the tutorial, before the groggy step is shown, the lure snaps back to
                        // its position at the last tick instead of being landed.
                        vLure = vPrevLure;
                        return true;
                    }
                }
                if (ProAngler.shared.state != enANGLER_ACTION_STATE.SUCCESS)
                {

                    //줄에 달려있으므로 획득해준다.
                    if (SmartFish.shared.multiItem != enMULTI_ITEM.NONE)
                    {
                        GUIStageMultiItem.shared.PushItem(SmartFish.shared.multiItem);
                    }

                    ProAngler.shared.SetState(enANGLER_ACTION_STATE.SUCCESS);
                }
            }
        }

        if (bYCorrected == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Input is dropped in the tutorial unless in one-touch play, during the first second of
    /// recovery, and while the post-break freeze lasts.
    /// </summary>
    public void AddTension(float fAddTension_)
    {
        if (StageManager.shared.bTutorialMode == true)
        {
            if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
                return;
        }

        if (state == enFISHING_GUT_STATE.LINE_BREAK_RECOVER)
        {
            if (fLineBreakRecoverStateTime < 1f)
            return;
        }
        if(fDontChangeTensionTime>0)
            return;

        float fTensionAddRate = 1f;
        // Example: +0.1 with low stamina and a normalized anger step of 0.5 becomes 0.1 × (1 + 0.3
        // + 0.25) = 0.155.
        if (fAddTension_ > 0 && ProAngler.shared.isLowStamina())
        {
            fTensionAddRate += 0.3f;
        }

        if(GUIFishingAngryGauge.shared!=null)
            fTensionAddRate += GUIFishingAngryGauge.shared.GetfStepByNormalize()/2f;

        SetTension(fTension + fAddTension_ * fTensionAddRate);
    }

    /// <summary>
    /// Clamps and stores tension, runs the break-point logic at either end of the gauge, then
    /// drives flashes, anger steps, warnings, vibration and the gauge display.
    /// </summary>
    public void SetTension(float fTension_)
    {
        if (StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
            return;

        if (state == enFISHING_GUT_STATE.MISSING)//미싱은 텐션이 변화하지 않는다
            return;

        if (StageManager.shared.bTutorialMode == true)
        {
            if (fTension_ <= 0.3f)
            {
                fTension_ = 0.3f;
            }

            if (fTension_ >= 0.7f)
            {
                fTension_ = 0.7f;
            }
        }
        else
        {
            if (fTension_ <= 0)
            {
                fTension_ = 0;
            }

            if (fTension_ >= 1f)
            {
                fTension_ = 1;
            }
        }



        bool legacyStation = IsHighTension();
        float fPrevTension = fTension;
        this.fTension = fTension_;
        bool bOver = false;
        // bOver is true when tension is not moving away from the nearer end: below 0.5, 0.1→0.05
        // counts but 0.1→0.2 does not.
        if (fPrevTension < 0.5f)
        {
            bOver = fTension <= fPrevTension;
        }
        else
        {
            bOver = fTension >= fPrevTension;
        }

        if (StageManager.shared.bTutorialMode == false)
        {
            if (bOver || GUIFishingTension.shared.bEnd)
            {
                // The gauge is heading for 0 and its shown value is within 0.03 of it: a low break
                // point is reached.
                if (GUIFishingTension.shared.fToTension == 0 && Mathf.Abs(GUIFishingTension.shared.fTension - GUIFishingTension.shared.fToTension) < 0.03)
                {
                    // 텐션이 0에 가깝다 == 0근거리 브레이크 포인트에 안착한 상이다
                    breakPointedCount++;


                    int remainLineBreakPoint = StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointCount - breakPointedCount;
                    if (remainLineBreakPoint < 0)
                        remainLineBreakPoint = 0;
                    GUIFishingTension.shared.textMeshPlay_RemainingBreakPointCount.textMesh.SetAppendFormatInTable(0, remainLineBreakPoint);

                    // With BreakPointCount 2, the third hit is the one that ends the fight, here
                    // as an escape.
                    if (StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointCount < breakPointedCount)
                    {
                        if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
                        {
                            ProAngler.shared.SetState(enANGLER_ACTION_STATE.MISSING);
                            bEscape = true;
                        }
                    }
                    else
                    {
                        if (GUIStageSinglePoint.shared != null)
                        {
                            GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.lineBreakPoint_Deduct, GUIFishingTension.shared.aniIndicator.GetWorldPosition());
                        }

                        if (GUIFishingTension.shared != null)
                        {
                            GUIFishingTension.shared.bEnd = false;
                        }
                        // Freeze tension changes for 1 s, lift it by BreakPointRecover percent,
                        // and enter recovery with a vibration and a white flash.
                        fDontChangeTensionTime = 1;
                        fTension = fTension + StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointRecover / 100f;
                        SetState(enFISHING_GUT_STATE.LINE_BREAK_RECOVER);

                        StageVibrate.shared.Vibrate(3);
                        StageLeftMode.shared.SetFlashEffectForEscapeOff(true);
                        StageLeftMode.shared.SetFlashEffectForEscape(new Color(1, 1, 1, 0.6f), 3, 0.2f);

                    }
                }
                else if (GUIFishingTension.shared.fToTension == 1 && Mathf.Abs(GUIFishingTension.shared.fTension - GUIFishingTension.shared.fToTension) < 0.03)
                {
                    fTension = 1;

                    if (GUITutorialActionState_ExplainLineBreak.shared == null)  // 튜토리얼 라인 브레이크 설명 부분에서는 브레이크 포인드 증가 없음
                    {
                        breakPointedCount++;

                        int remainLineBreakPoint = StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointCount - breakPointedCount;
                        if (remainLineBreakPoint < 0)
                            remainLineBreakPoint = 0;
                        GUIFishingTension.shared.textMeshPlay_RemainingBreakPointCount.textMesh.SetAppendFormatInTable(0, remainLineBreakPoint);


                        if (StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointCount < breakPointedCount)
                        {
                            if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
                            {
                                ProAngler.shared.SetState(enANGLER_ACTION_STATE.MISSING);
                                bBreak = true;
                            }
                        }
                        else
                        {
                            if (GUIStageSinglePoint.shared != null)
                                GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.lineBreakPoint_Deduct, GUIFishingTension.shared.aniIndicator.GetWorldPosition());

                            if (GUIFishingTension.shared != null)
                            {
                                GUIFishingTension.shared.bEnd = false;
                            }
                            fDontChangeTensionTime = 1;
                            fTension = fTension - StageInvenItem.shared.GetTableEquipFeatureMerge().BreakPointRecover / 100f;
                            SetState(enFISHING_GUT_STATE.LINE_BREAK_RECOVER);

                            StageVibrate.shared.Vibrate(3);
                            StageLeftMode.shared.SetFlashEffectForEscapeOff(true);

                            StageLeftMode.shared.SetFlashEffectForEscape(new Color(1, 0, 0, 0.6f), 3, 0.2f);
                        }
                    }
                }
            }
        }

        // The feedback below runs only while the angler is fishing.
        if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
        {
            //RedFlash Zone 처리.
            if (StageManager.shared.bTutorialMode == false)
            {
                if (fTension >= 0.8f)
                {
                    StageLeftMode.shared.SetFlashEffectForEscape(new Color(1, 0, 0, 0.6f), 1, 0.4f);
                }

                if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
                {
                    if (fTension >= 0.8f)
                    {
                        StageManager.shared.SetWaveEffect(0.1f, 1f);
                    }

                    if (fTension < 0.15f)
                    {
                        StageLeftMode.shared.SetFlashEffectForEscape(new Color(1, 1, 1, 0.2f), 1, 0.6f);
                    }
                }
            }

            // The anger gauge steps once when tension crosses into 0.8 or above, or into 0.2 or
            // below; 0.75→0.82 steps, but 0.85→0.9 does not.
            if (
                (
                (fPrevTension < 0.8f && fTension >= 0.8f)
                ||
                (fPrevTension > 0.2f && fTension <= 0.2f)
                ))
            {
                if (GUIFishingAngryGauge.shared != null)
                {
                    GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep() + 1, false);
                }
            }

            if (
                (fPrevTension < 0.8f && fTension >= 0.8f)
                &&
                StageManager.shared.bTutorialMode == false
                )
            {
                // Only users at LevelType 1 or lower get the first-time speech and tutorial, then
                // a stamina-sprite shake on later crossings; the flag is set for every level.
                if ((int)UserProfileInfo.shared.LevelType <= 1)
                {
                    if (this.bTensionWarningSpeech == false)
                    {
                        ProAssistant.Speech(407310010u);
                        if (GUIStageLightTutorial.shared != null)
                        {
                            GUIStageLightTutorial.shared.ShowTutorial_ReelingOut();
                        }
                    }
                    else
                    {
                        FishingStaminaSpr.shared.Shake(3);
                    }
                }

                bTensionWarningSpeech = true;
            }

            // Read before vibrating, so the cancel branch sees the mode from before this call.
            enSTAGE_VIBRATE_MODE vibrateMode = StageVibrate.shared.vibrateMode;
            if (StageVibrate.shared.fNoneVibTime <= 0)
            {
                if (fTension >= 0.9f)
                {
                    StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.TENSION_90);
                }
                else if (fTension >= 0.7f)
                {
                    StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.TENSION_70);
                }
                else
                {
                    // Below 0.7 only a running tension vibration is cancelled; other vibration
                    // modes are left alone.
                    if (vibrateMode == enSTAGE_VIBRATE_MODE.TENSION_90 || vibrateMode == enSTAGE_VIBRATE_MODE.TENSION_70)
                    {
                        StageVibrate.shared.VibrateCancel();
                    }
                }
            }
        }



        if (GUIFishingTension.shared != null)
        {
            GUIFishingTension.shared.SetTension(fTension, false);
        }
    }

    /// <summary>
    /// Converts reel cycles to feet: equipment ReelingSpeed is added to the rate, which is floored
    /// at 1, and reeling in (negative cycles) outside minigames also costs tension, adds points and
    /// drains fish stamina.
    /// </summary>
    public void ReelingWithCycle(float fCycle, float fCycleToFeet, float fBonusCycle)
    {
        fCycleToFeet += StageInvenItem.shared.GetTableEquipFeatureMerge().ReelingSpeed;
        if (fCycleToFeet <= 1)
            fCycleToFeet = 1;

        if (fCycle < 0 && StageManager.shared.bMinigame == false)
        {
            float fLimitTension = FishDifficultInfo.shared.GetReelingTension(StageManager.shared.playMode, SmartFish.shared.GetDifficult());
            fLimitTension += 0.05f;
            float fPushInFeet = CELL_SIZE.WIDTH_FEET / fCycleToFeet;
            // Reeling in WIDTH_FEET worth of feet adds about fLimitTension in total before the
            // multipliers.
            float fAddedTension = ((fLimitTension / fPushInFeet) * -fCycle);
            // The bonus enlarges the distance only after the tension cost is fixed, so bonus feet
            // add no tension.
            fCycleToFeet *= fBonusCycle;
            fPushInFeet = CELL_SIZE.WIDTH_FEET / fCycleToFeet;

            // A groggy fish adds no reeling tension; otherwise equipment percent applies, ×1.3 for
            // poor rod control, ×3 in a rampage, ×2 in fury.
            if(SmartFish.shared.state!=enSMART_FISH_ACTION_STATE.GROGGY)
            {
                float reelingTension_addRate = 1 + StageInvenItem.shared.GetTableEquipFeatureMerge().ReelingTension / 100f;
                fAddedTension *= reelingTension_addRate;

                SmartFishActionSwim actionSwim = (SmartFish.shared.actions[2] as SmartFishActionSwim);
                if (actionSwim.bControlGood==false)  // 낚시대 컨트롤 못하는경우 장력 증가
                {
                    fAddedTension *= 1.3f;
                }

                if (SmartFish.shared.IsRampage())
				{
					AddTension(fAddedTension * 3.0f);
				}
				else if (SmartFish.shared.IsFury())
				{
					AddTension(fAddedTension * 2.0f);
				}
				else
				{
					AddTension(fAddedTension);
				}
            }


            // fCycle is negative here, so the feet value is negative and the points passed are
            // positive.
            float pushInFeetDeduct = fCycle * fCycleToFeet;
            if (GUIStageSinglePoint.shared != null)
            {
                GUIStageSinglePoint.shared.AddSinglePoint(-pushInFeetDeduct * GUIStageSinglePoint.shared.reelingBonusRate, true);
            }
            
            float angler_fishStamina_addRate = 1+StageInvenItem.shared.GetTableEquipFeatureMerge().FishStamina/100f;

            SmartFish.shared.AddStamina(- Mathf.Abs(pushInFeetDeduct) * angler_fishStamina_addRate);
        }

        // The lure moves for every call, including minigames and positive cycles; the move result
        // is not used.
        ReelingWithFeet(fCycle * fCycleToFeet);
    }

    /// <summary>
    /// A high-tension bar of 30 makes tension above 0.7 count as high.
    /// </summary>
    public bool IsHighTension()
    {
        float fHighTension = (100 - ProAngler.shared.GetfHightensionBar()) / 100f;
        return fTension > fHighTension;
    }
    public bool IsStableTension()
    {
        return !IsHighTension();
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public PlayObjectManager GetPlayObjectManager()
    {
        return null;
    }

    public void SetLayerInManager(int nLayer)
    {
        this.nLayerInManager = nLayer;
    }

    public int GetLayerInManager()
    {
        return this.nLayerInManager;
    }

    public override enPlayObjectType GetPlayObjectType()
    {
        return enPlayObjectType.FISHING_GUT;
    }
    /// <summary>
    /// During application quit, base cleanup and clearing shared are skipped.
    /// </summary>
    protected override void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit == true)
        {
            return;
        }

        base.OnDestroy();

        shared = null;
    }

    public void Destroy()
    {
    }
}

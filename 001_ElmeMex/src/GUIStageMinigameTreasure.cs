/*
 * Drives the treasure minigame's in-play HUD: the running point total and a countdown timer.
 * AddPoint adds a table value per box type to the real total. Each FixedUpdate moves the shown
 * total toward the real one, counts time down and steps the music up as time runs low. When time
 * reaches zero it ends the round once: it hides the fishing controls, opens the treasure result
 * screen, fades this HUD out and puts the angler into the minigame-end state. Updates wait while
 * the stage is paused or the play-info popup is still showing.
 */
using UnityEngine;

public class GUIStageMinigameTreasure : MonoBehaviour
{
    public static GUIStageMinigameTreasure shared = null;

    private bool bEnd = false;
    /// <summary>
    /// Root panel for both HUD texts. It is faded out when the round ends.
    /// </summary>
    private PlayObjectPanel panel = null;
    private SETextMesh_Play textYourPoint = null;
    private SETextMesh_Play textPoint = null;
    private SETextMesh_Play textRemainingTime = null;
    private SETextMesh_Play textTime = null;

    private GoodDay<int> point = new GoodDay<int>(0);
    /// <summary>
    /// Shown total, which trails point and catches up in steps of 6 per tick.
    /// </summary>
    private GoodDay<int> aniPoint = new GoodDay<int>(0);
    
    /// <summary>
    /// The extra 0.9 s keeps the display at 3:00 for most of a second, because it truncates:
    /// (int)180.9 is 180, shown as 3 minutes 0 seconds. It also puts the 180-second music threshold
    /// just after the start.
    /// </summary>
    internal float fRemainTime = 180.9f;
    
    /// <summary>
    /// Music stage, from 0 to 3. Each threshold is applied once, when bgmStep is below its stage.
    /// </summary>
    private int bgmStep = 0;
    /// <summary>
    /// Set by Hide. Once true, FixedUpdate returns early, so the timer, the count-up and the end
    /// check all stop.
    /// </summary>
    private bool bFadeOut = false;

    private void Awake()
    {
        shared = this;
        
        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.name = "GUIStageMinigameTreasure";
        
        textYourPoint = SETextMesh_Play.CreateTextMeshPlay(panel, 409040090u);
        {
            textYourPoint.SetCenterAlignment();
            textYourPoint.SetPosition(810, 150);
        }
        // The point readout is a child placed 50 below its label. Its format placeholder starts at
        // 0.
        textPoint = SETextMesh_Play.CreateTextMeshPlay(textYourPoint, (uint)Global_String.e_STRING_INGAME_MINIGAME_001);
        {
            textPoint.SetCenterAlignment();
            textPoint.SetPosition(0, 50);
            textPoint.textMesh.SetAppendFormatInTable(0, 0);
        }
        
        textRemainingTime = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_MINIGAME_YOUR_TIME);
        {
            textRemainingTime.SetCenterAlignment();
            textRemainingTime.SetPosition(810, 250);
        }
        textTime = SETextMesh_Play.CreateTextMeshPlay(textRemainingTime, (uint)Global_String.e_STRING_INGAME_MINIGAME_REMAINING_TIME);
        {
            textTime.SetCenterAlignment();
            textTime.SetPosition(0, 50);
            // These starting values are overwritten on the first tick that passes the gates in
            // FixedUpdate.
            textTime.textMesh.SetAppendFormatInTable(0, 5, 0);
        }

        // Both labels start hidden. FixedUpdate calls Show once the gates pass.
        textYourPoint.gameObject.SetActive(false);
        textRemainingTime.gameObject.SetActive(false);
    }

    public int GetPoint()
    {
        return point.GetValue();
    }

    /// <summary>
    /// The table's datas are indexed by the box type's integer value, so the enum order must match
    /// the table rows. Only the real total changes here. The shown total catches up in FixedUpdate.
    /// </summary>
    public void AddPoint(enTREASURE_BOX_TYPE boxType)
    {
        BF2TableElementData tableData = BF2Table.shared.GetElement_DATA((uint)Global_Table.e_DATA_INGAME_FISH_MINIGAME01_TREASURE);

        TableElementDataInt tableDataElement = tableData.datas[(int)boxType] as TableElementDataInt;

        point.SetValue(point.GetValue() + tableDataElement.iValue);
    }

    /// <summary>
    /// Called every tick from FixedUpdate. This guard makes the activation and the 0.5 s fade-ins
    /// happen only the first time.
    /// </summary>
    public void Show()
    {
        if (textYourPoint.gameObject.activeSelf)
        {
            return;
        }

        textYourPoint.gameObject.SetActive(true);
        textRemainingTime.gameObject.SetActive(true);

        PlayObjectTransitionColor.CreateTransitionFadeIn(textYourPoint, 0.5f, null);
        PlayObjectTransitionColor.CreateTransitionFadeIn(textRemainingTime, 0.5f, null);
    }

    /// <summary>
    /// Only fades the labels. They stay active, and bFadeOut freezes further updates.
    /// </summary>
    public void Hide()
    {
        bFadeOut = true;

        PlayObjectTransitionColor.CreateTransitionFadeOut(textYourPoint, 0.5f, null);
        PlayObjectTransitionColor.CreateTransitionFadeOut(textRemainingTime, 0.5f, null);
    }

    private void FixedUpdate()
    {
        if (0 < BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount())
        {
            return;
        }
        if (false == GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd())
        {
            return;
        }
        if (true == bFadeOut)
        {
            return;
        }

        // Remembered so the text is only rewritten when the shown value moves.
        int nPreAniPoint = aniPoint.GetValue();

        // Counts toward point by 6 and clamps on overshoot. From 0 toward 20 it shows 6, 12, 18,
        // then 20. It counts down the same way if point is lower.
        if (aniPoint.GetValue() < point.GetValue())
        {
            aniPoint.SetValue(aniPoint.GetValue() + 6);

            if (aniPoint.GetValue() > point.GetValue())
            {
                aniPoint.SetValue(point.GetValue());
            }
        }
        else if (aniPoint.GetValue() > point.GetValue())
        {
            aniPoint.SetValue(aniPoint.GetValue() - 6);

            if (aniPoint.GetValue() < point.GetValue())
            {
                aniPoint.SetValue(point.GetValue());
            }
        }

        if (nPreAniPoint != aniPoint.GetValue())
        {
            textPoint.textMesh.SetAppendFormatInTable(0, aniPoint.GetValue());
        }

        Show();

        fRemainTime -= Time.deltaTime;

        // The whole seconds are split for display. 125.4 becomes 125, then 2 minutes 5 seconds. A
        // slightly negative time truncates to 0 and shows 0:00.
        int sec = (int)fRemainTime;
        int minute = sec / 60;
        int s = sec % 60;

        // Clamping to exactly 0 lets the equality test below match.
        if (fRemainTime <= 0)
        {
            fRemainTime = 0;
        }

        textTime.textMesh.SetAppendFormatInTable(0, minute, s);

        // bEnd makes the end sequence run only once, although fRemainTime stays at 0 and
        // FixedUpdate keeps reaching this check.
        if (0.0f == fRemainTime && false == bEnd)
        {
            bEnd = true;

            StageCellTouch.shared.RemoveDelegate();

            GUICastingGauge.shared.Hide();
            GUICastingButton.shared.SetState(enCASTING_BUTTON_STATE.CAST_OUT);
            GUIFishingReel.shared.Hide();
            GUIStageMinigameTreasureResult.shared.Show();
            GUIStageMinigameTreasure_GetCount.shared.Hide();

            EffectCastingTarget.shared.CastingTargetOff();

            PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 1.0f, null);

            ProAngler.shared.SetState(enANGLER_ACTION_STATE.MINIGAME_END);
        }

        // Checked from the lowest threshold up, so only the highest stage reached applies. Below
        // 180 s the minigame track starts, below 120 s pitch rises to 1.2, and below 60 s to 1.5.
        if (0.0f < fRemainTime)
        {
            if (fRemainTime <= 60.0f)
            {
                if (bgmStep < 3)
                {
                    BGMScript.shared.audio.pitch = 1.5f;
                    bgmStep = 3;
                }
            }
            else if (fRemainTime <= 120.0f)
            {
                if (bgmStep < 2)
                {
                    BGMScript.shared.audio.pitch = 1.2f;
                    bgmStep = 2;
                }
            }
            else if (fRemainTime <= 180.0f)
            {
                if (bgmStep < 1)
                {
                    BGMScript.shared.audio.clip = ((AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/MINIGAME01/MINIGAME01"));
                    BGMScript.shared.audio.Play();

                    bgmStep = 1;
                }
            }
        }
    }

    /// <summary>
    /// During application quit the static is left as is. Otherwise it is cleared so no caller
    /// reaches a destroyed instance.
    /// </summary>
    private void OnDestroy()
    {
        if (true == BF2Global.bOnApplicationQuit)
        {
            return;
        }

        shared = null;
    }
}

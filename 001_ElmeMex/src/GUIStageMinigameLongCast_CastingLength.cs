/*
 * Shows the live distance of the current long cast in the top right of the stage GUI. While the
 * angler is in the long-cast state, FixedUpdate scales the action's expected distance by how far
 * the lure has travelled toward the casting point. It then writes the localized value into the
 * text. FadeIn, FadeOut and SetLengthZero show, hide and reset it.
 */
using UnityEngine;

public class GUIStageMinigameLongCast_CastingLength : MonoBehaviour
{
    SETextMesh_Play textLength;
    //-----------------------------------------DATA
    public static GUIStageMinigameLongCast_CastingLength shared = null;
    //-----------------------------------------LOGIC
    void Awake()
    {
        shared = this;

        textLength = SETextMesh_Play.CreateTextMeshPlay(GUIStageCustum.shared, 409040230u);
        textLength.textMesh.SetAppendFormatInTable(0, 0f);
        textLength.SetRightUpAlignment();
        // The text starts fully transparent and becomes visible through FadeIn.
        textLength.SetColor(new Color(1f, 1f, 1f, 0f));
        textLength.SetPosition(935f, 40f);
    }
    //-----------------------------------------COMMAND
    public void FadeIn()
    {
        PlayObjectTransitionColor.CreateTransitionFadeIn(textLength, 1f);
    }
    public void FadeOut()
    {
        PlayObjectTransitionColor.CreateTransitionFadeOut(textLength, 1f);
    }
    public void SetLengthZero()
    {
        textLength.textMesh.SetAppendFormatInTable(0, 0f);
    }

    /// <summary>
    /// The ratio is the lure's distance over the casting point's distance, both from
    /// GetFeetLengthFromLB. At the casting point the ratio is 1 and the full fExpect_Distance is
    /// shown.
    /// </summary>
    public void UpdateLength()
    {
        float fBottle_To_Point = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
        float fRod_To_Point = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vCastingPoint);
        float ratio = fBottle_To_Point / fRod_To_Point;

        AnglerActionCasting_LongCast anglerActionCastingLongCast = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.CASTING_LONGCAST] as AnglerActionCasting_LongCast;
        float fLength = anglerActionCastingLongCast.fExpect_Distance * ratio;
        // Truncates to two decimals by way of hundredths: 87.678 becomes 8767 and then 87.67.
        uint intLength = (uint)(fLength * 100f);
        fLength = intLength / 100f;

        intLength = (uint)(fLength * 100f);
        fLength = intLength / 100f;

        float fLengthLocal = BF2Math.LocalizeLengthForFeet(fLength);

        textLength.textMesh.SetAppendFormatInTable(0, fLengthLocal);
    }
    //-----------------------------------------FUNCTION CALLBACK
    void FixedUpdate()
    {
        // Outside this state the text keeps its last value, so the final length stays on screen
        // after the cast.
        if (ProAngler.shared.state == enANGLER_ACTION_STATE.CASTING_LONGCAST)
        {
            UpdateLength();
        }
    }
    //-----------------------------------------
    void OnDestroy()
    {
        // On application quit, shared is left as it is.
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }
        shared = null;
    }
}

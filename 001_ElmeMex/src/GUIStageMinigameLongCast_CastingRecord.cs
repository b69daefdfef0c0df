/*
 * Keeps the lengths of the three long-cast tries and shows them as a list in the upper left.
 * SetRecord stores each new length in the next slot and fades its line in. bGoToNext tells the
 * caller whether another try remains. GetBestRecord gives the longest, which the grade and result
 * screens read through shared.
 */
using UnityEngine;

public class GUIStageMinigameLongCast_CastingRecord : MonoBehaviour
{
    PlayObjectPanel panel;
    int currentTryIndex;

    //-----------------------------------------DATA
    public static GUIStageMinigameLongCast_CastingRecord shared = null;
    /// <summary>
    /// Lengths in feet, truncated to hundredths; slots not yet set stay 0.
    /// </summary>
    protected internal float[] fLength = new float[3];
    SETextMesh_Play[] textLength = new SETextMesh_Play[3];
    //-----------------------------------------LOGIC
    void Awake()
    {
        shared = this;

        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.chachedGameObject.SetActive(false);
        textLength[0] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040160u);
        textLength[1] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040170u);
        textLength[2] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040180u);

        for (int i = 0; i < textLength.Length; ++i)
        {
            textLength[i].SetLeftUpAlignment();
            // The lines stack at y 125, 160 and 195, invisible and showing 0 until their try is
            // recorded.
            textLength[i].SetPosition(20f, 125f + i * 35f);
            textLength[i].textMesh.SetAppendFormatInTable(0, 0f);
            textLength[i].SetColor(new Color(1f, 1f, 1f, 0f));
        }

        enabled = false;
    }
    //-----------------------------------------COMMAND
    public float GetBestRecord()
    {
        // Starts from 0, so when no positive length has been recorded the best is 0.
        float fBestRecordFeet = 0f;
        for (int i = 0; i < fLength.Length; ++i)
        {
            if (fBestRecordFeet < fLength[i])
            {
                fBestRecordFeet = fLength[i];
            }
        }

        return fBestRecordFeet;
    }
    /// <summary>
    /// Precondition: bGoToNext must be true, because currentTryIndex indexes the three-slot arrays
    /// and a fourth call would run past them. The length is truncated to hundredths before storing
    /// and localizing, so 52.346 becomes 52.34.
    /// </summary>
    public void SetRecord(float fFeet)
    {
        uint intLength = (uint)(fFeet * 100f);
        fFeet = intLength / 100f;

        intLength = (uint)(fFeet * 100f);
        fFeet = intLength / 100f;

        fLength[currentTryIndex] = fFeet;
        textLength[currentTryIndex].textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(fFeet));
        PlayObjectTransitionColor.CreateTransitionFadeIn(textLength[currentTryIndex], 1f);

        ++currentTryIndex;
    }

    /// <summary>
    /// True while fewer than three tries have been recorded.
    /// </summary>
    public bool bGoToNext()
    {
        return currentTryIndex < textLength.Length;
    }

    public void FadeIn()
    {
        // The panel is activated before the fade, since Awake left it inactive.
        panel.chachedGameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 1f);
    }
    public void FadeOut()
    {
        PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 1f);
    }
    //-----------------------------------------FUNCTION CALLBACK
    void FixedUpdate()
    {
    }
    //-----------------------------------------
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }
        shared = null;
    }
}

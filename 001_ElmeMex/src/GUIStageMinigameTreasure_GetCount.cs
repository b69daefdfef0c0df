/*
 * Shows a counter panel with one row per treasure box type during the minigame. AddBox increments
 * a type's count and refreshes its row. The result screen later reads the counts through shared.
 * FixedUpdate fades the panel in once the stage is unpaused and the play-info popup has finished.
 * Hide fades it out and deactivates it, and bFadeOut keeps FixedUpdate from showing it again.
 */
using UnityEngine;

public class GUIStageMinigameTreasure_GetCount : MonoBehaviour
{
    public static GUIStageMinigameTreasure_GetCount shared = null;

    private PlayObjectPanel panel = null;

    /// <summary>
    /// Set by Hide, cleared by Show. While it is true, FixedUpdate does not re-show the panel.
    /// </summary>
    private bool bFadeOut = false;

    /// <summary>
    /// Indexed by the box type's integer value. Index 0 is labelled BOX03 and index 2 BOX01,
    /// matching the result screen's rows.
    /// </summary>
    protected internal GoodDay<int>[] getCount = new GoodDay<int>[3];
    private SETextMesh_Play[] textType = new SETextMesh_Play[3];
    private SETextMesh_Play[] textCount = new SETextMesh_Play[3];

    private void Awake()
    {
        shared = this;

        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.name = "GUIStageMinigameTreasure_GetCount";

        textType[0] = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX03);
        textType[1] = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX02);
        textType[2] = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)Global_String.e_STRING_INGAME_MINIGAME_TREASURE_BOX01);

        for (int i = 0; i < textType.Length; ++i)
        {
            getCount[i] = new GoodDay<int>(0);
            // Rows stack downward at y 250, 325 and 400. Each count sits 35 below its label.
            textType[i].SetPosition(110, 250 + (i * 75));
            textType[i].SetCenterAlignment();

            textCount[i] = SETextMesh_Play.CreateTextMeshPlay(textType[i], (uint)Global_String.e_STRING_INGAME_MINIGAME_GET_COUNT);
            textCount[i].SetPosition(0, 35);
            textCount[i].SetCenterAlignment();
            textCount[i].textMesh.SetAppendFormatInTable(0, 0);
        }

        // The panel starts hidden. FixedUpdate shows it after the play-info popup ends.
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The type's integer value picks both the count and its text, so it must be 0, 1 or 2.
    /// </summary>
    public void AddBox(enTREASURE_BOX_TYPE type)
    {
        getCount[(int)type].SetValue(getCount[(int)type].GetValue() + 1);
        textCount[(int)type].textMesh.SetAppendFormatInTable(0, getCount[(int)type].GetValue());
    }

    /// <summary>
    /// The active check lets FixedUpdate call this every tick while the fade-in runs only once.
    /// </summary>
    public void Show()
    {
        if (panel.gameObject.activeSelf)
        {
            return;
        }

        bFadeOut = false;

        panel.gameObject.SetActive(true);
        PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, null);
    }

    /// <summary>
    /// bFadeOut is set first, so FixedUpdate cannot re-show the panel during the 0.5 s fade. The
    /// end callback then deactivates it.
    /// </summary>
    public void Hide()
    {
        bFadeOut = true;
        PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Hide);
    }

    private void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        panel.gameObject.SetActive(false);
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

        Show();
    }

    private void OnDestroy()
    {
        if (true == BF2Global.bOnApplicationQuit)
        {
            return;
        }

        shared = null;
    }
}

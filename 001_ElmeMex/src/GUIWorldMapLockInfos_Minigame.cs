/*
 * Shows a minigame stage's lock panel: one centred locker sprite, a back button, the stage name
 * and an explanation chosen by minigame type, with no stars, check mark or purchase. Awake builds
 * the widgets hidden and registers the touch and back handlers under key 309, which OnDestroy
 * removes. Show fades the panel in over 0.5 s, and input counts only once alpha reaches 1. Back
 * and Hide fade it out and deactivate it at the end. A locker tap while the prerequisite is
 * uncleared closes the panel and points WorldMapManager.preSelectStageID at the prerequisite's
 * button.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using Facebook.MiniJSON;

public class GUIWorldMapLockInfos_Minigame : MonoBehaviour {

    public static GUIWorldMapLockInfos_Minigame shared = null;
    void Awake()
    {
        shared = this;

        // The parent is GUIWorldMapCustum.shared, which is expected to exist before this Awake.
        panel = PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);

        textMapName = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
        textMapName.SetPosition(37, 17);

        // The same divider as the stage panel: from x 0 to 960 at y 90, fading from opaque to
        // transparent toward the right.
        Vector3[] linePos = new Vector3[2];
        linePos[0] = new Vector2(0, 90);
        linePos[1] = new Vector2(960, 90);

        Color[] lineColor = new Color[2];
        lineColor[0] = new Color(1f, 1f, 1f, 1f);
        lineColor[1] = new Color(1f, 1f, 1f, 0f);

        LinePlay line = LinePlay.CreateLinePlay(panel, linePos, lineColor);


        sprLocker = SpritePlay.CreateSpritePlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "UI_LOCAL_CHECKING.ISP", 0);
        // x 480 is the middle of the 960-wide divider, so the single locker is centred.
        sprLocker.SetPosition(480, 270);

        textLock = SETextMesh_Play.CreateTextMeshPlay(sprLocker, 402040460);
        textLock.textMesh.SetAnchor(TextAnchor.MiddleCenter);
        textLock.textMesh.SetAlignment(TextAlignment.Center);
        textLock.SetPosition(0, 110);

        // Created with ID 0; its real text is set in Show from the minigame type.
        textExplain1 = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
        textExplain1.SetCenterAlignment();
        textExplain1.SetPosition(480, 500);

        sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
        sprBack.SetPosition(885, 50);

        panel.gameObject.SetActive(false);

        // Key 309 is the one OnDestroy uses to remove both handlers.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 309);
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 309);
    }

    PlayObjectPanel panel;

    SETextMesh_Play textMapName;

    SpritePlay sprLocker;

    SpritePlay sprBack;

    SETextMesh_Play textExplain1;

    SETextMesh_Play textLock;

    /// <summary>
    /// Returns false without acting until the panel is active and fully faded in.
    /// </summary>
    bool BackPressed()
    {
        if (CheckInputEnable() == false)
            return false;

        BF2Sound.PlayButtonPush();

        Hide();
        WorldMapSelect.shared.UnSelect();

        return true;
    }

    /// <summary>
    /// Requires an active panel at full alpha, so input is blocked during both fades.
    /// </summary>
    bool CheckInputEnable()
    {
        if (!panel.gameObject.activeSelf)
            return false;

        if (panel.aniColor.a < 1)
            return false;

        return true;
    }

    /// <summary>
    /// Returns true only for the back button; locker taps return false even when they act.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (!panel.gameObject.activeSelf)
            return false;

        if (panel.aniColor.a < 1)
            return false;

        if (sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
        {
            BackPressed();
            return true;
        }

        if (sprLocker.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // Acts only when a previous stage exists and has zero clears.
            BF2TableElementStage element = WorldMapSelect.shared.tableSelectedStage.GetPrevStageElement();
            if (element != null && UserStageInfo.shared.GetStageInfo(element.UIID).clearCount == 0)
            {
                BF2Sound.PlayButtonPush();
                Hide();
                WorldMapSelect.shared.UnSelect();

                // The target is the prerequisite's button, its ID with the last digit zeroed,
                // e.g. 105 gives 100.
                WorldMapManager.preSelectStageID = element.UIID - (element.UIID % 10);
            }
        }

        return false;
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // Runs when Hide's fade ends, leaving the panel inactive so later input is rejected.
        panel.gameObject.SetActive(false);
    }

    public void Hide()
    {
       PlayObjectTransitionColor.CreateTransition(panel, new Color(1f, 1f, 1f, 0f), 0.5f, 0, PlayObjectTransitionEndDelegate);
    }

    public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    public void Show()
    {
        UserStagePlayInfo userInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);

        // Only four minigame types change the text; any other type keeps whatever text
        // textExplain1 already holds.
        if (WorldMapSelect.shared.tableSelectedStage.GetMinigameType() == enMINIGAME_TYPE.CASTING)
        {
            textExplain1.textMesh.SetTable(402020031);
        }
        else if (WorldMapSelect.shared.tableSelectedStage.GetMinigameType() == enMINIGAME_TYPE.LONGCAST)
        {
            textExplain1.textMesh.SetTable(402020032);
        }
        else if (WorldMapSelect.shared.tableSelectedStage.GetMinigameType() == enMINIGAME_TYPE.TREASURE)
        {
            textExplain1.textMesh.SetTable(402020033);
        }
        else if (WorldMapSelect.shared.tableSelectedStage.GetMinigameType() == enMINIGAME_TYPE.SHARK)
        {
            textExplain1.textMesh.SetTable(402020034);
        }


        // Alpha is reset to 0 so each fade-in starts from transparent.
        panel.SetColor(new Color(1f, 1f, 1f, 0f));
        PlayObjectTransitionColor.CreateTransition(panel, new Color(1f, 1f, 1f, 1f), 0.5f, 0, PlayObjectTransitionEndDelegate_Show);

        panel.gameObject.SetActive(true);

        textMapName.SetPosition(37, 22);

        BF2TableElementStage tableElement = WorldMapSelect.shared.tableSelectedStage;
        textMapName.textMesh.SetTable(tableElement.GetStringName());

        panel.UpdateAnimationRecursively();
    }

    void OnDestroy()
    {
        // Nothing is cleaned up during application quit; otherwise shared is cleared and the 309
        // handlers are removed.
        if (BF2Global.bOnApplicationQuit)
            return;

        shared = null;

        InputControl.shared.DEL_DelegateMethod(309);
        InputControl.shared.DEL_DelegateMethod_BackPressed(309);
    }
}

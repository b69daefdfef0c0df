/*
 * Builds a speech bubble from one sprite sheet, where each type uses three consecutive frames:
 * corner, body and tail. Set creates a panel with a child panelScaleClip and the tail, four
 * corners, the body, two edge strips and a text mesh. It measures their sizes, clamps the tail
 * rate and leaves the panel hidden. Once text is set through TextMeshPlay, UpdateTRS fits the body
 * around the text and places everything relative to the tail, which stays at the panel origin.
 * Show_ScaleUP, Show_FadeIn and Hide_ScaleDOWN animate the panel, and ClipScale shrinks the bubble
 * to fit a clip rectangle. Set must be called before any other member, because the panel and
 * sprites are null until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIGlobalSpeech
{
    enGUI_GLOBAL_SPEECH_TYPE                    speechType;

    /// <summary>
    /// Stays BOTTOM_LEFT until Set replaces it.
    /// </summary>
    protected internal enGUI_GLOBAL_SPEECH_POINT tailPos = enGUI_GLOBAL_SPEECH_POINT.BOTTOM_LEFT;

    PlayObjectPanel                             panel = null;
    PlayObjectPanel                             panelScaleClip = null;

    SpritePlay                                  sprTail = null;
    /// <summary>
    /// Two strips that fill the top and bottom bands between the corners, each one edge high.
    /// </summary>
    SpritePlay[]                                sprMainSub = new SpritePlay[2];
    /// <summary>
    /// Four corner pieces. Index 0 is unflipped, 1 is mirrored in x, 2 in both axes and 3 in y,
    /// matching top-left, top-right, bottom-right and bottom-left.
    /// </summary>
    SpritePlay[]                                sprEdges = new SpritePlay[4];
    SpritePlay                                  sprMain = null;

    protected internal SETextMesh_Play          textMeshPlay = null;

    Vector2                                     vPosition;
    /// <summary>
    /// Fraction from 0 to 1 along the bubble side where the tail attaches. Set and ClipScale clamp
    /// it into that range.
    /// </summary>
    float                                       fTailPosRate;

    /// <summary>
    /// Lower bound for the body size, 100 by 50 unless the second constructor overrides it.
    /// </summary>
    Vector2                                     vMainMinimumSize = new Vector2(100, 50);
    /// <summary>
    /// Set measures these: vEdgeSize from corner 0, vStickSize from the tail's full bounds, and
    /// vStickerSize from the tail's collision box with id 100. UpdateTRS uses vStickerSize only
    /// through Mathf.Abs.
    /// </summary>
    Vector2                                     vEdgeSize;
    Vector2                                     vStickSize;
    Vector2                                     vStickerSize;

    public GUIGlobalSpeech()
    {

    }

    public GUIGlobalSpeech(float fMinWidth, float fMinHeight)
    {
        vMainMinimumSize.x = fMinWidth;
        vMainMinimumSize.y = fMinHeight;
    }

    /// <summary>
    /// Returns the inner SETextMesh, so it cannot be used before Set has run.
    /// </summary>
    public SETextMesh TextMeshPlay
    {
        get
        {
            return textMeshPlay.textMesh;
        }
    }

    /// <summary>
    /// ClipScale reads vPosition to restore the position and to derive the tail rate.
    /// </summary>
    public void SetPosition(Vector2 vPos)
    {
        vPosition = vPos;
        panel.SetPosition(vPos);
    }

    /// <summary>
    /// Each call creates a new panel and sprites and keeps only the newest references.
    /// </summary>
    public void Set(enGUI_GLOBAL_SPEECH_TYPE type, enGUI_GLOBAL_SPEECH_POINT tailPos_, float fTailPosRate_)
    {
        panel = PlayObjectPanel.CreatePanel();
        panel.name = "Speech";
        panelScaleClip = PlayObjectPanel.CreatePanel(panel);
        panelScaleClip.name = "ScaleClip";

        // The frame index is type*3 plus 0, 1 or 2. Example: type 1 uses frames 3, 4 and 5.
        sprTail = SpritePlay.CreateSpritePlay(panelScaleClip, BF2FilePath.BUILTIN + "EFFECT/UI_BUBBLE_SPEECH.ISP", (int)type*3 + 2);

        // BOTTOM_LEFT keeps the sheet orientation. The other positions mirror the tail, or rotate
        // it by ±90 degrees with a flip, so it points the right way.
        if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT)
        {
            sprTail.SetScale(-1, 1);
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.RIGHT_UP)
        {
            sprTail.SetTRS(Vector2.zero, 90f, new Vector2(1, -1));
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN)
        {
            sprTail.SetTRS(Vector2.zero, -90f, new Vector2(1, 1));
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.LEFT_UP)
        {
            sprTail.SetTRS(Vector2.zero, 90f, new Vector2(1, 1));
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN)
        {
            sprTail.SetTRS(Vector2.zero, -90f, new Vector2(1, -1));
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT)
        {
            sprTail.SetScale(new Vector2(1, -1));
        }
        else if (tailPos_ == enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT)
        {
            sprTail.SetScale(new Vector2(-1, -1));
        }

        // The animation matrix is updated before measuring, so the bounds include the flip or
        // rotation.
        sprTail.UpdateAniMatrix();

        SERect rc_tail_plus_edge;
        sprTail.GetBoundaryRect(out rc_tail_plus_edge);
        SERect rc_tail_plus = sprTail.getCollisionBoxWithID(100).GetBoundaryRect();

        vStickerSize.x = rc_tail_plus.width;
        vStickerSize.y = rc_tail_plus.height;

        vStickSize.x = rc_tail_plus_edge.width;
        vStickSize.y = rc_tail_plus_edge.height;

        for (int i=0; i<4; i++)
            sprEdges[i] = SpritePlay.CreateSpritePlay(panelScaleClip, BF2FilePath.BUILTIN + "EFFECT/UI_BUBBLE_SPEECH.ISP", (int)type*3 + 0);

        sprEdges[1].SetScale(-1, 1);
        sprEdges[2].SetScale(-1, -1);
        sprEdges[3].SetScale(1, -1);

        SERect rc_edge;
        sprEdges[0].GetBoundaryRect(out rc_edge);

        vEdgeSize = new Vector2(rc_edge.width, rc_edge.height);

        sprMain = SpritePlay.CreateSpritePlay(panelScaleClip, BF2FilePath.BUILTIN + "EFFECT/UI_BUBBLE_SPEECH.ISP", (int)type*3 + 1);
        sprMainSub[0] = SpritePlay.CreateSpritePlay(panelScaleClip, BF2FilePath.BUILTIN + "EFFECT/UI_BUBBLE_SPEECH.ISP", (int)type * 3 + 1);
        sprMainSub[1] = SpritePlay.CreateSpritePlay(panelScaleClip, BF2FilePath.BUILTIN + "EFFECT/UI_BUBBLE_SPEECH.ISP", (int)type * 3 + 1);

        // Table id 0 is passed, so the content is set later through TextMeshPlay.
        textMeshPlay = SETextMesh_Play.CreateTextMeshPlay(panelScaleClip, 0);
        TextMeshPlay.SetAnchor(TextAnchor.LowerLeft);

        tailPos = tailPos_;
        fTailPosRate = fTailPosRate_;

        // Rates are clamped into 0..1.
        if (fTailPosRate >= 1.0f)
            fTailPosRate = 1.0f;
        if (fTailPosRate < 0)
            fTailPosRate = 0;

        // The bubble stays hidden until one of the Show methods or ClipScale activates it.
        panel.gameObject.SetActive(false);
    }

    public PlayObjectPanel GetPanel()
    {
        return panel;
    }

    public PlayObjectPanel GetPanelScaleClip()
    {
        return panelScaleClip;
    }

    /// <summary>
    /// The panel is switched on only so the text can be measured, and is switched off again at the
    /// end. The body is the text box plus 25 pixels on each axis, raised to vMainMinimumSize where
    /// smaller.
    /// </summary>
    public void UpdateTRS()
    {
        panel.gameObject.SetActive(true);

        SERect rcTextBox;
        textMeshPlay.GetBoundaryRect(out rcTextBox, false);

        TextAnchor anchor = textMeshPlay.textMesh.GetAnchor();

        Vector2 vMainSize = new Vector2(rcTextBox.width + 25f, rcTextBox.height + 25f);

        if (vMainSize.x < vMainMinimumSize.x)
            vMainSize.x = vMainMinimumSize.x;
        if (vMainSize.y < vMainMinimumSize.y)
            vMainSize.y = vMainMinimumSize.y;

        Vector2 vCalcu = Vector2.zero;
        // Mirrored positions reverse the rate, so the same value puts the tail at the matching
        // spot on the flipped side.
        float fRate = fTailPosRate;

        if (tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT || tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN
            || tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT
            || tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN)
        {
            fRate = 1.0f - fTailPosRate;
        }

        if (tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_LEFT || tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT
                || tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT || tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT)
        {
            // Offset of the tail from the body centre along x. Example: edge 10, sticker 20, body
            // 200, rate 0.5 gives 30 + 160*0.5 - 100 = 10. Rate 0 gives -70 and rate 1 gives 90,
            // so the tail stays between the corners and its own width.
            vCalcu.x = (vEdgeSize.x + Mathf.Abs(vStickerSize.x)) + (vMainSize.x - Mathf.Abs(vStickerSize.x) - (vEdgeSize.x * 2)) * fRate - vMainSize.x / 2;
            // Half the body height puts the tail on the bottom side. TOP positions negate it,
            // because y grows downward in these coordinates.
            vCalcu.y = vMainSize.y / 2;

            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT || tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT)
                vCalcu.y = -vCalcu.y;

            // The offset is shifted by the tail's full size, up or down to match the side it sits
            // on.
            vCalcu.x -= vStickSize.x;
            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_LEFT || tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT)
                vCalcu.y += vStickSize.y;
            else
                vCalcu.y -= vStickSize.y;

            // RIGHT variants mirror the x offset, following the mirrored tail sprite.
            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.BOTTOM_RIGHT || tailPos == enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT)
                vCalcu.x = -vCalcu.x;
        }

        else if (tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_UP || tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN
                || tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_UP || tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN)
        {
            // Side tails use the same formula on the y axis, with x fixed at half the body width
            // and negated for LEFT positions.
            vCalcu.x = vMainSize.x / 2;
            vCalcu.y = (vEdgeSize.y + Mathf.Abs(vStickerSize.y)) + (vMainSize.y - Mathf.Abs(vStickerSize.y) - (vEdgeSize.y * 2)) * fRate - vMainSize.y / 2;

            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_UP || tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN)
                vCalcu.x = -vCalcu.x;

            vCalcu.y -= vStickSize.y;
            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_UP || tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN)
                vCalcu.x += vStickSize.x;
            else
                vCalcu.x -= vStickSize.x;

            if (tailPos == enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN || tailPos == enGUI_GLOBAL_SPEECH_POINT.LEFT_DOWN)
                vCalcu.y = -vCalcu.y;
        }

        // The body centre lands at -vCalcu. The body sprite covers only the middle band, so it
        // starts one edge height lower and is two edge heights shorter. Example: a body 80 high
        // with 10-pixel edges gives a 60-high body sprite.
        Vector2 vMainPos = -vCalcu - vMainSize / 2;
        vMainPos.y += vEdgeSize.y;

        sprMain.SetPosition(vMainPos);

        Vector2 vMainScale = vMainSize;
        vMainScale.y -= vEdgeSize.y * 2;

        sprMain.SetScalePixel(vMainScale);

        sprMain.UpdateAniMatrix();

        SERect rcMain;
        sprMain.GetBoundaryRect(out rcMain);

        // The corners sit one edge height outside the body sprite's top and bottom. Their mirror
        // flips make them extend back inward.
        sprEdges[0].SetPosition(rcMain.leftTop - new Vector2(0, vEdgeSize.y));
        sprEdges[1].SetPosition(rcMain.rightTop - new Vector2(0, vEdgeSize.y));
        sprEdges[2].SetPosition(rcMain.rightBottom + new Vector2(0, vEdgeSize.y));
        sprEdges[3].SetPosition(rcMain.leftBottom + new Vector2(0, vEdgeSize.y));

        // The strips run between the corners, each vMainSize.x minus two edge widths wide and one
        // edge high.
        sprMainSub[0].SetPosition(rcMain.leftTop + new Vector2(vEdgeSize.x, -vEdgeSize.y));
        sprMainSub[0].SetScalePixel(new Vector2(vMainSize.x - vEdgeSize.x*2, vEdgeSize.y));

        sprMainSub[1].SetPosition(rcMain.leftBottom + new Vector2(vEdgeSize.x, 0));
        sprMainSub[1].SetScalePixel(new Vector2(vMainSize.x - vEdgeSize.x * 2, vEdgeSize.y));

        
        // The anchor is converted to a pivot so the text box is centred on the body centre. For
        // LowerLeft, the anchor point goes half a width left and half a height down from the
        // centre.
        float xPivot=0.5f, yPivot=0.5f;

        switch (anchor)
        {
            case TextAnchor.LowerLeft: xPivot = -0.5f; yPivot = 0.5f; break;
            case TextAnchor.LowerCenter: xPivot = 0.0f; yPivot = 0.5f; break;
            case TextAnchor.LowerRight: xPivot = 0.5f; yPivot = 0.5f; break;

            case TextAnchor.MiddleLeft: xPivot = -0.5f; yPivot = 0.0f; break;
            case TextAnchor.MiddleCenter: xPivot = 0.0f; yPivot = 0.0f; break;
            case TextAnchor.MiddleRight: xPivot = 0.5f; yPivot = 0.0f; break;

            case TextAnchor.UpperLeft: xPivot = -0.5f; yPivot = -0.5f; break;
            case TextAnchor.UpperCenter: xPivot = 0.0f; yPivot = -0.5f; break;
            case TextAnchor.UpperRight: xPivot = 0.5f; yPivot = -0.5f; break;

        }

        textMeshPlay.SetPosition(-vCalcu + new Vector2(rcTextBox.width * xPivot, rcTextBox.height*yPivot));

        // UpdateTRS leaves the panel hidden. The Show methods or ClipScale make it visible.
        panel.gameObject.SetActive(false);
    }

    public void PlayObjectTransitionEndDelegate_HIDE(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks to zero, and the end delegate deactivates the panel.
    /// </summary>
    public void Hide_ScaleDOWN(float fTime)
    {
        PlayObjectTransitionScale.CreateTransition(panel, new Vector2(0, 0), fTime, -1000, PlayObjectTransitionEndDelegate_HIDE);
    }

    public bool bIsON()
    {
        return panel.gameObject.activeSelf;
    }

    /// <summary>
    /// Pending transitions on the panel are removed first, so a running hide is dropped before the
    /// new scale-up starts.
    /// </summary>
    public void Show_ScaleUP(float fTime)
    {
        PlayObjectTransitionManager.shared.Remove(panel);

        panel.gameObject.SetActive(true);
        panel.SetScale(0f);
        panel.UpdateAnimationRecursively();
        PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1, 1), fTime, -1000);
    }

    /// <summary>
    /// Scale is reset to 1, because a prior Hide_ScaleDOWN may have left it at zero.
    /// </summary>
    public void Show_FadeIn(float fTime)
    {
        PlayObjectTransitionManager.shared.Remove(panel);

        panel.gameObject.SetActive(true);
        panel.SetScale(1f);
        PlayObjectTransitionColor.CreateTransitionFadeIn(panel, fTime);
        panel.UpdateAnimationRecursively();
    }

    /// <summary>
    /// Resets both scales and multiplies the panel's local matrix by the inverse of the map's stage
    /// transform, then measures the panel. If the clip is narrower, panelScaleClip gets clip width
    /// over panel width. Example: 300 over 400 gives 0.75. The tail rate becomes the clip-relative
    /// x of vPosition. Example: left 100, width 300, x 250 gives 0.5. UpdateTRS then re-lays the
    /// bubble, after which the saved scale and position are restored and the panel is shown.
    /// </summary>
    public void ClipScale(SERect rcClip)
    {
        panelScaleClip.SetScale(1);

        Vector2 vScalePanel = panel.GetScale();

        panel.SetScale(Vector2.one);
        panel.SetPosition(Vector2.zero);

        panel.localMatrix = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse * panel.localMatrix;

        panel.UpdateAnimationRecursively();

        SERect rcPanel;
        panel.GetBoundaryRect(out rcPanel);

        Vector2 vPositionPanel = panel.GetPosition();

        float fPanelScale = 1.0f;

        if (rcClip.width < rcPanel.width)
        {
            fPanelScale = rcClip.width / rcPanel.width;
        }
        
        fTailPosRate = (vPosition.x - rcClip.left)/ rcClip.width;

        if (fTailPosRate >= 1.0f)
            fTailPosRate = 1.0f;
        if (fTailPosRate < 0)
            fTailPosRate = 0;
        
        // UpdateTRS deactivates the panel, so it is reactivated below.
        UpdateTRS();
        panel.SetScale(vScalePanel);
        panel.SetPosition(vPosition);
        panel.gameObject.SetActive(true);

        panelScaleClip.SetScale(fPanelScale);
    }

	void Update () 
    {
	
	}
}

/*
 * Builds and lays out a framed popup window on a caller-supplied parent: Create makes a GameObject
 * with this component, stores the parent and runs Init, which creates the panel, four corner
 * sprites with one side sprite under each, a body sprite and a centered text, all hidden.
 * OverrideShow then sets the text, sizes the body to fit the text and any buttons in the inherited
 * button list, places corners, sides and buttons around that size, and plays a scale-up transition
 * from zero. Init must run before OverrideShow because the latter reads the sprites Init creates.
 */
using UnityEngine;

public class GUIGlobalDialogWindow : GUIGlobalDialog
{
    /// <summary>
    /// Parent object that Init attaches the panel to; Create assigns it before calling Init.
    /// </summary>
    public PlayObjectBase parentBase;

    public GUIGlobalDialogWindow()
    {
        
    }

    /// <summary>
    /// Factory entry point; parentBase is stored first because Init reads it when creating the
    /// panel.
    /// </summary>
    public static GUIGlobalDialogWindow Create(PlayObjectBase parentBase_)
    {
        GUIGlobalDialogWindow obj = null;
        GameObject objParent = new GameObject("GUIGlobalDialogWindow");
        obj = objParent.AddComponent<GUIGlobalDialogWindow>();
        obj.parentBase = parentBase_;
        obj.Init();
        return obj;
    }

    /// <summary>
    /// Empty override so the base class Awake logic does not run on AddComponent; setup happens in
    /// Init instead, once parentBase is known.
    /// </summary>
    protected override void Awake()
    {
    }

    private void Init()
    {
        soundBtn = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 28);
        // Panel
        panel = PlayObjectPanel.CreatePanel(parentBase);
        panel.name = "GUIGlobalDialog_Panel";

        // Each of the four corners gets its own side sprite as a child, so a side is placed by
        // moving and rotating its corner.
        for (int i = 0; i < 4; i++ )
        {
            sprEdges[i] = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 0);
            sprSides[i] = SpritePlay.CreateSpritePlay(sprEdges[i], BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 1);
        }

        // Main Sprite
        sprMain = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 2);

        // Text
        text = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
        text.SetCenterAlignment();
        // Everything stays hidden until OverrideShow activates the panel.
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// SetString 수정 (최소 사이즈 설정 가능)
    /// </summary>
    public void OverrideShow(uint stringTableID, string strText, float fMinWidth, float fMinHeight)
    {
        // Drops any transition still running on the panel so that a hide animation cannot overlap
        // this show.
        PlayObjectTransitionManager.shared.Remove(panel);
        bShowing = true;
        bHiding = false;
        text.textMesh.SetTable_PropertyOnly(stringTableID);
        text.textMesh.SetText(strText);

        SERect rtTXT;
        text.GetBoundaryRect(out rtTXT);
        Vector2 vSize = rtTXT.Size;
        // minimum width
        vSize.x = Mathf.Max(vSize.x + 60, fMinWidth);
        vSize.y = Mathf.Max(vSize.y, fMinHeight);

        SERect rtMain;
        sprMain.GetBoundaryRect(out rtMain);
        SERect rtCorner;
        sprEdges[0].GetBoundaryRect(out rtCorner);
        SERect rtSide;
        sprSides[0].GetBoundaryRect(out rtSide);
        Vector2 vMainSize = new Vector2(vSize.x, vSize.y + 86);

        SERect rtBtn = new SERect(0, 0, 0, 0);
        // Btns Setting                
        if(listSprBtns.Count == 0) // no btns
        {
            text.SetPosition(Vector2.zero);
            vMainSize = new Vector2(vSize.x, vSize.y);
        }
        else
        {
            listSprBtns[0].GetBoundaryRect(out rtBtn);
            // Width needed for the buttons: each button plus two side thicknesses, plus two more
            // side thicknesses; e.g. button width 100, side 10, two buttons gives 120*2+20 = 260.
            float fBtnTotalWidth = (rtBtn.width + (rtSide.height * 2)) * listSprBtns.Count + (rtSide.height * 2);
            // Text is shifted up by half the button row height so that text and buttons share the
            // body.
            text.SetPosition(new Vector2(0, -(rtBtn.height + rtSide.height) / 2));
            vMainSize = new Vector2(Mathf.Max(vSize.x, fBtnTotalWidth), vSize.y + rtBtn.height + rtSide.height);
        }

        Vector2 vHalfSize = vMainSize / 2;
        sprMain.SetPosition(-vHalfSize);
        sprMain.SetScalePixel(vMainSize);

        // Corner 0 sits at the top-left of the body and is unrotated; its side is stretched across
        // the full width.
        sprEdges[0].SetPosition(-vHalfSize);
        sprSides[0].SetScalePixel(new Vector2(vMainSize.x, rtSide.height));

        sprEdges[1].SetRotate(90.0f);
        sprEdges[1].SetPosition(new Vector2(vHalfSize.x, -vHalfSize.y));
        // Corners 1 and 3 are turned a quarter turn, so their sides are stretched by the body
        // height rather than the width.
        sprSides[1].SetScalePixel(new Vector2(vMainSize.y, rtSide.height));

        sprEdges[2].SetRotate(180.0f);
        sprEdges[2].SetPosition(vHalfSize);
        sprSides[2].SetScalePixel(new Vector2(vMainSize.x, rtSide.height));

        sprEdges[3].SetRotate(270.0f);
        sprEdges[3].SetPosition(new Vector2(-vHalfSize.x, vHalfSize.y));
        sprSides[3].SetScalePixel(new Vector2(vMainSize.y, rtSide.height));

        // OK Button이 존재하는 경우(Set 완료 버튼 버튼 위치 수정)
        if (listSprBtns.Count > 0)
        {
            float fTotalWidth = vMainSize.x + (rtSide.height * 2);
            // Equal gaps between and around the buttons; e.g. body 400, side 10, two buttons of
            // 100 gives total 420 and padding (420-200)/3 = 73.3.
            float fPaddingWidth = (fTotalWidth - (rtBtn.width * listSprBtns.Count)) / (listSprBtns.Count + 1);

            for (int i = 0; i < listSprBtns.Count; ++i)
            {
                if(i == 0) // 첫번째 버튼 Position
                {
                    // First button's center is one padding plus half a button in from the left
                    // edge, giving -86.7 in the example above; its y puts the button against the
                    // body's half-height edge.
                    listSprBtns[i].SetPosition(-fTotalWidth / 2 + fPaddingWidth + rtBtn.width / 2, vMainSize.y / 2 - rtBtn.height / 2);
                }
                else // 나머지 버튼 Position
                {
                    Vector2 backButtonPosition = listSprBtns[i - 1].GetPosition();
                    // Each later button sits one padding plus one button width right of the
                    // previous one, giving 86.7 for the second in the example, which keeps the row
                    // symmetric.
                    listSprBtns[i].SetPosition(backButtonPosition.x + (fPaddingWidth + rtBtn.width), vMainSize.y / 2 - rtBtn.height / 2);
                }
            }
        }

        panel.UpdateAnimationRecursively();
        // The boundary rect is captured while the panel is still at full scale, before it is
        // shrunk to zero for the entry animation.
        panel.GetBoundaryRect(out boundaryRect);
        panel.SetScale(0);

        panel.UpdateAnimationRecursively();
        panel.gameObject.SetActive(true);

        // Scales from zero to 1.07 over 0.15 seconds and then calls the inherited ScaleUP end
        // handler.
        PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1.070f, 1.070f), 0.15f, 1000, PlayObjectTransitionEndDelegate_ScaleUP);
    }

    /// <summary>
    /// Empty override so the base class OnDestroy logic does not run for this window.
    /// </summary>
    protected override void OnDestroy()
    {
    }
}

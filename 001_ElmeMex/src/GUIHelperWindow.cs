/*
 * Builds a bordered window under a new panel placed at pos. A main sprite is scaled to the
 * requested size, and four edge sprites each carry a side sprite child. The edges are placed at
 * the four corners and rotated by 0, 90, 180 and 270 degrees, so their sides run along all four
 * borders. The window is centred on the panel's origin. GetRootPanel returns the panel so callers
 * can attach content or move the window.
 */
using UnityEngine;

/// <summary>
/// 가장 기본적이 윈도우 형태
/// </summary>
public class GUIHelperWindow
{
    PlayObjectPanel			playObjectRootPanel;

    SpritePlay				sprMain;
    SpritePlay[] sprEdges;
    SpritePlay[] sprSides;
    
    /// <summary>
    /// pos 는 루트패널의 위치이다.
    /// </summary>
    public GUIHelperWindow(PlayObjectBase parentBase, Vector2 pos, float fSizeW, float fSizeH)
    {
        sprEdges = new SpritePlay[4];
        sprSides = new SpritePlay[4];
        playObjectRootPanel = PlayObjectPanel.CreatePanel(parentBase, "GUIHelperWindow");
		
        for (int i = 0; i < 4; i++)
        {
            sprEdges[i] = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", (int)enGUI_HELPER_WINDOW.EDGE);
            // Each side is a child of its edge, so it follows that edge's position and rotation.
            sprSides[i] = SpritePlay.CreateSpritePlay(sprEdges[i], BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", (int)enGUI_HELPER_WINDOW.SIDE);
        }

        sprMain = SpritePlay.CreateSpritePlay(playObjectRootPanel, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", (int)enGUI_HELPER_WINDOW.MAIN);

        playObjectRootPanel.SetPosition(pos);

        SERect mainRect, edgeRect, sideRect;
        sprMain.GetBoundaryRect(out mainRect);
        sprEdges[0].GetBoundaryRect(out edgeRect);
        sprSides[0].GetBoundaryRect(out sideRect);

        Vector2 vSize = new Vector2(fSizeW, fSizeH);

        // Half the size centres the window. For example, with 200×100 the main sprite is placed at
        // (-100,-50) and the corner edges at (±100,±50).
        Vector2 overlayScaleValue = vSize / 2f;

        // MAIN
        sprMain.SetPosition(- overlayScaleValue);
        sprMain.SetScalePixel(vSize);

        // EDGE - 0
        sprEdges[0].SetPosition(-overlayScaleValue);
        // Sides 0 and 2 stretch to the width, and the rotated sides 1 and 3 stretch to the height.
        // All four keep the side sprite's own height as the border thickness.
        sprSides[0].SetScalePixel(new Vector2(vSize.x, sideRect.height));
                
        // EDGE - 1 (90도 회전)
        sprEdges[1].SetRotate(90);
        sprEdges[1].SetPosition(new Vector2(overlayScaleValue.x, - overlayScaleValue.y));
        sprSides[1].SetScalePixel(new Vector2(vSize.y, sideRect.height));

        // EDGE - 2 (180도 회전)
        sprEdges[2].SetRotate(180);
        sprEdges[2].SetPosition(overlayScaleValue);
        sprSides[2].SetScalePixel(new Vector2(vSize.x, sideRect.height));

        // EDGE - 3 (270도 회전)
        sprEdges[3].SetRotate(270);
        sprEdges[3].SetPosition(new Vector2(-overlayScaleValue.x, overlayScaleValue.y));
        sprSides[3].SetScalePixel(new Vector2(vSize.y, sideRect.height));

        playObjectRootPanel.UpdateAnimationRecursively();
    }

    public PlayObjectPanel GetRootPanel()
    {
        return playObjectRootPanel;
    }


    public void Destroy()
    {
    }
}

/*
 * Shows a character picker dialog with a "no selection" button and three character buttons in a
 * row, each drawn with one of two frames depending on whether the user owns that character. Select
 * creates a new object and calls PrivateShow, which builds the dialog, hooks its touch, back and
 * hide-end callbacks, and adds a fading dark backdrop. Touching an owned character reports it
 * through actionSelect and hides the dialog; touching one that is not owned offers a yes/no prompt
 * to open the shop, and when the shop closes the dialog is rebuilt through Select so ownership is
 * checked again. Hiding ends in Hide_End, which destroys the panel and this object.
 */
using UnityEngine;
using System;

public class GUIGlobalExtendCharacterSelect : MonoBehaviour
{
    private GUIGlobalDialog dialog;
    private PlayObjectPanel panel;
    private SpritePlay sprNoSelect;
    private SpritePlay sprArial_halloween;
    private SpritePlay sprBrenden_halloween;
    private SpritePlay sprJoe_halloween;

    /// <summary>
    /// Callback receiving the chosen character; it is always called with true, and never for the
    /// no-selection button.
    /// </summary>
    protected Action<enANGLER, bool> actionSelect;

    void Awake()
    {
    }

    void PrivateShow()
    {
        dialog = GUIGlobalDialog.Create();
        dialog.Show(402060100, 460, 240);

        panel = PlayObjectPanel.CreatePanel(dialog.panel);

        // Routing the dialog's touch, hide-end and back callbacks here makes this class handle all
        // input and teardown for the dialog.
        dialog.deleBeginMethod_Intercept = TouchBegin;
        dialog.deleHide_End = Hide_End;
        dialog.deleBackPressedMethod_Intercept = DelegateMethod_BackPressed;

        // Full scale while children are positioned, then set back to zero at the end of
        // PrivateShow.
        dialog.panel.SetScale(1);
        dialog.panel.UpdateAnimationRecursively();

        float fDisparityPositionX = 100;

        sprNoSelect = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
           + "UI_LOCALMAP_INFO.ISP", 10);
        // Buttons are 100 apart starting at -150, so the four land at -150, -50, 50 and 150, all
        // at y=-70.
        sprNoSelect.SetPosition(-(fDisparityPositionX * 3) / 2, -70);


        // Owned and unowned characters use different frames of the same sprite file; the same
        // ownership test is repeated in TouchBegin.
        if(UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.ARIEL_HALLOWEEN)))
        {
            sprArial_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
               + "UI_LOCALMAP_INFO.ISP", 17);
            
        }
        else
        {
            sprArial_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
               + "UI_LOCALMAP_INFO.ISP", 16);
        }
        sprArial_halloween.SetPosition(sprNoSelect.GetPosition().x + fDisparityPositionX, sprNoSelect.GetPosition().y);

        if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.BRANDEN_HALLOWEEN)))
        {
            sprBrenden_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
                + "UI_LOCALMAP_INFO.ISP", 15);
        }
        else
        {
            sprBrenden_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
                + "UI_LOCALMAP_INFO.ISP", 14);
        }
        sprBrenden_halloween.SetPosition(sprArial_halloween.GetPosition().x + fDisparityPositionX, sprNoSelect.GetPosition().y);

        if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.JOE_HALLOWEEN)))
        {
            sprJoe_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
                + "UI_LOCALMAP_INFO.ISP", 19);

        }
        else
        {
            sprJoe_halloween = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/"
               + "UI_LOCALMAP_INFO.ISP", 18);
        }
        sprJoe_halloween.SetPosition(sprBrenden_halloween.GetPosition().x + fDisparityPositionX, sprNoSelect.GetPosition().y);
        
        panel.UpdateAnimationRecursively();

        SERect rtMain;
        dialog.panel.GetBoundaryRect(out rtMain);
        // The dialog text is placed 20 above the dialog center and anchored at its top.
        dialog.text.SetWorldPosition(rtMain.center + new Vector2(0, 20));
        dialog.text.SetCenterUpAlignment();


        // 백그라운드 페이드!
        SpritePlay image_Back = SpritePlay.CreateEntireImage();
        image_Back.SetColor(new Color(0f, 0f, 0f, 0f));
        // Backdrop fades from fully transparent to half-opaque black over 0.5 seconds.
        PlayObjectTransitionColor.CreateTransition
       (image_Back, new Color(0f, 0f, 0f, 0.5f), 0.5f);
        // Placed at the front of the dialog's object manager list.
        dialog.panel.playObjectManager.InsertToFront(image_Back);

        // scale 업
        dialog.panel.SetScale(0);
        dialog.panel.UpdateAnimationRecursively();
    }

    /// <summary>
    /// Each call creates a new picker object; none is reused.
    /// </summary>
    public static void Select(Action<enANGLER, bool> actionSelect_)
    {
        GameObject obj = new GameObject("GUIGlobalExtendCharacterSelect");
        GUIGlobalExtendCharacterSelect script = obj.AddComponent<GUIGlobalExtendCharacterSelect>();
        script.actionSelect = actionSelect_;
        script.PrivateShow();
    }

    /// <summary>
    /// Clears the touch intercept so that no button can fire while the dialog hides; teardown
    /// continues in Hide_End.
    /// </summary>
    void Hide()
    {
        if(dialog != null)
        {
            dialog.Hide();
            dialog.deleBeginMethod_Intercept = null;
            dialog = null;
        }
    }

    void NoticeGotoShop()
    {
        GUIGlobalDialog noticeDialog = GUIGlobalDialog.Create_YesNo(
             GoShop, null);
        noticeDialog.Show(402070080);
    }

    void delegate_ExitCategoryUI(bool buyItem)
    {
        // Fades out the current dialog and opens a new picker, so frames and ownership checks
        // reflect any purchase made in the shop.
        dialog.PlayObjectTransitionEndDelegate_FadeOut(
             enPLAYOBJECT_TRANSITION.CANCEL, null);
        Select(actionSelect);
    }

    bool GoShop()
    {
        // Shop opens with only the members and bank tabs, starting on members.
        SHOP_TAB_INDEX[] tab_IndexArr = new SHOP_TAB_INDEX[2] { SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK };
        MainShopCategoryUI shop = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(delegate_ExitCategoryUI, tab_IndexArr);
        shop.CategoryIndex = SHOP_TAB_INDEX.MEMBERS;
        shop.gameObject.SetActive(true);
        return true;
    }


    public bool DelegateMethod_BackPressed()
    {
        Hide();
        return true;
    }

    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // No-selection closes the picker without calling actionSelect.
        if (sprNoSelect.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            Hide();
            return true;
        }

        if (sprArial_halloween.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.ARIEL_HALLOWEEN)))
            {
                actionSelect(enANGLER.ARIEL_HALLOWEEN, true);
                Hide();
            }
            else
            {
                // Unowned character: the picker stays open and a shop prompt is shown over it.
                NoticeGotoShop();
            }
            return true;
        }

        if (sprBrenden_halloween.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.BRANDEN_HALLOWEEN)))
            {
                actionSelect(enANGLER.BRANDEN_HALLOWEEN, true);
                Hide();
            }
            else
            {
                NoticeGotoShop();
            }
            return true;
        }

        if (sprJoe_halloween.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            BF2Sound.PlayButtonPush();
            if (UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.JOE_HALLOWEEN)))
            {
                actionSelect(enANGLER.JOE_HALLOWEEN, true);
                Hide();
            }
            else
            {
                NoticeGotoShop();
            }
            return true;
        }

        // Touches outside every button return true as well.
        return true;
    }

    void Hide_End()
    {
        if (panel != null)
        {
            panel.Destroy();
        }
        panel = null;
        // DestroyImmediate runs OnDestroy at once; after Hide, dialog is already null there, so
        // only remaining cleanup happens.
        DestroyImmediate(gameObject);
    }

    void OnDestroy()
    {
		// During application quit the teardown is skipped.
		if(BF2Global.bOnApplicationQuit)
			return;

        if (dialog != null)
        {
            dialog.Hide();            
            dialog.deleBeginMethod_Intercept = null;
            dialog = null;
        }

        if (panel != null)
        {
            panel.Destroy();
            panel = null;
        }
    }
}

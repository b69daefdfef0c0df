/*
 * Builds a button from a frame of the popup-window sprite sheet, chosen by the style value, with a
 * centred text label as its child. The shorter overload reads the label text from the string table
 * using the same ID.
 */
using UnityEngine;

public class GUIHelperClass
{
    public GUIHelperClass()
    {
    }

    public static SpritePlay CreateButton(PlayObjectBase parent, enGUI_GLOBAL_DIALOG_BTN btnStyle, uint tableID)
    {
        return CreateButton(parent, btnStyle, tableID, BF2Table.shared.GetElement_STRING(tableID).GetString());
    }

    public static SpritePlay CreateButton(PlayObjectBase parent, enGUI_GLOBAL_DIALOG_BTN btnStyle, uint tableID, string textContent)
    {
        SpritePlay bgImg = SpritePlay.CreateSpritePlay(parent, BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", (int)btnStyle);

        SETextMesh_Play label = SETextMesh_Play.CreateTextMeshPlay(bgImg, 0);
        // The table ID is applied to the label first, and the explicit text is set after it.
        label.textMesh.SetTable_PropertyOnly(tableID);
        label.textMesh.SetText(textContent);
        label.SetCenterAlignment();

        return bgImg;
    }
}

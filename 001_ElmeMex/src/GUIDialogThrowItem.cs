/*
 * Builds a yes/no confirmation dialog for an equipment item, with the item's icon placed above a
 * message whose text id depends on UserProfileInfo.IsPaid. Show creates a host GameObject with
 * this component, and PrivateShow assembles the dialog. The dialog's hide-end callback destroys
 * that GameObject, so the component lasts exactly as long as the dialog.
 */
using UnityEngine;

public class GUIDialogThrowItem : MonoBehaviour
{
    private SpritePlay sprThrowItem;

    private GUIGlobalDialog globalDialog;
    /// <summary>
    /// Each call creates its own GameObject, so two calls give two independent dialogs.
    /// </summary>
    public static void Show (DelegateMethod_Dialog_Btn btnOK, DelegateMethod_Dialog_Btn btnNO, uint id)
    {
        GameObject obj = new GameObject("GUIDialogThrowItem");
        GUIDialogThrowItem script = obj.AddComponent<GUIDialogThrowItem>();
        script.PrivateShow(btnOK, btnNO, id);
    }

    private void PrivateShow(DelegateMethod_Dialog_Btn btnOK_, DelegateMethod_Dialog_Btn btnNO_, uint id_)
    {
        GUIGlobalDialog dialog = GUIGlobalDialog.Create();
        dialog.AddButton(enGUI_GLOBAL_DIALOG_BTN.YES, btnOK_, 401010010);
        dialog.AddButton(enGUI_GLOBAL_DIALOG_BTN.NO, btnNO_, 401010020);

        BF2TableElementEquip equip = BF2Table.shared.GetElement_EQUIP(id_);
        if(equip != null)
        {
            if(equip.ItemInfo != null)
            {
                sprThrowItem = SpritePlay.CreateSpritePlay(equip.ItemInfo.IconPath, equip.ItemInfo.IconIndex);
            }
        }
        // iconSize stays a zeroed rect when the equip row, its ItemInfo or the sprite is missing,
        // so the dialog height below reduces to the text height alone.
        SERect iconSize = default(SERect);
        if(sprThrowItem != null)
            sprThrowItem.GetBoundaryRect(out iconSize);

        uint textIndex = 0;
        if(UserProfileInfo.shared.IsPaid)
        {
            textIndex = 405070050;
        }
        else
        {
            textIndex = 405070055;
        }

        // This text mesh is built only to measure the message height and is destroyed at the end
        // of the method.
        SETextMesh_Play dlgTxt = SETextMesh_Play.CreateTextMeshPlay(textIndex);

        SERect textSize;
        dlgTxt.GetBoundaryRect(out textSize);
        
        // Width is fixed at 578 and height is icon plus text, e.g. a 64 icon and 120 of text give
        // 184.
        dialog.Show(textIndex, 578,  iconSize.height + textSize.height);
        dialog.text.SetPosition(0, -98);
        if(sprThrowItem != null)
            dialog.panel.playObjectManager.InsertToLast(sprThrowItem);

        if(sprThrowItem != null)
            sprThrowItem.SetPosition(0, dialog.text.GetPosition().y + iconSize.height/2 + textSize.height/2 + 12);

        // The panel starts at scale 0.
        dialog.panel.SetScale(0f);
        dialog.panel.UpdateAnimationRecursively();
        // This callback is the only place this component destroys its own GameObject.
        dialog.deleHide_End = HideDialog_End;
        globalDialog = dialog;

        dlgTxt.Destroy();
    }

    void HideDialog_End()
    {
        DestroyImmediate(this.gameObject);
    }

    void OnDestroy()
    {
        if(BF2Global.bOnApplicationQuit)
            return;

        globalDialog = null;
    }
}

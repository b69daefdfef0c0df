/*
 * Shows a dialog that lets the user edit an invitation message and then send or cancel it. Show
 * keeps one GameObject named "GUIInvitationMessageDialog". On creation it builds the UI, stores
 * the friend names and registers touchBegin under priority -59994. On reuse it only reactivates
 * the panel and swaps the close callback. Touches go to the three buttons unless the panel is
 * inactive or the keyboard is open. Edit opens the global keyboard, whose callback writes the text
 * back and clears the keyboard flag. Send and cancel both run the close callback and then tear
 * down the panel and the GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIInvitationMessageDialog : MonoBehaviour 
{
    PlayObjectPanel playObjectRootPanel;

    SpritePlay sprBackgroundAlphaBlend;
    SpritePlay sprBackgroundDialog;

    SETextMesh_Play txtInvitationMessage;

    SpritePlay sprSendMessageButton;
    SpritePlay sprEditInvitationMessage;
    SpritePlay sprCancelInvitationMessage;

    /// <summary>
    /// Assigned only when the dialog is first created; on reuse, Show keeps the earlier list.
    /// </summary>
    List<string> listInvitationFriendNames = new List<string>();

    CloseDialog_End deleCloseDialog_End = null;

    /// <summary>
    /// Set to true when the keyboard opens and back to false when the keyboard callback fires.
    /// While it is true, touchBegin ignores every touch.
    /// </summary>
    bool bOnKeyboardState = false;

	public static GUIInvitationMessageDialog Show(List<string> friendNames, CloseDialog_End deleClose)
    {
        GameObject objGuiInvitation = GameObject.Find("GUIInvitationMessageDialog");
        GUIInvitationMessageDialog invitationMessageDialog = null;
        if (objGuiInvitation != null)
        {
            invitationMessageDialog = objGuiInvitation.GetComponent<GUIInvitationMessageDialog>();
            invitationMessageDialog.playObjectRootPanel.Active();

            invitationMessageDialog.deleCloseDialog_End = deleClose;
        }
        else
        { 
            objGuiInvitation = new GameObject("GUIInvitationMessageDialog");
            invitationMessageDialog = objGuiInvitation.AddComponent<GUIInvitationMessageDialog>();
            invitationMessageDialog.Init_UIs();

            invitationMessageDialog.listInvitationFriendNames = friendNames;
            // The touch handler is registered only on the creation path. OnDestroy removes it
            // using the same -59994.
            InputControl.shared.ADD_DelegateMethod(invitationMessageDialog.touchBegin, null, null, -59994);

            invitationMessageDialog.deleCloseDialog_End = deleClose;            
        }

        return invitationMessageDialog;
    }

    private void Init_UIs()
    {        
        playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());

        // A half-transparent black image covering the screen sits behind the dialog.
        sprBackgroundAlphaBlend = SpritePlay.CreateEntireImage(playObjectRootPanel);
        sprBackgroundAlphaBlend.SetColor(new Color(0, 0, 0, 0.5f));
        sprBackgroundAlphaBlend.SetPosition(BF2Screen.center);
        sprBackgroundAlphaBlend.Active();

        sprBackgroundDialog = SpritePlay.CreateSpritePlay(playObjectRootPanel,
                                                            BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP",
                                                            1);
        sprBackgroundDialog.SetPosition(BF2Screen.center);

        txtInvitationMessage = SETextMesh_Play.CreateTextMeshPlay(sprBackgroundDialog, 411020010);
        txtInvitationMessage.SetCenterUpAlignment();
        txtInvitationMessage.SetPosition(0, -88);
        // The message starts empty and is filled only by the keyboard callback.
        txtInvitationMessage.textMesh.SetText(string.Empty);

        sprSendMessageButton = GUIHelperClass.CreateButton(sprBackgroundDialog, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 411010170);
        sprSendMessageButton.SetScale(0.6f);
        sprSendMessageButton.SetPosition(176, 82);

        sprEditInvitationMessage = GUIHelperClass.CreateButton(sprBackgroundDialog, enGUI_GLOBAL_DIALOG_BTN.NEUTRAL, 411010160);
        sprEditInvitationMessage.SetScale(0.6f);
        sprEditInvitationMessage.SetPosition(32, 82);

        sprCancelInvitationMessage = GUIHelperClass.CreateButton(sprBackgroundDialog, enGUI_GLOBAL_DIALOG_BTN.NO, 411010060);
        sprCancelInvitationMessage.SetScale(0.6f);
        sprCancelInvitationMessage.SetPosition(-170, 82);

        playObjectRootPanel.UpdateAnimationRecursively();
    }

    private void EditInvitationMessage(string Result)
    {
        txtInvitationMessage.textMesh.SetText(Result);
    }

    /// <summary>
    /// Returns true only when one of the buttons handled the touch.
    /// </summary>
    public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (playObjectRootPanel.IsActive() == false)
            return false;
        
        if (bOnKeyboardState)
            return false;

        if (ProcessInvitationMessageButtons(touch.GetLTScreenPositionRate()))
            return true;

        return false;
    }  

    /// <summary>
    /// The state argument is ignored, so any state change overwrites the text and clears the
    /// keyboard flag.
    /// </summary>
    public void DelegateMethod_InvitationInput(enGLOBAL_INPUT_STATE state, string text)
    {
        txtInvitationMessage.textMesh.SetText(text);
        bOnKeyboardState = false;
    }

    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
            return;

        InputControl.shared.DEL_DelegateMethod(-59994);
    }

    /// <summary>
    /// Send is tested first, then edit, then cancel, so where the button rectangles overlap, the
    /// first match wins.
    /// </summary>
    private bool ProcessInvitationMessageButtons(Vector2 vLTScreenPositionRate)
    {
        if (sprSendMessageButton.checkBoundaryRectWithPoint(vLTScreenPositionRate))
        {
            Destroy();
         
            return true;
        }
        else if (sprEditInvitationMessage.checkBoundaryRectWithPoint(vLTScreenPositionRate))
        {
            // The keyboard opens with the email-address layout and empty initial text; the third
            // argument comes from the string table.
            GUIGlobalKeyboardInput.GetKeyboardInput().Open(TouchScreenKeyboardType.EmailAddress, string.Empty, BF2Table.shared.GetElement_STRING(401060040).GetString());
            // The callback is reassigned after each Open and replaces any earlier delegate.
            GUIGlobalKeyboardInput.GetKeyboardInput().delegate_stateChange = DelegateMethod_InvitationInput;
            bOnKeyboardState = true;

            return true;
        }
        else if (sprCancelInvitationMessage.checkBoundaryRectWithPoint(vLTScreenPositionRate))
        {            
            Destroy();

            return true;
        }

        return false;
    }

    /// <summary>
    /// The close callback runs before teardown. The inner Destroy call takes a GameObject, so it
    /// resolves to Unity's Object.Destroy and not to this method. When the object is destroyed,
    /// OnDestroy then removes the touch registration.
    /// </summary>
    private void Destroy()
    {
        if (deleCloseDialog_End != null)
            deleCloseDialog_End();

        playObjectRootPanel.Destroy();
        Destroy(this.gameObject);
    }
}

/*
 * Tutorial step where the player places an item. StateOn shows a speech, creates a temporary item
 * and hooks three callbacks: item touch begin, item touch end and inventory set. It also creates a
 * hidden blinking prompt text and opens the inventory tab. FixedUpdate shows the prompt after 2
 * seconds and hides the speech after 4. Once all three callbacks have fired it moves to
 * ItemObjectEditComplete. StateOff destroys the prompt text.
 */
using UnityEngine;
using ElmeMex.UI;

public class GUIAquariumTutorialState_ItemObjectEdit : GUIAquariumTutorialState_Base
{
    float				fShowTime = 0.0f;
    const float			fSettingsGuidePlzShowTime = 4.0f;
    /// <summary>
    /// Becomes true at 4 seconds, after which the timing block no longer runs.
    /// </summary>
    bool				bAquariumItemEditTime = false;
    /// <summary>
    /// Created in StateOn and used by FixedUpdate, so StateOn must run before the first
    /// FixedUpdate.
    /// </summary>
    public SETextMesh_Play	txtSettingPlz = null;
    public PlayObjectBlink	blinkSettingPlz = null;
    /// <summary>
    /// These three flags are raised by the callbacks hooked in StateOn. They can arrive in any
    /// order, but all three are needed to move on.
    /// </summary>
    public bool				bInventorySet = false;
    public bool				bTouchItemObjectBegin = false;
    public bool				bTouchItemObjectEnd = false;

    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
        if(bAquariumItemEditTime == false)
        {
            fShowTime += Time.deltaTime;
            if(fShowTime >= fSettingsGuidePlzShowTime)
            {
                AquariumTutorial.shared.HideTobySpeech();
                bAquariumItemEditTime = true;
            }

            // The prompt shows at 2 seconds, before the speech is hidden at 4 seconds.
            if(fShowTime >= 2.0f)
            {
                if(!txtSettingPlz.gameObject.activeSelf)
                  txtSettingPlz.gameObject.SetActive(true);
            }
        }

        if(bInventorySet == true && bTouchItemObjectBegin == true && bTouchItemObjectEnd == true)
        {
            AquariumTutorial.shared.HideTobySpeech();

            txtSettingPlz.gameObject.SetActive(false);

            AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_ItemObjectEditComplete());
        }

        // The blink is driven by hand and only while the prompt is visible.
        if(txtSettingPlz != null && txtSettingPlz.gameObject.activeSelf == true)
        {
            blinkSettingPlz.FixedUpdate();
        }
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.ITEMOBJECT_EDIT;

        AquariumTutorial.shared.UpdateTobySpeechAquariumEditorUI();

        AquariumPlay.shared.TempItemCreate();

        // Flags are reset on entry, so only callbacks fired after entering this step count.
        bInventorySet = false;

        bTouchItemObjectBegin = false;
        bTouchItemObjectEnd = false;

        AquariumPlay.shared.deleClick_TouchBeginItemObject	= deleClickBeginItemObjectOK;
        AquariumPlay.shared.deleClick_TouchEndItemObject	= deleClickEndItemObjectOK;
        AquariumEditorUI.shared.deleClick_InventorySet		= deleClickInventorySetOK;

        AquariumTutorial.shared.ShowTobySpeech(404030080u);

        txtSettingPlz = SETextMesh_Play.CreateTextMeshPlay(AquariumTutorial.shared.playObjectRootPanel, 404020050u);
        txtSettingPlz.SetCenterAlignment();
        txtSettingPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1.0f));
        txtSettingPlz.gameObject.SetActive(false);

        blinkSettingPlz = new PlayObjectBlink(txtSettingPlz, 0.5f, new Color(1.0f, 1.0f, 1.0f, 1.0f));

        // Setting all seven flags to NOT replaces the third-button blink set in ExplainButtons.
        AquariumPlay.shared.AquariumUIShared.SetBlinkAquariumUIButtons(UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT);

        AquariumEditorUI.shared.OnClickInvenTabOK();
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
        // Destroys the prompt text created in StateOn.
        txtSettingPlz.Destroy();
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return false;
    }

    //-------------------------------------------------------------------------
    private void deleClickBeginItemObjectOK()
    {
        bTouchItemObjectBegin = true;
    }

    //-------------------------------------------------------------------------
    private void deleClickEndItemObjectOK()
    {
        bTouchItemObjectEnd = true;
    }

    //-------------------------------------------------------------------------
    private void deleClickInventorySetOK()
    {
        bInventorySet = true;
    }
}

/*
 * Step after the item is placed. StateOn moves the speech over to the aquarium UI, hides the main
 * UIs and shows a first speech. Once that speech is hidden and 2 seconds have passed, FixedUpdate
 * shows a second speech. When the second is hidden it moves to Complete.
 */
using UnityEngine;
using ElmeMex.UI;

public class GUIAquariumTutorialState_ItemObjectEditComplete : GUIAquariumTutorialState_Base
{
    const float			GREETING_TEXT_SHOW_DELAY = 2.0f;
    const float			GREETING_TEXT_DELAY = 2.0f;
    float				fShowTime = 0.0f;
    /// <summary>
    /// Starts at the full delay, but the speech shown in StateOn still blocks the first advance
    /// until a touch hides it.
    /// </summary>
    float				fDelay = GREETING_TEXT_DELAY;
    int                 greetingIndex = -1;

    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
        fDelay += Time.deltaTime;
        fShowTime += Time.deltaTime;

        if (fShowTime >= GREETING_TEXT_SHOW_DELAY)
        {
            // The touch prompt appears 2 seconds after each speech starts or after the last
            // dismissing touch.
            AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(true);
        }

        if(fDelay >= GREETING_TEXT_DELAY && AquariumTutorial.shared.bIsTobySpeech() == false)
        {
            greetingIndex++;

            // Trace: -1 becomes 0 and shows the second speech, then 0 becomes 1 and moves to
            // Complete.
            if (greetingIndex >= 1)
            {
                AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_Complete());
            }
            else
            {
                AquariumTutorial.shared.ShowTobySpeech(404030100u);
                fShowTime = 0.0f;
                fDelay = 0.0f;
            }
        }
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.ITEMOBJECT_EDIT_COMPLETE;

        AquariumTutorial.shared.UpdateTobySpeechAquariumUI();
        AquariumPlay.shared.HideAquariumMainUIs(true);

        AquariumTutorial.shared.ShowTobySpeech(404030090u);
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // A touch while the prompt shows hides it and the current speech.
        if (AquariumTutorial.shared.txtTouchPlz.gameObject.activeSelf)
        {
            AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(false);

            AquariumTutorial.shared.HideTobySpeech();

            fShowTime = 0.0f;
        }

        return false;
    }
}

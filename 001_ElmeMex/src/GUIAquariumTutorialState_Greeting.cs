/*
 * Opening tutorial step that shows the two greeting speeches in turn. Each speech starts only
 * after 2 seconds have passed and the previous speech has been hidden by a touch. Afterwards a
 * normal run goes to Dialog_Continue, while a re-tutorial goes straight to ExplainButtons.
 */
using UnityEngine;

public class GUIAquariumTutorialState_Greeting : GUIAquariumTutorialState_Base
{
    const float			GREETING_TEXT_SHOW_DELAY	= 2.0f;
    const float			GREETING_TEXT_DELAY			= 2.0f;
    float				fShowTime					= 0.0f;
    /// <summary>
    /// Starting at the full delay lets the first speech show on the first FixedUpdate.
    /// </summary>
    float				fDelay						= GREETING_TEXT_DELAY;
    int                 greetingIndex               = -1;
    uint[] tableGreeting = new uint[] { 404030040u, 404030050u };

    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
        fDelay += Time.deltaTime;
        fShowTime += Time.deltaTime;

        if (fShowTime >= GREETING_TEXT_SHOW_DELAY)
        {
            // Unlike ExplainButtons, the touch prompt appears for every speech once 2 seconds have
            // passed since it started or since the last touch.
            AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(true);
        }

        if(fDelay >= GREETING_TEXT_DELAY && AquariumTutorial.shared.bIsTobySpeech() == false)
        {
            greetingIndex++;
            // The re-tutorial check comes before the length check. Trace: index 0 and 1 show the
            // two speeches, and at 2 a re-tutorial skips the dialog. Otherwise 2 equals the table
            // length and falls to Dialog_Continue.
            if (AquariumPlay.bReTutorial == true && greetingIndex == 2)
            {
                AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_ExplainButtons());
            }
            else if (greetingIndex < tableGreeting.Length)
            {
                AquariumTutorial.shared.ShowTobySpeech(tableGreeting[greetingIndex]);
                fShowTime = 0.0f;
                fDelay = 0.0f;
            }
            else
            {
                AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_Dialog_Continue());
            }
        }
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.GREETING;
    }
    
    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // A touch while the prompt shows hides it and the speech, which lets the next step of the
        // greeting start.
        if (AquariumTutorial.shared.txtTouchPlz.gameObject.activeSelf)
        {
            AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(false);
            fShowTime = 0.0f;

            AquariumTutorial.shared.HideTobySpeech();
        }

        return false;
    }
}

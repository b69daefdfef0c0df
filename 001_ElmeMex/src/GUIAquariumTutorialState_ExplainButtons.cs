/*
 * Tutorial step that plays two speeches in order. On the second it makes only the third of the
 * seven aquarium UI buttons blink and pushable, then waits for the aquarium editor UI to open and
 * moves to ItemObjectEdit. StateOn first deactivates every aquarium item and sets all seven
 * buttons to not pushable.
 */
using UnityEngine;

public class GUIAquariumTutorialState_ExplainButtons : GUIAquariumTutorialState_Base
{
    const float			fGreetingTextShowDelay = 2.0f;
    const float			fGreetingTextDelay = 2.0f;
    float				fShowTime = 0.0f;
    bool				bHoldAquariumTutorialState = false;
    /// <summary>
    /// Starting at the full delay lets the first speech appear on the first FixedUpdate where no
    /// speech is showing.
    /// </summary>
    float				fDelay = fGreetingTextDelay;
    /// <summary>
    /// Starts at -1, so the first increment selects table entry 0.
    /// </summary>
    int                 greetingIndex = -1;
    uint[] tableGreeting = new uint[] { 404030060u, 404030070u };

    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
        if (bHoldAquariumTutorialState == false)
        {
            fDelay += Time.deltaTime;
            fShowTime += Time.deltaTime;

            // The touch prompt appears only during the first speech, 2 seconds after that speech
            // started or after the last dismissing touch.
            if (fShowTime >= fGreetingTextShowDelay)
            {
                if (greetingIndex == 0)
                {
                    AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(true);
                }
            }

            // A new speech needs both the 2-second delay and the previous speech hidden.
            // TouchBegin is what hides it.
            if(fDelay >= fGreetingTextDelay && AquariumTutorial.shared.bIsTobySpeech() == false)
            {
                greetingIndex++;
                // Trace: -1 becomes 0 and shows the first entry, then 0 becomes 1 and shows the
                // second entry and sets the hold. Index 2 is never reached.
                if (greetingIndex < tableGreeting.Length)
                {
                    fDelay = 0.0f;
                    fShowTime = 0.0f;

                    AquariumTutorial.shared.ShowTobySpeech(tableGreeting[greetingIndex]);

                    //지금 원하는 튜토리얼이다.
                    if (greetingIndex == 1)
                    {
                        // From here on the timers stop and each FixedUpdate only polls for the
                        // editor UI.
                        bHoldAquariumTutorialState = true;

                        // The seven flags are positional, and only the third button gets SHOW.
                        AquariumPlay.shared.AquariumUIShared.SetBlinkAquariumUIButtons(UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.SHOW, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT, UI_ICON_FLAG.NOT);
                        AquariumPlay.shared.AquariumUIShared.SetAquariumUIPushStateButtons(false, false, true, false, false, false, false);
                    }
                }
            }
        }
        else
        {
            // Both the registered editor UI and its shared instance must exist before the step
            // moves on.
            if(SEUIManager.shared.GetSEUIBase(SEUIType.AquariumEditorUI) != null && AquariumEditorUI.shared != null)
            {
                AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_ItemObjectEdit());
            }
        }
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.EXPLAIN_BUTTON;

        AquariumPlay.shared.SetAquariumItemAllActivate(false);
        AquariumPlay.shared.SetAquariumUIActive();

        AquariumPlay.shared.AquariumUIShared.SetAquariumUIPushStateButtons(false, false, false, false, false, false, false);
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // A touch while the prompt shows hides it and the speech. This lets the next speech start
        // once fDelay has also passed.
        if (AquariumTutorial.shared.txtTouchPlz.gameObject.activeSelf)
        {
            AquariumTutorial.shared.txtTouchPlz.gameObject.SetActive(false);
            fShowTime = 0.0f;

            AquariumTutorial.shared.HideTobySpeech();
        }

        return false;
    }
}

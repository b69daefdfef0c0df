/*
 * Shows a speech animation holding one table string and closes it on a touch once a minimum time
 * has passed. CreateExplain adds the component and calls Show, which fades the animation in and
 * registers TouchBegin at priority -80000. Hide fades it out; the end of that fade runs actionEnd
 * and then destroys the animation and the GameObject, whose OnDestroy removes the touch handler.
 */
using System;

using UnityEngine;

public class GUIGlobalTobyExplain : MonoBehaviour
{
    float fShowTime;
    float fMinimumShowTime = 2f;
    Action actionEnd;
    AnimationPlay aniMinigameExplain;
    float fMaxShowTime;

    public static GUIGlobalTobyExplain CreateExplain(uint tableID, Action actionEnd )
    {   
        // This overload uses a 2 second minimum.
        return CreateExplain(tableID, actionEnd, 2f );
    }
    public static GUIGlobalTobyExplain CreateExplain(uint tableID, Action actionEnd, float fMinimumShowTime )
    {
        GameObject gbExplain = new GameObject("GUIGlobalTobyExplain");
        GUIGlobalTobyExplain explain = gbExplain.AddComponent<GUIGlobalTobyExplain>();
        explain.fMinimumShowTime = fMinimumShowTime;
        explain.Show(tableID, actionEnd);
        return explain;
    }
    void Awake()
    {
    }
    void Show(uint tableID, Action actionEnd_ )
    {
        actionEnd = actionEnd_;

        aniMinigameExplain = AnimationPlay.CreateAnimationPlay(BF2Global.shared.GetCurrentGUICustum(), BF2FilePath.BUILTIN + "UI/MINI_TOBY_SPEECH.ANI");
		aniMinigameExplain.SetPosition( 500, 320 );
        aniMinigameExplain.SetMaxLoopCnt(1);

        SETextMesh_Play text = SETextMesh_Play.CreateTextMeshPlay(aniMinigameExplain.GetAniTrackPlayObjectBaseForName("WORD"), tableID);
        text.SetLeftUpAlignment();
        text.SetPosition(-340, -45);

        PlayObjectTransitionColor.CreateTransitionFadeIn(aniMinigameExplain, 1.0f, null);

        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, -80000);
    }
    public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
    {
        // Touches before fMinimumShowTime are consumed without closing; fShowTime grows in
        // FixedUpdate from creation.
        if (fShowTime >= fMinimumShowTime && this.enabled )
        {
            Hide();
        }
        return true;
    }
	void FixedUpdate ()
    {
        fShowTime += Time.deltaTime;
    }
    void TransitionColorEnd_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        if (actionEnd != null)
            actionEnd();
        aniMinigameExplain.Destroy();

        DestroyImmediate(gameObject);
    }
    public void Hide()
    {
        // enabled acts as the hidden flag, so a second Hide does nothing; disabling also stops
        // FixedUpdate from counting.
        if (!this.enabled)
            return;
        this.enabled = false;
        PlayObjectTransitionColor.CreateTransition(aniMinigameExplain, new Color(1, 1, 1, 0), 1.0f, 0, TransitionColorEnd_Hide);
    }
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
            return;
        InputControl.shared.DEL_DelegateMethod(-80000);
    }
}

/*
 * Runs the 3, 2, 1, 0 countdown at the centre of the screen before a long cast, with matching
 * sounds and a tutorial animation on the last step. DoCountDown resets the timer and shows the
 * first number at once. FixedUpdate then lowers fTime, skipping frames while the stage is paused,
 * and shows each lower number as its whole second is crossed. Each number grows to twice its size
 * while fading out. HideAll stops and hides everything.
 */
using UnityEngine;

public class GUIStageMinigameLongCast_CountDown : MonoBehaviour
{
    PlayObjectPanel panel;
    int currentTimeSec;
    AnimationPlay aniTutorial;
    /// <summary>
    /// The index equals the number shown: 3 is the first and 0 the last.
    /// </summary>
    SETextMesh_Play[] textCountDown = new SETextMesh_Play[4];
    /// <summary>
    /// Just under 4, so whole-second truncation gives 3 at once and steps to 2 after about 0.99
    /// seconds.
    /// </summary>
    float fTime = 3.99f;

    //-----------------------------------------DATA
    public static GUIStageMinigameLongCast_CountDown shared = null;
    //-----------------------------------------LOGIC
    void Awake()
    {
        shared = this;

        panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
        panel.SetPosition(BF2Screen.center);
        panel.name = "CountDown";
        panel.chachedGameObject.SetActive(false);

        textCountDown[3] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040231u);
        textCountDown[3].SetCenterAlignment();
        textCountDown[3].chachedGameObject.SetActive(false);
        textCountDown[2] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040232u);
        textCountDown[2].SetCenterAlignment();
        textCountDown[2].chachedGameObject.SetActive(false);
        textCountDown[1] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040233u);
        textCountDown[1].SetCenterAlignment();
        textCountDown[1].chachedGameObject.SetActive(false);
        textCountDown[0] = SETextMesh_Play.CreateTextMeshPlay(panel, 409040234u);
        textCountDown[0].SetCenterAlignment();
        textCountDown[0].chachedGameObject.SetActive(false);

        aniTutorial = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "UI/MINI_LONG_CAST.ANI");
        aniTutorial.SetPosition(0f, -150f);
        aniTutorial.chachedGameObject.SetActive(false);

        // FixedUpdate stays off until DoCountDown enables it.
        enabled = false;
    }
    //-----------------------------------------COMMAND
    public void DoCountDown()
    {
        // HideAll disables the component, so enabled must be set back to true after it.
        HideAll();

        enabled = true;
        fTime = 3.99f;
        currentTimeSec = 3;

        // The scale is reset because an earlier run leaves this text at twice its size.
        textCountDown[3].SetScale(1f, 1f);
        // Only this first step has an end delegate, which deactivates the text when its scale
        // transition ends.
        PlayObjectTransitionScale.CreateTransition(textCountDown[3], new Vector2(2f, 2f), 1f, 0, PlayObjectTransitionEndDelegate_End);
        PlayObjectTransitionColor.CreateTransitionFadeOut(textCountDown[3], 1f);
        textCountDown[3].chachedGameObject.SetActive(true);

        panel.chachedGameObject.SetActive(true);

        SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enMinigameLongCastSound.countdown3);
    }
    public void HideAll()
    {
        enabled = false;
        panel.chachedGameObject.SetActive(false);
        aniTutorial.chachedGameObject.SetActive(false);
        for (int i = 0; i < textCountDown.Length; ++i)
        {
            textCountDown[i].chachedGameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Deactivates the object whose transition just finished.
    /// </summary>
    public void PlayObjectTransitionEndDelegate_End(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        if (playObjectBase == textCountDown[0])
        {
            panel.chachedGameObject.SetActive(false);
            aniTutorial.chachedGameObject.SetActive(false);
        }
        playObjectBase.chachedGameObject.SetActive(false);
    }
    //-----------------------------------------FUNCTION CALLBACK
    void FixedUpdate()
    {
        // While the current map's stage is paused, the timer does not advance.
        if (0 < BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount())
        {
            return;
        }

        fTime -= Time.deltaTime;
        int nextTimeSec = (int)fTime;

        // C# truncates toward zero, so nextTimeSec stays 0 until fTime passes -1, and the 0 <=
        // check drops later negative values; each index therefore fires once per run. With fTime
        // at 2.98 this picks index 2 and plays countdown2.
        if(currentTimeSec > nextTimeSec && 0 <= nextTimeSec)
        {
            currentTimeSec = nextTimeSec;
            textCountDown[currentTimeSec].chachedGameObject.SetActive(true);
            textCountDown[currentTimeSec].SetScale(1f);
            PlayObjectTransitionScale.CreateTransition(textCountDown[currentTimeSec], new Vector2(2f, 2f), 1f);
            PlayObjectTransitionColor.CreateTransitionFadeOut(textCountDown[currentTimeSec], 1f);

            if (currentTimeSec == 2)
            {
                SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enMinigameLongCastSound.countdown2);
            }
			else if (currentTimeSec == 1)
            {
                SESoundManager.shared.PlayClip(enSoundType.ETC, (int)enMinigameLongCastSound.countdown1);
			}

            // Step 0 plays no sound and starts the tutorial animation instead.
            if (currentTimeSec == 0)
            {
                aniTutorial.SetAnimation(0);
                aniTutorial.chachedGameObject.SetActive(true);
            }
        }
    }
    //-----------------------------------------
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
        {
            return;
        }
        shared = null;
    }
}

/*
 * Owns full-screen stage effects on GUIStageCustum through a static shared instance: converging
 * lines, fire burning, the show-time banner with a multiplayer variant, and a hook text. Awake
 * creates each one centered on screen and hidden. Each Show method reactivates its effect,
 * restarts it and sets how long it plays, mostly hiding it again when it ends. The show-time
 * effects pause the stage, and their end delegate unpauses it.
 */
using UnityEngine;


public class EffectSpecial : MonoBehaviour {
	public static EffectSpecial shared;

	AnimationPlay aniConverging;
    AnimationPlay aniBurning;
	AnimationPlay aniShowTime;
	AnimationPlay aniHookIt;
	AnimationPlay aniShowTimeMulti;

	public EffectSpecial()
    {

    }

    void Awake()
    {
        shared = this;

        // Level-up and one-touch modes pass 1 instead of 0 as the last creation argument.
        if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.LEVEL_UP || StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
            aniConverging = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "EFFECT_DEPICTING_LINE.ANI", 1);
		}
		else
		{
            aniConverging = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "EFFECT_DEPICTING_LINE.ANI", 0);
		}
        aniConverging.SetPosition(BF2Screen.center);
        aniConverging.UpdateAnimationRecursively();
        aniConverging.gameObject.SetActive(false);

        aniBurning = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "EFFECT_FIRE_BURNING.ANI");
        aniBurning.UpdateAnimationRecursively();
        aniBurning.gameObject.SetActive(false);
        aniBurning.SetPosition(BF2Screen.center);

        aniShowTime = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "EFFECT_SHOWTIME.ANI");
        aniShowTime.UpdateAnimationRecursively();
        aniShowTime.SetPosition(BF2Screen.center);
        aniShowTime.gameObject.SetActive(false);

		// The multiplayer banner exists only in multiplayer, which is why ShowShowTime_Multi
		// checks for null.
		if(MultiplayData.shared.MultiplayActive)
		{
			aniShowTimeMulti = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT + "EFFECT_SHOWTIME.ANI", 1);
			aniShowTimeMulti.UpdateAnimationRecursively();
			aniShowTimeMulti.SetPosition(BF2Screen.center);
			aniShowTimeMulti.gameObject.SetActive(false);
		}
		
		aniHookIt = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT+"FISH_JUMP_FONT.ANI", 10);
		aniHookIt.SetPosition(BF2Screen.center);
		aniHookIt.UpdateAnimationRecursively();
        aniHookIt.gameObject.SetActive(false);
    }

    void PlayEndDelegate_InActivate(PlayObjectBase obj)
    {
        // Hides the effect as its last allowed loop ends.
        if ((obj as AnimationPlay).loopCnt == (obj as AnimationPlay).GetMaxLoopCnt() - 1)
        {
            obj.gameObject.SetActive(false);
        }
    }

	public void OffHookIt()
	{
		aniHookIt.gameObject.SetActive(false);
	}

	public void ShowHookIt()
	{
		aniHookIt.gameObject.SetActive(true);
		aniHookIt.SetFrameZero();
		aniHookIt.SetMaxLoopCnt(1);
		aniHookIt.SetPlayEnd_InActivate();
	}
	
    public void ShowConverging(float fTime)
    {
        aniConverging.gameObject.SetActive(true);
        // Restarts from frame 0 when the previous play had ended. If the effect is still running,
        // one full pass is added to fTime. For example, 60 frames at a GAME_FRAME of 30 adds 2
        // seconds.
        if (aniConverging.bEndAnimation)
        {
            aniConverging.SetFrameZero();
        }
        else
        {
            fTime += (float)aniConverging.TotalFrame / BF2Global.GAME_FRAME;
        }
        aniConverging.bEndAnimation = false;
        aniConverging.SetMaxLoopCntByTime(fTime);
        aniConverging.playEndDelegate = PlayEndDelegate_InActivate;
    }

    public void HideConverging()
    {
        aniConverging.gameObject.SetActive(false);
    }

    public void ShowBurning()
    {
        aniBurning.gameObject.SetActive(true);
        aniBurning.SetFrameZero();
        aniBurning.SetMaxLoopCnt(1);
        aniBurning.SetPlayEnd_InActivate();
    }

    public void HideBurning()
    {
        aniBurning.gameObject.SetActive(false);
    }

	void PlayEndDelegate_ShowTime(PlayObjectBase obj)
	{
		// Undoes the Pause from ShowShowTime or ShowShowTime_Multi.
		BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		
		obj.gameObject.SetActive(false);

		if(obj == aniShowTimeMulti)
		{
			// Multi-Play 용 Showtime이 보여질 때 Fever Time 이 발동된다.
			ProAngler.shared.SetFeverTime(false);
		}
	}

    public void ShowShowTime()
    {
        aniShowTime.gameObject.SetActive(true);
        aniShowTime.SetFrameZero();
        aniShowTime.bEndAnimation = false;
        aniShowTime.SetMaxLoopCnt(1);
        aniShowTime.playEndDelegate = PlayEndDelegate_ShowTime;
        // The stage stays paused until PlayEndDelegate_ShowTime runs after this single loop.
        BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
    }

	public void ShowShowTime_Multi()
	{
		if(aniShowTimeMulti != null)
		{
			aniShowTimeMulti.gameObject.SetActive(true);
			aniShowTimeMulti.SetFrameZero();
			aniShowTimeMulti.bEndAnimation = false;
			aniShowTimeMulti.SetMaxLoopCnt(1);
			aniShowTimeMulti.playEndDelegate = PlayEndDelegate_ShowTime;
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
		}
	}
	
    void OnDestroy()
    {
        if(BF2Global.bOnApplicationQuit == true)
            return;

        EffectSpecial.shared = null;
    }
}

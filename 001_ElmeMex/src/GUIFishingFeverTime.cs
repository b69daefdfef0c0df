/*
 * A fever-time banner showing the remaining fever time as minutes and seconds. Show enables the
 * component and, outside multiplayer, fades the banner in. FixedUpdate reads the remaining time
 * every tick, switches to animation 7 when it drops to 10 seconds, and hides the banner at 0. It
 * also mutes the banner's sound while the angler is missing or has succeeded, or while the
 * multiplayer result is shown. The component's enabled flag also serves as the shown state.
 */
using UnityEngine;

public class GUIFishingFeverTime : MonoBehaviour {

	public static GUIFishingFeverTime shared;
    private AnimationPlay aniFeverTime;
    private SETextMesh_Play textFeverTime;
    /// <summary>
    /// Whole seconds of fever time from the last text update, truncated from the float value.
    /// </summary>
    private int setTime;

	private Vector2 vRight = new Vector2(860f, 220f);
	private Vector2 vLeft = new Vector2(97f, 150f);
	
	void Awake()
	{
		shared = this;
		aniFeverTime = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", 6);
		
		if (MultiplayData.shared.MultiplayActive)
			aniFeverTime.SetPosition(480f, 600f);
		else
			aniFeverTime.SetPosition(860f, 220f);
		
		aniFeverTime.gameObject.SetActive(false);
		
		textFeverTime = SETextMesh_Play.CreateTextMeshPlay(aniFeverTime, 402040150u);
		textFeverTime.linkTrackIndex = -1;
		textFeverTime.SetCenterAlignment();
		textFeverTime.SetPosition(0f, 40f);
		
		// In multiplayer only the animation is shown, without the time text.
		if (MultiplayData.shared.MultiplayActive)
			textFeverTime.gameObject.SetActive(false);
		
		if (!StageManager.shared.bRightHand)
			aniFeverTime.bXFlip = true;
        
		this.enabled = false;
	}
	
	public void Show()
	{
		if (this.enabled)
			return ;
		
		this.enabled = true;
		aniFeverTime.SetScale(0.7f);
		aniFeverTime.gameObject.SetActive(true);
        aniFeverTime.SetAnimation(6);
		
		if (!MultiplayData.shared.MultiplayActive)
		{
			// Outside multiplayer, Show moves the banner to (480, 600) before fading it in.
			aniFeverTime.SetPosition(new Vector2(480, 600));
			PlayObjectTransitionColor.CreateTransitionFadeIn(aniFeverTime, 0.5f);
		}
		
		TimeTextUpdate();
	}

	public void TimeTextUpdate()
	{
		setTime = (int)UserStagePlayingData.shared.GetPlayingData().fFeverTime;
		
		// Example: 125 seconds becomes 2 minutes and 5 seconds.
		int min = setTime / 60;
		int sec = setTime % 60;
			
		textFeverTime.textMesh.SetAppendFormatInTable(0, min, sec);
	}
	
	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		aniFeverTime.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		if (!this.enabled)
			return ;
		
		this.enabled = false;
		// Disabled at once so FixedUpdate stops. The object is deactivated only when the fade-out
		// finishes.
		PlayObjectTransitionColor.CreateTransitionFadeOut(aniFeverTime, 0.5f, PlayObjectTransitionEndDelegate_Hide);
	}
	
	public void FixedUpdate()
	{
		int before = setTime;
		
		TimeTextUpdate();
		
		// Both checks compare the old and new values, so each fires only on the tick the threshold
		// is crossed, for example going from 11 to 10.
		if (before > 10 && setTime <= 10)
			aniFeverTime.SetAnimation(7);
		
		if (before > 0 && setTime <= 0)
			Hide();
		
		aniFeverTime.bSoundDisable = (ProAngler.shared.state == enANGLER_ACTION_STATE.MISSING || ProAngler.shared.state == enANGLER_ACTION_STATE.SUCCESS ||
		  (GUIStageMultiResult.shared != null && GUIStageMultiResult.shared.IsShow()));
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}

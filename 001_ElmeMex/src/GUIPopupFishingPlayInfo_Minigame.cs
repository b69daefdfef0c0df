/*
 * Runs the intro popup for a minigame stage as a timed two-phase sequence. Awake builds a stage
 * info panel, hidden at zero alpha, and a speech animation, held inactive. It also registers a
 * touch handler. FixedUpdate then drives both phases with the shared fShowTime timer. The info
 * panel fades in and closes on a timer or a tap, and a fade-out callback then shows the
 * explanation animation or skips it. The last callback tears the popup down, starts the minigame's
 * own UI and records the play time.
 */
using UnityEngine;

public class GUIPopupFishingPlayInfo_Minigame : MonoBehaviour
{
	public static GUIPopupFishingPlayInfo_Minigame shared; // have SingletonMonoBehaviour. but, can destroy. even not use single scene. cause it fix other class.

	protected    PlayObjectPanel     panel = null;

	SETextMesh_Play textTitle;
	SETextMesh_Play textMission;
	SETextMesh_Play textDescription;
	SETextMesh_Play textWorldMap_YourBestScore;
	SETextMesh_Play textWorldMap_BestScore;
	SETextMesh_Play textYourBestScore;
	SETextMesh_Play textBestScore;

	/// <summary>
	/// Stays non-null until the closing callback destroys it, and IsPlayInfoShowEnd reports the
	/// sequence finished only once it is null.
	/// </summary>
	protected  AnimationPlay aniMinigameExplain = null;
    
	bool bIntroMapInfo;
    protected bool bExplainMinigame = false;
    
    /// <summary>
    /// Shared by both phases. It starts at -1 so the panel stays hidden for one second before
    /// fading in, and it is reset to 0 when the explanation starts.
    /// </summary>
    protected float fShowTime = -1.0f;
	
	protected virtual void	Awake()
	{
		shared = this;

		// Set to play once, and kept inactive until TransitionColorEnd_HideInfo decides whether to
		// show it.
		aniMinigameExplain = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN + "UI/MINI_TOBY_SPEECH.ANI");
		aniMinigameExplain.SetPosition(500.0f, 320.0f);
		aniMinigameExplain.SetMaxLoopCnt(1);
		
		uint textID = 0;
		if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST )		textID = 409030010;
		else if( StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING )	textID = 409030005;
		else if( StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE )	textID = 409030030;
		else if( StageManager.shared.minigameType == enMINIGAME_TYPE.SHARK )	textID = 409030040;
		else if( StageManager.shared.minigameType == enMINIGAME_TYPE.VSMODE )	textID = 409030050;
		
		SETextMesh_Play textMesh = SETextMesh_Play.CreateTextMeshPlay(aniMinigameExplain.GetAniTrackPlayObjectBaseForName("WORD"), textID);
		textMesh.SetLeftUpAlignment();
		textMesh.SetPosition(-340, -45);
		aniMinigameExplain.gameObject.SetActive( false );


		
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.name = "GUIPopupFishingPlayInfo_Minigame";
		
		panel.SetPosition(BF2Screen.center);
		// Zero alpha here is the starting point for Show's fade to white.
		panel.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		
		UserStagePlayInfo userStagePlayInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);

		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, StageManager.shared.tableStage.GetStringNameInGame());
		textTitle.SetPosition(0, -205);
		textTitle.SetCenterAlignment();
		
		textMission = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)409040010);
		textMission.SetCenterAlignment();
		textMission.SetPosition(0.0f, -100.0f);
		
		textDescription = SETextMesh_Play.CreateTextMeshPlay(textMission, StageManager.shared.tableStage.GetElementStringExplain());
		textDescription.textMesh.SetAlignment(TextAlignment.Center);
		textDescription.textMesh.SetAnchor(TextAnchor.UpperCenter);
		textDescription.SetPosition(0, 15);
		
		textWorldMap_YourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)409040030);
		textWorldMap_YourBestScore.SetCenterAlignment();
		textWorldMap_YourBestScore.SetPosition(0.0f, 43.0f);
		
		if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST )
		{
			// LONGCAST records are passed through BF2Math.LocalizeLengthForFeet, while other types
			// show the score cast to int. The same split is repeated for the player's own best
			// below.
			textWorldMap_BestScore = SETextMesh_Play.CreateTextMeshPlay(textWorldMap_YourBestScore, (uint)409040220);
			textWorldMap_BestScore.textMesh.SetAppendFormatInTable(0, NickName.MakeUserNameForFont(userStagePlayInfo.minigame_world_bestUser), BF2Math.LocalizeLengthForFeet(userStagePlayInfo.minigame_world_bestScore));			
		}
		else
		{
			textWorldMap_BestScore = SETextMesh_Play.CreateTextMeshPlay(textWorldMap_YourBestScore, (uint)409040040);
			textWorldMap_BestScore.textMesh.SetAppendFormatInTable(0, NickName.MakeUserNameForFont(userStagePlayInfo.minigame_world_bestUser), (int)userStagePlayInfo.minigame_world_bestScore);			
		}
		
		textWorldMap_BestScore.SetCenterAlignment();
		textWorldMap_BestScore.SetPosition(0.0f, 35.0f);
		
		textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, (uint)409040050);
		textYourBestScore.SetCenterAlignment();
		textYourBestScore.SetPosition(0.0f, 185.0f);
		
		if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST )
		{
			textBestScore = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore, (uint)409040200);
			textBestScore.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(userStagePlayInfo.minigame_bestScore));
		}
		else
		{
			textBestScore = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore, (uint)409040060);
			textBestScore.textMesh.SetAppendFormatInTable(0, (int)userStagePlayInfo.minigame_bestScore);
		}
		textBestScore.SetCenterAlignment();
		textBestScore.SetPosition(0.0f, 35.0f);
		
		// Key 204 must match the two DEL_DelegateMethod calls that remove this handler.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 204);

		bIntroMapInfo = true;
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Taps are ignored until the current phase has been visible for two seconds. The enabled
		// check stops a second hide once HideMinigameExplain has disabled the component.
		if( bIntroMapInfo == true )
		{
			if( fShowTime >= 2.0f )
			{
				if( this.enabled == true )
				{
					HideInfo();
				}
			}
		}
		else if( bExplainMinigame == true )
		{
			if( fShowTime >= 2.0f )
			{
				if( this.enabled == true )
				{
					HideMinigameExplain();
				}
			}
		}
		return true;
	}
	
	protected virtual void FixedUpdate()
	{
		if( LoadingManager.shared != null ) return; // bg image는 window창이 있어도 remove가 되지 않아 이미 window창 이후 설정되어 있는 부분이 즉시 hide된다. 이를 방지.

		// Intro timeline: at -1 the timer counts up, Show starts at 0, and HideInfo fires at 5
		// unless a tap after 2 fires it first. After that the timer stops, because bIntroMapInfo
		// is false.
		if( bIntroMapInfo )
		{
			if( fShowTime < 0.0f )
			{
				fShowTime += Time.deltaTime;
				
				if( fShowTime >= 0.0f )
				{
					Show();
				}
			}
			else if( fShowTime < 5.0f )
			{
				fShowTime += Time.deltaTime;
				
				if( fShowTime >= 5.0f )
				{
					HideInfo();
				}
			}
		}
        else if (bExplainMinigame == true)
        {
            // The explanation phase has no delay, so it auto-closes 10 seconds after
            // TransitionColorEnd_HideInfo resets the timer to 0.
            fShowTime += Time.deltaTime;
            if( fShowTime >= 10.0f )
            {
                HideMinigameExplain();
            }
        }
	}

	public void TransitionColorEnd_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{

	}

	/// <summary>
	/// This is the end of the sequence, reached after the explanation fades out or directly when it
	/// is skipped. Input is released here, so no further taps reach TouchBegin.
	/// </summary>
	public void TransitionColorEnd_MinigameExplain(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		aniMinigameExplain.Destroy();
		aniMinigameExplain = null;

		InputControl.shared.DEL_DelegateMethod(204);
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets();
		
		{
			UserStagePlayInfo userStagePlayInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);

			if( StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST )
			{
				GUICastingButton.shared.SetState( enCASTING_BUTTON_STATE.CAST_IN ); // castintime을 버튼대신 사용하기에 state를 IN->START로 전환하지 않는다.
				
				GUIStageMinigameLongCast_CastingLength.shared.FadeIn();
				GUIStageMinigameLongCast_CastingRecord.shared.FadeIn();
			}
			else if( StageManager.shared.minigameType == enMINIGAME_TYPE.SHARK )
			{
				// The keyboard's tutorial on the first try; either mode then shows the shark's talk.
				if( userStagePlayInfo.timeLastPlay.Ticks == 0 )
					GUIStageMinigameSharkKeyboardTutorial.shared.SetTutorialMode();
				else
					GUIStageMinigameSharkKeyboardTutorial.shared.SetPlayMode();
			}
			
			GUIStageSystemBtn.shared.Show();
			
			// The timestamp is written after the shark check, so only an entry with no recorded
			// play sees zero ticks and gets the tutorial.
			userStagePlayInfo.timeLastPlay = SEDateTime.UtcNow;
			
			UserStageInfo.shared.SaveToLocal();
		}
	}
	
	public void TransitionColorEnd_HideInfo(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.Destroy();
		panel = null;

		textTitle = null;
		textYourBestScore = null;
		textBestScore = null;
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets();

		{
			UserStagePlayInfo userStagePlayInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
			// Stages cleared fewer than three times show the explanation. For example, a
			// clearCount of 2 shows it, and 3 skips it.
			if( userStagePlayInfo.clearCount < 3 )
			{
				bExplainMinigame = true;

				aniMinigameExplain.gameObject.SetActive( true );
				PlayObjectTransitionColor.CreateTransitionFadeIn(aniMinigameExplain, 1.0f);
				
				fShowTime = 0.0f;
			}
			else
			{
				// Skipping still goes through the closing callback, so the unused animation is
				// destroyed and the minigame UI starts. The arguments are not read, so null is
				// passed.
				TransitionColorEnd_MinigameExplain(enPLAYOBJECT_TRANSITION.COLOR, null);
			}
		}
	}
	
	public void Show()
	{
		PlayObjectTransitionColor.CreateTransition(panel, Color.white, 1.0f, 0, TransitionColorEnd_Show);
	}
	
	protected virtual void HideMinigameExplain()
	{
		// Disabling the component halts FixedUpdate and blocks TouchBegin during the fade-out, so
		// the transition is not started twice.
		this.enabled = false;
		
		bExplainMinigame = false;
		
		PlayObjectTransitionColor.CreateTransition(aniMinigameExplain, new Color(1.0f, 1.0f, 1.0f, 0f), 1.0f, 0, TransitionColorEnd_MinigameExplain);
	}
	
	void HideInfo()
	{	
		// Clearing the flag at once stops both the timer and TouchBegin from calling HideInfo
		// again while the panel fades.
		bIntroMapInfo = false;
		
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1.0f, 1.0f, 1.0f, 0f), 1.0f, 0, TransitionColorEnd_HideInfo);
	}
	
	public bool IsPlayInfoShowEnd()
	{
		// This is true once TransitionColorEnd_MinigameExplain has run, whether or not the
		// explanation was shown.
		return aniMinigameExplain == null;
	}

	protected virtual void	OnDestroy()
	{
		// Cleanup is skipped while the application quits. Otherwise the static reference and the
		// touch handler are released.
		if( BF2Global.bOnApplicationQuit == true ) return;

		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(204);
	}
}

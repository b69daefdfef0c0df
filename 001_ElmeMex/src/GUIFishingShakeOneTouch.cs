/*
 * Runs a one-touch timing round: a circular gauge needle sweeps forward and back, and the player
 * must tap while it lies over a randomly placed timing bar. Show builds one bar from the
 * difficulty table and fades the gauge in; once the fade ends, the sweep starts and TouchBegin is
 * registered under input id 219. FixedUpdate advances fRemainingRate each step and passes it to
 * the circle timer. TouchBegin either credits the bar under the needle, stopping the needle when
 * every bar is done, or calls Failed. Hide is reached after the success animations finish, after
 * the failure shake, or when the needle returns untouched; it removes the input and reports the
 * result through the callback given to Show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// One target zone on the gauge. Size 1 uses animation 0, success animation 1 and a tolerance of
/// 0.06; any other size uses animations 2 and 3 and a tolerance of 0.12.
/// </summary>
class GUIFishingShakeOneTouch_TimingBar
{
	PlayObjectPanel panelForTimingBar;
	public AnimationPlay aniTimingBar;
	public float fTimingPos;	// 왼쪽 끝을 0으로 하는 비율
	public bool bSuccess;
	public int size;
	
	
	public GUIFishingShakeOneTouch_TimingBar(PlayObjectPanel panel, int size_, float fTimingPos_)
	{
		size = size_;
		
		bSuccess = false;
		fTimingPos = fTimingPos_;
		
		panelForTimingBar = PlayObjectPanel.CreatePanel(panel);
		
		if (size == 1)
			aniTimingBar = AnimationPlay.CreateAnimationPlay(panelForTimingBar, BF2FilePath.HUD+"UI_FISHJUMP_GAGE.ANI", 0);
		else
			aniTimingBar = AnimationPlay.CreateAnimationPlay(panelForTimingBar, BF2FilePath.HUD+"UI_FISHJUMP_GAGE.ANI", 2);
					
		aniTimingBar.SetTRS(new Vector2(-110, -0), -90, Vector2.one);
		// The bar panel is rotated by -2 + 180 * fTimingPos degrees, spreading the 0..1 ratio over
		// a 180-degree arc; a position of 0.5 lands at 88 degrees.
		panelForTimingBar.SetTRS(new Vector2(-1f, -8.5f), -2 + (180 * fTimingPos), Vector2.one);
	}
	
	/// <summary>
	/// Plays the success animation once and sets bSuccess, so CheckCorrectEachBar no longer matches
	/// this bar.
	/// </summary>
	public void Success()
	{
		if (size == 1)
			aniTimingBar.SetAnimation(1);
		else
			aniTimingBar.SetAnimation(3);
		aniTimingBar.bEndAnimation = false;
		aniTimingBar.SetMaxLoopCnt(1);
		
		bSuccess = true;
	}
	
}


public class GUIFishingShakeOneTouch : MonoBehaviour {

	public static GUIFishingShakeOneTouch shared;
	PlayObjectPanel panel;

	PlayObjectPanel panelEffect;
	PlayObjectPanel panelForTimingBar;
	CircleTimerPlay circleTimerPlay;
	SpritePlay sprBackground;
	SpritePlay sprBoundary;
	AnimationPlay aniButton;
	
	
	Action<bool> actionResult;
	
	float fStartDelay;
	
	GUIGlobalSpeech speechForTutorial;
	

	void Awake()
	{
		shared = this;
		
		
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.SetPosition( new Vector2(480,420) );
		panel.UpdateAniMatrix();		
		
		aniButton = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.HUD+"UI_CASTING_BOTTON.ANI", 6);
		aniButton.SetWorldPosition(new Vector2(865,550));
		
		
		panelEffect = PlayObjectPanel.CreatePanel(panel);
		sprBackground = SpritePlay.CreateSpritePlay(panelEffect, BF2FilePath.HUD+"UI_FISHJUMP_GAGE.ISP", 1);
		
		int[] adjustColorTable = new int[180];
		adjustColorTable[0] = 5;
		adjustColorTable[1] = 2;
		adjustColorTable[91] = 3;
		adjustColorTable[92] = 6;
		adjustColorTable[93] = 25;
		adjustColorTable[179] = 25;
		
		circleTimerPlay = CircleTimerPlay.CreateCircleTimerPlay(panelEffect, 137, 86, -92, new Color(1f,1f,1f,1f), false, adjustColorTable);
		circleTimerPlay.SetPosition(-1f, -8f);
		sprBoundary = SpritePlay.CreateSpritePlay(panelEffect, BF2FilePath.HUD+"UI_FISHJUMP_GAGE.ISP", 0);			

		panelForTimingBar = PlayObjectPanel.CreatePanel(panelEffect);
		
		// The whole widget stays inactive until Show.
		panel.gameObject.SetActive(false);
		
	}
	
	
	
	
	List<GUIFishingShakeOneTouch_TimingBar> listTimingBar = new List<GUIFishingShakeOneTouch_TimingBar>();

	int moveDirection = 1;			//0 정지, 1앞으로, -1 뒤로
	/// <summary>
	/// fMaxRate is the gauge's full scale, but the sweep overshoots to 0.54, so the normalized rate
	/// peaks near 1.04.
	/// </summary>
	float fMaxRate = 0.52f;
	float fRemainingRate;
	
	
	/// <summary>
	/// Divides the needle by fMaxRate to get a 0..1 rate and matches an unsucceeded bar within its
	/// tolerance. Example: fRemainingRate 0.26 gives 0.5, which hits a size-1 bar at 0.45
	/// (difference 0.05) but not one at 0.43 (difference 0.07).
	/// </summary>
	bool CheckCorrectEachBar(GUIFishingShakeOneTouch_TimingBar timingBar)
	{
		float fRate = fRemainingRate / fMaxRate;
		
		if (timingBar.bSuccess == false)
		{
			if (timingBar.size == 1)
			{
				if ( Mathf.Abs(fRate - timingBar.fTimingPos) < 0.06f )
					return true;
			}else
			{
				if ( Mathf.Abs(fRate - timingBar.fTimingPos) < 0.12f )
					return true;
			}
		}
		
		
		return false;
	}
	
	
	/// <summary>
	/// Used only by the tutorial check in FixedUpdate, to detect the needle entering any bar.
	/// </summary>
	bool CheckCorrect()
	{
		
		foreach (GUIFishingShakeOneTouch_TimingBar timingBar in listTimingBar)
		{
			if (CheckCorrectEachBar(timingBar))
				return true;
		}
		
		return false;
	}
	
	
	bool bSuccess;
	
	
	/// <summary>
	/// Always returns true, so the touch is consumed even when ignored because the needle is
	/// stopped or the start delay is running. Only the first matching bar is credited per tap.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (moveDirection == 0)
			return true;
		if (fStartDelay > 0f)
			return true;
		 
			
		aniButton.bEndAnimation = false;
		aniButton.bLoopEndToFirstFrame = true;
		aniButton.SetMaxLoopCnt(1);
			
		float fSuccessPos = 0;
		bool bNoticeAppropriateTime = false;
		foreach (GUIFishingShakeOneTouch_TimingBar timingBar in listTimingBar)
		{
			if (CheckCorrectEachBar(timingBar))
			{
				timingBar.Success();
				fSuccessPos = timingBar.fTimingPos;
				bNoticeAppropriateTime = true;
				break;
			}
		}
		if (bNoticeAppropriateTime)
		{
			
			
			bool bAllSuccess = true;
			foreach (GUIFishingShakeOneTouch_TimingBar timingBar in listTimingBar)
			{
				if (timingBar.bSuccess == false)
					bAllSuccess = false;
			}
			
			// When every bar has succeeded, the needle stops and snaps to the hit bar, turning the
			// ratio back into a rate; for example, a bar at 0.5 gives 0.26.
			if (bAllSuccess)
			{
				moveDirection = 0;
				fRemainingRate = fSuccessPos * fMaxRate;
				circleTimerPlay.SetRemainingRate(fRemainingRate, fMaxRate);			// 0 ~ 0.52
				
				bSuccess = true;
			}
			
			
		}else
		{
			// A tap with no bar under the needle fails the whole round.
			Failed();
		}
		
		
		
		
		
		// A tap also dismisses the tutorial speech and resumes the stage that FixedUpdate paused.
		if (speechForTutorial != null)
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
			speechForTutorial.GetPanel().Destroy();
			speechForTutorial = null;
		}
		
		return true;
	}
	
	
	void FixedUpdate()
	{
		if (speechForTutorial != null)
			return;				// 정지
		
		// Show sets fStartDelay to 0.4 s, and it counts down here before the needle moves.
		fStartDelay -= Time.deltaTime;
		if (fStartDelay > 0f)
			return;
		
		// In tutorial mode, as soon as the needle is over a bar, the stage pauses and a speech
		// bubble appears. FixedUpdate then returns early until a tap clears the bubble, so the
		// needle waits inside the bar.
		if (StageManager.shared.bTutorialMode && CheckCorrect() == true)
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			
			speechForTutorial = new GUIGlobalSpeech();
			speechForTutorial.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.BOTTOM_LEFT, 0.8f);
			speechForTutorial.GetPanel().bApplyParentColor = false;
			speechForTutorial.TextMeshPlay.SetTable(407130185);
			speechForTutorial.GetPanel().SetPosition(475, 640);
			speechForTutorial.UpdateTRS();
			speechForTutorial.Show_ScaleUP(0.2f);
			GUIStageCustum.shared.playObjectManager.InsertToLast(speechForTutorial.GetPanel());
		}
		
		
		// Each fixed step moves the needle by fMoveSpeed in moveDirection. Going forward it clamps
		// at 0.54 and reverses; going back it clamps at 0 and stops; a direction of 0 leaves it
		// still.
		fRemainingRate += (fMoveSpeed * moveDirection);
		if (moveDirection == 1)
		{
			if (fRemainingRate >= 0.54f)
			{
				fRemainingRate = 0.54f;
				moveDirection = -1;				
			}
		}else
		{
			if (fRemainingRate <= 0f)
			{
				fRemainingRate = 0f;
				moveDirection = 0;
			}
		}
		
		circleTimerPlay.SetRemainingRate(fRemainingRate, fMaxRate);		// 0 ~ 0.52
	
		
		// moveDirection가 0이 되면 애니메이션이 끝났는지를 체크해서 마무리를 하자..	실패일 경우는 fail 애니
		if (moveDirection == 0 && bFailed == false)
		{
			// Once the needle has stopped without failure, Hide waits until every succeeded bar's
			// animation has set bEndAnimation. If no bar succeeded, as when the needle returns to
			// 0 untouched, nothing is pending, and Hide reports failure because bSuccess is still
			// false.
			bool bAllSuccess = true;
			foreach (GUIFishingShakeOneTouch_TimingBar timingBar in listTimingBar)
			{
				if (timingBar.bSuccess == true && timingBar.aniTimingBar.bEndAnimation == false)
					bAllSuccess = false;
			}
			if (bAllSuccess == true)
				Hide();
		}
	}
	
	
	
	
	/// <summary>
	/// Needle distance per fixed step, computed in Show.
	/// </summary>
	public float fMoveSpeed;				
	
	
	/// <summary>
	/// difficult indexes FishDifficultInfo's one-touch table: its Min becomes the bar size, and its
	/// Max plus the equipped JumpingTime becomes the sweep time. Transitions still attached to
	/// panelEffect and aniButton are removed first, so earlier fades and shakes don't carry into
	/// the new round.
	/// </summary>
	public void Show(int difficult,  Action<bool> actionResult_)
	{
		PlayObjectTransitionManager.shared.Remove(panelEffect);
		PlayObjectTransitionManager.shared.Remove(aniButton);
		
		
		PlayObjectTransitionManager.shared.Remove(panelEffect);
		
		
		bSuccess = false;
		bHide = false;
		
		
		
		fRemainingRate = 0;
		panel.gameObject.SetActive(true);
		actionResult = actionResult_;
		
		
		
		bFailed = false;
		listTimingBar.Clear();
		
		
		panelForTimingBar.playObjectManager.DestroyAllObject();
		int timingSize = (int)FishDifficultInfo.shared.one_touch_HeadShakeTiming[difficult].Min;
		float fMoveTime = FishDifficultInfo.shared.one_touch_HeadShakeTiming[difficult].Max + StageInvenItem.shared.GetTableEquipFeatureMerge().JumpingTime;
		
		// Exactly one bar is created per round, at a random ratio between 0.3 and 0.8.
		listTimingBar.Add(new GUIFishingShakeOneTouch_TimingBar(panelForTimingBar, timingSize, UnityEngine.Random.Range(0.3f, 0.8f)));
		
		// The forward sweep of 0.54 is spread over fMoveTime * BF2Global.GAME_FRAME steps, and the
		// return takes the same number; for example, fMoveTime 2 gives 2 * GAME_FRAME steps each
		// way.
		fMoveSpeed = 0.54f / ((BF2Global.GAME_FRAME * fMoveTime));		
		
		fStartDelay = 0.4f;
		
		// The effect panel starts at scale 0 and grows to 1 over 0.3 s alongside the fade-in.
		panelEffect.SetScale(0);
		
		aniButton.bEndAnimation = true;
		panel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(panelEffect, 0.3f, PlayObjectTransitionEndDelegate_FadeIn);
		PlayObjectTransitionColor.CreateTransitionFadeIn(aniButton, 0.3f);
		PlayObjectTransitionScale.CreateTransition(panelEffect, new Vector2(1,1), 0.3f, 1000);		
		
		circleTimerPlay.SetColor(new Color(0.5f,1f,0.19f,1f));
		circleTimerPlay.SetRemainingRate(0f, fMaxRate);
	}
	
	/// <summary>
	/// Only when the fade-in ends does the needle start moving and input get registered. When the
	/// success count is still 0, outside the tutorial and multiplayer, an explanation appears
	/// instead: disabling the component halts FixedUpdate, and the stage stays paused until
	/// ToturialEnd.
	/// </summary>
	void PlayObjectTransitionEndDelegate_FadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		moveDirection = 1;
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 219);
		
		
		
		if (UserProfileInfo.shared.iHeadShakingSuccess_Aracde_Count == 0 && !StageManager.shared.bTutorialMode && MultiplayData.shared.MultiplayActive == false)
		{
			GUIGlobalTobyExplain.CreateExplain(402030110,ToturialEnd);
			enabled = false;
			
			BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			
		}
	}
	
	void ToturialEnd()
	{
		enabled = true;
		BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
	}
	
	
	
	
	
	
	bool bFailed;
	
	
	/// <summary>
	/// Shakes the effect panel with nine 0.03 s moves, alternating +40 and -40 and ending at 0; the
	/// end of the eighth move calls Hide. bFailed stops FixedUpdate from also calling Hide.
	/// </summary>
	public void Failed()
	{
		float delay = 0;
		for (int i = 0 ; i < 3 ; i++)
		{
			PlayObjectTransitionPosition.CreateTransition(panelEffect, new Vector2(40,40), 0.03f).fDelay = delay;
			delay += 0.03f;
			PlayObjectTransitionPosition.CreateTransition(panelEffect, new Vector2(-40,-40), 0.03f).fDelay = delay;
			delay += 0.03f;
		}
		
		PlayObjectTransitionPosition.CreateTransition(panelEffect, new Vector2(40,40), 0.03f).fDelay = delay;
		delay += 0.03f;
		PlayObjectTransitionPosition.CreateTransition(panelEffect, new Vector2(-40,-40), 0.03f, 0, PlayObjectTransitionEndDelegate_Failed).fDelay = delay;
		delay += 0.03f;
		PlayObjectTransitionPosition.CreateTransition(panelEffect, new Vector2(0,0), 0.03f).fDelay = delay;
		circleTimerPlay.SetColor(Color.red);
		moveDirection = 0;
		bFailed = true;
		
		if (GUIFishingFont.shared != null)
			GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.FAIL, false);
	}
	
	void PlayObjectTransitionEndDelegate_Failed(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		Hide();		// 무조건 숨김
	}
	
	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}
	
	bool bHide;
	/// <summary>
	/// bHide lets the success, failure and timeout paths report only once per Show. A success
	/// outside the tutorial increments and saves the head-shake success count, which prevents the
	/// first-time explanation in later rounds.
	/// </summary>
	public void Hide()
	{
		if (bHide)
			return;
		bHide = true;
		
		InputControl.shared.DEL_DelegateMethod(219);
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(panelEffect, 0.3f, PlayObjectTransitionEndDelegate_Hide);
		PlayObjectTransitionColor.CreateTransitionFadeOut(aniButton, 0.3f);
		PlayObjectTransitionScale.CreateTransition(panelEffect, new Vector2(0,0), 0.3f, 1000);
		
		if (actionResult != null)
		{
			if (bSuccess)
			{
				
				actionResult(true);
				if (StageManager.shared.bTutorialMode == false)
				{
					UserProfileInfo.shared.iHeadShakingSuccess_Aracde_Count++;
					UserProfileInfo.shared.SaveToLocal();
				}
				
			}else
			{
				
				actionResult(false);
			}
		}
	}
	
	/// <summary>
	/// Returns early when BF2Global.bOnApplicationQuit is set. Otherwise it clears the singleton
	/// and removes input id 219 even if Hide never ran.
	/// </summary>
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;
		
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(219);
		
	}
	
}

/*
 * Waiting-for-bite state. Entry shows the hooking UI, the fishing stand loop, the gauge and finger
 * zoom, and may praise an accurate cast. Each fixed update may show a help speech once per entry.
 * Exit turns the zoom off and hides speech outside tutorial mode.
 */
using UnityEngine;

public class AnglerActionWaitingBite : AnglerActionBase
{
	/// <summary>
	/// StateOn resets this flag, so the help speech can play once on each entry.
	/// </summary>
	bool	bWaitingHelpText_Show = false	;
    public AnglerActionWaitingBite(ProAngler proAngler_) : base(proAngler_) { }
	public override enANGLER_ACTION_STATE GetState() { return enANGLER_ACTION_STATE.WAITING_BITE; }
	public override void FixedUpdate()
	{
		// 슬라이더 튜토리얼.
	   	if( StageManager.shared.GetbEnable_SpecialSpeech( enPLAYER_LEVEL_STEP.STEP_1 ) && ProAssistant.IsSpeechON() == false && bWaitingHelpText_Show == false ) // 츄토리얼에서 그 조절 레버 나올때 갱 게이지 보고 조절하라.
		{
			// #너무 강해요. 줄감기 하기전에 줄을 적당히 느슨하게 만들어야해요.
			ProAssistant.Speech( 407310050 );
			bWaitingHelpText_Show = true;
		}
	}
	public override void PlayEnd() {}
	public override void StateOn( enANGLER_ACTION_STATE prevState )
	{
		if( GUIFishingHookingOneTouch.shared != null )
		{
			GUIFishingHookingOneTouch.shared.Show();
		}
        proAngler.SetAnimation(enANGLER_ANI.STAND_FISHING);
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		GUIFishingGaugeBase.Show();
		StageFingerZoomInOut.shared.On();
		bWaitingHelpText_Show = false;
		
		// 힌트 표시.
		if( StageManager.shared.GetbEnable_SpecialSpeech( enPLAYER_LEVEL_STEP.STEP_1) && prevState == enANGLER_ACTION_STATE.CASTING && GUICastingGauge.shared.IsExpectPower() && GUICastingGauge.shared.accSetLevel == 0 )
		{
			// #기대치에 맞게 정확히 캐스팅 했어요. 계속 잘 해보아요.
			ProAssistant.Speech( 407310040 );
		}
	}	
	public override void StateOff( enANGLER_ACTION_STATE newState )
	{
		StageFingerZoomInOut.shared.Off();
		if( StageManager.shared.bTutorialMode == false )
		{
			ProAssistant.HideSpeech();
		}
	}	
}

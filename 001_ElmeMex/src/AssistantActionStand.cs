/*
 * Idle and reaction state for the assistant. Each FixedUpdate reads the good ratio, the bad value
 * and the line tension. An upward crossing of 50, 80 or 90 reserves one good or bad reaction, and
 * the angler's MISSING or SUCCESS state forces a reaction clip. PlayEnd picks the next clip when
 * one finishes: a reserved reaction, the next step of the anger sequence, or a RandomPlay idle.
 * TouchBegin counts taps on the assistant, and at ten it plays clip 21 and disables input until
 * clip 5 finishes.
 */
using UnityEngine;

public class AssistantActionStand : AssistantActionBase
{
	/// <summary>
	/// The previous values start at 100, so the first fixed step cannot register a crossing,
	/// because every check needs the previous value below 50.
	/// </summary>
	private float fPrevGood = 100.0f;
	private float fPrevBad = 100.0f;
	/// <summary>
	/// Starts at 0, so a tension already at or above 0.8 on the first step still counts as a
	/// crossing.
	/// </summary>
	private float fPrevTension = 0.0f;
	/// <summary>
	/// Set by a threshold crossing and consumed by PlayGoodBadAni. StateOn and PlaySpecial clear it
	/// without playing anything.
	/// </summary>
	private bool bReservedGoodAni = false;
	private bool bReservedBadAni = false;
	/// <summary>
	/// Grows only while the angler is in STAND. It is reset on MISSING or SUCCESS and when it
	/// reaches 10.
	/// </summary>
	private int touchCount = 0;
	private int standAniPlayCount = 0;
	/// <summary>
	/// Latched until the next StateOn, so the tension warning plays at most once per entry into
	/// this state, even if tension falls and rises again.
	/// </summary>
	private bool bTensionWarningSpeech = false;
	/// <summary>
	/// Set by the tenth counted tap. It blocks reserved reactions in PlayEnd until clip 5 ends.
	/// </summary>
	private bool bAngryAssistant = false;

	public AssistantActionStand(ProAssistant proAssistant_) : base(proAssistant_)
	{

	}
	
	public override enASSISTANT_ACTION_STATE GetState() { return enASSISTANT_ACTION_STATE.STAND; }


	//게이지가 특정 이상으로 넘어가면 State를 바꾼다.
	bool PlayGoodBadAni()
	{
		if( bReservedGoodAni == true )
		{
			bReservedGoodAni = false;
			//잘해요.4초간
			proAssistant.animationPlay.SetAnimation(6);
			proAssistant.animationPlay.bEndAnimation = false;
			proAssistant.animationPlay.SetMaxLoopCntByTime(4.0f);
			return true;
		}
		else if( bReservedBadAni == true )
		{
			bReservedBadAni = false;
			//못해요.4초간
			proAssistant.animationPlay.SetAnimation(7);
			proAssistant.animationPlay.bEndAnimation = false;
			proAssistant.animationPlay.SetMaxLoopCntByTime(4.0f);
			return true;
		}
		return false;
	}



	public override void FixedUpdate()
	{
		// Good is scaled to a percentage of the clear exp, while bad is taken as is and compared
		// against the same 50/80/90 marks.
		float fCurGood = (UserStagePlayingData.shared.GetPlayingData().good / StageManager.shared.GetClearExp()) * 100.0f;
		float fCurBad = UserStagePlayingData.shared.GetPlayingData().bad;
		float fCurTension = GUIFishingTension.shared.fToTension;
		// A single step that jumps past several marks still sets only one flag. For example, a
		// previous value of 45 and a current value of 85 satisfy two clauses but reserve one
		// reaction.
		if( (fPrevGood < 50.0f && fCurGood >= 50.0f) ||
			(fPrevGood < 80.0f && fCurGood >= 80.0f) ||
			(fPrevGood < 90.0f && fCurGood >= 90.0f) )
			bReservedGoodAni = true;

		if( (fPrevBad < 50.0f && fCurBad >= 50.0f) ||
			(fPrevBad < 80.0f && fCurBad >= 80.0f) ||
			(fPrevBad < 90.0f && fCurBad >= 90.0f) )
			bReservedBadAni = true;

		// In MISSING and SUCCESS, the clip is re-set only when a different clip is showing, so the
		// same clip is not restarted on every fixed step.
		if( ProAngler.shared.state == enANGLER_ACTION_STATE.MISSING )
		{
			touchCount = 0;
			if( UserStagePlayingData.shared.GetPlayingData().bad == 100 )
			{
				//잉어놓쳤는데, 어시스단트가 너무 못하면 부정적인 반응
				if( proAssistant.animationPlay.CurrAniIdx != 7 )
				{
					proAssistant.animationPlay.SetAnimation(7);
					proAssistant.animationPlay.bEndAnimation = false;
					proAssistant.animationPlay.SetMaxLoopCntByTime(0.0f);
				}
			}
			else
			{
				//잉어놓쳤으면, 실망하는 눈치
				if( proAssistant.animationPlay.CurrAniIdx != 5 )
				{
					proAssistant.animationPlay.SetAnimation(5);
					proAssistant.animationPlay.bEndAnimation = false;
					proAssistant.animationPlay.SetMaxLoopCntByTime(0.0f);
				}
			}
		}
		else if( ProAngler.shared.state == enANGLER_ACTION_STATE.SUCCESS )
		{
			touchCount = 0;
			// On SUCCESS, reaching the clear exp chooses clip 6; otherwise clip 4 plays.
			if( UserStagePlayingData.shared.GetPlayingData().good >= StageManager.shared.GetClearExp() )
			{
				if( proAssistant.animationPlay.CurrAniIdx != 6 )
				{
					proAssistant.animationPlay.SetAnimation(6);
					proAssistant.animationPlay.bEndAnimation = false;
					proAssistant.animationPlay.SetMaxLoopCntByTime(0.0f);
				}
			}
			else
			{
				if( proAssistant.animationPlay.CurrAniIdx != 4 )
				{
					proAssistant.animationPlay.SetAnimation(4);
					proAssistant.animationPlay.bEndAnimation = false;
					proAssistant.animationPlay.SetMaxLoopCntByTime(0.0f);
				}
			}
		}
		else
		{
			//팁 발생하거나, 하면서 아닌것 처리
			if( fPrevTension < 0.8f && fCurTension >= 0.8f &&
				StageManager.shared.bTutorialMode == false && 
				bTensionWarningSpeech == false &&
				isStandAni())
			{
				//텐션이 0.8초과하면, 긴장해라고 이야기.. 튜토리얼 모드일때는 하지 않는다.
				proAssistant.animationPlay.SetAnimation(16);
				proAssistant.animationPlay.bEndAnimation = false;
				proAssistant.animationPlay.SetMaxLoopCnt(1);
				// After this, clip 16 is current, which is not a stand clip, so the isStandAni
				// check below fails and any reservation waits for PlayEnd.
				bTensionWarningSpeech = true;
			}
			
			// Reserved reactions interrupt only one of the stand clips.
			if( isStandAni() )
				PlayGoodBadAni();
		}

		// These values are stored last, so the next step compares against this step's readings to
		// detect crossings.
		fPrevGood = fCurGood;
		fPrevBad = fCurBad;
		fPrevTension = fCurTension;
	}

	/// <summary>
	/// Returns true for exactly the seven clips that StateOn and RandomPlay can start.
	/// </summary>
	public bool isStandAni()
	{
		if( proAssistant.animationPlay.CurrAniIdx == 0 ||
			proAssistant.animationPlay.CurrAniIdx == 1 ||
			proAssistant.animationPlay.CurrAniIdx == 2 ||
			proAssistant.animationPlay.CurrAniIdx == 12 ||
			proAssistant.animationPlay.CurrAniIdx == 13 ||
			proAssistant.animationPlay.CurrAniIdx == 14 ||
			proAssistant.animationPlay.CurrAniIdx == 15
			)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears both reservations so that PlayEnd does not follow clip 3 with a stale good or bad
	/// reaction.
	/// </summary>
	public void PlaySpecial()
	{
		bReservedGoodAni = false;
		bReservedBadAni = false;
		proAssistant.animationPlay.SetAnimation(3);
		proAssistant.animationPlay.bEndAnimation = false;
		proAssistant.animationPlay.SetMaxLoopCnt(1);
	}

	/// <summary>
	/// Calls one through four play clip 0. The fifth call resets the counter and draws Range(0,6),
	/// which gives 0 to 5, picking 1, 2, 12, 13, 14 or 15 with equal chance.
	/// </summary>
	void RandomPlay()
	{
		//기본적으로 MO_ASSISTANT_BODY_TURN 만 재생, 5번에 한번씩 다른것 재생
		standAniPlayCount++;
		if( standAniPlayCount < 5)
		{
			proAssistant.animationPlay.SetAnimation(0);
		}
		else
		{
			//BODY_TURN_00	BODY_TURN_01	BODY_TURN_02
			//HARD_TO_EAT		TEMPTAION		00		01
			standAniPlayCount = 0;
			int iRand = UnityEngine.Random.Range(0,6);
			if( iRand == 0 )
				proAssistant.animationPlay.SetAnimation(1);
			else if( iRand == 1 )
				proAssistant.animationPlay.SetAnimation(2);
			else if( iRand == 2 )
				proAssistant.animationPlay.SetAnimation(12);
			else if( iRand == 3 )
				proAssistant.animationPlay.SetAnimation(13);
			else if( iRand == 4 )
				proAssistant.animationPlay.SetAnimation(14);
			else
				proAssistant.animationPlay.SetAnimation(15);
		}
		
		proAssistant.animationPlay.bEndAnimation = false;
		proAssistant.animationPlay.SetMaxLoopCnt(1);
	}

	/// <summary>
	/// Only the reservation and warning flags are reset here. touchCount, standAniPlayCount and
	/// bAngryAssistant carry over between entries.
	/// </summary>
	public override void StateOn(enASSISTANT_ACTION_STATE prevState)
	{
		bTensionWarningSpeech = false;
		bReservedGoodAni = false;
		bReservedBadAni = false;
		proAssistant.animationPlay.SetAnimation(0);
		proAssistant.animationPlay.bEndAnimation = false;
		proAssistant.animationPlay.SetMaxLoopCnt(1);
	}

	public override void StateOff(enASSISTANT_ACTION_STATE newState)
	{
		
	}

	/// <summary>
	/// Does nothing unless the animation player reports that the current clip is actually ending.
	/// </summary>
	public override void PlayEnd()
	{
		if( proAssistant.animationPlay.IsWillAnimationEnd() )
		{
			//내가 기다리던 타이밍
			if( bAngryAssistant == false && PlayGoodBadAni() )
			{
				//Play_Good_Bad
			}
			else
			{
				// This is the last step of the anger sequence: clip 5 ending while angry
				// re-enables the input that TouchBegin disabled.
				if( proAssistant.animationPlay.CurrAniIdx == 5 &&
					bAngryAssistant == true )
				{
					bAngryAssistant = false;
					InputControl.shared.InputEnable();
				}
				
				// Clip 21 is the first step of the anger sequence. It is followed by clip 5 on the
				// assistant and clip 2 on the angler.
				if( proAssistant.animationPlay.CurrAniIdx == 21 )
				{
					proAssistant.animationPlay.SetAnimation(5);
					proAssistant.animationPlay.bEndAnimation = false;
					ProAngler.shared.animationPlay.SetAnimation(2);
				}
				else
				{
					RandomPlay();
				}
			}
		}
	}
	

	public override void EventOccur(AnimationEventBase eventBase)
	{
	}


	
	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
	}
	
	public override void FocusEnd()
	{
	}
	
	/// <summary>
	/// The hit test uses the assistant's own boundary against the tap's screen-rate position. Taps
	/// during clips 21 and 5 return false and are ignored.
	/// </summary>
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		SERect bounderyRect;
		proAssistant.animationPlay.GetBoundaryRectThisOnly(out bounderyRect);

		if( bounderyRect.PtInRect( touch.GetLTScreenPositionRate() ) &&
			proAssistant.animationPlay.CurrAniIdx != 21 &&
			proAssistant.animationPlay.CurrAniIdx != 5)
		{
			if( ProAngler.shared.state == enANGLER_ACTION_STATE.STAND )
			{
				//어지간 하면 터치 안되게..
				touchCount++;
			}

			// The limit is checked on every hit, but the count grows only while the angler is in
			// STAND.
			if( touchCount >= 10 )
			{
				//10번이상 손님 건들면 기분이 좋지 않습니다(인풋 불가 처리)
				bAngryAssistant = true;
				proAssistant.animationPlay.SetAnimation(21);
				touchCount = 0;
				InputControl.shared.InputDisable();
			}
			else
			{
				//터치에 따라 다른 애니가 재생
				if( proAssistant.animationPlay.CurrAniIdx == 0 ||
					proAssistant.animationPlay.CurrAniIdx == 1 ||
					proAssistant.animationPlay.CurrAniIdx == 2 ||
					proAssistant.animationPlay.CurrAniIdx == 12 ||
					proAssistant.animationPlay.CurrAniIdx == 13 ||
					proAssistant.animationPlay.CurrAniIdx == 14 ||
					proAssistant.animationPlay.CurrAniIdx == 15
				)
				proAssistant.animationPlay.SetAnimation(19);
			}

			// Any hit on the assistant returns true, even when the current clip has no touch
			// reaction.
			return true;
		}
		return false;
	}
}

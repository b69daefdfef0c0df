/*
 * Drills the player on answering the fish's jumps with rod up or down, once per side and shake.
 * SetupTraningDirection sets the fish's side and shake, picks the matching hint text, guide
 * animation, line and blinking rod button, and restarts the tick sequence. That sequence is a
 * 2-second warm-up swim ending in a head shake, a 0.5-second wait, then a pause until the angler's
 * input matches the fish. Each match counts for the fish's side and, once the fish is back in its
 * tutorial swim, the next drill is set up; after two drills per side the fish-stamina step
 * follows.
 */
using UnityEngine;

public class GUITutorialActionState_TrainingJumpControl : ActionStepStateBase
{
	private SmartFishActionSwim		smartActionSwim;
	/// <summary>
	/// Its swim flag is turned on during the warm-up and cleared on every setup and on exit.
	/// </summary>
	private SmartFishActionTutorialSwim	smartActionTutorialSwim;

	private AnglerActionFishing		anglerFishing;
	private AnimationPlay			aniArrow;
	private SETextMesh_Play			textExplain;

	private PlayObjectBlink			blink_Up;
	private PlayObjectBlink			blink_Down;

	/// <summary>
	/// Successful drills per side; the state ends only when both are exactly 2.
	/// </summary>
	private int						leftCount;
	private int						rightCount;

	/// <summary>
	/// fSwimTime times the 0.5 s before the pause, and fSwamingUpSwimTime times the warm-up; the
	/// bool flags pick the FixedUpdate branch, tested in the order warm-up, waiting for reaction,
	/// waiting for swim, then the answer check.
	/// </summary>
	private float					fSwimTime;
	private bool					bWaitingReaction;
	private float					fReactionContinuesTime;
	private bool					bWaitingSwim;

	private bool					bWaitingWarmingUpSwim;
	private float					fSwamingUpSwimTime;

	public override void		FixedUpdate()
	{
		// The blinks are advanced here every tick, so they animate only while this state updates.
		blink_Up.FixedUpdate();
		blink_Down.FixedUpdate();

		if ( bWaitingWarmingUpSwim )
		{
			fSwamingUpSwimTime	+= Time.deltaTime;

			// Between 1 s and 2 s the tutorial swim is on; the tick that reaches 2 s turns it on
			// and then off, leaving it off.
			if ( fSwamingUpSwimTime >= 1.0f )
				smartActionTutorialSwim.SetbSwim( true );

			if ( fSwamingUpSwimTime >= 2.0f )
			{
				smartActionTutorialSwim.SetbSwim( false );

				bWaitingWarmingUpSwim	= false;


				SmartFish.shared.SetState( enSMART_FISH_ACTION_STATE.HEAD_SHAKE );


				// UI 가리기
				ProAssistant.HideSpeech();
			}
		}
		else if ( !bWaitingReaction )
		{
			fSwimTime	+= Time.deltaTime;


			// The stage is paused only when nothing holds a pause yet, so repeated ticks don't
			// stack pauses.
			if ( fSwimTime >= 0.5f )
			{
				// 반응할때까지 시간 정지
				if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();


				// 다음
				bWaitingReaction	= true;

				SERect		rect;
				SmartFish.shared.aniJumpFish.GetBoundaryRect( out rect );
				// The arrow goes to the centre of the jumping fish's bounds and the hint text goes
				// 100 units above it in y.
				Vector2		vPos	= rect.center;

				aniArrow.SetPosition( vPos );
				aniArrow.gameObject.SetActive( true );

				vPos.y		+= 100.0f;
				textExplain.SetPosition( vPos );
				textExplain.gameObject.SetActive( true );
			}
		}
		else if ( bWaitingSwim )
		{
			if ( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM )
			{
				if ( leftCount == 2 && rightCount == 2 )
				{
					GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_ExplainFishStamina() );
				}
				else
				{
					// The next drill is for the side whose enum value is the negation of the
					// fish's current side, and any result other than RIGHT is treated as LEFT.
					// Each side's first drill is UP and its later ones DOWN.
					enSMART_FISH_DIRECTION		fishDirection	= (enSMART_FISH_DIRECTION)( -(int)SmartFish.shared.direction );
					if ( fishDirection == enSMART_FISH_DIRECTION.RIGHT )
					{
						if ( rightCount == 0 )
							SetupTraningDirection( enSMART_FISH_DIRECTION.RIGHT, enSMART_FISH_SHAKE.UP );
						else
							SetupTraningDirection( enSMART_FISH_DIRECTION.RIGHT, enSMART_FISH_SHAKE.DOWN );
					}
					else
					{
						if ( leftCount == 0 )
							SetupTraningDirection( enSMART_FISH_DIRECTION.LEFT, enSMART_FISH_SHAKE.UP );
						else
							SetupTraningDirection( enSMART_FISH_DIRECTION.LEFT, enSMART_FISH_SHAKE.DOWN );
					}
				}
			}
		}
		// 정답과 동기화
		else if ( SmartFish.shared.direction == (enSMART_FISH_DIRECTION)( -(int)anglerFishing.fishingDirection ) &&
				  SmartFish.shared.fishShake == (enSMART_FISH_SHAKE)anglerFishing.fishingForward )
		{
			// UnPause
			if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
				BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();

			// Reached when the fish's side equals the negated rod direction and its shake equals
			// the rod's forward value cast to the shake enum; it runs on one tick, then
			// bWaitingSwim hands control to the swim wait.
			blink_Up.End();
			blink_Down.End();

			aniArrow.gameObject.SetActive( false );
			textExplain.gameObject.SetActive( false );

			fReactionContinuesTime	+= Time.deltaTime;



			ProAngler.shared.ControlSuccess( false, false );



			// The count goes to the fish's current side, which is the side SetupTraningDirection
			// set for this drill.
			if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
				leftCount++;
			else if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.RIGHT )
				rightCount++;


			bWaitingSwim	= true;
		}
		// 틀렸다 (아무 키도 안누른거 포함)
		else
		{
			// 반응할때까지 시간 정지
			// 정지
			if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
		}
	}


	public void					PlayObjectTransitionEndDelegate( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
	}


	/// <summary>
	/// StateOn also calls this for the first drill, after it has created textExplain and the blinks
	/// used here.
	/// </summary>
	private void				SetupTraningDirection( enSMART_FISH_DIRECTION direction, enSMART_FISH_SHAKE fishShake )
	{
		// UnPause
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();



		SmartFish.shared.direction		= direction;
		SmartFish.shared.fishShake		= fishShake;

		///////////////////////
		smartActionTutorialSwim.SetbSwim( false );
		fSwimTime						= 0.0f;
		bWaitingReaction				= false;
		fReactionContinuesTime			= 0.0f;
		bWaitingSwim					= false;

		fSwamingUpSwimTime				= 0.0f;
		bWaitingWarmingUpSwim			= true;

		// Each of the four side-and-shake pairs picks its own guide animation index and line,
		// while the hint text and the blinking button depend on the shake alone.
		if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
		{
			if ( fishShake == enSMART_FISH_SHAKE.UP )
			{
				textExplain.textMesh.SetTable( 406020020u );


				GUIStageTutorial.shared.aniJumpGuide.SetAnimation( 7 );


				ProAssistant.Speech( 407120230u, 99999.0f );


				blink_Up.Start();
			}
			else
			{
				textExplain.textMesh.SetTable( 406020010u );

				GUIStageTutorial.shared.aniJumpGuide.SetAnimation( 8 );

				ProAssistant.Speech( 407120250u, 99999.0f );

				blink_Down.Start();
			}
		}
		else
		{
			if ( fishShake == enSMART_FISH_SHAKE.UP )
			{
				textExplain.textMesh.SetTable( 406020020u );

				GUIStageTutorial.shared.aniJumpGuide.SetAnimation( 5 );

				ProAssistant.Speech( 407120260u, 99999.0f );

				blink_Up.Start();
			}
			else
			{
				textExplain.textMesh.SetTable( 406020010u );

				GUIStageTutorial.shared.aniJumpGuide.SetAnimation( 6 );

				ProAssistant.Speech( 407120240u, 99999.0f );

				blink_Down.Start();
			}
		}

		//
		GUIStageTutorial.shared.aniJumpGuide.bEndAnimation = false;
		// bEndAnimation is cleared and the loop count set to 1 before the guide is shown, so each
		// drill restarts the guide.
		GUIStageTutorial.shared.aniJumpGuide.SetMaxLoopCnt( 1 );
		GUIStageTutorial.shared.aniJumpGuide.gameObject.SetActive( true );



		// 딜레이 모션은 재생하지 말자
		SmartFish.shared.SetState( enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM );
		// The fish enters its tutorial swim with swimming off; the warm-up in FixedUpdate turns it
		// on at 1 s.
		smartActionTutorialSwim.SetbSwim( false );
	}

	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		aniArrow				= AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "TUTORIAL/UI_TUTORIAL.ANI", 16 );
		aniArrow.gameObject.SetActive( false );
		textExplain				= SETextMesh_Play.CreateTextMeshPlay( GUIStageCustum.shared, 0 );
		textExplain.SetCenterAlignment();
		textExplain.gameObject.SetActive( false );

		/////////////////////////////////////////
		anglerFishing			= ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		smartActionSwim			= SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim;
		smartActionTutorialSwim	= SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM] as SmartFishActionTutorialSwim;



		// 첫번재 방향은 왼쪽으로
		SmartFish.shared.direction	= enSMART_FISH_DIRECTION.LEFT;

		// 리액션 타임이 2.0 이하 체력일때는 LEFT 부터 / 그 이상은 RIGHT 부터 시작한다
		bool		bLeft	= smartActionSwim.CanMoveDuringSwimReactionTime();
		if ( !bLeft )
			SmartFish.shared.direction	= enSMART_FISH_DIRECTION.RIGHT;




		//////////////////////////////////////
		blink_Up				= new PlayObjectBlink( GUIFishingRodControl.shared.aniUP, 0.5f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
		// Both blinks are made on the rod's up and down buttons with a 0.5 value and a half-grey
		// colour, then ended at once so neither blinks until a drill starts one.
		blink_Up.End();
		blink_Down				= new PlayObjectBlink( GUIFishingRodControl.shared.aniDOWN, 0.5f, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
		blink_Down.End();


		//////////////////////////////////////
		SetupTraningDirection( SmartFish.shared.direction, enSMART_FISH_SHAKE.UP );
	}


	/// <summary>
	/// Releases any pause the drill holds, hides the guide, stops the tutorial swim and destroys
	/// the arrow and text that StateOn created, so StateOn must have run first.
	/// </summary>
	public override void		StateOff()
	{
		// UnPause
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();



		GUIStageTutorial.shared.aniJumpGuide.gameObject.SetActive( false );

		//
		smartActionTutorialSwim.SetbSwim( false );

		aniArrow.Destroy();
		textExplain.Destroy();
		
		ProAssistant.HideSpeech();
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		return false;
	}
}

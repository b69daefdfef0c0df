/*
 * Plays the opening greeting lines, choosing the line table by play mode and moving to the next
 * line each time the player dismisses one. After a 2-second delay, each tick with no line speaking
 * advances the index. A replayed tutorial stops after the first line and jumps to casting
 * practice; otherwise the two lines run out and the dialog step follows. StateOff records the
 * greeting as seen and saves the profile.
 */
using UnityEngine;

public class GUITutorialActionState_Greeting : ActionStepStateBase
{
	private float				fDelay;
	private float				fShowTime;
	private uint[]				tableGreeting				= new uint[]
	{
		407120010u,
		407120020u,
	};
	private uint[]				tableGreeting_arcade		= new uint[]
	{
		407110010u,
		407110020u,
	};
	private uint[]				tableGreeting_one_touch		= new uint[]
	{
		407130010u,
		407130020u,
	};
	/// <summary>
	/// Starts at -1 so the first advance selects entry 0.
	/// </summary>
	private int					greetingIndex				= -1;

	public override void		FixedUpdate()
	{
		fDelay		+= Time.deltaTime;

		// fShowTime is reset to 0 with each new line, so the touch prompt appears 3 s after that
		// line starts; e.g. the first line starts at 2 s and its prompt at 5 s.
		if ( fShowTime < 3.0f )
		{
			fShowTime	+= Time.deltaTime;

			if ( fShowTime >= 3.0f )
			{
				GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive( true );
			}
		}

		if ( fDelay >= 2.0f )
		{
			if ( !ProAssistant.IsSpeechON() )
			{
				greetingIndex++;

				if ( StageManager.bReTutorial && greetingIndex == 1 )
				{
					// 리튜토리얼일땐 인사 단계2로 넘어가지 않는다
					GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_CastingTarget() );
				}
				else
				{
					if ( greetingIndex < tableGreeting.Length )
					{
						if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION )
						{
							// The 99999-second duration keeps each line up until a touch hides it,
							// which lets a later tick advance the index.
							ProAssistant.Speech( tableGreeting[ greetingIndex ], 99999.0f );
						}
						else if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE )
						{
							ProAssistant.Speech( tableGreeting_arcade[ greetingIndex ], 99999.0f );
						}
						else
						{
							ProAssistant.Speech( tableGreeting_one_touch[ greetingIndex ], 99999.0f );
						}

						fShowTime	= 0.0f;
					}
					else
					{
						// Index 2 is past the two-entry tables, so all lines have played.
						GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_Dialog_Continue() );
					}
				}
			}
		}
	}


	public void					PlayObjectTransitionEndDelegate( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
	}



	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		fDelay		= 0.0f;
	}


	public override void		StateOff()
	{
		// Any mode other than simulation sets the arcade flag.
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION )
			UserProfileInfo.shared.bSimulationGreeting_Done	= true;
		else
			UserProfileInfo.shared.bAracdeGreeting_Done	= true;
		UserProfileInfo.shared.SaveToLocal();
	}

	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if ( GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf )
		{
			GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive( false );
			ProAssistant.HideSpeech();
		}

		return true;
	}
}

/*
 * Runs the timed casting minigame: it keeps the score, shows it with a countdown and ends the
 * round. AddPoint is called for each hit, adjusts the score and adds time according to the tube
 * size. FixedUpdate does nothing while the stage is paused, while the play-info popup is still
 * showing, or after Hide has started the fade-out. Otherwise it moves the shown score toward the
 * real one, counts the timer down and raises the music tempo as time runs low. At zero, once the
 * angler is standing, it hands over to the result screen, which reads the score through GetPoint.
 */
using UnityEngine;

public class GUIStageMinigameCasting : MonoBehaviour {
	private const float TIME_GAP = 0.5f;
	
	/// <summary>
	/// Starts at 120.9, so the truncated display first reads 2:00.
	/// </summary>
	private float fRemainTime = 120.9f;
	
	private bool bEnd = false;
	
	/// <summary>
	/// The real score and the displayed score, which FixedUpdate moves toward it by two points per
	/// step.
	/// </summary>
	private GoodDay<int> point			= new GoodDay<int>( 0 );
	private GoodDay<int> aniPoint		= new GoodDay<int>( 0 );
	
	private PlayObjectPanel panel;
	private SETextMesh_Play textYourPoint;
	private SETextMesh_Play textPoint;
	
	private SETextMesh_Play textRemainingTime;
	private SETextMesh_Play textTime;
	
	/// <summary>
	/// The music stage already applied, from 0 to 3. It only rises, so time added later never
	/// lowers the pitch again.
	/// </summary>
	private int bgmStep = 0;
	
	private bool bFadeOut = false;

  protected internal enEFFECT_TUBE_SIZE lastAddPoint_TubeSize;
  
	public GUIStageMinigameCasting() {
	}

	public static GUIStageMinigameCasting shared = null;
	
	private void Awake() {
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel( GUIStageCustum.shared );
		panel.name = "GUIStageMinigameCasting";
		
		textYourPoint = SETextMesh_Play.CreateTextMeshPlay( panel, 409040090 );
		textYourPoint.SetCenterAlignment();
		textYourPoint.SetPosition( 800, 150 );
		
		textPoint = SETextMesh_Play.CreateTextMeshPlay( textYourPoint, 409040100 );
		textPoint.SetCenterAlignment();
		textPoint.SetPosition( 0, 50 );
		
		textPoint.textMesh.SetAppendFormatInTable( 0, 0 );
		
		
		
		textRemainingTime = SETextMesh_Play.CreateTextMeshPlay( panel, 409040070 );
		textRemainingTime.SetCenterAlignment();
		textRemainingTime.SetPosition( 800, 250 );
		
		textTime = SETextMesh_Play.CreateTextMeshPlay( textRemainingTime, 409040080 );
		textTime.SetCenterAlignment();
		textTime.SetPosition( 0, 50 );
		
		textTime.textMesh.SetAppendFormatInTable( 0, 5, 0 );
		
		
		textYourPoint.gameObject.SetActive( false );
		textRemainingTime.gameObject.SetActive( false );
	}

	public int GetPoint() {
		return point.GetValue();
	}
	
	/// <summary>
	/// SMALL gives 60 points and 7 seconds, BIG gives 20 points and 4 seconds, and anything else
	/// costs 5 points. Time is added only while some remains, so a finished clock cannot restart.
	/// The score is floored at 0, e.g. 3 minus 5 becomes 0.
	/// </summary>
	public void AddPoint( enEFFECT_TUBE_SIZE tubeSize ) {
    lastAddPoint_TubeSize = tubeSize;

    if ( tubeSize == enEFFECT_TUBE_SIZE.SMALL ) {
			GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.MINIGAME_CASTING_GOOD, 60, false );
			point.SetValue( point.GetValue() + 60 );

			if ( fRemainTime > 0f ) {
				fRemainTime += 7;
			}
			
		}
		else if ( tubeSize == enEFFECT_TUBE_SIZE.BIG ) {
			GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.MINIGAME_CASTING_GOOD, 20, false );
			point.SetValue( point.GetValue() + 20 );
			
			if ( fRemainTime > 0f ) {
				fRemainTime += 4;
			}
			
		} else {
			GUIFishingFont.shared.ShowFont( enGUI_FISHING_FONT_ANI.MINIGAME_CASTING_BAD, -5, false );
			point.SetValue( point.GetValue() - 5 );
		}
		
		if ( point.GetValue() < 0 ) {
			point.SetValue(0);
		}
	}

	public void Show() {
		// Called from every FixedUpdate; the activeSelf check makes the fade-in run only once.
		if ( textYourPoint.gameObject.activeSelf == false ) {
			
			textYourPoint.gameObject.SetActive( true );
			textRemainingTime.gameObject.SetActive( true );
			
			PlayObjectTransitionColor.CreateTransitionFadeIn( textYourPoint, 0.5f, null );
			PlayObjectTransitionColor.CreateTransitionFadeIn( textRemainingTime, 0.5f, null );
		}
	}
	
	public void Hide() {
		// Setting bFadeOut stops FixedUpdate entirely, which freezes the score animation and the
		// timer.
		bFadeOut = true;
		PlayObjectTransitionColor.CreateTransitionFadeOut( textYourPoint, 0.5f, null );
		PlayObjectTransitionColor.CreateTransitionFadeOut( textRemainingTime, 0.5f, null );
	}
	
	
	void FixedUpdate() {
		if ( 0 < BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() ) {
			return;
		}
		if ( false == GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd() ) {
			return;
		}
		
		if ( true == bFadeOut ) {
			return;
		}

		int nPrevPoint = aniPoint.GetValue();
		// Steps of 2 are clamped so the shown score lands exactly on the real one, e.g. from 59
		// toward 60 it goes to 61 and is pulled back to 60.
		if ( aniPoint.GetValue() < point.GetValue() ) {
			aniPoint.SetValue( aniPoint.GetValue() + 2 );
			if ( aniPoint.GetValue() > point.GetValue() ) {
				aniPoint.SetValue( point.GetValue() );
			}
		}
		else if ( aniPoint.GetValue() > point.GetValue() ) {
			aniPoint.SetValue( aniPoint.GetValue() - 2 );
			if ( aniPoint.GetValue() < point.GetValue() ) {
				aniPoint.SetValue( point.GetValue() );
			}
		}
		
		// The text is rebuilt only when the shown value has changed.
		if ( nPrevPoint != aniPoint.GetValue() ) {
			textPoint.textMesh.SetAppendFormatInTable( 0, aniPoint.GetValue() );
		}
		
		
		Show();
		
		fRemainTime -= Time.deltaTime;
		
		// Minutes and seconds come from the truncated time, e.g. 75.4 gives 1 and 15. They are
		// taken before the clamp, and a value just below zero also truncates to 0.
		int nCurrentTime = (int)fRemainTime;
		int nMin = nCurrentTime / 60;
		int nSec = nCurrentTime % 60;
		
		// Clamping to exactly 0 keeps the end test true on later steps, so the round still ends if
		// the angler is not yet standing at time-out.
		if ( fRemainTime <= 0f ) {
			fRemainTime = 0f;
		}
		
		textTime.textMesh.SetAppendFormatInTable( 0, nMin, nSec );
		
		
		if ( 0f == fRemainTime && bEnd == false && ProAngler.shared.state == enANGLER_ACTION_STATE.STAND ) {
			bEnd = true;
			
			// Runs once per round: touch input, the casting gauge and the target are turned off,
			// the result screen is shown and the angler is set to MINIGAME_END.
			StageCellTouch.shared.RemoveDelegate();
			GUICastingGauge.shared.Hide();
			GUICastingButton.shared.SetState( enCASTING_BUTTON_STATE.CAST_OUT );
			GUIStageMinigameCastingResult.shared.Show();
			
			EffectCastingTarget.shared.CastingTargetOff();
			
			PlayObjectTransitionColor.CreateTransitionFadeOut( panel, TIME_GAP * 2f, null );
			
			ProAngler.shared.SetState( enANGLER_ACTION_STATE.MINIGAME_END );
		}
		
		// At 120 seconds or less the minigame track starts, at 60 or less the pitch goes to 1.2,
		// and at 30 or less to 1.5. Because the round begins at 120.9 seconds, the track starts
		// less than a second in.
		if ( fRemainTime > 0 ) {
			if ( fRemainTime <= 30 ) {
				if ( bgmStep < 3 ) {
					BGMScript.shared.audio.pitch = 1.5f;
					bgmStep = 3;
				}
			}
			else if ( fRemainTime <= 60 ) {
				if ( bgmStep < 2 ) {
					BGMScript.shared.audio.pitch = 1.2f;
					bgmStep = 2;
				}
			}
			else if ( fRemainTime <= 120 ) {
				if ( bgmStep < 1 ) {
					BGMScript.shared.audio.clip = (AudioClip)SEWebStreaming.shared.GetResource( "DATA/BGM/MINIGAME01/MINIGAME01" );
					BGMScript.shared.audio.Play();
					
					bgmStep = 1;
				}
			}
		}
	}
	
	private void OnDestroy() {
		if ( BF2Global.bOnApplicationQuit ) {
			return;
		}
		shared = null;
	}
}

/*
 * Shows two key sprites and counts how long A and D are held; once both reach 0.2 seconds it fades
 * out and hides the explanation, and the fade's end calls SetPlayMode. SetPlayMode sets both
 * counters to 1000 so TutorialEnd stays true, moves the sprites to the lower corners half-clear,
 * removes its input layer and shows the talk. GUIStageMinigameSharkAttack.FixedUpdate waits for
 * TutorialEnd before it counts time.
 */
using UnityEngine;

public class GUIStageMinigameSharkKeyboardTutorial : MonoBehaviour 
{
	public static GUIStageMinigameSharkKeyboardTutorial shared = null;
	PlayObjectPanel panel = null;

	SpritePlay sprLeft = null;
	SpritePlay sprRight = null;
	GUIGlobalTobyExplain tobyExplain = null;

	/// <summary>
	/// Held time adds up over separate presses and is never reset on release.
	/// </summary>
	float fLeftDownTime = 0;
	float fRightDownTime = 0;
	
	public bool TutorialEnd()
	{
		return ( fLeftDownTime >= 0.2f && fRightDownTime >= 0.2f );
	}
	
	void Awake()
	{
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.name = "GUIStageMinigameSharkKeyboardTutorial";
		
		sprLeft = SpritePlay.CreateSpritePlay(panel, BF2FilePath.MINIGAME + "UI_SHARK_ATTACK_BUTTON.ISP", 0);
		sprRight = SpritePlay.CreateSpritePlay(panel, BF2FilePath.MINIGAME + "UI_SHARK_ATTACK_BUTTON.ISP", 2);
		
		// While this layer is active, TouchBegin takes every touch.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.MINIGAME_KEYBOARD_TUTORIAL);	
	}

	public void SetTutorialMode()
	{
		sprLeft.SetPosition(BF2Screen.center + new Vector2(-100, 0));
		sprRight.SetPosition(BF2Screen.center + new Vector2(100, 0));
		
		panel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, null);
		
		tobyExplain = GUIGlobalTobyExplain.CreateExplain(401060530, null, 20);
	}

	public void SetPlayMode()
	{	
		// 1000 is above both the 0.2 threshold and the cap of 100, so counting stops and
		// TutorialEnd stays true.
		fLeftDownTime = 1000;
		fRightDownTime = 1000;
	
		sprLeft.SetPosition(100, 565);
		sprLeft.SetColor(new Color(1, 1, 1, 0.7f));
		
		sprRight.SetPosition(860, 565);
		sprRight.SetColor(new Color(1, 1, 1, 0.7f));

		panel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, null);
	
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.MINIGAME_KEYBOARD_TUTORIAL);
		
		StageMinigameSharkTalk.shared.Show();
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return true;
	}
	
	void FixedUpdate()
	{
		if( Input.GetKey(KeyCode.A) == true )
		{
			if( fLeftDownTime < 100 )
			{
				fLeftDownTime += Time.deltaTime;
			}
			
			// Motions 1 and 3 show the pressed frames, 0 and 2 the frames the sprites were made
			// with.
			sprLeft.SetMotion(1);
		}
		else
		{
			sprLeft.SetMotion(0);
		}
		
		if( Input.GetKey(KeyCode.D) == true )
		{
			if( fRightDownTime < 100 )
			{
				fRightDownTime += Time.deltaTime;
			}
			
			sprRight.SetMotion(3);
		}
		else
		{
			sprRight.SetMotion(2);
		}
	
		// The tobyExplain check limits this to one run, and only after SetTutorialMode; in play
		// mode it is null, so nothing repeats.
		if( TutorialEnd() == true && tobyExplain != null )
		{
			PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Hide);
			
			if( tobyExplain != null )
			{
				tobyExplain.Hide();
			}
			
			tobyExplain = null;
		}
	}

	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		SetPlayMode();
	}	
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;
			
		shared = null;
	}	
}

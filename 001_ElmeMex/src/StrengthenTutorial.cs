/*
 * Hosts the strengthen tutorial. It builds a speech animation with a message text and a blinking
 * touch prompt, forwards touches and fixed steps to the current state, and reports the ends of
 * speech animations back to the states. ShowSpeech plays clip 0 with a new message and HideSpeech
 * plays clip 1; when either clip ends, the matching stored callback runs, which is how states
 * chain messages. The first clip end, while the shared state kind is still NONE, starts the
 * greeting state. DestroyTutorial fades the panel out, then destroys the object, which resets the
 * state kind and unregisters input.
 */
using UnityEngine;
using BF2statistics;
public class StrengthenTutorial : MonoBehaviour
{
	public static StrengthenTutorial shared = null;

	/// <summary>
	/// The active state; replaced only through SetActionState and cleared by DestroyTutorial.
	/// </summary>
	GUIStrengthen_TutorialState_Base				actionStateBase;
	public PlayObjectPanel							playObjectRootPanel;

	
	AnimationPlay									aniStrengthenImage;
	SETextMesh_Play									txtStrengthenMessage;
	
	public SETextMesh_Play							txtTouchPlz;
	public PlayObjectBlink							blinkTouchPlz;
	
	/// <summary>
	/// Runs when clip 0 (show) ends; each ShowSpeech call overwrites it, null included.
	/// </summary>
	delegateClickButton								deleSpeechEnd;
	/// <summary>
	/// Runs when clip 1 (hide) ends; overwritten by each HideSpeech call that gets past its active
	/// check.
	/// </summary>
	delegateClickButton								deleSpeechHideEnd;
	
	public GUIStrengthen_TutorialState_Base			GetGUIStrengthen_TutorialState_Base	()
	{
		return actionStateBase;
	}
	
	/// <summary>
	/// Once DestroyTutorial has nulled the prompt this returns false, so states stop reacting to
	/// touches.
	/// </summary>
	public bool				IsTouchPlz			()
	{
		if( txtTouchPlz != null )
		{
			return txtTouchPlz.IsActive();
		}
		return false;
	}
	public void				OnTouchPlz			()
	{
		if( txtTouchPlz != null )
		{
			txtTouchPlz.Active();
		}
	}
	public void				OffTouchPlz			()
	{
		if( txtTouchPlz != null )
		{
			txtTouchPlz.InActive();
		}
	}
	
	
	public void		ShowStrengthenROBOT			()
	{
		if( aniStrengthenImage != null )
		{
			aniStrengthenImage.Active();
		}
	}
	public void		HideStrengthenROBOT			()
	{
		if( aniStrengthenImage != null )
		{
			aniStrengthenImage.InActive();
		}
	}
    private void	Awake						()
	{
		shared						=	this;
		Init_UIs					();
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, -69990);
	}
	public void			SetActionState			(GUIStrengthen_TutorialState_Base actionStateBase_)
	{
		// The old state is switched off before the new one starts; the new state must not be null.
		if( actionStateBase != null )
		{
			actionStateBase.StateOff();
		}
		
		actionStateBase				=	actionStateBase_;
		actionStateBase.StateOn();
	}
	
	
	void				Init_UIs				()
	{
		playObjectRootPanel	=	PlayObjectPanel.CreatePanel( PlayObjectRootGUI.shared );
		playObjectRootPanel.name	=	"StrengthenTutorial";
		// The panel starts fully transparent and is faded in at the end of Init_UIs.
		playObjectRootPanel.SetColor(new Color(1, 1, 1, 0));
		
		aniStrengthenImage			=	AnimationPlay.CreateAnimationPlay(	parent:playObjectRootPanel,
																			filePath:BF2FilePath.BUILTIN_SHOP + "GACHA_ROBOT/GACHA_SPEECH.ANI",
																			aniIdx:0);
		aniStrengthenImage.SetPosition(40, 0);
		aniStrengthenImage.SetMaxLoopCnt(1);
																			
		txtStrengthenMessage		=	SETextMesh_Play.CreateTextMeshPlay(	aniStrengthenImage.GetAniTrackPlayObjectBaseForName("WORD"),
																			406030090
																			);
		txtStrengthenMessage.SetPosition(-24, 0);
		txtStrengthenMessage.SetCenterAlignment();
		// This end handler drives the first greeting and every later show and hide.
		aniStrengthenImage.playEndDelegate	=	deleStrengthenImageEnd;
		
		
		txtTouchPlz					=	SETextMesh_Play.	CreateTextMeshPlay(	playObjectRootPanel,
																					406020030);
		txtTouchPlz.SetPosition(0, BF2Screen.center.y - 24);
		txtTouchPlz.SetCenterAlignment();
		txtTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1));
		// The prompt starts hidden; OnTouchPlz reveals it once a speech finishes.
		txtTouchPlz.gameObject.SetActive(false);

		blinkTouchPlz						=	new PlayObjectBlink(txtTouchPlz , 0.5f, Color.white );

		
		playObjectRootPanel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(playObjectRootPanel, 1 );
	}
	public void			ShowSpeech				(uint tableID)
	{
		ShowSpeech(tableID, null);
	}
	
	public void			ShowSpeech				(uint tableID, delegateClickButton deleSpeechEnd_)
	{
		aniStrengthenImage.SetAnimation(0);
		aniStrengthenImage.SetMaxLoopCnt(1);
		aniStrengthenImage.bEndAnimation				=	false;
		
		txtStrengthenMessage.Active();
		txtStrengthenMessage.textMesh.SetTable(tableID);
		

		deleSpeechEnd									=	deleSpeechEnd_;
	}
	
	public bool			bIsSpeech				()
	{
		return txtStrengthenMessage.IsActive();
	}
	
	public void			HideSpeech				(delegateClickButton deleSpeechHideEnd_)
	{
		// With no active message nothing happens and the given callback is never called; callers
		// check bIsSpeech where that matters.
		if( !txtStrengthenMessage.IsActive() )
		{
			return;
		}
		
		aniStrengthenImage.SetAnimation(1);
		aniStrengthenImage.SetMaxLoopCnt(1);
		aniStrengthenImage.bEndAnimation				=	false;
		
		deleSpeechHideEnd								=	deleSpeechHideEnd_;
	}
	
	private void		deleStrengthenImageEnd	(PlayObjectBase obj)
	{
		if( obj == aniStrengthenImage )
		{
			// NONE means no state has run yet, so the end of the first clip starts the greeting
			// and shows the prompt.
			if( GUIStrengthen_TutorialState_Base.enStateType == TUTORIAL_STRENGTHEN_STATE.NONE )
			{
				SetActionState(new GUIStrengthen_TutorialState_Greeting());
				OnTouchPlz();
			}else{
				if( aniStrengthenImage.CurrAniIdx == 0 )
				{
					if( deleSpeechEnd != null )
					{
						deleSpeechEnd();
					}
				}else if( aniStrengthenImage.CurrAniIdx == 1 )
				{
					//하이드 
					txtStrengthenMessage.InActive();
					
					if( deleSpeechHideEnd != null )
					{
						deleSpeechHideEnd();
					}
				}
			}
			
			
		}
	}
	private		bool			TouchBegin			(Vector2 vLTPos, BF2Touch touch)
	{
		if( actionStateBase != null )
		{
			return actionStateBase.TouchBegin(vLTPos, touch);
		}
		return true;
	}
	

    
    private void		FixedUpdate		()
    {
		//ActionState
		if( actionStateBase != null )
		{
			actionStateBase.FixedUpdate();
		}

		// The blink runs only while the prompt is visible.
		if( txtTouchPlz != null && txtTouchPlz.gameObject.activeSelf )
		{
			blinkTouchPlz.FixedUpdate();
		}
    }
	
	public void			DestroyTutorial			()
	{
		if( txtTouchPlz != null )
		{
			txtTouchPlz.Destroy();
			txtTouchPlz		=	null;
		}

		if( actionStateBase != null )
		{
			actionStateBase.Destroy();
			actionStateBase	=	null;
		}
		
		// The object is destroyed only when the fade-out finishes; OnDestroy then destroys the
		// panel.
		PlayObjectTransitionColor.CreateTransitionFadeOut( playObjectRootPanel, 1 , deleTutorialEnd);
	}
	void				deleTutorialEnd		(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		DestroyImmediate(gameObject);
	}
	private void		OnDestroy			()
	{
		if( BF2Global.bOnApplicationQuit )
		{
			return;
		}
		
		shared				=	null;
		
		if( playObjectRootPanel != null )
		{
			playObjectRootPanel.Destroy();
			playObjectRootPanel		=	null;
		}
		
		// Resetting the static kind lets the next tutorial instance start from the greeting again.
		GUIStrengthen_TutorialState_Base.enStateType		=	TUTORIAL_STRENGTHEN_STATE.NONE;
		
		InputControl.shared.DEL_DelegateMethod(-69990);
	}
}

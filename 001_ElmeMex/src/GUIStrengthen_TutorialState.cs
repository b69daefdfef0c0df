/*
 * Runs the strengthen-screen tutorial as a chain of states driven by StrengthenTutorial.shared.
 * Greeting shows two messages. The check state then looks for a non-spendable fishing pole or reel
 * and either ends the tutorial early or moves to the explain state. The explain state waits for an
 * item in the strengthen slot with titanium available, then pulses the run button until it is
 * clicked. The completion state shows a last message and records the tutorial as done. States
 * advance only on touches made while the touch prompt is visible, and they hide speech with a
 * callback that runs the next step.
 */
using System.Collections.Generic;
using UnityEngine;
using BF2statistics;

public class GUIStrengthen_TutorialState_Base
{
	/// <summary>
	/// Static and shared by all states; StrengthenTutorial treats NONE as meaning that no state has
	/// started yet.
	/// </summary>
	public static TUTORIAL_STRENGTHEN_STATE			enStateType		=	TUTORIAL_STRENGTHEN_STATE.NONE;
	
	public virtual void FixedUpdate () {}
	public virtual void StateOn () {}
	public virtual void StateOff () {}
	
	public virtual bool TouchBegin (Vector2 vLTPos, BF2Touch touch) {return false;}
	
	public virtual void Destroy () {}
}

public class GUIStrengthen_TutorialState_CheckStrengthenState : GUIStrengthen_TutorialState_Base
{
	bool		bHasStrengthenPossibilityItem;
	
	public override void StateOn()
	{
		//강화 가능한, Spendable가 false인 아이템 있는지 체크 
		enStateType						=	TUTORIAL_STRENGTHEN_STATE.CHECK_STRENGTHEN;
		
		List<UserInvenItem>		list	=	UserInventoryInfo.shared.GetHasItemGroupList(new enTABLE_EQUIP_SUB[2]{enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE, enTABLE_EQUIP_SUB.EQUIP_REEL});
		foreach( UserInvenItem item in list )
		{
			// Stops at the first item whose table entry has item info and is not spendable; items
			// missing either are skipped.
			if( item.GetTable() != null 
				&& item.GetTable().ItemInfo != null 
				&& (!item.GetTable().ItemInfo.IsSpendAble ) 
				)
			{
				bHasStrengthenPossibilityItem	=	true;
				break;
			}
		}
		
		
		if( !bHasStrengthenPossibilityItem )
		{
			StrengthenTutorial.shared.ShowSpeech						(406030110, StrengthenTutorial.shared.OnTouchPlz);  //없음
		}else{
			StrengthenTutorial.shared.ShowSpeech						(406030120, StrengthenTutorial.shared.OnTouchPlz);  //있음
		}
		
	}
	
	public override void StateOff()
	{
	}
	public override void FixedUpdate()
	{
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		if( StrengthenTutorial.shared.IsTouchPlz() )
		{
			// With no suitable item the tutorial closes without setting the completion flag, so it
			// is not saved as finished.
			if( !bHasStrengthenPossibilityItem )
			{
				GUIStrengthenMainFrame.shared.bTutorialMode							=	false;
				StrengthenTutorial.shared.DestroyTutorial();
				return true;
			}else{
				// Only this branch leads on to the explain state, through the hide callback.
				StrengthenTutorial.shared.HideSpeech(deleStrengthenStart);
				StrengthenTutorial.shared.OffTouchPlz();
			}
		}
		return true;
	}
	
	void	deleStrengthenStart	()
	{
		StrengthenTutorial.shared.SetActionState(new GUIStrengthen_TutorialState_ExplainStart());
	}
}
//강화 상점 튜토 끝
public class GUIStrengthen_TutorialState_Complete : GUIStrengthen_TutorialState_Base
{
	public override void StateOn()
	{
		enStateType					=	TUTORIAL_STRENGTHEN_STATE.COMPLETE;
		
		// HideSpeech does nothing, and never runs its callback, when no message is active, so in
		// that case the final message is shown directly.
		if( StrengthenTutorial.shared.bIsSpeech() )
		{
			StrengthenTutorial.shared.HideSpeech(deleCompleteStart);
		}else{
			deleCompleteStart();
		}
		
	}
	public override void StateOff()
	{
		
	}
	
	public override void FixedUpdate()
	{
	
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		if( StrengthenTutorial.shared.IsTouchPlz() )
		{
			StrengthenTutorial.shared.OffTouchPlz();
			deleCompleteEnd();
		}
		return true;
	}
	
	void	deleCompleteStart	()
	{
		StrengthenTutorial.shared.ShowSpeech	(406030170, StrengthenTutorial.shared.OnTouchPlz);
	}
	
	/// <summary>
	/// Runs on the prompt touch after the final message; saving the flag locally is what marks this
	/// tutorial as finished.
	/// </summary>
	void	deleCompleteEnd		()
	{
		GUIStrengthenMainFrame.shared.bTutorialMode			=	false;	
		StrengthenTutorial.shared.DestroyTutorial();
		
		UserProfileInfo.shared.bIsTutorialComplete_STRENGTHEN			=	true;
		UserProfileInfo.shared.SaveToLocal();
	}
}
// 1번 단계 
public class GUIStrengthen_TutorialState_ExplainStart : GUIStrengthen_TutorialState_Base
{
	/// <summary>
	/// Set after the first message is dismissed; from then on FixedUpdate watches the strengthen
	/// slot.
	/// </summary>
	bool		bNextWord						=	false;
	
	/// <summary>
	/// Guards the slot check so the hide and the next message are triggered only once.
	/// </summary>
	bool		bStrengthenWaitState			=	false;
	/// <summary>
	/// True from the run-button message until its prompt is touched; every touch in that span
	/// returns true.
	/// </summary>
	bool		bStrengthenRunButtonFlag;
	
	/// <summary>
	/// Turns the run-button alpha pulse on; cleared when the run button is clicked.
	/// </summary>
	bool		bStrengthenButtonSwitchStart;
	bool		bStrengthenButtonSwitchFlag;
	
	AnimationPlay						aniDragAndDropItem;
	
	public override void StateOn()
	{
		enStateType					=	TUTORIAL_STRENGTHEN_STATE.EXPLAIN;
		StrengthenTutorial.shared.ShowSpeech		(406030140, StrengthenTutorial.shared.OnTouchPlz);
		// Hooks the frame's run-button click so the pulse stops and the button color is restored.
		GUIStrengthenMainFrame.shared.deleClickRunButton		=	deleClickRunButtonProcess;
	}
	public override void StateOff()
	{
		Destroy();
	}
	public override void FixedUpdate()
	{
		if( !bStrengthenWaitState )
		{
			// All three must hold in the same fixed step: the second message dismissed, an item in
			// the strengthen slot, and titanium above zero.
			if( bNextWord		&&	(!GUIStrengthenMainFrame.shared.GetInventoryTabsInStrengthen().IsEmptyStrengthenEquipSlot() )		&& UserProfileInfo.shared.GetTitanium() > 0
				)
			{
				StrengthenTutorial.shared.HideSpeech				(deleNextStrengthen);
				bStrengthenWaitState			=	true;
				
				// The drag-and-drop hint is no longer needed once an item is in place.
				if( aniDragAndDropItem != null )
				{
					aniDragAndDropItem.Destroy();
					aniDragAndDropItem		=	null;
				}
			}
		}
		
		if( bStrengthenButtonSwitchStart )
		{
			Color		colorTemp		=	GUIStrengthenMainFrame.shared.GetStrengthenRunButton().GetColor();
			
			if( bStrengthenButtonSwitchFlag )
			{
				// Alpha moves by the fixed step time each call: starting at 1 it falls to 0 in
				// about one second, then rises back, and repeats while the pulse is on.
				colorTemp.a				=	colorTemp.a		+		Time.deltaTime;
				if( colorTemp.a >= 1 )
				{
					bStrengthenButtonSwitchFlag		=	false;
				}
			}else{
				colorTemp.a				=	colorTemp.a		-		Time.deltaTime;
				if( colorTemp.a <= 0 )
				{
					bStrengthenButtonSwitchFlag		=	true;
				}
			}
			
			GUIStrengthenMainFrame.shared.GetStrengthenRunButton().SetColor( colorTemp );
		}
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		if( StrengthenTutorial.shared.IsTouchPlz() )
		{
			if( !bNextWord )
			{
				StrengthenTutorial.shared.OffTouchPlz();
				StrengthenTutorial.shared.HideSpeech(deleStrengthenTry);
				bNextWord				=	true;
			}else{
				// Second prompt touch: dismisses the run-button message without a follow-up
				// callback and starts the pulse.
				StrengthenTutorial.shared.OffTouchPlz();
				bStrengthenButtonSwitchStart					=	true;
				StrengthenTutorial.shared.HideSpeech(null);
				bStrengthenRunButtonFlag					=	false;
				return true;
			}
		}
		
		if( bStrengthenRunButtonFlag )
		{
			return true;
		}
		
		// Only path returning false: after the drag hint has been shown and outside the run-button
		// message span.
		if( bNextWord )
		{
			return false;
		}
		
		return true;
	}
	
	void	deleStrengthenTry			()
	{
		// No end callback, so no touch prompt appears; progress then depends on the slot check in
		// FixedUpdate.
		StrengthenTutorial.shared.ShowSpeech		(406030150, null);
		// The drag-and-drop hint is created only when the GUI root exists.
		if( PlayObjectRootGUI.shared != null )
		{
			aniDragAndDropItem		=	AnimationPlay.CreateAnimationPlay(	PlayObjectRootGUI.shared,
																	BF2FilePath.BUILTIN_UI_SPLIT + "TUTORIAL/UI_TUTORIAL_UPGRADE.ANI",0);
		}
		
	}
	
	void	deleNextStrengthen			()
	{
		StrengthenTutorial.shared.ShowSpeech		(406030160, StrengthenTutorial.shared.OnTouchPlz);
		bStrengthenRunButtonFlag					=	true;
	}
	void	deleClickRunButtonProcess	()
	{
		bStrengthenButtonSwitchStart		=	false;
		GUIStrengthenMainFrame.shared.GetStrengthenRunButton().SetColor(Color.white);
	}
	
	public void	ShowAniDragAndDropItem	()
	{
		if( aniDragAndDropItem != null )
		{
			aniDragAndDropItem.Active();
		}
	}
	public void	HideAniDragAndDropItem	()
	{
		if( aniDragAndDropItem != null )
		{
			aniDragAndDropItem.InActive();
		}
	}
	
	/// <summary>
	/// Called from StateOff and from DestroyTutorial; nulling the field makes a second call do
	/// nothing.
	/// </summary>
	public override void Destroy	()
	{
		if( aniDragAndDropItem != null )
		{
			aniDragAndDropItem.Destroy();
			aniDragAndDropItem		=	null;
		}
	}
	
	
}
public class GUIStrengthen_TutorialState_Greeting : GUIStrengthen_TutorialState_Base
{
	bool bNextWord			=	false;
	
	public override void StateOn()
	{
		enStateType					=	TUTORIAL_STRENGTHEN_STATE.GREETING;
	}
	public override void StateOff()
	{
		
	}
	public override void FixedUpdate()
	{
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		if( StrengthenTutorial.shared.IsTouchPlz() )
		{
			// The first prompt touch shows the second greeting line; the next one moves to the
			// item check.
			if( !bNextWord )
			{
				StrengthenTutorial.shared.HideSpeech(deleOpenMessage);
				bNextWord		=	true;
			}else{
				StrengthenTutorial.shared.HideSpeech(deleNextMessage);
			}
			// With the prompt off, taps during the hide animation are ignored until the next
			// speech ends and calls OnTouchPlz.
			StrengthenTutorial.shared.OffTouchPlz();
		}
		return true;
	}
	
	void			deleOpenMessage		()
	{
		StrengthenTutorial.shared.ShowSpeech		(406030100, StrengthenTutorial.shared.OnTouchPlz);
	}
	
	void			deleNextMessage		()
	{
		StrengthenTutorial.shared.SetActionState(new GUIStrengthen_TutorialState_CheckStrengthenState());
	}

}

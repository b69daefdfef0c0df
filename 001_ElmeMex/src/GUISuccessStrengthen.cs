/*
 * Shows a modal popup for a successful strengthen. It holds the last played angler and assistant
 * cut-scene sprites, the item icon, the level-up count, and fireworks scaled to that count. Show
 * builds the object, and the dialog animation then plays an opening clip, a looping idle clip once
 * open, and a closing clip started by touching OK. When the closing clip ends, the exit callback
 * runs and the object destroys itself, which also releases the panel and its touch handler. The
 * static shared field points at the live instance.
 */
using UnityEngine;
public class GUISuccessStrengthen : MonoBehaviour
{
	public static GUISuccessStrengthen			shared		= null;
	
	private PlayObjectPanel						playObjectRootPanel;
	
	private SpritePlay							sprAngler;
	private SpritePlay							sprAssistant;
	
	private AnimationPlay						aniBaseDialogPlay;
	private AnimationPlay						aniFireWorks;
	private SpritePlay							sprStrengthenResultImage;
	private SETextMesh_Play						txtStrengthenResultNumber;
	
	private SpritePlay							sprBtnOK;
	private SETextMesh_Play						txtSuccessFishingPoleMessage;
	
        
	delegateClickButton deleClickExit;
	bool				bPopupOpenOK;
	
	/// <summary>
	/// AddComponent runs Awake first, so shared is set and the touch handler registered before
	/// Init_UIs builds the UI; the exit callback is assigned last.
	/// </summary>
	public static GUISuccessStrengthen		Show				(delegateClickButton deleExit, uint itemID, int levelUpCount)
	{
		GameObject	targetObj		=	new GameObject("GUISuccessStrengthen");
		GUISuccessStrengthen	targetSC	=	targetObj.AddComponent<GUISuccessStrengthen>();
		targetSC.Init_UIs(itemID, levelUpCount);
		targetSC.deleClickExit	=	deleExit;
		return	targetSC;
	}
	void EventOccurDelegate_PlayMachine(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM )
		{
			AnimationEventCustum	custumEvent	=	eventBase as AnimationEventCustum;
			// A custom animation event whose first data value is 500 triggers a stage vibration;
			// other events are ignored.
			if( custumEvent.custumData1 == 500 )
			{
				StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.NONE);
			}
		}
	}
	
	void	Init_UIs					(uint id, int count)
	{
		playObjectRootPanel	=	PlayObjectPanel.CreatePanel(PlayObjectRoot.shared, "GUISuccessStrengthen_Panel");
		playObjectRootPanel.SetWorldPosition(BF2Screen.center);
		
		SpritePlay	entireAreaEater	=	SpritePlay.CreateEntireImage(playObjectRootPanel);
		
		// Starts on clip 3; PlayEndDelegate chains it on to clips 4 and 5.
		aniBaseDialogPlay	=	AnimationPlay.CreateAnimationPlay(playObjectRootPanel,	BF2FilePath.BUILTIN + "UI/UI_CUTSEEN_WINDOW_EFFECT.ANI" , 3);
		aniBaseDialogPlay.playEndDelegate		=	new PlayEndDelegate(PlayEndDelegate);
		aniBaseDialogPlay.eventOccurDelegate	=	new EventOccurDelegate(EventOccurDelegate_PlayMachine);
		
		aniBaseDialogPlay.UpdateAnimationRecursively();
		
		sprAngler		=	SpritePlay.CreateSpritePlay( BF2FilePath.CHARACTER + AnglerInfo.shared.GetAnglerInfo(UserProfileInfo.shared.lastPlayedAngler).CutSceneFile, 0 );
		// A last played assistant of 0 picks the AL cut-scene image; any other value picks the
		// ELECTRA one.
		if( UserProfileInfo.shared.lastPlayedAssistant == 0 )
		{
			sprAssistant	=	SpritePlay.CreateSpritePlay( BF2FilePath.CHARACTER + "AL/UI_CUTSEEN_SUCCESS_AL.ISP" , 0 );
		}else{
			sprAssistant	=	SpritePlay.CreateSpritePlay( BF2FilePath.CHARACTER + "ELECTRA/UI_CUTSEEN_SUCCESS_ELECTRA.ISP" , 0 );
		}
		
		// The fireworks clip is chosen by level-up count: 12 gives clip 2, 7 gives clip 1, 3 gives
		// clip 0.
		if( count >= 10 )
		{
			aniFireWorks				=	AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN +	 "EFFECT/EFFECT_FIREWORKS.ANI", 2);
		}else if( count >= 5 )
		{
			aniFireWorks				=	AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN +	 "EFFECT/EFFECT_FIREWORKS.ANI", 1);
		}else{
			aniFireWorks				=	AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN +	 "EFFECT/EFFECT_FIREWORKS.ANI", 0);
		}
		
		if( aniFireWorks != null )
		{
			// Plays once, then deactivates itself.
			aniFireWorks.SetMaxLoopCnt(1);
			aniFireWorks.SetPlayEnd_InActivate();
		}
			
		
		BF2TableElementEquip	tableElement		=	BF2Table.shared.GetElement_EQUIP(id);
		// The icon is created only if the item id has an equip table entry with item info.
		if( tableElement != null && tableElement.ItemInfo != null )
		{
			sprStrengthenResultImage			=	SpritePlay.CreateSpritePlay(tableElement.ItemInfo.IconPath,				tableElement.ItemInfo.IconIndex);
			sprStrengthenResultImage.SetPosition(0, -74);
			sprStrengthenResultImage.SetScale(1.2f);
		}
		
		txtStrengthenResultNumber			=	SETextMesh_Play.CreateTextMeshPlay(405020090);
		txtStrengthenResultNumber.SetPosition(50, -34);
		txtStrengthenResultNumber.SetScale(1.25f);
		txtStrengthenResultNumber.SetRightCenterAlignment();
		// Both texts take the level-up count as the first format argument of their table strings.
		txtStrengthenResultNumber.textMesh.SetAppendFormatInTable(0, new object[]{count});
		
		txtSuccessFishingPoleMessage		=	SETextMesh_Play.CreateTextMeshPlay(405020040);
		txtSuccessFishingPoleMessage.textMesh.SetAppendFormatInTable(0, new object[]{count});
		txtSuccessFishingPoleMessage.SetPosition(0, 56);
		txtSuccessFishingPoleMessage.SetCenterAlignment();
		
		sprBtnOK				=	SpritePlay.CreateSpritePlay(BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", 3);
		sprBtnOK.SetPosition(0, 160);
		sprBtnOK.SetScale(0.6f);
		
		SETextMesh_Play			sprBtnText		=	SETextMesh_Play.CreateTextMeshPlay(sprBtnOK, 401010010);
		sprBtnText.SetCenterAlignment();
		

		AttachToLayout();
	}
	public void		PlayEndDelegate			(PlayObjectBase obj)
	{
		if( obj == aniBaseDialogPlay )
		{
			// End of the opening clip: plays a sound, switches to clip 4 and marks the popup as
			// open, so the OK button starts responding.
			if( aniBaseDialogPlay.CurrAniIdx == 3 )
			{
				SESoundManager.shared.PlayClip(enSoundType.ETC, 2);
				aniBaseDialogPlay.SetAnimation(4);
				aniBaseDialogPlay.bEndAnimation	=	false;
				aniBaseDialogPlay.SetMaxLoopCnt(0);
				bPopupOpenOK	=	true;
			}else if( aniBaseDialogPlay.CurrAniIdx == 5 )
			{
				EndProcessCall();
			}
		}
	}
	void		EndProcessCall			()
	{
		if( deleClickExit != null )
		{
			deleClickExit();
		}
		// Destroying the object triggers OnDestroy, which frees the panel and removes the touch
		// handler.
		Destroy(gameObject);
	}
	/// <summary>
	/// Places the cut-scene sprites, result visuals and OK button in the dialog animation's object
	/// manager, then updates the animation tree again.
	/// </summary>
	void		AttachToLayout			()
	{
		if( sprAngler != null )
		{
			aniBaseDialogPlay.playObjectManager.InsertToLast(sprAngler);
		}
		
		if( sprAssistant != null )
		{
			aniBaseDialogPlay.playObjectManager.InsertToLast(sprAssistant);
		}
		
		aniBaseDialogPlay.playObjectManager.InsertToLast(sprStrengthenResultImage);
		aniBaseDialogPlay.playObjectManager.InsertToLast(txtStrengthenResultNumber);
		aniBaseDialogPlay.playObjectManager.InsertToLast(aniFireWorks);
		aniBaseDialogPlay.playObjectManager.InsertToLast(sprBtnOK);
		aniBaseDialogPlay.playObjectManager.InsertToLast(txtSuccessFishingPoleMessage);

		aniBaseDialogPlay.UpdateAnimationRecursively();
	}
	
	public bool		touchBegin				(Vector2 vLTPos, BF2Touch touch)
	{
		// Ignored until the opening clip has finished; a hit on the OK button starts closing clip
		// 5.
		if( bPopupOpenOK &&  sprBtnOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) )
		{
			aniBaseDialogPlay.SetAnimation(5);
			BF2Sound.PlayButtonPush();
		}
		// Returns true for every touch, whether or not OK was hit.
		return true;
	}
	
	
	void			Awake                   ()
	{
		shared	=	this;
		
		// Registered under key -59998; OnDestroy removes it with the same key.
		InputControl.shared.ADD_DelegateMethod	(touchBegin, null, null, -59998);
	}
	
	void		OnDestroy					()
	{		
		// During application quit, all cleanup, including clearing shared, is skipped.
		if( BF2Global.bOnApplicationQuit )
		{
			return;
		}
		
		shared		=	null;

		if( playObjectRootPanel != null )
		{
			playObjectRootPanel.Destroy();
			playObjectRootPanel		=	null;
		}
		
		InputControl.shared.DEL_DelegateMethod	(-59998);
	}
}

/*
 * Plays the shark intro animation for the shark minigame and then hands over to the shark attack
 * screens. Its custom events drive three speech bubbles. Awake creates the animation hidden and
 * registers touch handlers, and Show makes it visible and hooks the end and event delegates. Each
 * clip end moves the animation on through clips 0, 1 and 2. After clip 2 the animation is
 * destroyed and the attack starts, behind a confirm dialog on the first try. Holding a touch
 * fast-forwards the animation.
 */
using UnityEngine;

public class StageMinigameSharkTalk : MonoBehaviour
{
	public static StageMinigameSharkTalk shared = null;
	
	AnimationPlay aniShark = null;
	
	void Awake()
	{
		shared = this;
		
		// Created hidden at screen center on layer B2; it stays inactive until Show is called.
		aniShark = AnimationPlay.CreateAnimationPlay(
				BF2FilePath.MINIGAME + "MINI_SHARK.ANI");
		aniShark.gameObject.SetActive(false);
		aniShark.SetPosition(BF2Screen.center);
		
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, aniShark);
		
		
		// Only the begin and end handlers are registered; OnDestroy removes them by the same layer
		// id.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, TouchEnd, (int)enINPUT_LAYER.MINIGAME_SHARK_TALK);
	}
	
	/// <summary>
	/// True between TouchBegin and TouchEnd; FixedUpdate uses it to fast-forward.
	/// </summary>
	bool bTouched = false;
	
	/// <summary>
	/// Rejects touches before Show activates the animation and after it is destroyed; an accepted
	/// touch also plays one extra frame at once.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(aniShark == null)
			return false;
		
		if(aniShark.gameObject.activeSelf == false)
			return false;
		
		bTouched = true;
		
		aniShark.FixedPlay();
		
		return true;
	}
	
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		bTouched = false;
	}
	
	/// <summary>
	/// Each clip plays once, then the next clip is set with its end flag cleared and a loop count
	/// of 1.
	/// </summary>
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		if(aniShark.CurrAniIdx == 0)
		{
			aniShark.SetAnimation(1);
			aniShark.bEndAnimation = false;
			aniShark.SetMaxLoopCnt(1);
		}
		else if(aniShark.CurrAniIdx == 1)
		{
			aniShark.SetAnimation(2);
			aniShark.bEndAnimation = false;
			aniShark.SetMaxLoopCnt(1);
		}
		else if(aniShark.CurrAniIdx == 2)
		{
			// After the last clip, the animation is destroyed and aniShark cleared, which stops
			// FixedUpdate and touch handling. A stage never played before (timeLastPlay ticks 0)
			// asks for confirmation first.
			aniShark.Destroy();
			aniShark = null;
			
			// 처음 도전인 경우 입장 안내
			if(UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID).timeLastPlay.Ticks == 0)
				GUIGlobalDialog.Create_Confirm(GoSharkAttack).Show(409060090);
			else
				GoSharkAttack();
		}
	}
	
	// 상어 낚시 모드로 진입
	bool GoSharkAttack()
	{
		// Shows both the attack and stamina screens; it is also passed as the dialog's confirm
		// callback.
		GUIStageMinigameSharkAttack.shared.Show();
		GUIStageMinigameSharkStamina.shared.Show();
		
		return true;
	}
	
	GUIGlobalSpeech speech1 = new GUIGlobalSpeech();
	GUIGlobalSpeech speech2 = new GUIGlobalSpeech();
	GUIGlobalSpeech speech3 = new GUIGlobalSpeech();
	
	/// <summary>
	/// Must run after Awake; the animation then starts from its current clip, playing once.
	/// </summary>
	public void Show()
	{
		aniShark.gameObject.SetActive(true);
		aniShark.bEndAnimation = false;
		aniShark.SetMaxLoopCnt(1);
		aniShark.playEndDelegate = PlayEndDelegate;
		aniShark.eventOccurDelegate = EventOccurDelegate;
	}
	
	/// <summary>
	/// Custom event values 1–6 work in pairs. Odd values place speech1, speech2 or speech3 at a
	/// fixed position with a table text and scale it up, and the next even value hides it.
	/// </summary>
	public void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
		{
			AnimationEventCustum eventCustum = eventBase as AnimationEventCustum;
			
			if(eventCustum.custumData1 == 1) // 등장2
			{
				speech1.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN, 0.2f);
				speech1.SetPosition(new Vector2(700, 410));
				speech1.TextMeshPlay.SetTable(409030060);
				speech1.TextMeshPlay.SetAlignment(TextAlignment.Center);
				speech1.UpdateTRS();
				GUIStageCustum.shared.playObjectManager.InsertToLast(speech1.GetPanel());
				speech1.Show_ScaleUP(0.1f);
			}
			else if(eventCustum.custumData1 == 2) // 오른쪽으로 사라짐
			{
				speech1.Hide_ScaleDOWN(0.1f);
			}
			else if(eventCustum.custumData1 == 3)
			{
				speech2.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN, 0.2f);
				speech2.SetPosition(new Vector2(725, 355));
				speech2.TextMeshPlay.SetTable(409030070);
				speech2.TextMeshPlay.SetAlignment(TextAlignment.Center);
				speech2.UpdateTRS();
				GUIStageCustum.shared.playObjectManager.InsertToLast(speech2.GetPanel());
				speech2.Show_ScaleUP(0.1f);
			}
			else if(eventCustum.custumData1 == 4)
			{
				speech2.Hide_ScaleDOWN(0.1f);
			}
			else if(eventCustum.custumData1 == 5)
			{
				speech3.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.RIGHT_DOWN, 0.2f);
				speech3.SetPosition(new Vector2(770, 290));
				speech3.TextMeshPlay.SetTable(409030080);
				speech3.TextMeshPlay.SetAlignment(TextAlignment.Center);
				speech3.UpdateTRS();
				GUIStageCustum.shared.playObjectManager.InsertToLast(speech3.GetPanel());
				speech3.Show_ScaleUP(0.1f);
			}
			else if(eventCustum.custumData1 == 6)
			{
				speech3.Hide_ScaleDOWN(0.1f);
			}
		}
	}
	
	void FixedUpdate()
	{
		if(aniShark == null)
			return;
		
		if(bTouched && aniShark.gameObject.activeSelf)
		{
			// While a touch is held, plays five extra frames per fixed step on top of normal
			// playback.
			aniShark.FixedPlay();
			aniShark.FixedPlay();
			aniShark.FixedPlay();
			aniShark.FixedPlay();
			aniShark.FixedPlay();
		}
	}
	
	void OnDestroy()
	{
		// Skips cleanup while the app quits.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.MINIGAME_SHARK_TALK);
	}
}

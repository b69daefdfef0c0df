/*
 * Final assistant state that plays animation 17 once; when that playback ends, it releases the
 * animation player and destroys the assistant's GameObject immediately.
 */
using UnityEngine;

public class AssistantActionMoveOut : AssistantActionBase
{
	public AssistantActionMoveOut(ProAssistant proAssistant_) : base(proAssistant_)
	{
	}
	
	public override enASSISTANT_ACTION_STATE GetState() { return enASSISTANT_ACTION_STATE.MOVE_OUT; }

	public override void FixedUpdate()
	{
	}


	public override void StateOn(enASSISTANT_ACTION_STATE prevState)
	{
		proAssistant.animationPlay.SetAnimation(17);
		proAssistant.animationPlay.bEndAnimation = false;
		proAssistant.animationPlay.SetMaxLoopCnt(1);
	}

	public override void PlayEnd()
	{
		//현재 Action이 끝났으면, 객체를 없앤다.
		proAssistant.animationPlay.Destroy();
		// The reference is cleared before the GameObject goes, so the assistant keeps no handle to
		// the released player.
		proAssistant.animationPlay = null;
		MonoBehaviour.DestroyImmediate(proAssistant.gameObject);
	}

	public override void StateOff(enASSISTANT_ACTION_STATE newState)
	{

	}
}

using UnityEngine;

/// <summary>
/// The assistant walks in once (animation 18, the entry beside MoveOut's 17) and then stands.
/// </summary>
public class AssistantActionMoveIn : AssistantActionBase
{
	public AssistantActionMoveIn(ProAssistant proAssistant_) : base(proAssistant_)
	{
	}

	public override enASSISTANT_ACTION_STATE GetState() { return enASSISTANT_ACTION_STATE.MOVE_IN; }

	public override void StateOn(enASSISTANT_ACTION_STATE prevState)
	{
		proAssistant.animationPlay.SetAnimation(18);
		proAssistant.animationPlay.bEndAnimation = false;
		proAssistant.animationPlay.SetMaxLoopCnt(1);
	}

	public override void PlayEnd()
	{
		proAssistant.SetState(enASSISTANT_ACTION_STATE.STAND);
	}
}

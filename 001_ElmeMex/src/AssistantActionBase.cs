using UnityEngine;

/// <summary>
/// One state of the assistant. ProAssistant keeps one action per enASSISTANT_ACTION_STATE and hands
/// each frame, touch and animation event to the action of its current state. The base reacts to
/// nothing.
/// </summary>
public class AssistantActionBase
{
	protected internal ProAssistant proAssistant;

	public AssistantActionBase(ProAssistant proAssistant_)
	{
		proAssistant = proAssistant_;
	}

	public virtual enASSISTANT_ACTION_STATE GetState()
	{
		return (enASSISTANT_ACTION_STATE)0;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void PlayEnd()
	{
	}

	public virtual void EventOccur(AnimationEventBase eventBase)
	{
	}

	public virtual void FocusEnd()
	{
	}

	public virtual void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
	}

	public virtual void StateOn(enASSISTANT_ACTION_STATE prevState)
	{
	}

	public virtual void StateOff(enASSISTANT_ACTION_STATE newState)
	{
	}

	public virtual bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return false;
	}
}

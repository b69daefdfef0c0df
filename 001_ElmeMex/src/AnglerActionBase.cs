using UnityEngine;

/// <summary>
/// One state of the angler. ProAngler keeps one action per enANGLER_ACTION_STATE and hands each
/// frame, touch, shake, animation and focus event to the action of its current state. The base
/// reacts to nothing, which is the IDLE state.
/// </summary>
public class AnglerActionBase
{
	protected internal ProAngler proAngler;

	public AnglerActionBase(ProAngler proAngler_)
	{
		proAngler = proAngler_;
	}

	public virtual enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.IDLE;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void LateUpdate()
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

	public virtual void StateOn(enANGLER_ACTION_STATE prevState)
	{
	}

	public virtual void StateOff(enANGLER_ACTION_STATE newState)
	{
	}

	public virtual bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return false;
	}

	public virtual void FishingGutStateChange(enFISHING_GUT_STATE prevState, enFISHING_GUT_STATE newState)
	{
	}
}

/*
 * Empty virtual hooks for update, state on/off, touch and destroy steps; TouchBegin reports false
 * unless overridden.
 */
using UnityEngine;

public class ActionStepStateBase {

	public virtual void FixedUpdate()
	{

	}
	
	public virtual void StateOn()
	{
		
	}
	public virtual void StateOff()
	{
		
	}

	public virtual bool TouchBegin( Vector2 vLTPos , BF2Touch touch )
	{
		return false;
	}

	public virtual void OnDestroy()
	{

	}
}

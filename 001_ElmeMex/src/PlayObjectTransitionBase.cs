/*
 * Holds the state shared by all tweens on one PlayObjectBase. PlayObjectTransitionManager counts
 * down fDelay, then calls FixedUpdate each step until it returns false.
 */
using UnityEngine;

public class PlayObjectTransitionBase
{
	protected internal PlayObjectBase playObjectBase	= null;
	protected float fTime					= 0;
	protected int iTweenLevel				= 0;
	protected internal float fDelay			= 0;

	protected internal PlayObjectTransitionEndDelegate delegateEnd = null;
	protected SmoothSpeed smoothSpeed= new SmoothSpeed();

	public virtual bool FixedUpdate()
	{
		return false;
	}

	public void SetDelegate(PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		delegateEnd = delegateEnd_;
	}
}

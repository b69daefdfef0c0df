// Stands in for EZ GUI's EZTransition: a panel transition that runs for a short while, calling its
// start delegates when it starts and its end delegates when it ends. It moves nothing.
using System.Collections.Generic;

public class EZTransition
{
	public delegate void OnTransitionStartDelegate(EZTransition transition);
	public delegate void OnTransitionEndDelegate(EZTransition transition);

	private const float fDuration = 0.3f;

	private readonly List<OnTransitionStartDelegate> listStart = new List<OnTransitionStartDelegate>();
	private readonly List<OnTransitionEndDelegate> listEnd = new List<OnTransitionEndDelegate>();
	private float fLeft = -1f;

	public void AddTransitionStartDelegate(OnTransitionStartDelegate del)
	{
		listStart.Add(del);
	}

	public void AddTransitionEndDelegate(OnTransitionEndDelegate del)
	{
		listEnd.Add(del);
	}

	internal bool IsRunning
	{
		get { return fLeft >= 0f; }
	}

	internal void Start()
	{
		fLeft = fDuration;
		foreach (OnTransitionStartDelegate del in listStart.ToArray())
		{
			del(this);
		}
	}

	internal void Advance(float fDelta)
	{
		if (fLeft < 0f)
		{
			return;
		}
		fLeft -= fDelta;
		if (fLeft < 0f)
		{
			End();
		}
	}

	internal void End()
	{
		fLeft = -1f;
		foreach (OnTransitionEndDelegate del in listEnd.ToArray())
		{
			del(this);
		}
	}
}

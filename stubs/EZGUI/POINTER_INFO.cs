// Stands in for EZ GUI's POINTER_INFO: one pointer's state as the UIManager polls it each frame.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		DRAG
	}

	public int actionID;
	public INPUT_EVENT evt;
	public bool active;
	public bool isTap;
	public Vector3 devicePos;
	public Vector3 origPos;
	public Vector3 inputDelta;
	public Ray ray;
	public Ray prevRay;

	// Starts a new action; the position is kept.
	public void Reset(int actionID_)
	{
		actionID = actionID_;
		evt = INPUT_EVENT.NO_CHANGE;
		active = false;
		isTap = false;
		inputDelta = Vector3.zero;
	}

	public void Reuse(POINTER_INFO other)
	{
		this = other;
	}
}

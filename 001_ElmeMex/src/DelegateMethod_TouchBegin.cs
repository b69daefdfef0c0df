using UnityEngine;

/// <summary>
/// Touch-began handler with the top-left based position. Returning true takes the finger.
/// </summary>
public delegate bool DelegateMethod_TouchBegin(Vector2 vLTPos, BF2Touch touch);

/// <summary>
/// A back-button handler, identified by its layer index.
/// </summary>
public class DelegateMethod__BackPressed
{
	public DelegateMethod_BackPressed deleBackPressed;
	public int iLayerIndex;
}

/// <summary>
/// One touch-handler registration. iLayerIndex both sets the dispatch order and is the key used to
/// remove it.
/// </summary>
public class DelegateMethod
{
	public DelegateMethod_TouchBegin deleTouchBegin;
	public DelegateMethod_TouchMove deleTouchMove;
	public DelegateMethod_TouchEnd deleTouchEnd;
	public int iLayerIndex;
	public bool bLayerActive;
	public bool bMultiTouch;
}

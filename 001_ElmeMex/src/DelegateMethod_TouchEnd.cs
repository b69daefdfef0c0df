using UnityEngine;

/// <summary>
/// Touch-ended handler with the top-left based position.
/// </summary>
public delegate void DelegateMethod_TouchEnd(Vector2 vLTPos, BF2Touch touch);

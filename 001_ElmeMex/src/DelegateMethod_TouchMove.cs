using UnityEngine;

/// <summary>
/// Touch-moved handler with the top-left based position.
/// </summary>
public delegate void DelegateMethod_TouchMove(Vector2 vLTPos, BF2Touch touch);

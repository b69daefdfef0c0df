/// <summary>
/// Called when a play object finishes a loop of its animation or a focus move.
/// </summary>
public delegate void PlayEndDelegate(PlayObjectBase obj);

/// <summary>
/// Called once when a transition of the given kind reaches its target.
/// </summary>
public delegate void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION type, PlayObjectBase obj);

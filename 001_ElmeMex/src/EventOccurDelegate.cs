/// <summary>
/// Called when an animation reaches a frame that carries an event.
/// </summary>
public delegate void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase);

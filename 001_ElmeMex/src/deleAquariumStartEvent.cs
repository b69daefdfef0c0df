/// <summary>
/// One queued aquarium start event; the event object passes its own value (none, an int or a string).
/// </summary>
public delegate void deleAquariumStartEvent(params object[] objs);

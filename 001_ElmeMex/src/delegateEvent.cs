/// <summary>
/// Called once when the event it was set for happens.
/// </summary>
public delegate void delegateEvent();

/// <summary>
/// Called when a button, speech or screen it was handed to is done.
/// </summary>
public delegate void delegateClickButton();

/// <summary>
/// Called when the typed text is refused.
/// </summary>
public delegate void DelegateMethod_InvalidInput();

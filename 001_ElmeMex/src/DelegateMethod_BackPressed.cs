/// <summary>
/// Back key handler. Returning true stops the key from reaching later handlers.
/// </summary>
public delegate bool DelegateMethod_BackPressed();

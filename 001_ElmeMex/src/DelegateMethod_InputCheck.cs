/// <summary>
/// Checks the typed text; 0 accepts it, any other code rejects it.
/// </summary>
public delegate int DelegateMethod_InputCheck(string text);

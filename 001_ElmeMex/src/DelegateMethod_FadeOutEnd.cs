/// <summary>
/// Called when a fade-out ends.
/// </summary>
public delegate void DelegateMethod_FadeOutEnd();

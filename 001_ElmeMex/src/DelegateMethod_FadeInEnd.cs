/// <summary>
/// Called when a fade-in ends.
/// </summary>
public delegate void DelegateMethod_FadeInEnd();

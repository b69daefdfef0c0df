/// <summary>
/// Reports the keyboard's state change together with its text.
/// </summary>
public delegate void DelegateMethod_GlobalInput(enGLOBAL_INPUT_STATE state, string text);

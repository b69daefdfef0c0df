/// <summary>
/// Called when the global dialog has finished hiding.
/// </summary>
public delegate void DelegateMethod_GLOBAL_DIALOG_HIDE_END();

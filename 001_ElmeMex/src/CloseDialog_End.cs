/// <summary>
/// Called once a dialog has finished closing.
/// </summary>
public delegate void CloseDialog_End();

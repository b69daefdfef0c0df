/// <summary>
/// Reports the text being typed and the caret position (-1 when unknown).
/// </summary>
public delegate void DelegateMethod_CurrentText(string text, int caretPos);

/// <summary>
/// Dialog button handler. Returning true closes the dialog.
/// </summary>
public delegate bool DelegateMethod_Dialog_Btn();

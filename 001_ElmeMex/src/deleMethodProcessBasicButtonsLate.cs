/// <summary>
/// Buttons outside a scroll list, checked after the list declined the touch.
/// </summary>
public delegate void deleMethodProcessBasicButtonsLate(BF2Touch touch);

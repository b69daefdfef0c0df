/// <summary>
/// Buttons outside a scroll list; returning true takes the touch before the list sees it.
/// </summary>
public delegate bool deleMethodProcessBasicButtons(BF2Touch touch);

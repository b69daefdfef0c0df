/// <summary>
/// Called for a tap on the buttons inside a scroll list.
/// </summary>
public delegate void deleMethodProcessScrollInButtons(BF2Touch touch);

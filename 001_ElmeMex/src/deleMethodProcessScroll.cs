/// <summary>
/// Called for a touch that ends inside a scroll list.
/// </summary>
public delegate void deleMethodProcessScroll(BF2Touch touch);

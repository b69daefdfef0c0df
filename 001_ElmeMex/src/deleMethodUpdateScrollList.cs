/// <summary>
/// Called after a scroll list was refreshed.
/// </summary>
public delegate void deleMethodUpdateScrollList();

/// <summary>
/// Called when a requested process has finished.
/// </summary>
public delegate void deleProcessEnd();

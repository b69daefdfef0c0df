/// <summary>
/// Kind of an achievement: its table id's third digit minus one. No kind is named.
/// </summary>
public enum enACHIEVEMENT_KIND
{
}

/// <summary>
/// Pairs an unsigned id with a signed count for one reward entry.
/// </summary>
public struct stRewardItem
{
    public uint id;
    public int count;
}

/// <summary>
/// One fish that can bite in a cell, with its weight in the bite draw. The second weight applies
/// when the player fishes at the map's active water depth.
/// </summary>
public class BF2CellFish
{
	public uint		fishID;
	public float	fProbability;
	public float	fProbability_WaterDepth;

	/// <summary>
	/// Layout: the fish UIID as UInt32, then the two weights as floats.
	/// </summary>
	public void Load(SEBinaryReader br)
	{
		fishID					= br.ReadUInt32();
		fProbability			= br.ReadSingle();
		fProbability_WaterDepth	= br.ReadSingle();
	}
}

/// <summary>
/// Game data of one map: the fishing cell grid.
/// </summary>
public class BF2Stage_GameData
{
	BF2Stage_Cell cell = new BF2Stage_Cell();

	public void Load(SEBinaryReader br)
	{
		cell.Load(br);
	}

	public BF2Stage_Cell GetCell()
	{
		return cell;
	}
}

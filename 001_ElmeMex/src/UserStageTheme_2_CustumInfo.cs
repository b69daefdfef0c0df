/*
 * Two stage flags for theme 2, written and read back as two booleans in the same fixed order.
 */
using System.IO;

public class UserStageTheme_2_CustumInfo
{
	public bool bStage5 = false;
	public bool bStage6 = false;

	public void Save(BinaryWriter binaryWrite)
	{
		binaryWrite.Write(bStage5);
		binaryWrite.Write(bStage6);
	}
	
	public void Load(SEBinaryReader binaryReader)
	{
		bStage5 = binaryReader.ReadBoolean();
		bStage6 = binaryReader.ReadBoolean();
	}
}

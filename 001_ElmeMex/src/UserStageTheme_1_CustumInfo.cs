/*
 * Two opening flags for theme 1 areas, saved and loaded as two booleans in the same order.
 */
using System.IO;

public class UserStageTheme_1_CustumInfo
{
	public bool bBlueHoleOpening = false; // 블루홀 섬
	public bool bAL_Opening = false; // 아틀란티스

	public void Save(BinaryWriter binaryWrite)
	{
		binaryWrite.Write(bBlueHoleOpening);
		binaryWrite.Write(bAL_Opening);
	}
	
	public void Load(SEBinaryReader binaryReader)
	{
		bBlueHoleOpening = binaryReader.ReadBoolean();
		bAL_Opening = binaryReader.ReadBoolean();
	}
}

using System.Collections.Generic;

/// <summary>
/// The background music list of one map. BF2Stage plays the first entry.
/// </summary>
public class BF2Stage_BGM
{
	public class BGMInfo
	{
		public string FileName = string.Empty;
	}

	List<BGMInfo> listBGMInfo = new List<BGMInfo>();

	/// <summary>
	/// Layout: an Int32 count, then one length-prefixed file name per entry.
	/// </summary>
	public void Load(SEBinaryReader br)
	{
		int count = br.ReadInt32();
		for(int i = 0; i < count; i++)
		{
			BGMInfo info = new BGMInfo();
			info.FileName = br.ReadBinaryString();
			listBGMInfo.Add(info);
		}
	}

	public int GetBGMInfoCount()
	{
		return listBGMInfo.Count;
	}

	public BGMInfo GetBGMInfo(int index)
	{
		return listBGMInfo[index];
	}
}

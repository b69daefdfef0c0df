using System.Collections.Generic;

/// <summary>
/// One layer of an animation: a named object drawn from library entry libIdx, moved by keys
/// sorted by frame.
/// </summary>
public class AniTrack
{
	public string name = "";
	public int libIdx;
	public List<AniKey> listKey = new List<AniKey>();

	public int GetKeyCnt()
	{
		return listKey.Count;
	}

	/// <summary>
	/// Out-of-range indexes return null.
	/// </summary>
	public AniKey GetKey(int idx)
	{
		if(idx < 0 || idx >= listKey.Count)
			return null;
		return listKey[idx];
	}
}

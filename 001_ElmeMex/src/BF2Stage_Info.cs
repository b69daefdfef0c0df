using UnityEngine;

/// <summary>
/// Header of a stage file, read before its maps: the stage name and the design size of its maps.
/// </summary>
public class BF2Stage_Info
{
	protected internal string	strName = string.Empty;
	protected internal float	fWidth;
	protected internal float	fHeight;

	/// <summary>
	/// Layout: a length-prefixed name, then the width and the height as floats.
	/// </summary>
	public void Load(SEBinaryReader br)
	{
		strName	= br.ReadBinaryString();
		fWidth	= br.ReadSingle();
		fHeight	= br.ReadSingle();
	}
}

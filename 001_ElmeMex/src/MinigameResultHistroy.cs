/*
 * Holds one minigame result and writes it as binary in a fixed field order. Load reads the same
 * order, and reads coin only when the data version is 14 or higher.
 */
using System.IO;

public class MinigameResultHistroy
{
	public uint minigameID = 0;
	public uint score = 0;
	public uint coin = 0;
	public ulong playedTimeTicksUTC = 0;
	public int[] treasureBox = new int[3];

	public void Save(BinaryWriter bw)
	{
		bw.Write(minigameID);
		bw.Write(score);
		bw.Write(coin);
		bw.Write(treasureBox.Length);
		for (int i=0; i < treasureBox.Length; i++)
		{
			bw.Write(treasureBox[i]);
		}
		bw.Write(playedTimeTicksUTC);
	}
	
	public void Load(SEBinaryReader br)
	{
		minigameID = br.ReadUInt32();
		score = br.ReadUInt32();
		if (14 <= br.CurrentVersion)
			coin = br.ReadUInt32();
		
		// Box entries beyond the three slots are still read and discarded, so the stream stays
		// aligned for playedTimeTicksUTC.
		int tempBoxSize = br.ReadInt32();
		
		for (int i = 0; i < tempBoxSize; i++)
		{
			if (i < treasureBox.Length)
				treasureBox[i] = br.ReadInt32();
			else
				br.ReadInt32();
		}

		playedTimeTicksUTC = br.ReadUInt64();
	}
}

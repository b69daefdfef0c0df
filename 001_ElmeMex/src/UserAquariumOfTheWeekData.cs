/*
 * Holds one aquarium-of-the-week ranking row and moves it to and from a binary stream. Load reads
 * a layout that depends on the version, while Write always emits the newest layout, so a row
 * loaded from an older version is upgraded when written back.
 */
using System.IO;
using ElmeMex.Game.BigFish2;

public class UserAquariumOfTheWeekData
{
	public UserAquariumOfTheWeekData()
	{
		// Fills every serialized field with fixed values, so Write has a non-null name before Set
		// or Load is called; userSN and userID are left unset.
		this.Set(1, 1, enNATIONAL_FLAG.USA, "elmeMex", 1, 1);
	}

	public UserAquariumOfTheWeekData(int rank_, int level_, enNATIONAL_FLAG nationalFlag_, string name_, int aquariumScore_, int charmScore_)
	{
		this.rank = rank_;
		this.level = level_;
		this.nationalFlag = nationalFlag_;
		this.name = name_;
		this.aquariumScore = aquariumScore_;
		this.charmScore = charmScore_;
	}

	public void Set(int rank_, int level_, enNATIONAL_FLAG nationalFlag_, string name_, int aquariumScore_, int charmScore_)
	{
		this.rank = rank_;
		this.level = level_;
		this.nationalFlag = nationalFlag_;
		this.name = name_;
		this.aquariumScore = aquariumScore_;
		this.charmScore = charmScore_;
	}

	public void Load(BinaryReader reader, int version)
	{
		this.rank = reader.ReadInt32();
		this.level = reader.ReadInt32();
		if (version >= 8)
		{
			this.nationalFlag = (enNATIONAL_FLAG)reader.ReadInt32();
		}
		this.name = reader.ReadString();
		this.aquariumScore = reader.ReadInt32();
		this.charmScore = reader.ReadInt32();
		// Versions up to 8 store one extra int after charmScore, which is read and discarded to
		// keep the stream aligned. Write omits it, so its output matches version 9 and later.
		if (version <= 8)
		{
			reader.ReadInt32();
		}
	}

	public void Write(BinaryWriter writer)
	{
		writer.Write(this.rank);
		writer.Write(this.level);
		writer.Write((int)this.nationalFlag);
		writer.Write(this.name);
		writer.Write(this.aquariumScore);
		writer.Write(this.charmScore);
	}

	public int rank;

	public uint userSN;

	public string userID;

	public int level;

	public enNATIONAL_FLAG nationalFlag;

	public string name;

	public int aquariumScore;

	public int charmScore;
}

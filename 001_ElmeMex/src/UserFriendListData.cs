/*
 * Stores a friend-list entry, built either from a live FriendInfo or from a versioned binary
 * record, and writes it back in the latest layout. Fields added in later versions (nationalFlag at
 * 6, facebookID at 7, rank and charmScore at 8) keep their defaults when an older version is
 * loaded.
 */
using System.IO;
using ElmeMex.Game.BigFish2;

public class UserFriendListData
{
	public UserFriendListData()
	{
	}

	public UserFriendListData(FriendInfo friendInfo)
	{
		this.rank = 0;
		// The friend's level is stored one lower and clamped at 0; for example m_level 5 gives 4,
		// and m_level 1 or 0 gives 0.
		this.level = friendInfo.FriendUserInfo.m_level - 1;
		if (this.level <= 0)
		{
			this.level = 0;
		}
		this.nationalFlag = (enNATIONAL_FLAG)friendInfo.FriendUserInfo.m_countryCode;
		this.name = friendInfo.FriendUserInfo.m_nickname;
		this.singleScore = (int)friendInfo.FriendUserInfo.m_pointSingle;
		this.multiScore = (int)friendInfo.FriendUserInfo.m_pointMulti;
		this.aquariumScore = (int)friendInfo.FriendUserInfo.m_pointAqua;
		this.charmScore = 0;
		this.bOnlineState = friendInfo.IsOnline;
		// A null m_userID leaves facebookID at string.Empty.
		if (friendInfo.FriendUserInfo.m_userID != null)
		{
			this.facebookID = friendInfo.FriendUserInfo.m_userID;
		}
		this.userSN = friendInfo.FriendUserInfo.m_userSN;
	}

	public void Load(BinaryReader reader, int version)
	{
		if (version >= 8)
		{
			this.rank = reader.ReadInt32();
		}
		this.level = reader.ReadInt32();
		if (version >= 6)
		{
			this.nationalFlag = (enNATIONAL_FLAG)reader.ReadInt32();
		}
		this.name = reader.ReadString();
		this.singleScore = reader.ReadInt32();
		this.multiScore = reader.ReadInt32();
		this.aquariumScore = reader.ReadInt32();
		this.bOnlineState = reader.ReadBoolean();
		// The stored flag is read only to advance the stream, so every loaded entry starts
		// offline.
		this.bOnlineState = false;
		if (version >= 7)
		{
			this.facebookID = reader.ReadString();
		}
		if (version >= 8)
		{
			this.charmScore = reader.ReadInt32();
			// Version 8 carries one extra int that is skipped here, and Write never emits it.
			if (version == 8)
			{
				reader.ReadInt32();
			}
		}
	}

	public void Write(BinaryWriter writer)
	{
		writer.Write(this.rank);
		writer.Write(this.level);
		writer.Write((int)this.nationalFlag);
		writer.Write(this.name);
		writer.Write(this.singleScore);
		writer.Write(this.multiScore);
		writer.Write(this.aquariumScore);
		writer.Write(this.bOnlineState);
		writer.Write(this.facebookID);
		writer.Write(this.charmScore);
	}

	public int rank;

	public int level;

	public enNATIONAL_FLAG nationalFlag;

	public string name;

	public uint userSN;

	public int singleScore;

	public int multiScore;

	public int aquariumScore;

	public int charmScore;

	public bool bOnlineState;

	public string facebookID = string.Empty;
}

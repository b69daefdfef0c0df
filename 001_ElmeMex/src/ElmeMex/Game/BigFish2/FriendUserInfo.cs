using System.Collections.Generic;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// What a friend list shows of a user. m_level is one above the level the game shows.
	/// </summary>
	public class FriendUserInfo
	{
		public uint m_userSN;
		public string m_userID;
		public string m_nickname;
		public byte m_level;
		public ushort m_countryCode;
		public ulong m_pointSingle;
		public ulong m_pointMulti;
		public ulong m_pointAqua;
		public Dictionary<uint, PointMap> m_mapPoints = new Dictionary<uint, PointMap>();

		public uint UserSN { get { return m_userSN; } }
	}
}

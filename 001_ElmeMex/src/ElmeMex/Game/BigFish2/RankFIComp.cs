using System.Collections.Generic;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Orders friends by their Point1 on one map, highest first; a friend without points on the map
	/// counts 0, and equal points keep the lower user SN first.
	/// </summary>
	public class RankFIComp : IComparer<FriendInfo>
	{
		uint m_mapCode;

		public RankFIComp(uint mapCode)
		{
			m_mapCode = mapCode;
		}

		public int Compare(FriendInfo a, FriendInfo b)
		{
			int byPoint = Point(b).CompareTo(Point(a));
			return byPoint != 0 ? byPoint : a.FriendUserInfo.m_userSN.CompareTo(b.FriendUserInfo.m_userSN);
		}

		uint Point(FriendInfo friend)
		{
			PointMap points;
			return friend.FriendUserInfo.m_mapPoints.TryGetValue(m_mapCode, out points) ? points.Point1 : 0;
		}
	}
}

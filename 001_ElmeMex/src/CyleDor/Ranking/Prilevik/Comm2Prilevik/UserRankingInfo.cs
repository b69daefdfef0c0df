using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Ranking.Prilevik.Comm2Prilevik
{
	/// <summary>
	/// One ranking row: the rank mode, the user, the rank (1 is first, 0 unranked), the user's
	/// nickname and ID (m_param1), and the score with its second part (m_scoreParam, included in
	/// m_score).
	/// </summary>
	public class UserRankingInfo
	{
		public byte m_rankMode;
		public uint m_userSN;
		public uint m_ranking;
		public string m_nickname;
		public string m_param1;
		public uint m_score;
		public uint m_scoreParam;

		internal static UserRankingInfo Decode(ISmartStream s)
		{
			return new UserRankingInfo() { m_rankMode = s.Decode1(), m_userSN = s.Decode4(), m_ranking = s.Decode4(), m_nickname = s.DecodeStringFromUnicode(), m_param1 = s.DecodeStringFromAnsi(), m_score = s.Decode4(), m_scoreParam = s.Decode4() };
		}
	}
}

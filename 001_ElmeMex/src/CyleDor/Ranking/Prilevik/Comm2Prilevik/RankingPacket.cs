using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Ranking.Prilevik.Comm2Prilevik
{
	/// <summary>
	/// A ranking request and its answer. HELLO sends the client version. GET_TOP_RANKING sends the
	/// rank modes, the map code (0 outside stages) and how many rows to take of each;
	/// GET_USER_RANKING the mode, map code and users wanted; GET_RESET_RANKING the mode and row
	/// count of the ranking that starts over each week. Ranking answers carry the rows.
	/// </summary>
	class RankingPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte[]					m_rankModes;
		public uint						m_mapCode;
		public byte						m_count;
		public List<uint>				m_userSNs;
		public UserRankingInfo[]		m_infos;

		public RankingPacket(PACKET_CODE code)
		{
			m_code = (uint)code;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			switch ((PACKET_CODE)m_code)
			{
			case PACKET_CODE.HELLO:
				ossStream.Encode4(CONSTANT_VERSION);
				break;
			case PACKET_CODE.GET_TOP_RANKING:
				ossStream.Encode1((byte)m_rankModes.Length);
				foreach (byte mode in m_rankModes)
				{
					ossStream.Encode1(mode);
				}
				ossStream.Encode4(m_mapCode);
				ossStream.Encode1(m_count);
				break;
			case PACKET_CODE.GET_USER_RANKING:
				ossStream.Encode1(m_rankModes[0]);
				ossStream.Encode4(m_mapCode);
				ossStream.Encode2((ushort)m_userSNs.Count);
				foreach (uint userSN in m_userSNs)
				{
					ossStream.Encode4(userSN);
				}
				break;
			case PACKET_CODE.GET_RESET_RANKING:
				ossStream.Encode1(m_rankModes[0]);
				ossStream.Encode1(m_count);
				break;
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum = issStream.Decode2();
			m_resultCode = issStream.Decode4();
			if (m_code != (uint)PACKET_CODE.HELLO && m_resultCode == 0)
			{
				m_infos = new UserRankingInfo[issStream.Decode2()];
				for (int i = 0; i < m_infos.Length; ++i)
				{
					m_infos[i] = UserRankingInfo.Decode(issStream);
				}
			}
			return issStream.CheckSignature();
		}

		const int CONSTANT_VERSION = 1;
	}
}

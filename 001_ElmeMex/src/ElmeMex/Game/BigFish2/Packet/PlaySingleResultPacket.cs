using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Reports a stage play: mode, outcome, failure streak, star score, points and the fish caught
	/// (at most 255). On success the reply holds the stage's new record with its fish records, and
	/// the fish that went to an aquarium with the aquarium's number.
	/// </summary>
	class PlaySingleResultPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public uint						m_mapCode;
		public bool						m_isArcade;
		public bool						m_isClear;
		public bool						m_isFailed;
		public byte						m_cntFailStreak;
		public byte						m_score;
		public uint						m_singlePoint;
		public List<CaughtFishInMap>	m_fishes;
		public Stage					m_stage;
		public List<KeyValuePair<byte, CaughtFish>> m_keptFishes = new List<KeyValuePair<byte, CaughtFish>>();

		public PlaySingleResultPacket()
		{
			m_code						= (uint)PACKET_CODE.PLAY_SINGLE_RESULT;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode4(m_mapCode);
			ossStream.Encode1((byte)(m_isArcade ? 1 : 0));
			ossStream.Encode1((byte)(m_isClear ? 1 : 0));
			ossStream.Encode1((byte)(m_isFailed ? 1 : 0));
			ossStream.Encode1(m_cntFailStreak);
			ossStream.Encode1(m_score);
			ossStream.Encode4(m_singlePoint);
			ossStream.Encode1((byte)m_fishes.Count);
			foreach (CaughtFishInMap fish in m_fishes)
			{
				fish.Encode(ossStream);
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_stage					= new Stage() { MapCode = issStream.Decode4() };
				m_stage.Decode(issStream);
				m_stage.DecodeRepFishes(issStream);
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					byte aquaNum		= issStream.Decode1();
					m_keptFishes.Add(new KeyValuePair<byte, CaughtFish>(aquaNum, CaughtFish.Decode(issStream)));
				}
			}

			return issStream.CheckSignature();
		}
	}
}

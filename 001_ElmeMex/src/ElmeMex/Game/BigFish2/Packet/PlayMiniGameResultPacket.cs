using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Reports a mini-game play: its code, score, coins won and when it was played. On success the
	/// reply holds the mini-game's record.
	/// </summary>
	class PlayMiniGameResultPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_miniGameCode;
		public uint						m_score;
		public uint						m_coin;
		public ulong					m_playedTime;
		public MiniGame					m_miniGame;

		public PlayMiniGameResultPacket()
		{
			m_code						= (uint)PACKET_CODE.PLAY_MINIGAME_RESULT;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_miniGameCode);
			ossStream.Encode4(m_score);
			ossStream.Encode4(m_coin);
			ossStream.Encode8(m_playedTime);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_miniGame				= MiniGame.Decode(issStream);
			}

			return issStream.CheckSignature();
		}
	}
}

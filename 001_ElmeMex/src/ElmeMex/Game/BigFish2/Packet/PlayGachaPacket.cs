using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Plays the gacha machine with coins or with a gacha ticket; on success the reply holds the
	/// item won.
	/// </summary>
	class PlayGachaPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public bool						m_useCoin;
		public uint						m_itemCode;

		public PlayGachaPacket()
		{
			m_code						= (uint)PACKET_CODE.PLAY_GACHA;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1((byte)(m_useCoin ? 1 : 0));
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_itemCode				= issStream.Decode4();
			}

			return issStream.CheckSignature();
		}
	}
}

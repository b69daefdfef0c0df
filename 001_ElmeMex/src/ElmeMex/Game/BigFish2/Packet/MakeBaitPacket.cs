using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Turns an aquarium fish into bait; on success the reply holds the bait item and count.
	/// </summary>
	class MakeBaitPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public ulong					m_fishSN;
		public uint						m_itemCode;
		public byte						m_count;

		public MakeBaitPacket()
		{
			m_code						= (uint)PACKET_CODE.MAKE_BAIT;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
			ossStream.Encode8(m_fishSN);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_itemCode				= issStream.Decode4();
				m_count					= issStream.Decode1();
			}

			return issStream.CheckSignature();
		}
	}
}

using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Claims an item won in play (a treasure box); the reply echoes its code.
	/// </summary>
	class AcquireItemPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public uint						m_itemCode;

		public AcquireItemPacket()
		{
			m_code						= (uint)PACKET_CODE.ACQUIRE_ITEM;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode4(m_itemCode);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			m_itemCode					= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}

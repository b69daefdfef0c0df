using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the friend list; on success the reply holds it as a SimpleStream of FriendGroup.
	/// </summary>
	class GetFriendListPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte[]					m_friendGroup;

		public GetFriendListPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_FRIEND_LIST;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_friendGroup			= issStream.DecodeBuffer();
			}

			return issStream.CheckSignature();
		}
	}
}

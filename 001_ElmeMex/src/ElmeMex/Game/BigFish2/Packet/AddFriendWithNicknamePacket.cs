using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Adds the user with this nickname as a friend; on success the reply holds the new friend as a
	/// SimpleStream of FriendInfo.
	/// </summary>
	class AddFriendWithNicknamePacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public string					m_nickname;
		public byte[]					m_friendInfo;

		public AddFriendWithNicknamePacket()
		{
			m_code						= (uint)PACKET_CODE.ADD_FRIEND_WITH_NICKNAME;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.EncodeStringToUnicode(m_nickname);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_friendInfo			= issStream.DecodeBuffer();
			}

			return issStream.CheckSignature();
		}
	}
}

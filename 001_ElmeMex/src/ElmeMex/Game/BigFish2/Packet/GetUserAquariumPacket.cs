using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for another user's aquarium by nickname. On success the reply holds the owner, the
	/// aquarium with its contents and the numbers of all the owner's aquariums.
	/// </summary>
	class GetUserAquariumPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public string					m_nickname;
		public byte						m_aquaNum;
		public UserAquarium				m_userAquarium;
		public List<byte>				m_aquaNums = new List<byte>();

		public GetUserAquariumPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_USER_AQUARIUM;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.EncodeStringToUnicode(m_nickname);
			ossStream.Encode1(m_aquaNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_userAquarium			= new UserAquarium() { UserSN = issStream.Decode4(), UserID = issStream.DecodeStringFromAnsi(), Nickname = issStream.DecodeStringFromUnicode(), PointAqua = issStream.Decode8() };
				m_userAquarium.Aquarium	= new Aquarium() { AquaNum = issStream.Decode1(), Grade = issStream.Decode1() };
				m_userAquarium.Aquarium.DecodeDetail(issStream);
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					m_aquaNums.Add(issStream.Decode1());
				}
			}

			return issStream.CheckSignature();
		}
	}
}

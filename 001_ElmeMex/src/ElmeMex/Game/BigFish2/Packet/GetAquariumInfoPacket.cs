using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the user's aquariums (number and grade) and the aquarium items in stock (code and
	/// quantity). Each aquarium's contents come with GetAquariumDetailPacket.
	/// </summary>
	class GetAquariumInfoPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public List<Aquarium>			m_aquariums = new List<Aquarium>();
		public Dictionary<uint, ushort>	m_items = new Dictionary<uint, ushort>();

		public GetAquariumInfoPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_AQUARIUM_INFO;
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
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					m_aquariums.Add(new Aquarium() { AquaNum = issStream.Decode1(), Grade = issStream.Decode1() });
				}
				for (int i = issStream.Decode2(); i > 0; --i)
				{
					uint itemCode		= issStream.Decode4();
					m_items[itemCode]	= issStream.Decode2();
				}
			}

			return issStream.CheckSignature();
		}
	}
}

/*
 * Sends the aquarium number. The reply repeats it after the result code and, on success, adds a
 * grade byte and the aquarium's contents, read by Aquarium.DecodeDetail.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for one aquarium's items and fish. The reply echoes the aquarium number and grade.
	/// </summary>
	class GetAquariumDetailPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public Aquarium					m_aquarium;

		public GetAquariumDetailPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_AQUARIUM_DETAIL;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			// Read before the result check, so the number is echoed even on failure.
			m_aquaNum					= issStream.Decode1();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				// The grade byte must be consumed here, before DecodeDetail reads on from that
				// point.
				m_aquarium				= new Aquarium() { AquaNum = m_aquaNum, Grade = issStream.Decode1() };
				m_aquarium.DecodeDetail(issStream);
			}

			return issStream.CheckSignature();
		}
	}
}

/*
 * Sends the transaction number and the new two-byte country code. Reads back the transaction
 * number, result code and country code, then checks the signature.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// The reply echoes the country code the server now holds.
	/// </summary>
	class ChangeCountryCodePacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public ushort					m_countryCode;

		public ChangeCountryCodePacket()
		{
			m_code						= (uint)PACKET_CODE.CHANGE_COUNTRY_CODE;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode2(m_countryCode);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			// Read whatever the result code is, unlike replies whose data follows only on success.
			m_countryCode				= issStream.Decode2();

			return issStream.CheckSignature();
		}
	}
}

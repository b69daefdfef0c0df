/*
 * The request body is the transaction number, a two-byte ID count, then each ID as an ANSI string.
 * The reply holds only the transaction number and result code before the signature check.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Adds friends by account ID (a batch of at most 65535).
	/// </summary>
	class AddFriendsPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public List<string>				m_friendIDs;

		public AddFriendsPacket()
		{
			m_code						= (uint)PACKET_CODE.ADD_FRIENDS;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			// The list must not be null; its count is cast to ushort.
			ossStream.Encode2((ushort)m_friendIDs.Count);
			foreach (string id in m_friendIDs)
			{
				ossStream.EncodeStringToAnsi(id);
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}

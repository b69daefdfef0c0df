/*
 * Sends only the transaction number. On success the reply carries a one-byte count, at most 255,
 * of MiniGame records, stored in m_miniGameBox by mini-game code.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the user's mini-game records.
	/// </summary>
	class GetMiniGameInfoPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public MiniGameBox				m_miniGameBox = new MiniGameBox();

		public GetMiniGameInfoPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_MINIGAME_INFO;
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
					MiniGame miniGame	= MiniGame.Decode(issStream);
					// A code sent twice keeps its later record. The box exists from construction,
					// so a failure leaves it empty.
					m_miniGameBox.MiniGames[miniGame.MiniGameCode] = miniGame;
				}
			}

			return issStream.CheckSignature();
		}
	}
}

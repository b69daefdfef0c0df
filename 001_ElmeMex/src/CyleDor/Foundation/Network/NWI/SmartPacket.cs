namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// A packet of the game's wire protocol. Its frame is written by OSmartStream and read by
	/// ISmartStream: a four-byte length, the four-byte code, the body in DoEncoding order, and a
	/// one-byte signature that ISmartStream.CheckSignature verifies.
	/// </summary>
	public abstract class SmartPacket
	{
		public uint m_code;

		public abstract void DoEncoding(OSmartStream stream);

		public abstract bool DoDecoding(ISmartStream stream);

		/// <summary>
		/// The whole frame of this packet, ready to send.
		/// </summary>
		public byte[] Encode()
		{
			OSmartStream stream = new OSmartStream(m_code);
			DoEncoding(stream);
			return stream.ToFrame();
		}
	}
}

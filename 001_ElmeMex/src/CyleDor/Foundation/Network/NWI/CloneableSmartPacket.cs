using System;

namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// A request that is answered: the transaction number pairs the answer with the request, and a
	/// clone can be sent again.
	/// </summary>
	public abstract class CloneableSmartPacket : SmartPacket, ICloneable
	{
		public ushort m_transNum;

		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}
}

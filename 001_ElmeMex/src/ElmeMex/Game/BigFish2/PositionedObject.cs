using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// An item set in an aquarium. -1000 in both coordinates marks an item not placed yet.
	/// </summary>
	public class PositionedObject
	{
		public ulong SN { get; internal set; }
		public uint ItemCode { get; internal set; }
		public int PosX { get; internal set; }
		public int PosY { get; internal set; }
		public byte Scale { get; internal set; }
		public int LayerAndSeq { get; internal set; }

		internal static PositionedObject Decode(ISmartStream s)
		{
			return new PositionedObject() { SN = s.Decode8(), ItemCode = s.Decode4(), PosX = (int)s.Decode4(), PosY = (int)s.Decode4(), Scale = s.Decode1(), LayerAndSeq = (int)s.Decode4() };
		}
	}
}

using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A multiplayer item that took effect: the first slot is an item it cancelled (type 0 when
	/// none), the second the item played. A target of 0 means every player but the user of it.
	/// </summary>
	public class AppliedItemInfo
	{
		public byte FirstItemType { get; internal set; }
		public uint FirstItemUserSN { get; internal set; }
		public uint FirstTargetSN { get; internal set; }
		public int FirstTargetScoreDelta { get; internal set; }
		public byte SecondItemType { get; internal set; }
		public uint SecondItemUserSN { get; internal set; }
		public uint SecondTargetSN { get; internal set; }

		internal static AppliedItemInfo Decode(ISmartStream s)
		{
			return new AppliedItemInfo() { FirstItemType = s.Decode1(), FirstItemUserSN = s.Decode4(), FirstTargetSN = s.Decode4(), FirstTargetScoreDelta = (int)s.Decode4(), SecondItemType = s.Decode1(), SecondItemUserSN = s.Decode4(), SecondTargetSN = s.Decode4() };
		}
	}
}

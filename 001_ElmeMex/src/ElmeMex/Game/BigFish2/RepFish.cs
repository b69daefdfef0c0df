using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The record of one fish species in a stage: how many were caught and the largest.
	/// </summary>
	public class RepFish
	{
		public uint FishCode { get; internal set; }
		public uint Count { get; internal set; }
		public byte FishGradeMax { get; internal set; }
		public uint LengthMax { get; internal set; }
		public uint WeightMax { get; internal set; }

		internal static RepFish Decode(ISmartStream s)
		{
			return new RepFish() { FishCode = s.Decode4(), Count = s.Decode4(), FishGradeMax = s.Decode1(), LengthMax = s.Decode4(), WeightMax = s.Decode4() };
		}
	}
}

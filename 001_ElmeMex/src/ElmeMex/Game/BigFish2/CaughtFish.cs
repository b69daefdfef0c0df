using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A fish kept in an aquarium on the server. Weight and length are hundredths; the grade is
	/// one-based.
	/// </summary>
	public class CaughtFish
	{
		public ulong SN { get; internal set; }
		public uint FishCode { get; internal set; }
		public byte FishGrade { get; internal set; }
		public uint Length { get; internal set; }
		public uint Weight { get; internal set; }
		public uint RemainedLifeTime { get; internal set; }
		public byte CntEaten { get; internal set; }

		internal static CaughtFish Decode(ISmartStream s)
		{
			return new CaughtFish() { SN = s.Decode8(), FishCode = s.Decode4(), FishGrade = s.Decode1(), Length = s.Decode4(), Weight = s.Decode4(), RemainedLifeTime = s.Decode4(), CntEaten = s.Decode1() };
		}
	}
}

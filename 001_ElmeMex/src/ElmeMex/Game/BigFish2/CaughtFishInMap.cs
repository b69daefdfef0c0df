using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A fish caught on a stage, sent with PlaySingleResult. A fish not for selling goes to the
	/// aquarium.
	/// </summary>
	public class CaughtFishInMap
	{
		public uint FishCode;
		public byte FishGrade;
		public uint Length;
		public uint Weight;
		public bool IsForSelling;

		internal void Encode(OSmartStream s)
		{
			s.Encode4(FishCode);
			s.Encode1(FishGrade);
			s.Encode4(Length);
			s.Encode4(Weight);
			s.Encode1((byte)(IsForSelling ? 1 : 0));
		}
	}
}

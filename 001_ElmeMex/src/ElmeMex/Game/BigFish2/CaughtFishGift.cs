using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Food a visitor gave to one of the user's aquarium fish.
	/// </summary>
	public class CaughtFishGift
	{
		public ulong CFGiftSN { get; internal set; }
		public ulong CaughtFishSN { get; internal set; }
		public byte CntFood { get; internal set; }

		internal static CaughtFishGift Decode(ISmartStream s)
		{
			return new CaughtFishGift() { CFGiftSN = s.Decode8(), CaughtFishSN = s.Decode8(), CntFood = s.Decode1() };
		}
	}
}

using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// What one player won when a multiplayer game closed.
	/// </summary>
	public class MultiGameResult
	{
		public uint UserSN { get; internal set; }
		public uint RewardCoin { get; internal set; }
		public uint RewardMultiPoint { get; internal set; }
		public uint SumPerfectBonus { get; internal set; }

		internal static MultiGameResult Decode(ISmartStream s)
		{
			return new MultiGameResult() { UserSN = s.Decode4(), RewardCoin = s.Decode4(), RewardMultiPoint = s.Decode4(), SumPerfectBonus = s.Decode4() };
		}
	}
}

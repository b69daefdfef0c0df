using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A player in a multiplayer room. The room keeps one instance per player for as long as the
	/// player stays, so callers may compare instances.
	/// </summary>
	public class DeleUser
	{
		public uint UserSN { get; internal set; }
		public string Nickname { get; internal set; }
		public ushort CountryCode { get; internal set; }
		public uint MultiRank { get; internal set; }
		public uint Score { get; internal set; }
		public bool IsSignaled { get; internal set; }
		public bool IsReady { get; internal set; }
		public uint PlayedTotal { get; internal set; }
		public uint Win { get; internal set; }
		public uint Lose { get; internal set; }

		/// <summary>
		/// Reads everything after the user's SN.
		/// </summary>
		internal void Decode(ISmartStream s)
		{
			Nickname = s.DecodeStringFromUnicode();
			CountryCode = s.Decode2();
			MultiRank = s.Decode4();
			Score = s.Decode4();
			IsSignaled = s.Decode1() > 0;
			IsReady = s.Decode1() > 0;
			PlayedTotal = s.Decode4();
			Win = s.Decode4();
			Lose = s.Decode4();
		}
	}
}

using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The user's best score in one mini-game (codes 1 to 5) and when it was last played.
	/// </summary>
	public class MiniGame
	{
		public byte MiniGameCode { get; internal set; }
		public uint ScoreMax { get; internal set; }
		public DateTime LastPlayedDate { get; internal set; }

		internal static MiniGame Decode(ISmartStream s)
		{
			return new MiniGame() { MiniGameCode = s.Decode1(), ScoreMax = s.Decode4(), LastPlayedDate = Converter.GetDateTime(s.Decode8()) };
		}
	}
}

using System.Collections.Generic;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The user's mini-game records, by mini-game code.
	/// </summary>
	public class MiniGameBox
	{
		public Dictionary<byte, MiniGame> MiniGames { get; private set; }

		public MiniGameBox()
		{
			MiniGames = new Dictionary<byte, MiniGame>();
		}
	}
}

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The fish a player landed in a multiplayer game, sent with Room.PlayMultiEnd.
	/// </summary>
	public class CaughtFishInMulti
	{
		public uint FishCode;
		public byte FishGrade;
		public uint Length;
		public uint Weight;
	}
}

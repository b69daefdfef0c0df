namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// How an opponent's fishing attempt ended, with the opponent's score after it.
	/// </summary>
	public class MultiPlayResult
	{
		public bool IsFailed { get; internal set; }
		public uint Score { get; internal set; }
	}
}

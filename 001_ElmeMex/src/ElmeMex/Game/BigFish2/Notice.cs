namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A notice from the server, shown until the user reads it.
	/// </summary>
	public class Notice
	{
		public ulong NoticeSN { get; internal set; }
		public string Title { get; internal set; }
		public string Contents { get; internal set; }
	}
}

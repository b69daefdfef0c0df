namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Another user's aquarium as a visitor sees it.
	/// </summary>
	public class UserAquarium
	{
		public uint UserSN { get; internal set; }
		public string UserID { get; internal set; }
		public string Nickname { get; internal set; }
		public ulong PointAqua { get; internal set; }
		public Aquarium Aquarium { get; internal set; }
	}
}

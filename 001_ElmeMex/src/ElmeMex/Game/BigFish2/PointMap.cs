namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A friend's points on one map. For map code 1 (the aquarium) Point1 is the aquarium total
	/// and Point2 the charm part of it.
	/// </summary>
	public class PointMap
	{
		public uint Point1;
		public uint Point2;
	}
}

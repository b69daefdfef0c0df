namespace SPRITE_DATA
{
	/// <summary>
	/// Hit area of a sprite picture, around the picture's centre; colType is the id callers ask
	/// for.
	/// </summary>
	public class CollisionBox
	{
		public int colType;
		public float left;
		public float top;
		public float right;
		public float bottom;
	}
}

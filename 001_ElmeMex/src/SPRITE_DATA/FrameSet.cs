namespace SPRITE_DATA
{
	/// <summary>
	/// One frame of a sprite motion: picture sprIdx drawn with its centre at (moveX, moveY), shown
	/// for iDelay fixed steps.
	/// </summary>
	public class FrameSet
	{
		public int sprIdx;
		public float moveX;
		public float moveY;
		public int iDelay = 1;
	}
}

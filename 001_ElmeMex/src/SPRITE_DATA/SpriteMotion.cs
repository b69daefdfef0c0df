namespace SPRITE_DATA
{
	/// <summary>
	/// Frames a sprite plays in turn.
	/// </summary>
	public class SpriteMotion
	{
		public string name = "";
		public FrameSet[] frames = new FrameSet[0];
	}
}

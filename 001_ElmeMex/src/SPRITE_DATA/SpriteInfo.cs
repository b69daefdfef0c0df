namespace SPRITE_DATA
{
	/// <summary>
	/// One picture cut from a sprite file's texture: its UV rect (V measured from the top), its
	/// size in pixels and its collision boxes, given around the picture's centre.
	/// </summary>
	public class SpriteInfo
	{
		public int currentSprByTextureIdx;
		public float textureX_U;
		public float textureY_V;
		public float textureWidth_U;
		public float textureHeight_V;
		public float originWidth;
		public float originHeight;
		public float halfWidth;
		public float halfHeight;
		public CollisionBox[] collisionBox = new CollisionBox[0];
	}
}

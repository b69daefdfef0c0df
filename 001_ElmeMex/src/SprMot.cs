/// <summary>
/// Library entry of an animation file: a sprite file or another animation file its tracks draw.
/// </summary>
public class SprMot
{
	public string strPath;
	public SPRITE_DATA.SpriteData sprData;
	public AnimationData aniData;
}

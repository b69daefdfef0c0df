/// <summary>
/// The sprite and animation files an animation file draws from; tracks refer to them by index.
/// </summary>
public class AniLib
{
	public SprMot[] libSprMot = new SprMot[0];
}

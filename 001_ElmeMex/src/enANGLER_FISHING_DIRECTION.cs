/// <summary>
/// Side the angler pulls to. Compared as a sign with enSMART_FISH_DIRECTION: pulling against
/// the fish is -1 times its direction.
/// </summary>
public enum enANGLER_FISHING_DIRECTION
{
	LEFT = -1,
	CENTER = 0,
	RIGHT = 1,
}

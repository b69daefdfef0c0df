namespace ElmeMex.Game.BigFish2.PublicInterface.Message2
{
	/// <summary>
	/// Keeps this namespace, which a using line of the game names, in existence; the game uses
	/// none of its types.
	/// </summary>
	internal static class NamespacePlaceholder
	{
	}
}

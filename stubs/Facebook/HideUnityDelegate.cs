// Stands in for the Facebook SDK: called when the SDK covers or uncovers the game.
namespace Facebook
{
	public delegate void HideUnityDelegate(bool isGameShown);
}

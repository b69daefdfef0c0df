// Stands in for the engine's UnityEngine.UI namespace, which the game names in a using line but
// takes nothing from; this internal type only makes the namespace exist.
namespace UnityEngine.UI
{
	internal static class UINamespace
	{
	}
}

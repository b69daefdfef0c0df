// Stands in for the engine's KeyCode: the keys the game reads, with the engine's numbers.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		F11 = 292
	}
}

// Stands in for the engine's TouchScreenKeyboardType: the layout asked of the on-screen keyboard.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		EmailAddress = 7
	}
}

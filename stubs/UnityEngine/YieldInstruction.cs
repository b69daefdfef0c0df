// Stands in for the engine's YieldInstruction: the base of what a coroutine can yield to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}

// Stands in for the engine's AsyncOperation: a pending level load (or other request) that a coroutine
// can yield on; isDone turns true once EngineHost.Step has finished it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool bDone;

		public bool isDone { get { return bDone; } }
	}
}

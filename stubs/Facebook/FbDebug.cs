// Stands in for the Facebook SDK's FbDebug: writes the SDK's log lines to the engine log.
using UnityEngine;

namespace Facebook
{
	public static class FbDebug
	{
		public static void Log(string msg)
		{
			Debug.Log(msg);
		}
	}
}

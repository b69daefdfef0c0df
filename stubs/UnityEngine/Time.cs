// Stands in for the engine's Time: game time advanced by EngineHost.Step, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double dTime;
		internal static double dFixedTime;
		internal static bool bInFixed;
		static float fDelta;
		static int iFrame;

		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		public static float time { get { return (float)(bInFixed ? dFixedTime : dTime); } }
		public static float deltaTime { get { return bInFixed ? fixedDeltaTime : fDelta; } }
		public static int frameCount { get { return iFrame; } }

		// The engine caps one frame's game time at a third of a second.
		internal static void Advance(float fRealDelta)
		{
			iFrame++;
			fDelta = System.Math.Min(fRealDelta * timeScale, 1f / 3f);
			dTime += fDelta;
		}

		internal static void Reset()
		{
			dTime = dFixedTime = 0;
			bInFixed = false;
			fDelta = 0f;
			iFrame = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}

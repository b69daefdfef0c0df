// Stands in for the engine's Random: a seedable random source.
namespace UnityEngine
{
	public static class Random
	{
		static int iSeed = System.Environment.TickCount;
		static System.Random rand = new System.Random(iSeed);

		public static int seed
		{
			get { return iSeed; }
			set { iSeed = value; rand = new System.Random(value); }
		}

		// The int form excludes max (and returns min when max <= min); the float form includes both ends.
		public static int Range(int min, int max)
		{
			return max > min ? rand.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(rand.Next(0, 16777217) / 16777216.0);
		}
	}
}

// Stands in for the engine's Screen: the size the host set (EngineHost.SetScreen) and the display
// settings the game makes, held only.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int iWidth = 960;
		internal static int iHeight = 640;
		static ScreenOrientation eOrientation = ScreenOrientation.LandscapeLeft;

		public static int width { get { return iWidth; } }
		public static int height { get { return iHeight; } }

		// Reading gives the actual orientation, so AutoRotation keeps the last one.
		public static ScreenOrientation orientation
		{
			get { return eOrientation; }
			set
			{
				if (value != ScreenOrientation.AutoRotation)
					eOrientation = value;
			}
		}

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
	}
}

// Stands in for the engine's GUITexture: a screen-space image that holds its colour and inset; draws nothing.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}

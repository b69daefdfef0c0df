// Stands in for the engine's WebCamTexture: a texture fed by a device camera. This machine has no
// camera, so devices is empty and a texture made anyway stays blank.
namespace UnityEngine
{
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[0]; }
		}

		public WebCamTexture(string deviceName)
		{
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

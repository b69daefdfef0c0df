// Stands in for the engine's WebCamTexture: a texture fed by a device camera. The device is a plain
// stand-in with a back and a front camera, whose frames are blank (transparent black) at its size.
namespace UnityEngine
{
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices
		{
			get { return new[] { new WebCamDevice { name = "Back", isFrontFacing = false }, new WebCamDevice { name = "Front", isFrontFacing = true } }; }
		}

		public WebCamTexture(string deviceName)
		{
			iWidth = 640;
			iHeight = 480;
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

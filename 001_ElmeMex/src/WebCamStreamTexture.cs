using UnityEngine;

/// <summary>
/// Live picture of a device camera on a full-screen sprite (spr), through the engine's
/// WebCamTexture. Toggle switches to the next camera, front or back. With no camera on the device
/// the sprite stays blank.
/// </summary>
public class WebCamStreamTexture : MonoBehaviour
{
	public static WebCamStreamTexture shared = null;

	protected internal SpritePlay	spr				= null;

	WebCamTexture		webCamTexture	= null;
	int					iDeviceIndex	= 0;
	bool				bFront			= false;
	bool				bPlaying		= false;

	/// <summary>
	/// Awake sets shared during AddComponent, so the new instance is returned. Later calls return
	/// the existing one.
	/// </summary>
	public static WebCamStreamTexture Create()
	{
		if (shared == null)
		{
			GameObject obj = new GameObject("WebCamStreamTexture");
			obj.AddComponent<WebCamStreamTexture>();
		}
		return shared;
	}

	void Awake()
	{
		shared = this;

		spr = SpritePlay.CreateEntireImage();
		spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1));
		spr.SetPosition(BF2Global.ScreenW / 2f, BF2Global.ScreenH / 2f);
		spr.gameObject.SetActive(false);

		OpenDevice(0);
	}

	void OpenDevice(int iIndex)
	{
		WebCamDevice[] devices = WebCamTexture.devices;
		if (devices.Length == 0)
			return;

		iDeviceIndex = iIndex % devices.Length;
		bFront = devices[iDeviceIndex].isFrontFacing;
		webCamTexture = new WebCamTexture(devices[iDeviceIndex].name);
		spr.renderer.material.mainTexture = webCamTexture;
		// Flipped for the back camera, as AndroidCamTexture does.
		spr.bXFlip = !bFront;
	}

	public bool isFront()
	{
		return bFront;
	}

	public void Play()
	{
		if (webCamTexture != null)
			webCamTexture.Play();
		bPlaying = true;
	}

	public void Stop()
	{
		if (webCamTexture != null)
			webCamTexture.Stop();
		bPlaying = false;
	}

	public void Toggle()
	{
		if (webCamTexture == null)
			return;

		bool bWasPlaying = bPlaying;
		Stop();
		OpenDevice(iDeviceIndex + 1);
		if (bWasPlaying)
			Play();
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		Stop();
		shared = null;
	}
}

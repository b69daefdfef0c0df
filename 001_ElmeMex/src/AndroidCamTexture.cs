/*
 * Shows a live Android camera preview on a full-screen sprite. Awake fetches the Java camera
 * plugin's instance and builds a hidden sprite backed by a screen-sized RGB24 texture.
 * StartPreview hands that texture's native id to the plugin, and the plugin calls PostFeedDATA
 * back after putting JPEG bytes in its bytes_jpg field. Update raises a flag each frame, so at
 * most one callback per Update is decoded into the texture and callbacks arriving in between are
 * skipped. The static shared field holds the single instance: Awake sets it and OnDestroy clears
 * it.
 */
using UnityEngine;
using System;

public class AndroidCamTexture : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. Create can return it right after AddComponent because Unity runs Awake during
    /// AddComponent.
    /// </summary>
    public static AndroidCamTexture shared  = null;

    public AndroidJavaObject    cameraPlugin;
    private Texture2D           texture;

    /// <summary>
    /// Created in Awake and left inactive, so the preview shows only once a caller activates
    /// spr.gameObject.
    /// </summary>
    protected internal SpritePlay spr = null;
    /// <summary>
    /// Set by Update and consumed by PostFeedDATA, so camera callbacks are decoded at most once per
    /// Update.
    /// </summary>
    private bool bNeedUpdateCameraPicture = false;

    //-------------------------------------------------------------------------
    public bool isFront()
    {
        return cameraPlugin.Call<bool>("isFront");
    }

    //-------------------------------------------------------------------------
    public static AndroidCamTexture Create()
    {
        if(shared == null)
        {
            GameObject obj = new GameObject("AndroidCamTexture");
            obj.AddComponent<AndroidCamTexture>();
        }
        return shared;
    }

    //Get the plugin object for use with Android
    void Awake()
    {
        shared = this;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.elmemex.support.CameraPlugin"))
        {
            if (jc == null)
            {
                Debug.Log("com.elmemex.support.CameraPlugin is null");
            }
            else
            {
                Debug.Log("try get com.elmemex.support.CameraPlugin");
            }
            cameraPlugin = jc.CallStatic<AndroidJavaObject>("instance");
        }

        spr = SpritePlay.CreateEntireImage();
        spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1));
        spr.SetPosition(480.0f, 320.0f);
        spr.gameObject.SetActive(false);
        // The negative height flips the sprite vertically, and the scale is given in pixels of the
        // current screen.
        spr.SetScalePixel(UnityEngine.Screen.width, -UnityEngine.Screen.height);
        // Starts at screen size, but Texture2D.LoadImage resizes it to each decoded JPEG's
        // dimensions.
        texture   = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        spr.renderer.material.mainTexture = texture;
    }

    public void StartPreview()
    {
        // The plugin's boolean result is ignored.
        cameraPlugin.Call<bool>("StartPreview", new System.Object[] { texture.GetNativeTextureID() });
    }

    public void Toggle()
    {
        // Mirroring changes only when the plugin reports that the facing switched: the front
        // camera is shown unmirrored and the back camera mirrored.
        if(cameraPlugin.Call<bool>("ToggleFacing"))
        {
            if (cameraPlugin.Call<bool>("isFront"))
            {
                spr.bXFlip = false;
            }
            else
            {
                spr.bXFlip = true;
            }
        }
    }

    public void Stop()
    {
        cameraPlugin.Call("StopPreview");
    }

    private void Update()
    {
        // Opens the gate so that the next PostFeedDATA decodes a frame.
        bNeedUpdateCameraPicture = true;
    }

    //Callbacks from Android
    void PostFeedDATA(string data)
    {
        byte[] empty_data = new byte[1];

        // No Update has run since the last decoded frame, so the bytes are dropped by overwriting
        // the Java field with a one-byte array.
        if (bNeedUpdateCameraPicture == false)
        {
            cameraPlugin.Set<byte[]>("bytes_jpg", empty_data);
            return;
        }
        // The flag is cleared before decoding, so further callbacks in the same frame take the
        // skip path above.
        bNeedUpdateCameraPicture = false;


        AndroidJavaObject bytes = cameraPlugin.Get<AndroidJavaObject>("bytes_jpg");
        // A nonzero raw JNI reference means the Java field currently holds an array.
        if (bytes.GetRawObject().ToInt32() != 0)
        {
            byte[] data_arr  = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(bytes.GetRawObject());
            texture.LoadImage(data_arr);
        }
        bytes.Dispose();
        // After each decoded frame the field is reset, the same as in the skip path.
        cameraPlugin.Set<byte[]>("bytes_jpg", empty_data);
    }

    //-------------------------------------------------------------------------
    void OnDestroy()
    {
        // During application quit the plugin is not stopped and shared is left as it is.
        if (BF2Global.bOnApplicationQuit == true)
            return;
        cameraPlugin.Call("StopPreview");
        shared = null;
    }
}

/*
 * A panel that shows a Facebook profile picture. Create builds the panel under a parent, and Setup
 * adds a white sprite scaled to fSize pixels, an optional frame, and makes the panel fully
 * transparent. It then asks SEFacebook for the picture, with this object as the receiver.
 * FacebookProfilePictureLoaded swaps the texture in, reapplies the size, optionally fades the
 * panel in, and sets bLoaded. OnDestroy withdraws a pending request from FacebookManager unless
 * the application is quitting.
 */
using UnityEngine;

public class GUIGlobalProfilePicture : PlayObjectPanel, Facebook_ProfilePictureLoadInterface
{
    public SpritePlay   sprPicture;
    public Vector2      vToScale;
    public bool         bFadeIn;
    /// <summary>
    /// Becomes true only once the texture has arrived.
    /// </summary>
    public bool         bLoaded = false;

    /// <summary>
    /// Side length in pixels for the square picture. Every overload that does not take a size
    /// passes 50.
    /// </summary>
    protected float fSize = 50f;

    public void SetZTest()
    {
        sprPicture.SetZTest();
    }

    public void FacebookProfilePictureLoaded(string id, Texture tex)
    {
        // The received texture is set to bilinear filtering and clamped wrapping before it is
        // assigned.
        tex.filterMode = FilterMode.Bilinear;
        tex.wrapMode = TextureWrapMode.Clamp;

        sprPicture.renderer.material.mainTexture = tex;

        // The size is applied again because the material now holds a new texture.
        sprPicture.SetScalePixel(fSize, fSize);

        if (bFadeIn)
            PlayObjectTransitionColor.CreateTransitionFadeIn(this, 0.5f);

        bLoaded = true;
    }

    /// <summary>
    /// The shorter overloads fill in a frame, 50 pixels and fade-in, except where the caller
    /// supplies them.
    /// </summary>
    public static GUIGlobalProfilePicture Create(string facebookID, PlayObjectBase parent)
    {
        return Create(facebookID, parent, true, 50, true);
    }

    public static GUIGlobalProfilePicture Create(string facebookID, PlayObjectBase parent, bool bFrame)
    {
        return Create(facebookID, parent, bFrame, 50f, true);
    }

    public static GUIGlobalProfilePicture Create(string facebookID, PlayObjectBase parent, bool bFrame, float fSize) 
    {
        return Create(facebookID, parent, bFrame, fSize, true); ;
    }

    public static GUIGlobalProfilePicture Create(string facebookID, PlayObjectBase parent, bool bFrame, float fSize, bool bFadeIn)
    {
        GUIGlobalProfilePicture picture = PlayObjectPanel.CreatePanel<GUIGlobalProfilePicture>(parent, "FPicture : " + facebookID);
        picture.Setup(facebookID, bFrame, fSize, bFadeIn);

        return picture;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Setup(string facebookID, bool bFrame)
    {
        Setup(facebookID, bFrame, 50f, true);
    }

    void Setup(string facebookID, bool bFrame, float fSize_, bool bFadeIn_)
    {
        bFadeIn = bFadeIn_;
        fSize = fSize_;

        sprPicture = SpritePlay.CreateEntireImage(this);
        sprPicture.SetColor(Color.white);
        sprPicture.SetScalePixel(fSize, fSize);

        if (bFrame)
            SpritePlay.CreateSpritePlay(this, BF2FilePath.BUILTIN + "UI/PROFILE_PICTURE_FRAME.ISP", 0);

        // The panel starts at zero alpha, which the fade-in in FacebookProfilePictureLoaded starts
        // from.
        SetColor(new Color(1,1,1,0));

        SEFacebook.shared.requestFacebookProfilePicture(facebookID, this);
    }


    protected override void OnDestroy()
    {
        // During application quit, both the request cleanup and base.OnDestroy are skipped.
        if (BF2Global.bOnApplicationQuit)
            return;

        if (FacebookManager.shared != null)
            FacebookManager.shared.DelWaitingProfilePicture(this);

        base.OnDestroy();
    }
}

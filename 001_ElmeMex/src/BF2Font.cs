/*
 * Draws text through SpriteText components on GameObjects named after an integer index, so calling
 * again with the same index updates the existing text instead of adding another object. Screen
 * pixel coordinates are turned into a position centered on the screen at a fixed depth, and the
 * bitmap font, its texture and its shader are loaded from Resources on every call.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public class BF2Font
{
    enum FONTINFO : int
    {
        SIZE = 20
    };

    /// <summary>
    /// Fixed depth shared by every text object.
    /// </summary>
    private const float zLayer = -99.0f;

    /// <summary>
    /// Draws red, centered text at size 20.
    /// </summary>
    static public void Printf(int idx, string str, int x, int y)
    {
        CreateSingleton(idx, str, x, y, true, 20.0f, Color.red);
    }

    static public void Create(int idx, string str, int x, int y)
    {
        GameObject go = SetSpriteText(idx, str, (float)FONTINFO.SIZE);
        if (go == null)
            return;
        // Shifts pixels so the screen center becomes the origin: on an 800x600 screen, (400, 300)
        // maps to (0, 0, -99).
        go.transform.position = new Vector3((float)x - ((float)Screen.width) * 0.5f, 
                                             (float)y - ((float)Screen.height) * 0.5f,
                                             zLayer);
    }

    static public void Create(int idx, string str, int x, int y, bool center, float scale, Color color)
    {
        GameObject go = SetSpriteText(idx, str, scale);
        if (go == null)
            return;
        SpriteText ST = go.GetComponent<SpriteText>();
        go.transform.position = new Vector3((float)x - ((float)Screen.width) * 0.5f,
                                             (float)y - ((float)Screen.height) * 0.5f,
                                             zLayer);
        ST.characterSize = scale;
		go.renderer.material.SetColor("_Color", color);
        
        if (center)
            ST.anchor = SpriteText.Anchor_Pos.Middle_Center;
    }

    static public void CreateSingleton(int idx, string str, int x, int y, bool center, float scale, Color color)
    {
        GameObject go = SetSpriteText(idx, str, scale);
        if (go == null)
            return;
        SpriteText ST = go.GetComponent<SpriteText>();
        go.transform.position = new Vector3((float)x - ((float)Screen.width) * 0.5f,
                                             (float)y - ((float)Screen.height) * 0.5f,
                                             zLayer);
        ST.characterSize = scale;
        go.renderer.material.SetColor("_Color", color);

        if (center)
            ST.anchor = SpriteText.Anchor_Pos.Middle_Center;
    }

    static private GameObject SetSpriteText(int idx, string Str, float scale)
    {
        // Find matches any active object with this name, so an unrelated object named '5' would be
        // reused for idx 5; when none is found, a new object gets a fresh SpriteText.
        GameObject go = GameObject.Find(idx.ToString());
        SpriteText ST;

        if (go != null)
        {
            ST = go.GetComponent<SpriteText>();
        }
        else
        {            
            go = new GameObject(idx.ToString());
            ST = go.AddComponent<SpriteText>();
        }

        // Null here means a found object has no SpriteText; callers then skip positioning.
        if (ST == null)
        {
            Debug.LogWarning("SpriteText Script is nothing");
            return null;
        }

        ST.text = Str;
        ST.characterSize = scale;        
        TextAsset fontDef = Resources.Load("bitmapfont") as TextAsset;

        // If the bitmapfont asset is missing, null is returned after the text has already been
        // set.
        if (fontDef == null)
        {
            return null;
        }

        if (go.renderer != null)
        {
            go.renderer.material.mainTexture = Resources.Load("bitmapfont_0") as Texture;
            go.renderer.material.shader = Shader.Find("ElmeMex/Sprite2D-AlphaBlend");
        }

        ST.SetFont(fontDef, go.renderer.material);
        return go;
    }

}

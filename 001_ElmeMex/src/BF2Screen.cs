using UnityEngine;


/// <summary>
/// Static helpers that map between the 960x640 design space and the device's pixel size. Rates must
/// be set by SetScreenRate before any conversion is used.
/// </summary>
public class BF2Screen : MonoBehaviour
{
	/// <summary>
	/// x = Screen.width / 960, y = Screen.height / 640, e.g. (2, 2) on a 1920x1280 screen. It stays
	/// (0, 0) until SetScreenRate runs.
	/// </summary>
	private static Vector2 vScreenRate   = new Vector2();
	
	public static Vector2 ScreenRate     { get{ return vScreenRate;  } }
	/// <summary>
	/// The setters are empty, so assigning these properties has no effect.
	/// </summary>
	public static float ScreenRateWidth  { get{ return vScreenRate.x;} set {} }
	public static float ScreenRateHeight { get{ return vScreenRate.y;} set {} }

	public static Vector2 center = new Vector2(480f, 320f);
	// Design size as numbers.
	public const float width = (float)SIZE.W;
	public const float height = (float)SIZE.H;

	public enum TYPE : int
	{
		_480X320,
		_800X480,
		_960X640,
		_1024X768,
	}

	public enum SIZE : int
	{
		/// <summary>
		/// Design resolution that every rate and flip in this class is measured against.
		/// </summary>
		W = 960,
		H = 640,
	}
	
	private static TYPE screenType = TYPE._480X320;
	
	// Use this for initialization
	void Awake ()
	{
		// Rates are computed in Awake so that Start methods in the same scene can already convert
		// positions.
		SetScreenRate();
	}
	
	void Start ()
	{
        // Keeps the device from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        Screen.orientation = ScreenOrientation.AutoRotation;
        
        // AutoRotation is narrowed here to the two landscape sides only.
        AutoRotateOn();
        
        QualitySettings.SetQualityLevel(1 , true);
	}
	
	public static void AutoRotateOn()
	{
		Screen.autorotateToLandscapeLeft           = true;
		Screen.autorotateToLandscapeRight          = true;
		Screen.autorotateToPortrait                = false;
		Screen.autorotateToPortraitUpsideDown      = false;
	}
	
	public static void AutoRotateOff()
	{
		Screen.autorotateToLandscapeLeft           = false;
		Screen.autorotateToLandscapeRight          = false;
		Screen.autorotateToPortrait                = false;
		Screen.autorotateToPortraitUpsideDown      = false;
		
	}
	
	public static Vector2 FlipY( Vector2 vPos )
	{
		// Mirrors y inside the 640 design height, e.g. y = 100 becomes 540.
		return new Vector2( vPos.x, 640 - vPos.y);
	}
	
	public static Vector2 ToRealPos( Vector2 vPos )
    {
        // Device pixels to design units. With rate (2, 2), (960, 640) becomes (480, 320).
        return new Vector2( vPos.x / vScreenRate.x, vPos.y / vScreenRate.y );
    }

    public static Vector2 ToRatePos(Vector2 vPos)
    {
        // Inverse of ToRealPos: design units to device pixels.
        return new Vector2(vPos.x * (vScreenRate.x), vPos.y * (vScreenRate.y));
    }

    public static void SetScreenRate()
	{
        float fScreenX = Screen.width;
        float fScreenY = Screen.height;
        
		vScreenRate.x = fScreenX /  960;
        vScreenRate.y = fScreenY / 640;

        // The type is chosen by width alone, so an 800x600 screen is reported as _800X480.
        // Unlisted widths fall back to _960X640.
        if (480 == Screen.width)
        {
            screenType = TYPE._480X320;
        }
        else if (800 == Screen.width)
        {
            screenType = TYPE._800X480;
        }

        else if (960 == Screen.width)
        {
            screenType = TYPE._960X640;
        }

        else if (1024 == Screen.width)
        {
            screenType = TYPE._1024X768;
        }
        else
        {
            screenType = BF2Screen.TYPE._960X640;
        }
	}

    public static Vector2 GetMousePosToUIPos()
    {
        // The result stays in device pixels and is not scaled by the rate.
        Vector2 vtmp = Input.mousePosition;

        // y값은 상하를 뒤집는다
        vtmp.y = Screen.height - vtmp.y;
        return vtmp;
    }
    
    /*
    * @breaf	실제 뷰와 적용되는 UI의 뷰를 스케일에 맞게 계산 해준다.
    * @param	Vector2		vec		유니티에서 계산되는 좌표를 입력 해준다.
    * @return	Vector2		UI에서 사용하는 좌표로 계산 해준다.
    */
    public static Vector2 GetObjectPositionUI( Vector2 vec )
    {
        // Object space has its origin at the screen center with y up. UI space has its origin at
        // the top-left with y down. On a 960x640 screen, object (0, 0) becomes (480, 320) before
        // the rate scaling.
        Vector2 vtmp = new Vector2((vec.x + Screen.width * 0.5f)
                                   , (vec.y - Screen.height * 0.5f) * -1);
        
        vtmp.Set(vtmp.x * ScreenRateWidth, vtmp.y * ScreenRateHeight);
        
        return vtmp;
    }
	
    /*
    * @breaf	실제 뷰와 적용되는 UI의 뷰를 스케일에 맞게 계산 해준다.
    *			인자로 받은 값이 레퍼런스 타입이라서 인자+메소드로만으로 값이 변경되도록 되게 한다.
    * @param	Vector2		vec		유니티에서 계산되는 좌표를 입력 해준다.
    */
    public static void ConvertObjectPosToUIPos(ref Vector2 vec)
    {
        // Same mapping as GetObjectPositionUI, but without the rate scaling.
        vec.Set(vec.x + Screen.width * 0.5f, (vec.y - Screen.height * 0.5f) * -1);
    }

    public static void ConvertUIPosToObjectPos(ref Vector2 vec)
    {
        // The y formula (H/2 - y) is its own inverse, so only x differs from the forward
        // conversion.
        vec.Set(vec.x - Screen.width * 0.5f, (vec.y - Screen.height * 0.5f) * -1);
    }

    public static void AdjustAquariumEditorRatePos(ref Vector2 vec)
    {
        // Uniform 0.8 scale, e.g. (100, 50) becomes (80, 40).
        vec.x *= 0.8f;
        vec.y *= 0.8f;
    }
    /*
    * @breaf	ezgui같은 곳은 UI Root에서 잡아주기 때문에 디바이스 해상도 사이즈에 대해 계산을 해줘야 한다.
    *			별도 계산을 해줬다는 것을 알기 쉽도록 메소드 자체를 분리 해준다.
    * @param	Vector2		vec		ezgui의 포지션을 인자로 받는다.
    */
    public static void SetUIPosRate(ref Vector2 vec)	
    {
        // Device pixels to design units, the same as dividing by the rate. On a 1920-wide screen,
        // x = 960 becomes 480.
        vec.Set(vec.x * BF2Global.ScreenW / Screen.width
                , vec.y * BF2Global.ScreenH / Screen.height);
    }

    public static void UIAniPosToAniPos(ref Vector2 vec)
    {
        // Moves the origin to the design center (480, 320) with y up, e.g. (0, 0) becomes (-480,
        // 320).
        vec.Set(vec.x - (480), -vec.y + 320);  
    }
}

using UnityEngine;

/// <summary>
/// A snapshot of one touch, copied from a Unity Touch or built from mouse and keys. The helpers
/// convert screen pixels to the BF2Screen design resolution.
/// </summary>
public class BF2Touch
{
	public int fingerId;
	public Vector2 position;
	public int tapCount;
	public TouchPhase phase;
	public float time;
	public bool bForCenteredGUI;
	
	public Vector2 deltaPosition;
	public float deltaTime;
	public float deltaTimeBegan = 0;	//Touch Begin 하고 그 전 Touch Begin와의 시간 차이.
	public bool bHitUI=false;
	
	public Touch touch
	{
		set
		{
			fingerId = value.fingerId;
			position = value.position;
			tapCount = value.tapCount;
			phase = value.phase;
			// Stores Time.time at the moment of copying, not the touch's own timestamp.
			time = Time.time;
			deltaPosition = value.deltaPosition;
			deltaTime = value.deltaTime;
			// InputControl fills in these two only for Began touches.
			deltaTimeBegan = 0;
			bHitUI = false;
		}
	}
	
	//Touch를 Clone 해서 GUI 전용 Touch 만들때 쓰임.
	public BF2Touch Clone()
	{
		BF2Touch touch = new BF2Touch();
		{
			touch.fingerId = fingerId;
			touch.position = position;
			touch.tapCount = tapCount;
			touch.phase = phase;
			// Clone stamps the current time instead of copying it, and does not copy
			// bForCenteredGUI.
			touch.time = Time.time;
			touch.deltaPosition = deltaPosition;
			touch.deltaTime = deltaTime;
			touch.deltaTimeBegan = deltaTimeBegan;
			touch.bHitUI = bHitUI;
		}
		
		return touch;
	}
	
	public BF2Touch(Touch touch)
	{
		this.touch = touch;
	}
	
	public BF2Touch(){}
	
	public static Vector2 GetLTScreenToTouchPos(Vector2 vPos)
	{				
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;			//가로 길이
    	float iHeight = Screen.height ;			//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
    	vPos.x -= fMarginLR;		//왼쪽 여백...
    	vPos.y -= fMarginTB;		//위쪽 여백...
 
    	// The rate is design size over pixel size, so this maps design coordinates back to pixels.
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
		Vector2 vResult;
    	vResult.x = vPos.x / vRate.x;
    	// Y flips from a top-left to a bottom-left origin. With a 640 design height on a 320-pixel
    	// screen, a y of 100 gives (100-640)/2*-1 = 270.
    	vResult.y = (vPos.y - BF2Screen.height) / vRate.y * -1;
	
		return vResult;
	}
	
	public Vector2 GetLTScreenPositionRate()
	{
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = position.x * vRate.x;
    	// With a 640 design height on a 320-pixel screen, a touch at y 100 gives 640 - 200 = 440,
    	// measured from the top.
    	vRate.y = BF2Screen.height - position.y * vRate.y;
	
		return vRate;
	}
	
	public Vector2 GetLTScreenPositionRateCompareObject()
	{
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
		Vector2 vPos = position - new Vector2(fMarginLR, fMarginTB);
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = vPos.x * vRate.x;
    	// Same as above but negated, so y runs from -height at the top to 0 at the bottom.
    	vRate.y = (BF2Screen.height - vPos.y * vRate.y)*-1;
	
		return vRate;
	}

	public SERect GetLTScreenPositionRateRect(float areaRange)
	{
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
		Vector2 vPos = position - new Vector2(fMarginLR, fMarginTB);
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = vPos.x * vRate.x;
    	vRate.y = (BF2Screen.height - vPos.y * vRate.y);
	
		// A square with half-width areaRange around the top-left design point, passed as min x,
		// min y, max x, max y.
		SERect pos = new SERect(vRate.x-areaRange, vRate.y-areaRange, vRate.x+areaRange, vRate.y+areaRange);
		
		return pos;
	}
	
	public Vector2 GetScreenPositionRate()
	{
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
		Vector2 vPos = position - new Vector2(fMarginLR, fMarginTB);
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = vPos.x * vRate.x;
    	// No flip, so the origin stays bottom-left, in design units.
    	vRate.y = vPos.y * vRate.y;
	
		return vRate;
	}
	
	//좌표의 시작이 가운데고 
	//위, 오른쪽이 +인 상황에서 +(오른쪽, 위), -(왼쪽, 아래)로 되어있다.
	public Vector2 GetUIPositionRate()
	{
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
		Vector2 vTouch = position - new Vector2(fMarginLR, fMarginTB);
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = vTouch.x * vRate.x;
    	vRate.y = vTouch.y * vRate.y;
    	
    	// Moves the origin to the centre: with a 1280x640 design, (640,320) becomes (0,0).
    	vRate.x -= BF2Screen.width/2;
    	vRate.y -= BF2Screen.height/2;
		
		
		return vRate;
	}
	
	public static Vector2 GetUIPositionRate_Pos(Vector2 pos)
	{
		float fMarginLR = 0;
   		float fMarginTB = 0;
		
    	float iWidth = Screen.width;		//가로 길이
    	float iHeight = Screen.height;	//세로 중에서 GUI가 표시되고 있는 부분의 길이
 
		Vector2 vTouch = pos - new Vector2(fMarginLR, fMarginTB);
 
    	Vector2 vRate = new Vector2(BF2Screen.width/iWidth, BF2Screen.height/iHeight);
    	vRate.x = vTouch.x * vRate.x;
    	vRate.y = vTouch.y * vRate.y;
    	
    	vRate.x -= BF2Screen.width/2;
    	vRate.y -= BF2Screen.height/2;
		
		return vRate;
	}
}

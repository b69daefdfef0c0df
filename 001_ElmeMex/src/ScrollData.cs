using UnityEngine;

public class ScrollData
{
	public ScrollData()
	{
	}
	
	public virtual PlayObjectPanel GetParentObjectPanel()
	{
		// The base returns null, so subclasses must override this or GetBoundaryRectActiveOnly
		// throws NullReferenceException.
		return null;
	}	
	
	// 리스트 스크롤에 사용되는 값 - 활성화된 요소만 계산에 사용하고 싶다.
	public virtual void GetBoundaryRectActiveOnly(out SERect rt)
	{
		// The base uses the whole parent panel's bounds; overrides can count only active elements.
		GetParentObjectPanel().GetBoundaryRect(out rt);
	}

	public virtual void SetZTest()
	{
	}
	
	public virtual void SetPositionUpdateRecursively(float fx, float fy)
	{
	}
	
	/// <summary>
	/// 컨테이너가 위아래 채워줘야 하는 공간 (사각형 모양일때 포지션 갱신 작업)
	/// </summary>
	public virtual void SetContainerPosition(float fPrevPositionY, float fPrevHeight, int intervalHeightValue, bool bReverse)
	{
    }

    /// <summary>	
    /// 스크롤되는 윈도우가 보이지 않을때
    /// </summary>
    public virtual SCROLL_SORT_TYPE OnMessage(float scrollMinY, float scrollMaxY, int widthPixel)
    {
        // The default answer is FRONT.
        return SCROLL_SORT_TYPE.FRONT;
    }

    /// <summary>	
    /// 스크롤되는 윈도우가 다시 보일때
    /// </summary>
    public virtual void OffMessage()
    {
    }
}

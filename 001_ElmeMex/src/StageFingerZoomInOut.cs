/*
 * Lets two fingers zoom the stage view out by pinching. On and Off register or remove the handlers
 * under id 236 and clear the tracked fingers. TouchBegin records up to two fingers with their
 * start positions and TouchEnd forgets them. With two fingers down, each move compares start and
 * current finger spacing and enlarges the casting action's focus rect before the stage transform
 * is told to focus on it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-finger record: vTouch is the baseline position and vMovingTouch the latest one.
/// </summary>
public class StageFingerZoomInOutInfo
{
	public int	fingerID;
	
	public Vector2 vTouch;
	public Vector2 vMovingTouch;
	public StageFingerZoomInOutInfo(int fingerID_, Vector2 vTouch_)
	{
		fingerID = fingerID_;
		vTouch = vTouch_;
		vMovingTouch = vTouch_;
	}
}

public class StageFingerZoomInOut : MonoBehaviour
{
	/// <summary>
	/// Keyed by finger id and holding at most two entries.
	/// </summary>
	Dictionary<int, StageFingerZoomInOutInfo> dicFingerID = new Dictionary<int, StageFingerZoomInOutInfo>();



	public static StageFingerZoomInOut shared = null;
	void Awake()
	{
		StageFingerZoomInOut.shared = this;		
	}
	
	public void On()
	{
		InputControl.shared.ADD_DelegateMethod (TouchBegin, TouchMove, TouchEnd, 236, true);
		dicFingerID.Clear();
	}
	
	public void Off()
	{
		InputControl.shared.DEL_DelegateMethod(236);
		dicFingerID.Clear();
	}


	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// A third finger or an already tracked id is declined with false.
		if(dicFingerID.Count >= 2) return false;
		if(dicFingerID.ContainsKey(touch.fingerId) == true) return false;
		
		dicFingerID.Add(touch.fingerId, new StageFingerZoomInOutInfo(touch.fingerId, touch.GetLTScreenPositionRate()));
		return true;
	}
	

	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if( dicFingerID.ContainsKey(touch.fingerId) == false ) return;
		
		if(dicFingerID.Count == 1)
		{
			// With one finger down its baseline follows it, so the pinch baseline is wherever it
			// rests when the second finger lands.
			dicFingerID[touch.fingerId].vMovingTouch = dicFingerID[touch.fingerId].vTouch = touch.GetLTScreenPositionRate();			
		}
		else if(dicFingerID.Count == 2)
		{		
			dicFingerID[touch.fingerId].vMovingTouch = touch.GetLTScreenPositionRate();

			Vector2[] vTouchPoint = new Vector2[2];
			Vector2[] vMovingTouchPoint = new Vector2[2];
			
			int i = 0;
			foreach(StageFingerZoomInOutInfo iter in dicFingerID.Values)
			{
				vTouchPoint[i]  = iter.vTouch;
				vMovingTouchPoint[i]  = iter.vMovingTouch;
				i++;
			}
			
			float fInitDistance = Vector2.Distance(vTouchPoint[0], vTouchPoint[1]);
			float fMovingDistance = Vector2.Distance(vMovingTouchPoint[0], vMovingTouchPoint[1]);
			// Scale is start spacing over current spacing, never below 1: fingers moving from 200
			// apart to 100 give 2, spreading them gives 1, so only pinching in enlarges the rect.
			float zoomScale = fInitDistance / fMovingDistance;
			if(zoomScale < 1) zoomScale = 1;
			

			SERect rcFocusRect = ((AnglerActionCasting)ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.CASTING]).rcFocusRect;
			// The rect grows rightward and upward from its bottom edge, then top is clamped at 0
			// and right at 960.
			rcFocusRect.right = rcFocusRect.right * zoomScale;	
			rcFocusRect.top = rcFocusRect.bottom - (rcFocusRect.bottom - rcFocusRect.top) * zoomScale;
			if(rcFocusRect.top < 0) rcFocusRect.top = 0;
			if(rcFocusRect.right > 960.0f) rcFocusRect.right = 960.0f;
					
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(rcFocusRect, -1000, 0.5f);
			
		}
	}
	
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		dicFingerID.Remove(touch.fingerId);
    }

	void OnDestroy()
	{
		StageFingerZoomInOut.shared = null;
		InputControl.shared.DEL_DelegateMethod(236);
	}
	
}

/*
 * Extends UIManager with a registry of SEUIBase components per SEUIType, plus a reserve list for
 * scenes still loading, and feeds touch input to the base pointer system. TouchBegin, TouchMove
 * and TouchEnd only queue cloned touch events; Update drains that queue, running PollMouse and
 * DispatchInput once per event so a press and release in one frame are not merged. PollMouse turns
 * the current touch into the POINTER_INFO state the base class dispatches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued touch: the down state to apply and a copy of the touch taken when it arrived.
/// </summary>
public struct stGUITouchEvent
{
	public	bool		bDown;
	public	BF2Touch	touchInfo;

	public stGUITouchEvent(bool bDown_, BF2Touch touchInfo_)
	{
		bDown		= bDown_;
		touchInfo	= touchInfo_;
	}
}

public class SEUIManager : UIManager
{
	// touch 관련 필요정보	
	private			bool						bDown				=	false;
	/// <summary>
	/// Swallows the next TouchBegin; PollMouse clears it every Update, so it only holds until the
	/// next poll.
	/// </summary>
	private			bool						bOnceBlocking		=	false;
	public			bool						OnceBlocking
	{
		get{return bOnceBlocking;}
		set{bOnceBlocking = value;}
	}
	
	private			Dictionary<SEUIType, List<SEUIBase>>
					DicSEUIManager = new Dictionary<SEUIType, List<SEUIBase>>();
	/// <summary>
	/// Types whose scene load has been requested; only RemoveAllControlObject and RemoveSEUIBase
	/// take a type back out.
	/// </summary>
	private			List<SEUIType>				listSEUIReserve = new List<SEUIType>();
	public	static	SEUIManager					shared = null;
	
	/// <summary>
	/// Last touch taken from the queue; TouchMove and TouchEnd ignore touches whose fingerId
	/// differs from it.
	/// </summary>
	private			BF2Touch					touchInfo = new BF2Touch();
	// uimanager의 beginTouch과 EndTouch 동기화를 위한 큐
	private			List<stGUITouchEvent>		listGUITouchEvent = new List<stGUITouchEvent>();
	
	public static	void	SetObjectLayer( GameObject go, int layer )
	{
		if( null == go ) return;
			
		go.layer = layer;
		// Walks the whole hierarchy depth first, so every descendant gets the same layer.
		foreach( Transform child in go.transform )
		{			
			if( null == child ) 
			{
				continue;
			}
			SetObjectLayer( child.gameObject, layer );
		}
	}
	
	public			bool						bIsReserveKeyType( SEUIType type )
	{
		return listSEUIReserve.Contains( type );
	}
	
	public			SEUIBase					GetSEUIBase( SEUIType type )
	{
		if (DicSEUIManager.ContainsKey( type ))
		{
			return DicSEUIManager[ type ][ 0 ];
		}
		return null;
	}
	
	public			SEUIBase					GetSEUIBase( SEUIType type, int index )
	{
		if (DicSEUIManager.ContainsKey( type ))
		{
			// index must lie within that type's list, or the List indexer throws.
			return DicSEUIManager[ type ][ index ];
		}
		return null;
	}
	
	// SEUIBase에서 호출되어짐
	public			void			AddUI( SEUIType type, SEUIBase uiBase )	
	{
		if (false == DicSEUIManager.ContainsKey( type ))
		{
			DicSEUIManager.Add( type, new List<SEUIBase>() );
		}
		DicSEUIManager[ type ].Add( uiBase );
	}
	
	public			bool			IsSEUIReserve( SEUIType type )
	{
		return listSEUIReserve.Contains( type );
	}
	
	/// <summary>
	/// A reserved type gets no second scene load, even after its components have registered;
	/// otherwise a load happens only when nothing is registered for the type.
	/// </summary>
	public			void			GetUI( SEUIType type )
	{
		// 1. DicSEUIManager에 이미 해당 type대기중인 uiBase가 있는지 검사
		if (true == listSEUIReserve.Contains(type))
		{
			return;
		}
		
		if (false == DicSEUIManager.ContainsKey(type))
		{
			// The scene name is the enum member's name, e.g. SEUIType.FishInfoDialog loads the
			// scene FishInfoDialog.
			Application.LoadLevelAdditive( type.ToString() );
			
			// Special Proc 스크립트가 콜되는 순간에만 Blocking을 걸어 둠
			if (type == SEUIType.FishInfoDialog)
			{
				bOnceBlocking = true;
			}
			
			// 씬 정상 호출할때만 reserve에 집어 넣음,
			// 실패시 reserve에 Json 파일의 OCE104480번대와 같은 이슈가 발생 함.
			listSEUIReserve.Add(type);
		}
	}
	
	public			void			RemoveAllControlObject( SEUIType type )
	{
		// A type only reserved, with nothing registered yet, stays reserved here.
		if (DicSEUIManager.ContainsKey( type ))
		{
			foreach(SEUIBase uiBase in DicSEUIManager[ type ])
			{
				uiBase.RemoveAllControlObject();
			}
			DicSEUIManager.Remove( type );
			listSEUIReserve.Remove( type );
		}
	}
	
	public			void			RemoveSEUIBase		( SEUIType type )
	{
		if (DicSEUIManager.ContainsKey( type ))
		{
			DicSEUIManager.Remove ( type);
			listSEUIReserve.Remove( type );
		}
	}
	
	private			void			CheckReleaseAquariumFishInfo(Vector2 vec)
	{
		if (null != AquariumFishInfo.shared)
		{
			AquariumFishInfo.shared.CheckReleaseFishInfo( vec );
		}
		
	}
	
	protected override	void	Awake()
	{
		base.Awake();

		// 처음 1회만 콜 됨
		InputControl.shared.Set_GUIDelegateMethod( TouchBegin, TouchMove, TouchEnd );
		
		shared			= this;
		
		// Turns off the first UI camera when a LoadingManager exists and that camera is not the
		// stage camera.
		if (null != LoadingManager.shared && uiCameras[0].camera != StageCamera.shared.camera)
			uiCameras[0].camera.enabled = false;
	}

	public	bool	TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		Vector2 vScreenPos = touch.GetLTScreenPositionRate();
		// Positions are in BF2Global.ScreenW by ScreenH units with a top-left origin; anything
		// outside is dropped.
		if (		vScreenPos.x < 0 || vScreenPos.y < 0
				||	vScreenPos.x >= BF2Global.ScreenW
				||	vScreenPos.y >= BF2Global.ScreenH) return false;
		
		CheckReleaseAquariumFishInfo(touch.GetLTScreenPositionRate());
		
		if (bOnceBlocking)
		{
			bOnceBlocking = false;
			return false;
		}
		bDown = true;
		// The clone keeps the queued event from changing if the caller reuses the touch object.
		listGUITouchEvent.Add(new stGUITouchEvent(true, touch.Clone()));
		return false;
	}

	public	void	TouchMove	(Vector2 vLTPos, BF2Touch touch)
	{
		if (touchInfo.fingerId != touch.fingerId) return;
		if (!bDown) return;
		
		Vector2 vScreenPos = touch.GetLTScreenPositionRate();
		if (		vScreenPos.x < 0 || vScreenPos.y < 0
				||	vScreenPos.x >= BF2Global.ScreenW
				||	vScreenPos.y >= BF2Global.ScreenH) return;

		listGUITouchEvent.Add(new stGUITouchEvent(true, touch.Clone()));
	}

	public	void	TouchEnd	(Vector2 vLTPos, BF2Touch touch)
	{
		if (touchInfo.fingerId != touch.fingerId) return;
		// Cleared before the bounds check: if the finger lifts off-screen nothing is queued, yet
		// the next Update polls with bDown false and turns the active pointer into a release.
		bDown = false;

		Vector2 vScreenPos = touch.GetLTScreenPositionRate();
		if (		vScreenPos.x < 0 || vScreenPos.y < 0
				||	vScreenPos.x >= BF2Global.ScreenW
				||	vScreenPos.y >= BF2Global.ScreenH) return;

		listGUITouchEvent.Add(new stGUITouchEvent(false, touch.Clone()));
	}
	
	// uiManager 의 내용을 직접 참조하여 구현함
	protected override	void	PollMouse(ref POINTER_INFO curPtr)
	{
		bOnceBlocking = false;
		
		if (null == touchInfo) return;

		// PollMouse()가 호출되므로 Screen.width와 같은 환경정보(?) 가져옴
		Vector2 vTouchPos		= touchInfo.GetLTScreenPositionRate();		
		// Converts to device pixels with a bottom-left origin: with ScreenH 640 and Screen.height
		// 1280, a touch at y 100 becomes 540 and then 1080.
		vTouchPos.y				= BF2Global.ScreenH - vTouchPos.y;
		vTouchPos.x				= Screen.width  * (vTouchPos.x / BF2Global.ScreenW );
		vTouchPos.y				= Screen.height * (vTouchPos.y / BF2Global.ScreenH);
		
		Vector3 vDevicePos		= new Vector3(vTouchPos.x , vTouchPos.y , 0 );
		
		if( bDown && curPtr.active )              //Mouse button moved and is still down
		{
			if( vDevicePos	!= curPtr.devicePos )
			{
				curPtr.evt				= POINTER_INFO.INPUT_EVENT.DRAG;
				curPtr.inputDelta		= vDevicePos - curPtr.devicePos;
				curPtr.devicePos		= vDevicePos;
				
				if( curPtr.isTap )
				{
					// A press stays a tap only while it has moved no more than dragThreshold on
					// both axes from origPos.
					tempVec				= curPtr.origPos - curPtr.devicePos;
					if( Mathf.Abs( tempVec.x ) > dragThreshold ||
						Mathf.Abs( tempVec.y ) > dragThreshold )
						curPtr.isTap	= false;
				}
			}
			else
			{
				curPtr.evt				= POINTER_INFO.INPUT_EVENT.NO_CHANGE;
				curPtr.inputDelta		= Vector3.zero;
			}
		}
		else if( bDown && !curPtr.active )         //Down
		{
			curPtr.Reset( curActionID++ );
			curPtr.evt					= POINTER_INFO.INPUT_EVENT.PRESS;
			curPtr.active				= true;
			curPtr.inputDelta			= vDevicePos - curPtr.devicePos;
			curPtr.origPos				= vDevicePos;
			curPtr.isTap				= true;
		}
		else if( !bDown && curPtr.active )         //Up
		{
			curPtr.inputDelta			= vDevicePos - curPtr.devicePos;
			curPtr.devicePos			= vDevicePos;
			
			if( curPtr.isTap )
			{
				tempVec					= curPtr.origPos - curPtr.devicePos;
				if( Mathf.Abs( tempVec.x ) > dragThreshold ||
					Mathf.Abs( tempVec.y ) > dragThreshold )
					curPtr.isTap		= false;
			}
			
			if( curPtr.isTap )        curPtr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			else                    curPtr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
			
			curPtr.active				= false;
		}
		else if( !bDown &&
				 vDevicePos	!= curPtr.devicePos ) //Mouse no-button movement
		{
			curPtr.evt					= POINTER_INFO.INPUT_EVENT.MOVE;
			curPtr.inputDelta			= vDevicePos - curPtr.devicePos;
			curPtr.devicePos			= vDevicePos;
		}
		else                              //Mouse no-button no-change                
		{
			curPtr.evt					= POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			curPtr.inputDelta			= Vector3.zero;
		}
		
		curPtr.devicePos				= vDevicePos;
		curPtr.prevRay					= curPtr.ray;
		// Only camera 0 is ray-cast here; Update copies the pointer to the other cameras.
		curPtr.ray 						= uiCameras[ 0 ].camera.ScreenPointToRay (curPtr.devicePos);
	}
	
	private			void			OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;
		
		shared		= null;
		// Clears the base class instance too, then unhooks the touch delegates registered in
		// Awake.
		s_Instance	= null;
		
		InputControl.shared.Del_GUIDelegateMethod();
	}

	// BF2PlayScript의 FixedUpdate가 호출된 후 마지막으로 호출됨
	// 실행순서!!!
	public override void Update()
	{		
		// Runs at most once per frame, however often Update is called.
		if (lastUpdateFrame != Time.frameCount)
			lastUpdateFrame = Time.frameCount;
		else
			return;
		
		// 동기화
		do
		{
			// Each pass takes at most one queued event; the do-while runs at least once even with
			// an empty queue, so PollMouse still sees the last bDown and touchInfo every frame.
			if (listGUITouchEvent.Count > 0)
			{
				bDown				= listGUITouchEvent[0].bDown;
				touchInfo			= listGUITouchEvent[0].touchInfo;
				
				listGUITouchEvent.RemoveAt(0);
			}
			
			numActivePointers 	= 1;
			int index			= 0;
			activePointers[ 0 ] = index;
			
			PollMouse(ref pointers[ 0, index ]);
			
			for( int c = 1; c < uiCameras.Length; ++c )
			{
				if (null == uiCameras[ c ].camera)
				{
					RemoveCamera( c );
					continue;
				}
				
				if (false == uiCameras[ c ].camera.gameObject.activeSelf) continue;
				
				// Each other active camera gets camera 0's pointer state with its own ray.
				pointers[ c, index ].Reuse( pointers[ 0, index ] );
				pointers[ c, index ].prevRay = pointers[ c, index ].ray;
				pointers[ c, index ].ray 
						= uiCameras[ c ].camera.ScreenPointToRay( pointers[ c, index ].devicePos );
			}
			
			if( focusObj != null ) PollKeyboard();
			
			DispatchInput();
		}
		while (listGUITouchEvent.Count > 0);
	}
	
	public	void	RemoveAllTouchEvent()
	{
		// Drops queued events not yet dispatched; bDown and touchInfo keep their last values.
		listGUITouchEvent.Clear();
	}
}

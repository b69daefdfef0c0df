/*
 * Routes touches to registered handlers by layer. LateUpdate copies Input.touches into
 * listTouchCache, or adds a null entry when there are none, and Update, which Unity runs before
 * LateUpdate, replays that cache through TouchProcess on the next frame. On Began, handlers are
 * tried in a fixed order: always-handlers, GUI overrides, the UI component handler when a UI
 * camera ray hits, then the layer list. The first one that claims the touch owns the finger in
 * DicTouch, so later Moved and Ended phases go only to it plus the always-handlers. Removals asked
 * for during dispatch are queued and applied at the start of the next TouchProcess call.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputControl : MonoBehaviour
{
	/// <summary>
	/// True only while Update is replaying the cached touches.
	/// </summary>
	public bool bTouchProcessing=false;
	
    /// <summary>
    /// ADD_DelegateMethod keeps this sorted by ascending iLayerIndex, so a lower layer index gets
    /// the first chance to take a touch, and DEL_DelegateMethod can stop scanning early.
    /// </summary>
    public static System.Collections.Generic.List<DelegateMethod> listDelegateMethod = new System.Collections.Generic.List<DelegateMethod>();
    /// <summary>
    /// Appended in registration order, not sorted. These handlers are called for Began, Moved,
    /// Stationary and Ended whichever handler owns the finger, filtered only by the exclusive
    /// layer.
    /// </summary>
    public static System.Collections.Generic.List<DelegateMethod> listDelegateMethod_Always = new System.Collections.Generic.List<DelegateMethod>();
    /// <summary>
    /// Sorted by layer like listDelegateMethod. On Began it is consulted before the UI raycast
    /// result, and it receives the center-shifted clone of the touch.
    /// </summary>
    public static System.Collections.Generic.List<DelegateMethod> listDelegateMethod_Override_GUI = new System.Collections.Generic.List<DelegateMethod>();
    
	/// <summary>
	/// Entries queued for removal from listDelegateMethod or listDelegateMethod_Always, applied and
	/// cleared at the top of TouchProcess.
	/// </summary>
	public static System.Collections.Generic.List<DelegateMethod> listReserve_DeleteDelegate = new System.Collections.Generic.List<DelegateMethod>();
	
	/// <summary>
	/// Sorted by ascending layer, so on Escape the lowest layer is offered the press first.
	/// </summary>
	public static System.Collections.Generic.List<DelegateMethod__BackPressed> listDelegateMethod_BackPressed = new System.Collections.Generic.List<DelegateMethod__BackPressed>();
    public static System.Collections.Generic.List<DelegateMethod__BackPressed> listReserve_DeleteDelegate_BackPressed = new System.Collections.Generic.List<DelegateMethod__BackPressed>();
    
    /// <summary>
    /// Maps a fingerId to the handler that claimed that finger on Began. Moved, Stationary and
    /// Ended go to this entry, and Ended or Canceled removes it.
    /// </summary>
    private 	Dictionary< int, DelegateMethod> DicTouch = new Dictionary<int, DelegateMethod>();
	/// <summary>
	/// Int32.MinValue means no exclusive layer. Any other value limits the always list and the
	/// layer list to the entry with exactly that index.
	/// </summary>
	private int iExclusiveLayer = System.Int32.MinValue;
    /// <summary>
    /// Seconds spent on frames with no touches, advanced and reset in LateUpdate.
    /// </summary>
    private float fIdleTime=0;
    private float fWatchIdleTime=0;         //가변 터치 유휴시간x_Second
    
    public float WatchIdleTime {
    	get {return fWatchIdleTime;}
    	set {fWatchIdleTime = value;}
    }
    public float IdleTime {
    	get {return fIdleTime;}
    }
    
    /// <summary>
    /// Override_GUI handlers and the UI camera path are not filtered by this setting.
    /// </summary>
    public void ExclusiveLayer(int iExclusiveLayer_)
    {
    	iExclusiveLayer = iExclusiveLayer_;
    }
    
    public void UnExclusiveLayer()
    {
    	iExclusiveLayer = System.Int32.MinValue;
    }
    
    /// <summary>
    /// Set in Awake. GetTouchInEditor reads prevTouch through it.
    /// </summary>
    public static InputControl shared = null;
    
	// Layers of the aquarium UI's override handler and of the treasure result popup.
	public static class ON_TOUCH
	{
		public const int BEGIN = (int)enINPUT_LAYER.AQUA_START;
	}
	public enum enTOUCH_PRIORITY
	{
		POPUPOBJECT = (int)enINPUT_LAYER.MINIGAME_CASTING_RESULT,
	}
    
	/// <summary>
	/// The handler lists are static, so clearing them here drops registrations left by an earlier
	/// instance. The back-pressed lists are not cleared.
	/// </summary>
	void Awake() 
	{
		shared = this;
		InitDelegateMethod();
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// An exclusive layer does not carry over a scene load, even though the instance itself
	/// persists through DontDestroyOnLoad.
	/// </summary>
	void OnLevelWasLoaded()
	{
		UnExclusiveLayer();
	}
	
	private void InitDelegateMethod()
	{
		listDelegateMethod.Clear();
		listDelegateMethod_Always.Clear();
		listDelegateMethod_Override_GUI.Clear();

		Del_GUIDelegateMethod();
	}
	
	
	private int inputDisableCount = 0;
	private int inputDisableCountExceptDialog = 0;
	
	/// <summary>
	/// Nested calls are counted, and only the first one registers the blocking handler at layer
	/// -69999. If a removal of that layer is still queued from an earlier InputEnableExceptDialog,
	/// cancelling the queued removal keeps the existing entry. ADD_DelegateMethod would reject the
	/// index as a duplicate while it is still in the list.
	/// </summary>
	public void InputDisableExceptDialog()
	{
		inputDisableCountExceptDialog++;
		if (inputDisableCountExceptDialog == 1) {
			if (listReserve_DeleteDelegate.RemoveAll(d => d.iLayerIndex == -69999) == 0)
				ADD_DelegateMethod( DelegateMethod_TouchBegin_DisableInput_ExceptDialog,null,null,-69999);
		}
	}
	/// <summary>
	/// When the count reaches zero, the blocker is queued for removal and the count is clamped, so
	/// extra enable calls cannot push it below zero.
	/// </summary>
	public void InputEnableExceptDialog()
	{
		inputDisableCountExceptDialog--;
		if( inputDisableCountExceptDialog <= 0 )
		{
			DEL_DelegateMethod( -69999);
			inputDisableCountExceptDialog = 0;
		}
	} 
	
	/// <summary>
	/// Claims every Began it is offered, so entries in listDelegateMethod with a higher layer index
	/// see no touch while it is registered. Lower layers, GUI overrides and UI hits still get the
	/// touch first.
	/// </summary>
	bool DelegateMethod_TouchBegin_DisableInput_ExceptDialog( Vector2 vLTPos,BF2Touch touch )
	{
		return true;
	}
	
	//터치 입력을 비활성화...아직 터치 로직들이 다 뒤섞여 있기 때문에 완벽하다고 보긴 힘들다.
	public int GetInputDisableCount() {
		return inputDisableCount;
	}
	/// <summary>
	/// While the count is above zero, TouchProcess still applies queued removals but dispatches
	/// nothing, and Update ignores Escape. Each call needs a matching InputEnable.
	/// </summary>
	public void InputDisable()
	{
		inputDisableCount++;
	}
	public void InputEnable()
	{
		inputDisableCount--;
		if (inputDisableCount <= 0) {
			inputDisableCount = 0;
		}
	}
	
	//유니티 컴포넌트인 GUI
	protected DelegateMethod guiDeleMethod = new DelegateMethod();
	
	/// <summary>
	/// This handler is used only when the Began raycast hits a UI camera's layer mask.
	/// </summary>
	public void Set_GUIDelegateMethod(DelegateMethod_TouchBegin deleBeginMethod, DelegateMethod_TouchMove deleMoveMethod, DelegateMethod_TouchEnd deleEndMethod)
	{
		guiDeleMethod.deleTouchBegin = deleBeginMethod;
		guiDeleMethod.deleTouchMove = deleMoveMethod;
		guiDeleMethod.deleTouchEnd = deleEndMethod;
	}
	
	public void Del_GUIDelegateMethod()
	{
		guiDeleMethod.deleTouchBegin = null;
		guiDeleMethod.deleTouchMove = null;
		guiDeleMethod.deleTouchEnd = null;
	}
	
	/// <summary>
	/// Insertion keeps the list in ascending layer order: the loop counts entries with a smaller
	/// index and stops at the first larger one. Example: with layers 0, 10 and 20, a new 15 gives
	/// iCnt 2, so it goes between 10 and 20. An equal index logs a warning and the new handler is
	/// dropped.
	/// </summary>
	public void ADD_DelegateMethod_BackPressed(DelegateMethod_BackPressed deleBackPressed, int iLayerIndex = 0)
	{
		DelegateMethod__BackPressed dele = new DelegateMethod__BackPressed();
		{
			dele.deleBackPressed = deleBackPressed;
		 	dele.iLayerIndex = iLayerIndex;
		}
		
		int iCnt = 0;
		foreach(DelegateMethod__BackPressed each in listDelegateMethod_BackPressed)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					Debug.LogWarning("[InputControl]Duplicate Layer ID " + each.iLayerIndex);
					return;			
				}
			}
			iCnt++;
		}
		
		listDelegateMethod_BackPressed.Insert(iCnt, dele);
	}
	
	/// <summary>
	/// Removal is deferred to TouchProcess. The early break relies on the list's ascending order.
	/// </summary>
	public void DEL_DelegateMethod_BackPressed(int iLayerIndex)
	{
		foreach(DelegateMethod__BackPressed each in listDelegateMethod_BackPressed)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}	
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					//프레임 상에서 루프 도는 도중에 리스트의 값이 변경되면 에러가 나기 때문에 예약해 둔다 
					listReserve_DeleteDelegate_BackPressed.Add(each);
					break;
				}
			}
		}
	}
	
	public void ADD_DelegateMethod(DelegateMethod_TouchBegin deleBeginMethod, DelegateMethod_TouchMove deleMoveMethod = null, DelegateMethod_TouchEnd deleEndMethod = null, int iLayerIndex = 0)
	{
		ADD_DelegateMethod(deleBeginMethod, deleMoveMethod, deleEndMethod, iLayerIndex, false);
	}
	
	public void ADD_DelegateMethod(DelegateMethod_TouchBegin deleBeginMethod, DelegateMethod_TouchMove deleMoveMethod, DelegateMethod_TouchEnd deleEndMethod, int iLayerIndex, bool bMultiTouchEnable)
	{
		ADD_DelegateMethod(deleBeginMethod, deleMoveMethod, deleEndMethod, iLayerIndex, bMultiTouchEnable, false);
	}
	
	/// <summary>
	/// Uses the same ordered insertion and duplicate rule as ADD_DelegateMethod_BackPressed, on the
	/// override list only.
	/// </summary>
	public void ADD_DelegateMethod_Override_GUI(DelegateMethod_TouchBegin deleBeginMethod, DelegateMethod_TouchMove deleMoveMethod, DelegateMethod_TouchEnd deleEndMethod, int iLayerIndex, bool bMultiTouchEnable = false)
	{
		DelegateMethod dele = new DelegateMethod();
		{
			dele.deleTouchBegin = deleBeginMethod;
			dele.deleTouchMove = deleMoveMethod;
			dele.deleTouchEnd = deleEndMethod;
		 	dele.iLayerIndex = iLayerIndex;
			dele.bLayerActive = true;
			dele.bMultiTouch = bMultiTouchEnable;
		}
		
		int iCnt = 0;
		foreach(DelegateMethod each in listDelegateMethod_Override_GUI)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					Debug.LogWarning("[InputControl]Duplicate Layer ID " + each.iLayerIndex);
					return;			
				}
			}
			iCnt++;
		}
		
		listDelegateMethod_Override_GUI.Insert(iCnt, dele);
	}
	
	/// <summary>
	/// A layer queued for removal already counts as absent, though it is still in the list. Only
	/// listDelegateMethod is checked, not the always list.
	/// </summary>
	public bool IsContain_DelegateMethod( int iLayerIndex )
	{
		foreach(DelegateMethod each in listReserve_DeleteDelegate)
		{
			if( iLayerIndex == each.iLayerIndex )
			{
				return false;
			}
		}
		
		foreach(DelegateMethod each in listDelegateMethod)
		{
			if( iLayerIndex == each.iLayerIndex )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The duplicate check covers both the sorted list and the always list, so a layer index is
	/// unique across the two. The always list is unsorted, so its scan uses continue and visits
	/// every entry. iCnt comes from the sorted list only and is not used when bAlwaysHandling
	/// appends to the always list.
	/// </summary>
	public void ADD_DelegateMethod(DelegateMethod_TouchBegin deleBeginMethod, DelegateMethod_TouchMove deleMoveMethod, DelegateMethod_TouchEnd deleEndMethod, int iLayerIndex, bool bMultiTouchEnable, bool bAlwaysHandling)
	{
		DelegateMethod dele = new DelegateMethod();
		{
			dele.deleTouchBegin = deleBeginMethod;
			dele.deleTouchMove = deleMoveMethod;
			dele.deleTouchEnd = deleEndMethod;
		 	dele.iLayerIndex = iLayerIndex;
			dele.bLayerActive = true;
			dele.bMultiTouch = bMultiTouchEnable;
		}
		
		int iCnt = 0;
		foreach(DelegateMethod each in listDelegateMethod)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					Debug.LogWarning("[InputControl]Duplicate Layer ID " + each.iLayerIndex);
					return;			
				}
			}
			iCnt++;
		}
		foreach(DelegateMethod each in listDelegateMethod_Always)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				continue;
			}
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					Debug.LogWarning("[InputControl]Duplicate Layer ID " + each.iLayerIndex);
					return;			
				}
			}
		}
		if(!bAlwaysHandling)
			listDelegateMethod.Insert(iCnt, dele);
		else
			listDelegateMethod_Always.Add(dele);
	}
	
	/// <summary>
	/// Removes at once instead of through the reserve list. The break right after Remove ends the
	/// enumeration before the changed list is read again, and dispatch walks a ToArray copy.
	/// </summary>
	public void DEL_DelegateMethod_Override_GUI(int iLayerIndex)
	{
		foreach(DelegateMethod each in listDelegateMethod_Override_GUI)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}	
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					listDelegateMethod_Override_GUI.Remove(each);
					break;
				}
			}
		}
	}
	
	private void DEL_DelegateMethod_BackPressed_Apply(DelegateMethod__BackPressed dele)
	{
		foreach(DelegateMethod__BackPressed each in listDelegateMethod_BackPressed)
		{
			if(dele == each)
			{
				listDelegateMethod_BackPressed.Remove(each);
				break;
			}
		}
	}
	
	/// <summary>
	/// Also drops a finger mapping that points at this entry, so later Moved or Ended phases do not
	/// reach a removed handler. Only the first matching fingerId is removed.
	/// </summary>
	private void DEL_DelegateMethod_Apply(DelegateMethod dele)
	{
		foreach(DelegateMethod each in listDelegateMethod)
		{
			if(dele == each)
			{
				foreach (KeyValuePair<int, DelegateMethod> pair in DicTouch)
				{
					if(pair.Value == each)
					{
						DicTouch.Remove( pair.Key );
						break;
					}
				}
				listDelegateMethod.Remove(each);
				break;
			}
		}
		
		foreach(DelegateMethod each in listDelegateMethod_Always)
		{
			if(dele == each)
			{
				listDelegateMethod_Always.Remove(each);
				break;
			}
		}
		
	}

	/// <summary>
	/// Queues the entry instead of removing it, because dispatch may be running. The sorted list
	/// allows an early break; the always list is scanned in full.
	/// </summary>
	public void DEL_DelegateMethod(int iLayerIndex)
	{
		foreach(DelegateMethod each in listDelegateMethod)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				break;
			}	
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					//프레임 상에서 루프 도는 도중에 리스트의 값이 변경되면 에러가 나기 때문에 예약해 둔다 
					listReserve_DeleteDelegate.Add(each);
					break;
				}
			}
		}
		foreach(DelegateMethod each in listDelegateMethod_Always)
		{
			if(iLayerIndex < each.iLayerIndex)
			{
				continue;
			}	
			else
			{
				if(iLayerIndex == each.iLayerIndex)
				{
					//프레임 상에서 루프 도는 도중에 리스트의 값이 변경되면 에러가 나기 때문에 예약해 둔다 
					listReserve_DeleteDelegate.Add(each);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Flips y against BF2Screen.height so that 0 is the top edge; x is unchanged. Example: with
	/// BF2Screen.height 640, a y of 600 becomes 40.
	/// </summary>
	protected Vector2 ConvertTouchPosToTopLeftPos(Vector2 vPos)
	{
		Vector2 vTopLeftPos = vPos;
		vTopLeftPos.y = BF2Screen.height - vPos.y;
		return vTopLeftPos;
	}

	void OnEnable()
	{

	}

	//Watch 전용
	public void CountWatchIdleTime()
	{
		fWatchIdleTime += Time.deltaTime;
	}
	
	//Watch 전용
	public void CountWatchIdleTimeReset()
	{
		fWatchIdleTime = 0;
	}	
	
	private void CountIdleTime()
	{
		fIdleTime += Time.deltaTime;
	}
	
	private void CountIdleTeimReset()
	{
		fIdleTime = 0;
	}

	public static Vector2 MousePosition
	{
		get
		{
			return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	/// <summary>
	/// Builds one synthetic touch from the mouse with fingerId 0. Fire1 released, pressed and held
	/// map to Ended, Began and Moved or Stationary. A held button counts as Stationary when the
	/// mouse matches prevTouch's position.
	/// </summary>
	public static BF2Touch GetTouchInEditor()
	{
		BF2Touch touch = new BF2Touch();
		touch.fingerId = 0;
		touch.position = MousePosition;
		touch.tapCount = 1;
		touch.time = Time.time;
		if(Input.GetButtonUp("Fire1"))
		{
			touch.phase = TouchPhase.Ended;
		}
		else if(Input.GetButtonDown("Fire1"))
		{
			touch.phase = TouchPhase.Began;
		}
		else if(Input.GetButton("Fire1"))
		{
			if (shared != null)
			{
				if (shared.prevTouch.position == MousePosition)
					touch.phase = TouchPhase.Stationary;
				else
					touch.phase = TouchPhase.Moved;
			}
			else
			{
				touch.phase = TouchPhase.Moved;
			}
		}
		
		// When the space key is active, its state overrides the phase set from Fire1.
		CheckGameStateInputSpaceBar(KeyCode.Space, ref touch);

		
		return touch;
	}
	
	private static void CheckGameStateInputSpaceBar(KeyCode key, ref BF2Touch touch)
	{
		if(Input.GetKeyUp (key))
		{
			touch.phase = TouchPhase.Ended;
		}
		else if(Input.GetKeyDown(key))
		{
			touch.phase = TouchPhase.Began;
		}
		else if(Input.GetKey (key))
		{
			if (shared != null)
			{
				if (shared.prevTouch.position == MousePosition)
					touch.phase = TouchPhase.Stationary;
				else
					touch.phase = TouchPhase.Moved;
			}
		}
	}
	
	private BF2Touch prevTouch = new BF2Touch();
	System.Collections.Generic.List<BF2Touch> listTouchCache = new System.Collections.Generic.List<BF2Touch>();
	public  BF2Touch lastTouch = new BF2Touch();
	
	// Update is called once per frame
	void Update()
	{
    	// Update runs before LateUpdate within a frame, so listTouchCache holds the touches
    	// captured at the end of the previous frame.
    	bTouchProcessing = true;
    	
    	// Escape also covers the Android back button. Back handlers are skipped while input is
    	// disabled or a server response is awaited. A copy of the list is walked so handlers may
    	// unregister, and the first one that returns true stops the walk.
    	if( inputDisableCount <= 0 && Input.GetKeyDown(KeyCode.Escape) )
		{
		    if( !GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null)
		    	)
			{
    			foreach(DelegateMethod__BackPressed each in listDelegateMethod_BackPressed.ToArray())
    			{
			       	try
			       	{
			       		//처리한 녀석에서 끝낸다. 
				       		if( each.deleBackPressed() == true )
				       			break;	
			       	}
			       	catch( System.NullReferenceException ex )
			       	{
			       		Debug.LogError("listDelegateMethod_BackPressed Error : " + each.iLayerIndex + " reason = " + ex.ToString() );
			       	}        		
    			}
			}
		}
		
		// A null entry, added on frames without touches, still runs TouchProcess, so queued
		// removals are applied and DicTouch is cleared.
		for (int i = 0; i < listTouchCache.Count; i++)
		{
			TouchProcess(listTouchCache[i]);
		}
		
		listTouchCache.Clear();
		
    	bTouchProcessing = false;
	}
	
	/// <summary>
	/// Handlers removed during the previous dispatch are taken out here, before any new dispatch
	/// begins.
	/// </summary>
	public void TouchProcess(BF2Touch touch)
	{
    	foreach(DelegateMethod__BackPressed dele in listReserve_DeleteDelegate_BackPressed)
    	{
    		DEL_DelegateMethod_BackPressed_Apply(dele);
    	}
    	listReserve_DeleteDelegate_BackPressed.Clear();
    	
    	foreach(DelegateMethod dele in listReserve_DeleteDelegate)
    	{
    		DEL_DelegateMethod_Apply(dele);
    	}
    	listReserve_DeleteDelegate.Clear();
    	
		if (inputDisableCount > 0)
			return;
		
    	// A null touch or a pending server response releases every finger, so no Moved or Ended
    	// phase from before the wait reaches its old owner.
    	if (touch == null || GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null)) {
    		if (DicTouch.Count > 0) {
    			DicTouch.Clear();
    		}
			return;
		}
    	
    	Vector2 vLTTouchPos = ConvertTouchPosToTopLeftPos(touch.position);
    	
    	if( touch.phase == TouchPhase.Began)
    	{
			float fTime = Time.time;
			// Time since the previous Began of any finger. Example: Began at 3.00 s and then at
			// 3.25 s gives 0.25.
			touch.deltaTimeBegan = fTime - fPrevBeganTime;
			fPrevBeganTime = fTime;
			
			bool bEnableEngineInput = true;
    		
		
			if( bEnableEngineInput )
			{
				if (SEUIManager.shared != null)
				{
					RaycastHit hit;
					hit = new RaycastHit();
					
					foreach( EZCameraSettings each in SEUIManager.shared.uiCameras )
					{
						if( each.camera != null )
						{
							// This conversion and the next three lines cancel out, leaving the
							// touch position in pixels.
							Vector2 tmp = new BF2Touch{position=touch.position}.GetLTScreenPositionRate();	//좌표가 역전돼있는 상황이라 어쩔 수 없어...
							tmp.y = BF2Screen.height - tmp.y;
							
							tmp.x = Screen.width * (tmp.x / BF2Screen.width);
							tmp.y = Screen.height * (tmp.y / BF2Screen.height);
							
							//카메라 상에서의 좌표를 원점(검지 손가락 끝)으로 하는 세로로 긴 직육면체가 Ray.
							//위치 값을 0으로 한 이유는 어차피 포지션 값이 없어도 됨(원점(검지 손가락 끝)) 정해줬기 때문, 
							Vector3 vPos = new Vector3(tmp.x, tmp.y, 0);
							// Stops at the first camera whose ray hits its mask. bHitUI then
							// decides between the UI component handler and the layer list.
							touch.bHitUI = Physics.Raycast( each.camera.ScreenPointToRay( vPos ), out hit, float.PositiveInfinity, each.mask );
							
							if( touch.bHitUI )
							{
								break;
							}
						}
					}
				}
				
	    		// Always-handlers run first and their return value is ignored, so they never take
	    		// ownership of the finger.
	    		DelegateMethod[] ZZZZListPriority_Always = listDelegateMethod_Always.ToArray();
	    		for( int i=0; i<ZZZZListPriority_Always.Length; i++)
	    		{
		    		if( GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null) )
		    		{
		    			break;
		    		}
		    		
		    		DelegateMethod each = ZZZZListPriority_Always[i];
		    		
		    		// Exclusive Touch 로직이 활성화 된 경우
		    		if( iExclusiveLayer != System.Int32.MinValue && iExclusiveLayer != each.iLayerIndex )
		    		{
		    			continue;
		    		}
		           	
		           	try
		           	{
		           		if( each.deleTouchBegin != null )
		           		{ 
			           		each.deleTouchBegin(vLTTouchPos, touch);
		           		}
		           	}
		           	catch
		           	{
		           		Debug.LogError("listDelegateMethod_Always Error : " + each.iLayerIndex );
		           	}        		
	    		}
	    	
	    		DelegateMethod[] listPriority = listDelegateMethod_Override_GUI.ToArray();
	    		
    			//NGUI는 Coordinate가 Center 기준
				BF2Touch touchCenteredGUI = touch.Clone();
				// The clone shifts x left by half the screen width and y up by half the height.
				// Example: on a 1080-wide screen, x 540 becomes 0. The vLTTouchPos passed
				// alongside still comes from the unshifted touch.
				touchCenteredGUI.bForCenteredGUI = true;
				touchCenteredGUI.position.x -= Screen.width/2f;
				touchCenteredGUI.position.y += Screen.height/2f;
				
	    		for( int i=0; i<listPriority.Length; i++)
	    		{
		    		if( GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null) )
		    		{
		    			break;
		    		}
		    		
		    		DelegateMethod each = listPriority[i];
		    		
		           	try
		           	{
			           	// The first override that returns true owns the finger, replacing any
			           	// earlier owner, and dispatch ends here before the UI and layer handlers.
			           	if( each.deleTouchBegin != null && each.deleTouchBegin( vLTTouchPos, touchCenteredGUI ) )
			           	{
							if(DicTouch.ContainsKey(touchCenteredGUI.fingerId))
							{
								DicTouch.Remove( touchCenteredGUI.fingerId );
							}
							DicTouch.Add( touchCenteredGUI.fingerId, each);
			           		return;
			           	}
			           	//처리한 녀석에서 끝낸다. 
		           	}
		           	catch( System.Exception ex )
		           	{
		           		Debug.LogError("listDelegateMethod_Override_GUI Error : " + each.iLayerIndex + " reason = " + ex.ToString() );
		           	}        		
	    		}
	    		
					// The UI component handler takes the finger whenever the ray hit UI, whatever
					// it returns. If it throws, including when no handler was set, the error is
					// logged, and because bHitUI is true the layer list is not tried.
					if( touch.bHitUI == true && GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null) == false )
					{
			           	try
			           	{
			           		guiDeleMethod.deleTouchBegin( vLTTouchPos, touch );
							if(DicTouch.ContainsKey(touch.fingerId))
							{
								DicTouch.Remove( touch.fingerId );
							}
							DicTouch.Add( touch.fingerId, guiDeleMethod);
							return;			//우선 순위가 가장 높으니까...				           	
			           	}
			           	catch
			           	{
			           		Debug.LogError("guiDeleMethod Error : " + guiDeleMethod.iLayerIndex );
			           	}					
					}
			    
			    // Layer handlers are offered the touch in ascending layer order, filtered by the
			    // exclusive layer, until one returns true.
			    if( !touch.bHitUI )
			    {
		    		DelegateMethod[] ZZZList = listDelegateMethod.ToArray();
		    		for( int f=0; f<ZZZList.Length; f++)
		    		{
			    		if( GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null) )
			    		{
			    			break;
			    		}
			    		
			    		DelegateMethod each = ZZZList[f];
			    		
			    		// Exclusive Touch 로직이 활성화 된 경우
			    		if( iExclusiveLayer != System.Int32.MinValue && iExclusiveLayer != each.iLayerIndex )
			    		{
			    			continue;
			    		}
			    		
			           	try
			           	{
			           		bool in_test = GUIGlobalWaitingServerResponse.Shared().TouchBegin(Vector2.zero, null);
			           		if( each.deleTouchBegin != null && each.deleTouchBegin( vLTTouchPos, touch ) )
			           		{
								if(DicTouch.ContainsKey(touch.fingerId))
								{
									DicTouch.Remove( touch.fingerId );
								}
								DicTouch.Add( touch.fingerId, each);
				           		return;
			           		}
			           		
			           		//처리한 녀석에서 끝낸다. 
			           	}
			           	catch( System.Exception ex )
			           	{
			           		Debug.LogError("listDelegateMethod Error : " + each.iLayerIndex + " reason = " + ex.ToString() );
			           	}        		
		    		}
			    }
	    	}
    	}
    	
    	else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
    	{
 			try
 			{
		    	// Only the owning handler gets Moved and Stationary. If it throws, the finger is
		    	// released.
		    	if(DicTouch.ContainsKey(touch.fingerId) && DicTouch[touch.fingerId].deleTouchMove != null)
		    	{
		    		DicTouch[touch.fingerId].deleTouchMove(vLTTouchPos, touch);
		    	}
 			}
 			catch
 			{
 				DicTouch.Remove( touch.fingerId );
				Debug.LogError("deleTouchMove Error : " + touch.fingerId);
 			}

    		// Always-handlers get every move, even when another handler owns the finger.
    		foreach(DelegateMethod each in listDelegateMethod_Always.ToArray())
    		{
	    		// Exclusive Touch 로직이 활성화 된 경우
	    		if( iExclusiveLayer != System.Int32.MinValue && iExclusiveLayer != each.iLayerIndex )
	    		{
	    			continue;
	    		}
	           	if(each.deleTouchMove != null)
	           	{
					each.deleTouchMove(vLTTouchPos, touch);
	           	}
    		}
    	}
    	else if( touch.phase == TouchPhase.Ended )
    	{
 			try
 			{
				// Ownership is removed after the end handler runs, or in the catch if that handler
				// throws.
				if(DicTouch.ContainsKey(touch.fingerId))
				{
		 			if(DicTouch[touch.fingerId].deleTouchEnd != null)
		 			{
						DicTouch[touch.fingerId].deleTouchEnd(vLTTouchPos, touch);					
		 			}
					DicTouch.Remove( touch.fingerId );
				}
 			}
 			catch( System.Exception ex )
 			{
 				DicTouch.Remove( touch.fingerId );
				Debug.LogError("deleTouchMove Error : " + touch.fingerId + " " + ex.ToString() );
 			}
 			
    		foreach(DelegateMethod each in listDelegateMethod_Always.ToArray())
    		{
	    		// Exclusive Touch 로직이 활성화 된 경우
	    		if( iExclusiveLayer != System.Int32.MinValue && iExclusiveLayer != each.iLayerIndex )
	    		{
	    			continue;
	    		}
	           	if(each.deleTouchEnd != null)
	           	{
					each.deleTouchEnd(vLTTouchPos, touch);
	           	}
    		}
    	}
		else if( touch.phase == TouchPhase.Canceled)			//예약된 행동을 취소한다.
		{
			// Canceled only releases the finger; no end handler is called.
			if(DicTouch.ContainsKey(touch.fingerId))
			{
				DicTouch.Remove( touch.fingerId );
			}
		}
    }
    
    /// <summary>
    /// Returns true in the stage scene while space is held, pressed or released this frame.
    /// </summary>
    private bool AddOtherInputKeys()
    {
    	if (BF2SceneLevel.shared.CurrentScene == SCENE_LEVEL_NAME.STAGE) {
			if (Input.GetKey(KeyCode.Space) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyUp(KeyCode.Space)) {
				return true;
			}
		}
    	
    	return false;
    }
    private float fPrevBeganTime=0;		// 마지막 터치 시작 타임 갱신용
    void LateUpdate()
    {   
    	
		// With no touches, one null entry is queued for Update and both idle timers advance by
		// this frame's delta. Any touch resets both timers.
		if (Input.touches.Length <= 0)		//아무것도 입력 안되고 유효 시간만 +=
		{
				listTouchCache.Add(null);
				CountIdleTime();
				CountWatchIdleTime();
		}
		else
		{
			CountIdleTeimReset();			//초기화를 해줌. 
			CountWatchIdleTimeReset();
			
			foreach (Touch _touch in Input.touches)
			{
				BF2Touch touch = new BF2Touch();
				touch.touch = _touch;
				listTouchCache.Add(touch);
			}
		}
		
		
		// lastTouch becomes the last entry queued this frame, which is null on a frame without
		// touches.
		if (listTouchCache.Count > 0)
			lastTouch = listTouchCache[listTouchCache.Count - 1];
    }
    
    private void TouchEnd()
    {
    }
}

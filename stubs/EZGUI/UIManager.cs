// Stands in for EZ GUI's UIManager: each frame it polls the pointer (the engine's first touch) into
// POINTER_INFO, casts the pointer's ray through each UI camera in turn (engine ray cast against the
// controls' colliders, on the camera's layers), and hands press, drag and release to the control the
// press landed on. A disabled control that is hit does nothing but still blocks what lies behind it.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	protected static UIManager s_Instance = null;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public Camera rayCamera;
	// Pixels a press may move and still count as a tap.
	public float dragThreshold = 8f;

	protected POINTER_INFO[,] pointers;
	protected int[] activePointers = new int[1];
	protected int numActivePointers;
	protected int curActionID;
	protected int lastUpdateFrame = -1;
	protected Vector3 tempVec;
	// The control keys go to; no control here takes key focus.
	protected object focusObj;

	private AutoSpriteControlBase ctrlPressed;
	private int iPressedCamera;

	// Without cameras set, the main camera is used.
	protected virtual void Awake()
	{
		s_Instance = this;
		if (uiCameras == null || uiCameras.Length == 0)
		{
			EZCameraSettings settings = new EZCameraSettings();
			settings.camera = Camera.main;
			uiCameras = new EZCameraSettings[] { settings };
		}
		Allocate();
	}

	// The cameras may have been set after Awake.
	private void Start()
	{
		Allocate();
	}

	// One pointer slot per camera.
	private void Allocate()
	{
		if (pointers != null && pointers.GetLength(0) == uiCameras.Length)
		{
			return;
		}
		POINTER_INFO[,] old = pointers;
		pointers = new POINTER_INFO[uiCameras.Length, 1];
		for (int c = 0; old != null && c < uiCameras.Length && c < old.GetLength(0); c++)
		{
			pointers[c, 0] = old[c, 0];
		}
	}

	public virtual void Update()
	{
		if (lastUpdateFrame == Time.frameCount)
		{
			return;
		}
		lastUpdateFrame = Time.frameCount;
		numActivePointers = 1;
		activePointers[0] = 0;
		PollMouse(ref pointers[0, 0]);
		for (int c = 1; c < uiCameras.Length; c++)
		{
			if (uiCameras[c].camera == null)
			{
				continue;
			}
			Ray prev = pointers[c, 0].ray;
			pointers[c, 0].Reuse(pointers[0, 0]);
			pointers[c, 0].prevRay = prev;
			pointers[c, 0].ray = uiCameras[c].camera.ScreenPointToRay(pointers[c, 0].devicePos);
		}
		if (focusObj != null)
		{
			PollKeyboard();
		}
		DispatchInput();
	}

	// The engine's first touch as the pointer; with no touch this frame it stays as it was.
	protected virtual void PollMouse(ref POINTER_INFO curPtr)
	{
		Touch[] touches = Input.touches;
		bool bDown = curPtr.active;
		Vector3 vPos = curPtr.devicePos;
		if (touches.Length > 0)
		{
			bDown = touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
			vPos = new Vector3(touches[0].position.x, touches[0].position.y, 0f);
		}
		if (bDown && !curPtr.active)
		{
			curPtr.Reset(curActionID++);
			curPtr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
			curPtr.active = true;
			curPtr.isTap = true;
			curPtr.origPos = vPos;
		}
		else if (bDown || curPtr.active)
		{
			tempVec = curPtr.origPos - vPos;
			if (curPtr.isTap && (Mathf.Abs(tempVec.x) > dragThreshold || Mathf.Abs(tempVec.y) > dragThreshold))
			{
				curPtr.isTap = false;
			}
			if (bDown)
			{
				curPtr.evt = vPos != curPtr.devicePos ? POINTER_INFO.INPUT_EVENT.DRAG : POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			}
			else
			{
				curPtr.evt = curPtr.isTap ? POINTER_INFO.INPUT_EVENT.TAP : POINTER_INFO.INPUT_EVENT.RELEASE;
				curPtr.active = false;
			}
		}
		else
		{
			curPtr.evt = vPos != curPtr.devicePos ? POINTER_INFO.INPUT_EVENT.MOVE : POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		curPtr.inputDelta = vPos - curPtr.devicePos;
		curPtr.devicePos = vPos;
		curPtr.prevRay = curPtr.ray;
		if (uiCameras[0].camera != null)
		{
			curPtr.ray = uiCameras[0].camera.ScreenPointToRay(vPos);
		}
	}

	protected void PollKeyboard()
	{
	}

	public void RemoveCamera(int index)
	{
		if (index < 0 || index >= uiCameras.Length)
		{
			return;
		}
		EZCameraSettings[] arr = new EZCameraSettings[uiCameras.Length - 1];
		POINTER_INFO[,] arrPointers = new POINTER_INFO[arr.Length, 1];
		for (int c = 0, n = 0; c < uiCameras.Length; c++)
		{
			if (c == index)
			{
				continue;
			}
			arr[n] = uiCameras[c];
			arrPointers[n, 0] = pointers[c, 0];
			n++;
		}
		uiCameras = arr;
		pointers = arrPointers;
		if (iPressedCamera > index)
		{
			iPressedCamera--;
		}
		else if (iPressedCamera == index)
		{
			ctrlPressed = null;
		}
	}

	// Hands each active pointer's event to the control its press landed on.
	protected void DispatchInput()
	{
		for (int i = 0; i < numActivePointers; i++)
		{
			int p = activePointers[i];
			int cHit = -1;
			AutoSpriteControlBase hit = Pick(p, out cHit);
			POINTER_INFO ptr = pointers[cHit < 0 ? 0 : cHit, p];
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.PRESS:
					ctrlPressed = (hit != null && hit.TakesInput) ? hit : null;
					iPressedCamera = cHit;
					if (ctrlPressed != null)
					{
						ctrlPressed.OnPress(ptr);
					}
					break;
				case POINTER_INFO.INPUT_EVENT.DRAG:
					if (ctrlPressed != null)
					{
						ctrlPressed.OnDrag(pointers[iPressedCamera, p]);
					}
					break;
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					AutoSpriteControlBase ctrl = ctrlPressed;
					ctrlPressed = null;
					if (ctrl != null)
					{
						ctrl.OnRelease(pointers[iPressedCamera, p], ctrl == hit);
					}
					break;
			}
		}
	}

	// The nearest collider the pointer's ray hits through the first camera that hits one; null when
	// that is no control, or a list item outside its list's viewable area.
	private AutoSpriteControlBase Pick(int p, out int cHit)
	{
		for (int c = 0; c < uiCameras.Length; c++)
		{
			Camera cam = uiCameras[c].camera;
			if (cam == null || !cam.enabled || !cam.gameObject.activeSelf)
			{
				continue;
			}
			RaycastHit rh;
			if (Physics.Raycast(pointers[c, p].ray, out rh, float.PositiveInfinity, uiCameras[c].mask))
			{
				cHit = c;
				AutoSpriteControlBase ctrl = rh.collider.GetComponent<AutoSpriteControlBase>();
				IUIListObject item;
				UIScrollList list = ctrl != null ? ctrl.FindList(out item) : null;
				if (list != null && !list.InView(rh.point))
				{
					return null;
				}
				return ctrl;
			}
		}
		cHit = -1;
		return null;
	}
}

// Stands in for the engine's Input: the touches and keys the host queued (EngineHost.QueueTouch /
// QueueKey) before this frame. A queued key is down and held this frame and up the next. The mouse
// follows the first touch, and button "Fire1" is that touch pressed. The device lies still (gravity
// alone) but for the frames a shake was queued (EngineHost.QueueShake).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<Touch> listQueuedTouches = new List<Touch>();
		internal static readonly HashSet<KeyCode> setQueuedKeys = new HashSet<KeyCode>();
		internal static Vector3? vQueuedAcceleration;
		static Vector3 vAcceleration = new Vector3(0f, 0f, -1f);
		static Touch[] aTouches = new Touch[0];
		static HashSet<KeyCode> setHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> setUp = new HashSet<KeyCode>();
		static Vector3 vMouse;
		static bool bMouseDown, bMouseHeld, bMouseUp;

		public static Touch[] touches { get { return (Touch[])aTouches.Clone(); } }
		public static Vector3 mousePosition { get { return vMouse; } }
		public static Vector3 acceleration { get { return vAcceleration; } }

		public static bool GetKey(KeyCode key) { return setHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return setHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return setUp.Contains(key); }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && bMouseHeld; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && bMouseDown; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && bMouseUp; }

		internal static void BeginFrame()
		{
			setUp = setHeld;
			setHeld = new HashSet<KeyCode>(setQueuedKeys);
			setQueuedKeys.Clear();
			vAcceleration = vQueuedAcceleration ?? new Vector3(0f, 0f, -1f);
			vQueuedAcceleration = null;
			aTouches = listQueuedTouches.ToArray();
			listQueuedTouches.Clear();
			bMouseDown = bMouseUp = false;
			if (aTouches.Length > 0)
			{
				vMouse = aTouches[0].position;
				bMouseDown = aTouches[0].phase == TouchPhase.Began;
				bMouseUp = aTouches[0].phase == TouchPhase.Ended || aTouches[0].phase == TouchPhase.Canceled;
				bMouseHeld = !bMouseUp;
			}
			else if (bMouseHeld)
			{
				bMouseHeld = false;
				bMouseUp = true;
			}
		}

		internal static void Reset()
		{
			listQueuedTouches.Clear();
			setQueuedKeys.Clear();
			vQueuedAcceleration = null;
			vAcceleration = new Vector3(0f, 0f, -1f);
			aTouches = new Touch[0];
			setHeld = new HashSet<KeyCode>();
			setUp = new HashSet<KeyCode>();
			vMouse = Vector3.zero;
			bMouseDown = bMouseHeld = bMouseUp = false;
		}
	}
}

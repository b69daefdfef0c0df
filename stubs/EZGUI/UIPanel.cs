// Stands in for EZ GUI's UIPanel: a group of controls with one transition per show mode. Starting
// one ends any other still running; the running one advances each frame. Bringing the panel in
// forward brings it back to its place (where it was when it woke), where that move ends.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private readonly EZTransition[] arrTransitions = { new EZTransition(), new EZTransition() };
	private Vector3 vPlace;

	private void Awake()
	{
		vPlace = transform.localPosition;
	}

	public bool IsTransitioning
	{
		get
		{
			foreach (EZTransition t in arrTransitions)
			{
				if (t.IsRunning)
				{
					return true;
				}
			}
			return false;
		}
	}

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		return arrTransitions[(int)mode];
	}

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		foreach (EZTransition t in arrTransitions)
		{
			if (t.IsRunning)
			{
				t.End();
			}
		}
		if (mode == UIPanelManager.SHOW_MODE.BringInForward)
		{
			transform.localPosition = vPlace;
		}
		GetTransition(mode).Start();
	}

	// A panel put away while a transition runs ends it at once: EZ GUI's animator would finish it
	// unseen.
	private void OnDisable()
	{
		foreach (EZTransition t in arrTransitions)
		{
			if (t.IsRunning)
			{
				t.End();
			}
		}
	}

	private void Update()
	{
		foreach (EZTransition t in arrTransitions)
		{
			t.Advance(Time.deltaTime);
		}
	}
}

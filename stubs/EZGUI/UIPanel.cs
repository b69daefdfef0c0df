// Stands in for EZ GUI's UIPanel: a group of controls with one transition per show mode. Starting
// one ends any other still running; the running one advances each frame.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private readonly EZTransition[] arrTransitions = { new EZTransition(), new EZTransition() };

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
		GetTransition(mode).Start();
	}

	private void Update()
	{
		foreach (EZTransition t in arrTransitions)
		{
			t.Advance(Time.deltaTime);
		}
	}
}

// Stands in for the engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool bEnabled = true;

		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value)
					return;
				bEnabled = value;
				if (this is MonoBehaviour)
					EngineHost.EnabledChanged((MonoBehaviour)this);
			}
		}
	}
}

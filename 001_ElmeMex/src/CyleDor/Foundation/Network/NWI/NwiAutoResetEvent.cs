using System.Threading;

namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// Signal that wakes one waiter and then resets itself.
	/// </summary>
	public class NwiAutoResetEvent
	{
		AutoResetEvent m_event;

		public NwiAutoResetEvent(bool initialState)
		{
			m_event = new AutoResetEvent(initialState);
		}

		public void Set()
		{
			m_event.Set();
		}

		public bool WaitOne(int millisecondsTimeout)
		{
			return m_event.WaitOne(millisecondsTimeout);
		}
	}
}

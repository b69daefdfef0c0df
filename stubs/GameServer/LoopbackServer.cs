// Stands in for nothing itself: the part the game, ranking and launch server stand-ins share, a TCP
// listener on 127.0.0.1 that serves each connection on a thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
	public abstract class LoopbackServer : IDisposable
	{
		TcpListener m_listener;

		public int Port { get; private set; }

		/// <summary>
		/// Listens on 127.0.0.1 at the port (0 picks a free one) and returns the port.
		/// </summary>
		public int Start(int port = 0)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true }.Start();
			return Port;
		}

		public virtual void Dispose()
		{
			m_listener?.Stop();
		}

		protected abstract void Serve(TcpClient client);

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = m_listener.AcceptTcpClient();
					client.NoDelay = true;
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (Exception)
			{
			}
		}
	}
}

using System.Net.Sockets;
using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Foundation.Network.NWI
{
    /// <summary>
    /// The exception is the only argument, so no other result reaches the callback.
    /// </summary>
    public delegate void NwiAsyncCallback(System.Exception e);
}

namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// A TCP connection that sends packet frames and hands each received frame (its code and the
	/// bytes after the code) to a handler on its own receive thread. When the connection ends the
	/// closed callback runs once, with the exception that ended it (null after Close).
	/// </summary>
	public class NwiTcpClient
	{
		TcpClient m_tcp;
		NetworkStream m_stream;
		object m_sendLock = new object();
		System.Action<uint, byte[]> m_onFrame;
		NwiAsyncCallback m_onClosed;
		int m_closed;

		public bool IsConnected { get { return m_tcp != null && m_closed == 0; } }

		/// <summary>
		/// Connects within the timeout and starts receiving; throws when it can't connect.
		/// </summary>
		public void Connect(string host, int port, int timeout, System.Action<uint, byte[]> onFrame, NwiAsyncCallback onClosed)
		{
			TcpClient tcp = new TcpClient();
			if (!tcp.ConnectAsync(host, port).Wait(timeout))
			{
				tcp.Dispose();
				throw new System.TimeoutException("connect to " + host + ":" + port);
			}
			tcp.NoDelay = true;
			m_tcp = tcp;
			m_stream = tcp.GetStream();
			m_onFrame = onFrame;
			m_onClosed = onClosed;
			m_closed = 0;
			System.Threading.Thread thread = new System.Threading.Thread(ReceiveLoop);
			thread.IsBackground = true;
			thread.Start();
		}

		public bool Send(SmartPacket packet)
		{
			try
			{
				byte[] frame = packet.Encode();
				lock (m_sendLock)
				{
					m_stream.Write(frame, 0, frame.Length);
				}
				return true;
			}
			catch (System.Exception e)
			{
				Shut(e);
				return false;
			}
		}

		public void Close()
		{
			Shut(null);
		}

		void Shut(System.Exception e)
		{
			if (m_tcp == null || System.Threading.Interlocked.Exchange(ref m_closed, 1) != 0)
			{
				return;
			}
			m_tcp.Close();
			if (m_onClosed != null)
			{
				m_onClosed(e);
			}
		}

		void ReceiveLoop()
		{
			System.IO.Stream stream = m_stream;
			try
			{
				byte[] head = new byte[4];
				while (true)
				{
					stream.ReadExactly(head, 0, 4);
					int length = System.BitConverter.ToInt32(head, 0);
					if (length < 4)
					{
						throw new System.IO.InvalidDataException("frame length " + length);
					}
					byte[] frame = new byte[length];
					stream.ReadExactly(frame, 0, length);
					byte[] body = new byte[length - 4];
					System.Array.Copy(frame, 4, body, 0, body.Length);
					m_onFrame(System.BitConverter.ToUInt32(frame, 0), body);
				}
			}
			catch (System.Exception e)
			{
				Shut(e);
			}
		}
	}
}

/*
 * Talks to the ranking server over one TCP connection. Connect blocks until a HELLO answer
 * arrives. After that, each request is numbered, parked with its tag under m_lock and sent.
 * Answers come back on OnFrame, which matches each one to its parked request by transaction number
 * and packet code, decodes it outside the lock and raises the matching event; the HELLO answer
 * instead wakes Connect through m_helloEvent. OnClosed empties both tables, so requests still in
 * flight when the connection drops are never answered.
 */
using System;
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Ranking.Prilevik.Comm2Prilevik
{
	/// <summary>
	/// Client of the ranking server. Each request is answered through NotifyHandler with this
	/// namespace's event code, the result code, the rows (UserRankingInfo[]) as param1 and the tag
	/// given with the request as param2. A lost connection raises DISCONNECT_FROM_SERVER.
	/// </summary>
	public class RankingClient
	{
		public PrilevikEventHandler NotifyHandler;
		public PrilevikLogHandler LogHandler;

		NwiTcpClient m_tcp;
		object m_lock = new object();
		/// <summary>
		/// Incremented before each send; as a ushort it wraps from 65535 to 0.
		/// </summary>
		ushort m_transNum;
		Dictionary<ushort, RankingPacket> m_pending = new Dictionary<ushort, RankingPacket>();
		Dictionary<ushort, object> m_tags = new Dictionary<ushort, object>();
		NwiAutoResetEvent m_helloEvent = new NwiAutoResetEvent(false);
		uint m_helloResult;
		bool m_ready;

		public bool IsConnected { get { return m_ready && m_tcp.IsConnected; } }

		/// <summary>
		/// Connects and says hello; 0 on success, otherwise an ERR_CODE value.
		/// </summary>
		public uint Connect(string ip, int port, int timeout)
		{
			// Drops any earlier connection first. Close clears m_ready before closing, so that
			// connection's OnClosed raises no disconnect event.
			Close();
			m_tcp = new NwiTcpClient();
			try
			{
				m_tcp.Connect(ip, port, timeout, OnFrame, OnClosed);
			}
			catch (Exception e)
			{
				Log("connect failed: " + e.Message);
				return (uint)ERR_CODE.ERR_NETWORK_CANT_CONNECT;
			}
			// Preset so that a wait that runs out reports ERR_NETWORK_TIMEOUT; OnFrame overwrites
			// it before signalling.
			m_helloResult = (uint)ERR_CODE.ERR_NETWORK_TIMEOUT;
			Send(new RankingPacket(PACKET_CODE.HELLO), null);
			if (!m_helloEvent.WaitOne(timeout) || m_helloResult != 0)
			{
				uint result = m_helloResult;
				Close();
				return result;
			}
			m_ready = true;
			return 0;
		}

		public void Close()
		{
			m_ready = false;
			if (m_tcp != null)
			{
				m_tcp.Close();
			}
		}

		public void GetTopRanking(byte[] rankModes, uint mapCode, byte count, object tag)
		{
			Send(new RankingPacket(PACKET_CODE.GET_TOP_RANKING) { m_rankModes = rankModes, m_mapCode = mapCode, m_count = count }, tag);
		}

		public void GetUserRanking(byte rankMode, uint mapCode, List<uint> userSNs, object tag)
		{
			Send(new RankingPacket(PACKET_CODE.GET_USER_RANKING) { m_rankModes = new byte[] { rankMode }, m_mapCode = mapCode, m_userSNs = userSNs }, tag);
		}

		public void GetResetRanking(byte rankMode, byte count, object tag)
		{
			Send(new RankingPacket(PACKET_CODE.GET_RESET_RANKING) { m_rankModes = new byte[] { rankMode }, m_count = count }, tag);
		}

		void Send(RankingPacket packet, object tag)
		{
			lock (m_lock)
			{
				// Registered before sending, so an answer that arrives at once on the receive
				// thread already finds its entry.
				packet.m_transNum = ++m_transNum;
				m_pending[packet.m_transNum] = packet;
				m_tags[packet.m_transNum] = tag;
			}
			m_tcp.Send(packet);
		}

		void OnFrame(uint code, byte[] body)
		{
			RankingPacket packet;
			object tag;
			lock (m_lock)
			{
				// The first two body bytes are read as the transaction number; a shorter body
				// looks up 0.
				ushort transNum = body.Length >= 2 ? BitConverter.ToUInt16(body, 0) : (ushort)0;
				if (!m_pending.Remove(transNum, out packet) || packet.m_code != code)
				{
					Log("unexpected ranking packet " + code);
					return;
				}
				m_tags.Remove(transNum, out tag);
			}
			bool valid = packet.DoDecoding(new ISmartStream(body, 0, body.Length));
			uint result = valid ? packet.m_resultCode : (uint)ERR_CODE.ERR_PACKET_DATA;
			if ((PACKET_CODE)code == PACKET_CODE.HELLO)
			{
				m_helloResult = result;
				m_helloEvent.Set();
				return;
			}
			// Every code other than top and user ranking maps to GET_RESET_RANKING.
			NOTIFY_EVENT_CODE nec = (PACKET_CODE)code == PACKET_CODE.GET_TOP_RANKING ? NOTIFY_EVENT_CODE.GET_TOP_RANKING
				: (PACKET_CODE)code == PACKET_CODE.GET_USER_RANKING ? NOTIFY_EVENT_CODE.GET_USER_RANKING : NOTIFY_EVENT_CODE.GET_RESET_RANKING;
			// Any nonzero result, including a decoding failure, gives param1 an empty array, never
			// null.
			Raise(nec, result, result == 0 ? packet.m_infos : new UserRankingInfo[0], tag);
		}

		void OnClosed(Exception e)
		{
			// Captured first because only a connection that finished its handshake reports
			// DISCONNECT_FROM_SERVER. A failed Connect or an explicit Close therefore stays
			// silent.
			bool wasReady = m_ready;
			m_ready = false;
			lock (m_lock)
			{
				m_pending.Clear();
				m_tags.Clear();
			}
			Log("ranking connection closed" + (e != null ? ": " + e.Message : string.Empty));
			if (wasReady)
			{
				Raise(NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER, (uint)ERR_CODE.ERR_NETWORK_CONNECTION_CLOSED, null, null);
			}
		}

		void Raise(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
		{
			if (NotifyHandler != null)
			{
				NotifyHandler(code, retCode, param1, param2);
			}
		}

		void Log(string message)
		{
			if (LogHandler != null)
			{
				LogHandler(message);
			}
		}
	}
}

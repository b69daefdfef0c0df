using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;
using ElmeMex.Game.BigFish2.Packet;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The multiplayer room the user is in. Each server notice refreshes it; a player keeps the same
	/// DeleUser instance while in the room.
	/// </summary>
	public class Room
	{
		ProxyServer m_server;
		List<DeleUser> m_users = new List<DeleUser>();
		object m_lock = new object();

		internal Room(ProxyServer server)
		{
			m_server = server;
		}

		public uint MapCode { get; private set; }
		public bool IsFrozen { get; private set; }
		public bool IsGameStarted { get; private set; }

		/// <summary>
		/// The user's own entry.
		/// </summary>
		public DeleUser User
		{
			get
			{
				lock (m_lock)
				{
					return m_users.Find(u => m_server.Me != null && u.UserSN == m_server.Me.UserSN);
				}
			}
		}

		/// <summary>
		/// A new list of the other players each time.
		/// </summary>
		public List<DeleUser> Oppos
		{
			get
			{
				lock (m_lock)
				{
					return m_users.FindAll(u => m_server.Me == null || u.UserSN != m_server.Me.UserSN);
				}
			}
		}

		internal DeleUser Find(uint userSN)
		{
			lock (m_lock)
			{
				return m_users.Find(u => u.UserSN == userSN);
			}
		}

		public void SetReady(bool isReady)
		{
			m_server.SetReady(isReady);
		}

		public void SignalOthers()
		{
			m_server.RoomRequest(new MultiPacket(PACKET_CODE.SIGNAL_OTHERS), NOTIFY_EVENT_CODE.SIGNAL_OTHERS);
		}

		public void PlayMultiStart()
		{
			m_server.RoomRequest(new MultiPacket(PACKET_CODE.PLAY_MULTI_START), NOTIFY_EVENT_CODE.PLAY_MULTI_START);
		}

		public void PlayMultiEnd(bool isFailed, CaughtFishInMulti fish, uint bonus, uint controlPoint)
		{
			m_server.RoomRequest(new MultiPacket(PACKET_CODE.PLAY_MULTI_END) { m_flag = isFailed, m_fish = fish, m_bonus = bonus, m_controlPoint = controlPoint, m_room = this }, NOTIFY_EVENT_CODE.PLAY_MULTI_END);
		}

		public void PlayMultiItem(byte itemType)
		{
			m_server.RoomRequest(new MultiPacket(PACKET_CODE.PLAY_MULTI_ITEM) { m_itemType = itemType }, NOTIFY_EVENT_CODE.PLAY_MULTI_ITEM);
		}

		public void AcquireMultiItem(byte itemType, bool flag)
		{
			m_server.RoomRequest(new MultiPacket(PACKET_CODE.ACQUIRE_MULTI_ITEM) { m_itemType = itemType, m_flag = flag }, NOTIFY_EVENT_CODE.ACQUIRE_MULTI_ITEM);
		}

		/// <summary>
		/// Reads the room: map code, frozen and started flags, then each player.
		/// </summary>
		internal void Decode(ISmartStream s)
		{
			MapCode = s.Decode4();
			IsFrozen = s.Decode1() > 0;
			IsGameStarted = s.Decode1() > 0;
			List<DeleUser> users = new List<DeleUser>();
			for (int i = s.Decode1(); i > 0; --i)
			{
				uint userSN = s.Decode4();
				DeleUser user = Find(userSN) ?? new DeleUser() { UserSN = userSN };
				user.Decode(s);
				users.Add(user);
			}
			lock (m_lock)
			{
				m_users = users;
			}
		}
	}
}

/*
 * Holds a user account decoded from the server and passes the user's actions on to the server.
 * OnDeSerialize fills every field from one stream and rebuilds the collections. SetServer must run
 * before any action method, because each of them calls m_server. The packet-based actions build a
 * packet and send it through Request; in the callback they change local state only when the result
 * code is 0, then return that code and up to two parameters.
 */
using System;
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI.SimpleStream;
using ElmeMex.Game.BigFish2.Packet;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A user account. The client fills ID, password, type, nickname and country to register or
	/// log in; after login ProxyServer.Me holds the user as the server keeps it, and its requests
	/// go to the server. Level is one above the level the game shows; points are totals.
	/// </summary>
	public class User : SimpleStreamSerializable
	{
		/// <summary>
		/// Null until SetServer runs, and every action method dereferences it.
		/// </summary>
		ProxyServer m_server;

		public User() : base(21843, 1, 1)
		{
			// The user starts as GUEST with empty collections, so nothing is null before the first
			// decode.
			TypeCode = USER_TYPE_CODE.GUEST;
			ChrCodePlayers = new List<uint>();
			Inventories = new Dictionary<byte, Inventory>();
			Notices = new Dictionary<ulong, Notice>();
			Gifts = new Dictionary<ulong, Gift>();
			CaughtFishGifts = new Dictionary<ulong, CaughtFishGift>();
			Record = new UserRecord();
			FriendGroup = new FriendGroup();
		}

		public uint UserSN { get; internal set; }
		public string UserID { get; set; }
		public string Pwd { get; set; }
		public USER_TYPE_CODE TypeCode { get; set; }
		public string Nickname { get; set; }
		public ushort CountryCode { get; set; }
		public byte Level { get; internal set; }
		public uint Star { get; internal set; }
		public uint Coin { get; internal set; }
		public uint Material { get; internal set; }
		public ulong PointSingle { get; internal set; }
		public ulong PointMulti { get; internal set; }
		public ulong PointAqua { get; internal set; }
		public ulong Popularity { get; internal set; }
		public bool IsPaidByProduct { get; internal set; }
		public bool IsPaidByGoods { get; internal set; }
		public uint WorldMap { get; internal set; }
		public bool IsSync { get; internal set; }
		public DateTime AquaLastCheckedDate { get; internal set; }
		public int CntInviteFriend { get; internal set; }
		public int CntShowOffStage { get; internal set; }
		public int CntShowOffFish { get; internal set; }
		public int CntShowOffMulti { get; internal set; }
		public uint RankMySingle { get; internal set; }
		public uint RankTotalSingle { get; internal set; }
		public uint RankMyMulti { get; internal set; }
		public uint RankTotalMulti { get; internal set; }
		public List<uint> ChrCodePlayers { get; internal set; }
		public Dictionary<byte, Inventory> Inventories { get; internal set; }
		public Dictionary<ulong, Notice> Notices { get; internal set; }
		public Dictionary<ulong, Gift> Gifts { get; internal set; }
		public Dictionary<ulong, CaughtFishGift> CaughtFishGifts { get; internal set; }
		public UserRecord Record { get; internal set; }
		public FriendGroup FriendGroup { get; private set; }

		/// <summary>
		/// Must run before any action method below. It also wires FriendGroup to this same user and
		/// server.
		/// </summary>
		internal void SetServer(ProxyServer server)
		{
			m_server = server;
			FriendGroup.SetMe(this);
			FriendGroup.SetServer(server);
		}

		/// <summary>
		/// This call does not change Level or Star itself; in this class only OnDeSerialize sets
		/// them.
		/// </summary>
		public void UpdateLevel(byte level, uint star)
		{
			m_server.UpdateLevel(level, star);
		}

		public void UpgradeItem(byte targetInvenNum, byte targetSlotNum, byte additionalInvenNum, byte additionalSlotNum)
		{
			m_server.UpgradeItem(targetInvenNum, targetSlotNum, additionalInvenNum, additionalSlotNum);
		}

		public void MoveItem(byte srcInvenNum, byte srcSlotNum, byte count, byte destInvenNum, byte destSlotNum)
		{
			MoveItemPacket p = new MoveItemPacket() { m_srcInvenNum = srcInvenNum, m_srcSlotNum = srcSlotNum, m_count = count, m_destInvenNum = destInvenNum, m_destSlotNum = destSlotNum };
			// The lambda captures p, so it reads whatever result code the packet holds when
			// Request calls it. Nothing local changes on success.
			m_server.Request(NOTIFY_EVENT_CODE.MOVE_ITEM, p, () => (p.m_resultCode, null, null));
		}

		public void ChangeCountryCode(ushort countryCode)
		{
			ChangeCountryCodePacket p = new ChangeCountryCodePacket() { m_countryCode = countryCode };
			m_server.Request(NOTIFY_EVENT_CODE.CHANGE_COUNTRY_CODE, p, () =>
			{
				// CountryCode changes only on result 0, and it takes the packet's value rather
				// than the argument.
				if (p.m_resultCode == 0)
				{
					CountryCode = p.m_countryCode;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void AchieveMission(uint missionCode)
		{
			AchieveMissionPacket p = new AchieveMissionPacket() { m_missionCode = missionCode };
			// Returns the packet's mission code as the first parameter, along with the result
			// code.
			m_server.Request(NOTIFY_EVENT_CODE.ACHIEVE_MISSION, p, () => (p.m_resultCode, p.m_missionCode, null));
		}

		public void ReadNotice(List<ulong> noticeSNs)
		{
			ReadNoticePacket p = new ReadNoticePacket() { m_noticeSNs = noticeSNs };
			m_server.Request(NOTIFY_EVENT_CODE.READ_NOTICE, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Drops the read notices locally only on result 0, and Dictionary.Remove skips
					// serial numbers that are not in Notices. The packet and this callback share
					// the same list object.
					noticeSNs.ForEach(sn => Notices.Remove(sn));
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void ReceiveGift(ulong giftSN)
		{
			m_server.ReceiveGift(giftSN);
		}

		public void ReceiveCFGift(List<ulong> cfGiftSNs)
		{
			ReceiveCFGiftPacket p = new ReceiveCFGiftPacket() { m_cfGiftSNs = cfGiftSNs };
			m_server.Request(NOTIFY_EVENT_CODE.RECEIVE_CFGIFT, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Follows the same rule as ReadNotice: received gifts leave CaughtFishGifts
					// only on success, and unknown serial numbers are ignored.
					cfGiftSNs.ForEach(sn => CaughtFishGifts.Remove(sn));
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void GetFriendList()
		{
			m_server.GetFriendList();
		}

		internal void SetPoint(POINT_TYPE type, ulong value)
		{
			// Point types not listed here are ignored. Coin, Material and the counts are narrowed
			// from ulong. USER_PAID sets only IsPaidByGoods, and any non-zero value counts as
			// paid.
			switch (type)
			{
			case POINT_TYPE.USER_POINT_SINGLE:		PointSingle = value;			break;
			case POINT_TYPE.USER_POINT_MULTI:		PointMulti = value;				break;
			case POINT_TYPE.USER_POINT_AQUA:		PointAqua = value;				break;
			case POINT_TYPE.USER_POINT_POPULARITY:	Popularity = value;				break;
			case POINT_TYPE.USER_COIN:				Coin = (uint)value;				break;
			case POINT_TYPE.USER_PAID:				IsPaidByGoods = value != 0;		break;
			case POINT_TYPE.USER_MATERIAL:			Material = (uint)value;			break;
			case POINT_TYPE.CNT_INVITE_FRIEND:		CntInviteFriend = (int)value;	break;
			case POINT_TYPE.CNT_SHOW_OFF_STAGE:		CntShowOffStage = (int)value;	break;
			case POINT_TYPE.CNT_SHOW_OFF_FISH:		CntShowOffFish = (int)value;	break;
			case POINT_TYPE.CNT_SHOW_OFF_MULTI:		CntShowOffMulti = (int)value;	break;
			}
		}

		internal void SetRanks(uint[] ranks)
		{
			// Needs at least four entries, in the order my single, total single, my multi, total
			// multi. A shorter array throws IndexOutOfRangeException.
			RankMySingle = ranks[0];
			RankTotalSingle = ranks[1];
			RankMyMulti = ranks[2];
			RankTotalMulti = ranks[3];
		}

		protected override bool OnSerialize(SerializableEncoder encoder, SimpleStream stream)
		{
			// Writes nothing: the server sends users, the client never does.
			return true;
		}

		/// <summary>
		/// Field order: SN, ID, nickname, type, country, level, star, coin, material, the four
		/// point totals, the two paid flags, world map, sync flag, aquarium check date, the four
		/// action counts, the four ranks, then the characters owned, the inventories (number and
		/// Inventory record) and the unread notices.
		/// </summary>
		protected override bool OnDeSerialize(SerializableDecoder decoder, SimpleStream stream)
		{
			// Any exception while reading makes the method return false and keeps the fields
			// already read. Otherwise the result is decoder.IsValid().
			try
			{
				UserSN = decoder.Decode4();
				UserID = decoder.DecodeString();
				Nickname = decoder.DecodeString();
				TypeCode = (USER_TYPE_CODE)decoder.Decode1();
				CountryCode = decoder.Decode2();
				Level = decoder.Decode1();
				Star = decoder.Decode4();
				Coin = decoder.Decode4();
				Material = decoder.Decode4();
				PointSingle = decoder.Decode8();
				PointMulti = decoder.Decode8();
				PointAqua = decoder.Decode8();
				Popularity = decoder.Decode8();
				IsPaidByProduct = decoder.Decode1() > 0;
				IsPaidByGoods = decoder.Decode1() > 0;
				WorldMap = decoder.Decode4();
				IsSync = decoder.Decode1() > 0;
				AquaLastCheckedDate = Converter.GetDateTime(decoder.Decode8());
				CntInviteFriend = (int)decoder.Decode4();
				CntShowOffStage = (int)decoder.Decode4();
				CntShowOffFish = (int)decoder.Decode4();
				CntShowOffMulti = (int)decoder.Decode4();
				SetRanks(new uint[] { decoder.Decode4(), decoder.Decode4(), decoder.Decode4(), decoder.Decode4() });
				// Each collection is cleared before it is refilled, so a second decode replaces
				// the contents instead of adding to them. Characters and inventories have 1-byte
				// counts, so at most 255 each; notices have a 2-byte count.
				ChrCodePlayers.Clear();
				for (int i = decoder.Decode1(); i > 0; --i)
				{
					ChrCodePlayers.Add(decoder.Decode4());
				}
				Inventories.Clear();
				for (int i = decoder.Decode1(); i > 0; --i)
				{
					// The Inventory record is read straight from stream, not through decoder, in
					// the middle of this field sequence. A failing record stops the whole decode,
					// and a repeated inventory number keeps the last record.
					byte invenNum = decoder.Decode1();
					Inventory inventory = new Inventory();
					if (!inventory.DeSerialize(stream))
					{
						return false;
					}
					Inventories[invenNum] = inventory;
				}
				Notices.Clear();
				for (int i = decoder.Decode2(); i > 0; --i)
				{
					// Notice fields are read in the initializer's order: SN, then title, then
					// contents. A repeated SN keeps the last notice.
					Notice notice = new Notice() { NoticeSN = decoder.Decode8(), Title = decoder.DecodeString(), Contents = decoder.DecodeString() };
					Notices[notice.NoticeSN] = notice;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return decoder.IsValid();
		}
	}
}

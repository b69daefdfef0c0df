/*
 * Decodes one server notice into whichever fields its packet code uses, leaving the rest at their
 * defaults; it is never encoded. Codes not listed in the switch are treated as room notices. These
 * read the user SN and flag, any extra data for a closed game or a played item, and then refresh
 * the Room the caller placed in m_room. Every path except a failed inventory record ends with the
 * stream's signature check.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;
using CyleDor.Foundation.Network.NWI.SimpleStream;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// A notice the server sends on its own, without a transaction number; its code tells the
	/// layout. Room notices carry the user they are about, a flag and the room as it is now.
	/// </summary>
	class NotifyPacket : SmartPacket
	{
		public POINT_TYPE				m_pointType;
		public ulong					m_pointValue;
		public List<InvenInfo>			m_invenInfos = new List<InvenInfo>();
		public Dictionary<byte, Inventory> m_inventories = new Dictionary<byte, Inventory>();
		public List<uint>				m_chrCodes = new List<uint>();
		public Stage					m_stage;
		public byte						m_aquaNum;
		public byte						m_grade;
		public uint						m_itemCode;
		public ushort					m_quantity;
		public PositionedObject			m_object;
		public uint						m_goodsCode;
		public uint[]					m_ranks = new uint[4];
		public uint						m_userSN;
		public bool						m_flag;
		public uint						m_mapCode;
		public uint						m_point1;
		public uint						m_point2;
		public string					m_nickname;
		public List<MultiGameResult>	m_results = new List<MultiGameResult>();
		public AppliedItemInfo			m_appliedItem;
		public Room						m_room;

		public NotifyPacket(uint code)
		{
			m_code						= code;
		}

		/// <summary>
		/// Empty, because this packet is only ever decoded.
		/// </summary>
		public override void DoEncoding(OSmartStream stream)
		{}

		public override bool DoDecoding(ISmartStream issStream)
		{
			switch ((PACKET_CODE)m_code)
			{
			case PACKET_CODE.NOTIFY_POINT_UPDATED:
				m_pointType				= (POINT_TYPE)issStream.Decode1();
				m_pointValue			= issStream.Decode8();
				break;
			case PACKET_CODE.NOTIFY_INVENTORY_SLOT_UPDATED:
				// A one-byte record count comes first, then a single buffer holding all the
				// InvenInfo records back to back. Each DeSerialize continues in the shared
				// SimpleStream from where the previous one stopped.
				int count				= issStream.Decode1();
				SimpleStream records	= new SimpleStream(issStream.DecodeBuffer());
				for (int i = 0; i < count; ++i)
				{
					InvenInfo info		= new InvenInfo();
					if (!info.DeSerialize(records))
					{
						// One bad record fails the whole notice and skips the signature check.
						return false;
					}
					m_invenInfos.Add(info);
				}
				break;
			case PACKET_CODE.NOTIFY_INVENTORY_UPDATED:
				// Here each inventory comes with its own buffer, keyed by the inventory number
				// sent before it. A number sent twice keeps the later inventory.
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					byte invenNum		= issStream.Decode1();
					Inventory inventory	= new Inventory();
					if (!inventory.DeSerialize(new SimpleStream(issStream.DecodeBuffer())))
					{
						return false;
					}
					m_inventories[invenNum] = inventory;
				}
				break;
			case PACKET_CODE.NOTIFY_CHARACTER_UPDATED:
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					m_chrCodes.Add(issStream.Decode4());
				}
				break;
			case PACKET_CODE.NOTIFY_STAGE_UPDATED:
				// The map code comes first, then the stage, then its fish records.
				m_stage					= new Stage() { MapCode = issStream.Decode4() };
				m_stage.Decode(issStream);
				m_stage.DecodeRepFishes(issStream);
				break;
			case PACKET_CODE.NOTIFY_AQUA_ITEM_UPDATED:
				m_itemCode				= issStream.Decode4();
				m_quantity				= issStream.Decode2();
				break;
			case PACKET_CODE.NOTIFY_AQUA_OBJECT_UPDATED:
				m_aquaNum				= issStream.Decode1();
				m_object				= PositionedObject.Decode(issStream);
				break;
			case PACKET_CODE.NOTIFY_AQUARIUM_UPDATED:
				m_aquaNum				= issStream.Decode1();
				m_grade					= issStream.Decode1();
				break;
			case PACKET_CODE.NOTIFY_BUY_GOODS_COMPLETED:
				m_goodsCode				= issStream.Decode4();
				break;
			case PACKET_CODE.NOTIFY_RANK_UPDATED:
				// Always four ranks of four bytes each, one per array slot.
				for (int i = 0; i < m_ranks.Length; ++i)
				{
					m_ranks[i]			= issStream.Decode4();
				}
				break;
			case PACKET_CODE.NOTIFY_FRIEND_ONLINE_UPDATED:
				m_userSN				= issStream.Decode4();
				m_flag					= issStream.Decode1() > 0;
				break;
			case PACKET_CODE.NOTIFY_FRIEND_POINT_UPDATED:
				m_userSN				= issStream.Decode4();
				m_mapCode				= issStream.Decode4();
				m_point1				= issStream.Decode4();
				m_point2				= issStream.Decode4();
				break;
			case PACKET_CODE.NOTIFY_FRIEND_REQUESTED_MATCHING:
				m_userSN				= issStream.Decode4();
				m_nickname				= issStream.DecodeStringFromUnicode();
				break;
			// This notice carries nothing to read.
			case PACKET_CODE.NOTIFY_GIFT_ARRIVED:
				break;
			default:
				// Room notices.
				m_userSN				= issStream.Decode4();
				m_flag					= issStream.Decode1() > 0;
				// Game results follow a one-byte count; played-item data is a single
				// AppliedItemInfo.
				if (m_code == (uint)PACKET_CODE.NOTIFY_GAME_CLOSED)
				{
					for (int i = issStream.Decode1(); i > 0; --i)
					{
						m_results.Add(MultiGameResult.Decode(issStream));
					}
				}
				else if (m_code == (uint)PACKET_CODE.NOTIFY_OPPO_PLAYED_ITEM)
				{
					m_appliedItem		= AppliedItemInfo.Decode(issStream);
				}
				(m_room ?? new Room(null)).Decode(issStream);
				break;
			}

			return issStream.CheckSignature();
		}
	}
}

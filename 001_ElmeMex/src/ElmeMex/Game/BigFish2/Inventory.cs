/*
 * Decodes inventory state from the wire and holds it as read-only slots for code outside the
 * assembly. A single-item record (InvenInfo) and a full inventory both unpack the same per-slot
 * fields: item code, quantity, a flag byte and upgrade level. The inventory creates a fixed set of
 * slots up front, and both decoding and SetSlot update those slot objects in place. A separate
 * class maps equipment slot IDs to item codes and sends only the codes, so the receiving side
 * infers each ID from its position. Serialization is one-way for the inventory types, whose
 * encoders write nothing.
 */
using UnityEngine;
using CyleDor.Foundation.Network.NWI;
using CyleDor.Foundation.Network.NWI.SimpleStream;
using System;
using System.Collections.Generic;
using CyleDor.Foundation;
namespace ElmeMex.Game.BigFish2
{
	public class InvenInfo : SimpleStreamSerializable
	{
		public byte		m_invenNum;
		public byte		m_slotNum;
		public uint		m_itemCode;
		public byte		m_quantity;		// 수량또는 내구도로 사용된다. 0~63
		public bool		m_isEquipped;
		public bool		m_isActivated;
		public byte		m_upgradeLevel;	// 0~127

		public InvenInfo() : base(18761, 1, 1)
		{
		
		}

		protected override bool OnSerialize( SerializableEncoder encoder, SimpleStream stream )
		{
			return true;
		}
		
		protected override bool OnDeSerialize( SerializableDecoder decoder, SimpleStream stream )
		{
			try
			{
				// Field order is: inventory number, slot number, 4-byte item code, quantity, flag
				// byte, upgrade level; each is 1 byte except the item code.
				m_invenNum = decoder.Decode1();
				m_slotNum = decoder.Decode1();
				m_itemCode = decoder.Decode4();
				m_quantity = decoder.Decode1();
				
				byte attr = decoder.Decode1();
				
				// Bit 0 of the flag byte marks equipped and bit 1 marks activated; for example,
				// attr 2 gives not equipped but activated, and attr 3 sets both.
				m_isEquipped = ((attr & 1) > 0) ? true : false;
				m_isActivated = ((attr & 2) > 0) ? true : false;
				
				m_upgradeLevel = decoder.Decode1();
			}
			catch( System.Exception )
			{
				return false;
			}
			
			return decoder.IsValid();
		}
	}	
	
	
	public class InventorySlot
	{
		uint		m_itemCode;
		byte		m_quantity;		// 수량또는 내구도로 사용된다. 0~63x
		bool		m_isEquipped;
		bool		m_isActivated;

		// 여기도 내부에서만 쓰기가 가능하게 한다.
		// 내부 안에서만 액세스 할 수 있도록...
		// 설정하는 것은 InvenInfo를 안에 설정하는 것이다.
		byte		m_upgradeLevel;	// 0~127
		
		public InventorySlot()
		{
		}
		
		
		public uint ItemCode
		{
			get
			{
				return m_itemCode;
			}
			internal set
			{
				m_itemCode = value;
			}
		}
		
		public byte Quantity
		{
			get
			{
				return m_quantity;
			}
			internal set
			{
				m_quantity = value;
			}
		}
		
		public bool IsEquipped
		{
			get
			{
				return m_isEquipped;
			}
			internal set
			{
				m_isEquipped = value;
			}
		}
		
		public bool IsActivated
		{
			get
			{
				return m_isActivated;
			}
			internal set
			{
				m_isActivated = value;
			}
		}
		
		public byte UpgradeLevel
		{
			get
			{
				return m_upgradeLevel;
			}
			internal set
			{
				m_upgradeLevel = value;
			}
		}
	};	
	
	public class Inventory : SimpleStreamSerializable
	{
		bool m_isUnlock = false;
		Dictionary< byte, InventorySlot > m_slots = new Dictionary<byte, InventorySlot>();
		public Inventory() : base(18774, 1, 1)
		{
			// Slots 0 through 11 always exist, so lookups only fail for an index of 12 or higher.
			for( byte i = 0; i < 12; ++i )
			{
				m_slots.Add( i, new InventorySlot() );
			}
		}
		
		protected override bool OnSerialize( SerializableEncoder encoder, SimpleStream stream )
		{
			return true;
		}
		
		/// <summary>
		/// Only the slots listed in the message are overwritten, and the others keep their earlier
		/// values. If an index fails partway, the slots already decoded stay changed while the
		/// method returns false.
		/// </summary>
		protected override bool OnDeSerialize( SerializableDecoder decoder, SimpleStream stream )
		{
			try
			{
				byte slotCnt = decoder.Decode1(); // 슬롯개수
				for( byte i = 0; i < slotCnt; ++i )
				{
					InventorySlot slot;
	
					byte index = decoder.Decode1();
					
					if( !m_slots.TryGetValue( index, out slot ) )
					{
						// An index outside 0 to 11 aborts decoding here, and the catch turns this
						// into a false result.
						throw new System.Exception();
					}
					
					slot.ItemCode = decoder.Decode4();
					slot.Quantity = decoder.Decode1();
					
					byte attr = decoder.Decode1();
					
					slot.IsEquipped = ((attr & 1) > 0) ? true : false;
					slot.IsActivated = ((attr & 2) > 0) ? true : false;
					slot.UpgradeLevel = decoder.Decode1();
				}
				
				// A single unlock byte follows the slot records, and any nonzero value means
				// unlocked.
				m_isUnlock = ((decoder.Decode1()) > 0) ? true : false;
			}
			catch( System.Exception )
			{
				return false;
			}

			return decoder.IsValid();
		}
		
		// 읽기만 가능하다.
		public InventorySlot this[ byte index ]
		{
			get
			{
				// Throws KeyNotFoundException for an index above 11.
				return m_slots[index];
			}
		}
		
		// 읽기만 가능하다.
		public Dictionary<byte, InventorySlot> Slots 
		{
			get
			{
				// Copies only the dictionary; its values are the same InventorySlot objects, so
				// they reflect later updates but their setters remain internal.
				return new Dictionary<byte, InventorySlot>(m_slots);
			}
		}
		
		// 외부에 직접 조작이 불가능하다. 
		public bool IsUnlock { 
			get 
			{
				return m_isUnlock;
			}
			internal set
			{
				m_isUnlock = value;
			}
		}
		
		// 슬롯안 내용을 셋팅한다.
		internal void SetSlot( InvenInfo info )
		{
			InventorySlot slot;
			// Looks the slot up by m_slotNum alone; m_invenNum is not used, and an unknown slot
			// number leaves the inventory unchanged.
			if( m_slots.TryGetValue( info.m_slotNum, out slot ) )
			{
				slot.ItemCode = info.m_itemCode;
				slot.Quantity = info.m_quantity;
				slot.IsEquipped = info.m_isEquipped;
				slot.IsActivated = info.m_isActivated;
				slot.UpgradeLevel = info.m_upgradeLevel;
			}
		}
	};
	
	public class ItemSlots : SimpleStreamSerializable
	{
		Dictionary< ITEM_SLOT_ID, uint > m_itemSlots = new Dictionary<ITEM_SLOT_ID, uint>();
		public ItemSlots() : base(18771, 1, 1)
		{
		}
		
		protected override bool OnSerialize( SerializableEncoder encoder, SimpleStream stream )
		{
			try
			{
				// Writes a 1-byte count and then the item codes in the dictionary's enumeration
				// order, without their IDs.
				encoder.Encode1( (byte)m_itemSlots.Count);
				foreach( var v in m_itemSlots )
				{
					encoder.Encode4( v.Value ); // 아이템코드만 보낸다
				}
				encoder.CheckFunction();
			}
			catch( Exception )
			{
				return false;
			}
			return true;
		}
		
		protected override bool OnDeSerialize( SerializableDecoder decoder, SimpleStream stream )
		{
			try
			{
				byte slotCnt = decoder.Decode1();
				for( byte i = 0; i < slotCnt; ++i )
				{
					// The ID comes from the position in the message, so the i-th code always lands
					// in slot ID i; for example, the third code read becomes ITEM_SLOT_ID 2.
					ITEM_SLOT_ID id = (ITEM_SLOT_ID)i;
					uint itemCode = decoder.Decode4();
					m_itemSlots[ id ] = itemCode;
				}
			}
			catch( Exception )
			{
				return false;
			}
			
			return decoder.IsValid();
		}
		
		// 읽기만 가능하다.
		public uint this [ ITEM_SLOT_ID slotID ]
		{
			get
			{
				// Throws KeyNotFoundException for a slot ID that has been neither decoded nor set.
				return m_itemSlots [slotID];
			}
		}

		internal void SetItemCode( ITEM_SLOT_ID slotID, uint itemCode )
		{
			// Adds the slot if it is missing, or overwrites its item code if it is present.
			m_itemSlots[ slotID ] = itemCode;
		}
	}
	
}

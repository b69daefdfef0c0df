// Part of the game server stand-in: what it keeps of one user account, in memory
// and, saved, between starts.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Servers
{
	/// <summary>
	/// Holds one account's fields with their starting values; the constructor fills the 4 by 12
	/// slot grid with empty Slot objects, and because System.Text.Json skips m_slots, the grid is
	/// saved through the private Slots property instead, which writes null for each slot whose item
	/// code is 0 and turns each null back into an empty Slot when read.
	/// </summary>
	public class ServerAccount
	{
		public const int TAB_COUNT = 4;
		public const int SLOT_COUNT = 12;

		public class Slot
		{
			public uint m_itemCode;
			public byte m_quantity;
			public bool m_isEquipped;
			public byte m_equipSlotID;
			public byte m_upgradeLevel;
		}

		public class Gift
		{
			public ulong m_sn;
			public byte m_type;
			public uint m_goodsCode;
			public string m_sender;
		}

		public class AquaObject
		{
			public ulong m_sn;
			public uint m_itemCode;
			public int m_posX = -1000;
			public int m_posY = -1000;
			public byte m_scale = 3;
			public int m_layerAndSeq;
		}

		public class Fish
		{
			public ulong m_sn;
			public uint m_fishCode;
			public byte m_grade;
			public uint m_length;
			public uint m_weight;
			public uint m_remainedLifeTime;
			public byte m_cntEaten;
		}

		public class Aquarium
		{
			public byte m_grade = 5;
			public Dictionary<ulong, AquaObject> m_objects = new Dictionary<ulong, AquaObject>();
			public Dictionary<ulong, Fish> m_fishes = new Dictionary<ulong, Fish>();
		}

		public class RepFish
		{
			public uint m_fishCode;
			public uint m_count;
			public byte m_gradeMax;
			public uint m_lengthMax;
			public uint m_weightMax;
		}

		public class Stage
		{
			public uint m_mapCode;
			public uint m_mapPoint;
			public uint m_cntClear;
			public uint m_cntFailed;
			public byte m_scoreSimulation;
			public byte m_scoreArcade;
			public byte m_failStSimulation;
			public byte m_failStArcade;
			public Dictionary<uint, RepFish> m_repFishes = new Dictionary<uint, RepFish>();
		}

		public class MiniGame
		{
			public uint m_scoreMax;
			public ulong m_lastPlayed;
		}

		public uint m_sn;
		public byte m_typeCode;
		public string m_userID;
		public string m_pwd;
		public string m_nickname;
		public ushort m_countryCode;
		public byte m_level = 1;
		public uint m_star;
		public uint m_coin;
		public uint m_material;
		public ulong m_pointSingle;
		public ulong m_pointMulti;
		public ulong m_pointAqua;
		public ulong m_popularity;
		public bool m_isPaidByProduct;
		public bool m_isPaidByGoods;
		public uint m_worldMap = 301;
		public bool m_isSync;
		public ulong m_aquaLastChecked;
		public uint[] m_counts = new uint[4];
		public uint m_win;
		public uint m_lose;
		public uint m_drawTotal;
		public ushort m_drawStreak;
		public uint m_playedTotal;
		public uint m_lineBreak;
		public uint[] m_perfectMovs = new uint[5];
		public List<uint> m_characters = new List<uint>();
		[JsonIgnore]
		public Slot[,] m_slots = new Slot[TAB_COUNT, SLOT_COUNT];
		public bool[] m_tabUnlocked = new bool[] { true, false, false, false };
		public Dictionary<ulong, Gift> m_gifts = new Dictionary<ulong, Gift>();
		public SortedDictionary<byte, Aquarium> m_aquariums = new SortedDictionary<byte, Aquarium>();
		public SortedDictionary<uint, ushort> m_aquaItems = new SortedDictionary<uint, ushort>();
		public SortedDictionary<uint, Stage> m_stages = new SortedDictionary<uint, Stage>();
		public SortedDictionary<byte, MiniGame> m_miniGames = new SortedDictionary<byte, MiniGame>();
		public List<uint> m_friends = new List<uint>();
		public List<string> m_friendRequests = new List<string>();
		public Dictionary<uint, DateTime> m_liked = new Dictionary<uint, DateTime>();
		public List<uint> m_missions = new List<uint>();
		public List<ulong> m_readNotices = new List<ulong>();

		// The slots as the saved server holds them (GameServer.Save): a row a tab, null where empty.
		[JsonInclude]
		Slot[][] Slots
		{
			get
			{
				Slot[][] rows = new Slot[TAB_COUNT][];
				for (int tab = 0; tab < TAB_COUNT; ++tab)
				{
					rows[tab] = new Slot[SLOT_COUNT];
					for (int slot = 0; slot < SLOT_COUNT; ++slot)
					{
						rows[tab][slot] = m_slots[tab, slot].m_itemCode != 0 ? m_slots[tab, slot] : null;
					}
				}
				return rows;
			}
			set
			{
				for (int tab = 0; tab < TAB_COUNT; ++tab)
				{
					for (int slot = 0; slot < SLOT_COUNT; ++slot)
					{
						m_slots[tab, slot] = value[tab][slot] ?? new Slot();
					}
				}
			}
		}

		public ServerAccount()
		{
			for (int tab = 0; tab < TAB_COUNT; ++tab)
			{
				for (int slot = 0; slot < SLOT_COUNT; ++slot)
				{
					m_slots[tab, slot] = new Slot();
				}
			}
		}
	}
}

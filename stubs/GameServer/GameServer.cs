// Stands in for the game server the client's ProxyServer talks to: a TCP listener on 127.0.0.1
// speaking the client's packet format (see WireWriter). It keeps every account in memory (the
// users who registered, their inventory, aquariums, stages, mini-games, friends, gifts and the
// notices they read) and answers each request from that state, sending the notices the client
// expects after a change. Save writes the accounts to a file when the program ends and Load reads
// them back at the next start, as a server that runs on still holds them.
// What goods give and cost, what a box or the gacha machine gives and what sold fish and bait
// pay is the game's data, which the server is given through AddGoods and its settings; goods it
// doesn't know can't be bought. Goods paid with real money are answered as not paid, unless a
// test sets bAcceptReceipts. With a RankingServer it reports the users' records to it and gives
// its address at login. What an achievement gives is the game's data too, looked up through
// MissionCoins; each user is given it once (a rank's too, when the level that opens it is reported).
// A cleared stage gives its bonus by the game's figures, ClearCoins.
// A quick match left alone is joined by MultiOpponent, a player it holds who plays elsewhere;
// challenged by a friend, he joins the friend's room; Challenge has him challenge a player. He
// uses an attack item once in a round and is ready for a rematch after his wait.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace Servers
{
	public class GameServer : LoopbackServer
	{
		enum Code : uint
		{
			HELLO = 1, CHECK_USER_ID = 4, CHECK_NICKNAME = 5, GET_GUEST_ID = 6, REGISTER_USER = 7, LOGIN = 8, SYNC = 9,
			READ_NOTICE = 12, BUY_GOODS = 15, NOTIFY_INVENTORY_SLOT_UPDATED = 16, NOTIFY_BUY_GOODS_COMPLETED = 17,
			MOVE_ITEM = 18, USE_ITEM = 19, EQUIP_ITEM = 20, GET_AQUARIUM_INFO = 22, GET_AQUARIUM_DETAIL = 23,
			USE_AQUARIUM_ITEM = 24, POSITION_ITEM = 25, CHANGE_FISH_STATE = 26, SELL_ITEM_IN_AQUARIUM = 27,
			NOTIFY_AQUA_OBJECT_UPDATED = 28, NOTIFY_AQUA_ITEM_UPDATED = 29, NOTIFY_AQUARIUM_UPDATED = 30,
			GET_STAGE_INFO = 31, GET_STAGE_DETAIL = 32, NOTIFY_STAGE_UPDATED = 33, NOTIFY_CHARACTER_UPDATED = 34, NOTIFY_INVENTORY_UPDATED = 35,
			GET_MINIGAME_INFO = 36, GET_RECORD = 37, PLAY_SINGLE_RESULT = 39, PLAY_SINGLE_RECORD = 40,
			PLAY_MINIGAME_RESULT = 41, CREATE_COIN = 42, ACHIEVE_MISSION = 43, ACQUIRE_ITEM = 44, UPDATE_LEVEL = 45, NOTIFY_POINT_UPDATED = 46,
			GET_GIFT_BOX = 47, RECEIVE_GIFT = 48, NOTIFY_GIFT_ARRIVED = 49, CHANGE_COUNTRY_CODE = 50,
			SELL_ITEM_IN_INVENTORY = 51, MOVE_FISH = 52, SET_USER_DATA = 53, BUY_MULTIPLE_GOODS = 54, RESURRECT_FISH = 55,
			NOTIFY_RANK_UPDATED = 56, ADD_FRIENDS = 57, GET_FRIEND_LIST = 58, ADD_FRIEND_WITH_NICKNAME = 60,
			NOTIFY_FRIEND_ONLINE_UPDATED = 61, REQUEST_MATCHING = 62, NOTIFY_FRIEND_REQUESTED_MATCHING = 63,
			GET_USER_AQUARIUM = 65, DO_ACTION = 66, GET_CFGIFT_BOX = 67, RECEIVE_CFGIFT = 68, BUY_GOODS_2 = 70,
			BUY_MULTIPLE_GOODS_2 = 71, RESTORE_GOODS = 72, UPGRADE_ITEM = 73, MAKE_BAIT = 74, PLAY_GACHA = 75,
			JOIN_LOBBY = 101, LEAVE_LOBBY = 102, MAKE_ROOM = 103, FIND_ROOM = 104, NOTIFY_USER_ENTERED_ROOM = 105,
			NOTIFY_OPPO_ENTERED_ROOM = 106, EXIT_ROOM = 107, NOTIFY_ROOM_FROZEN = 109, SET_READY = 110,
			NOTIFY_OPPO_SET_READY = 111, NOTIFY_GAME_STARTED = 112, SIGNAL_OTHERS = 113, NOTIFY_OPPO_SIGNALED = 114,
			PLAY_MULTI_START = 116, NOTIFY_OPPO_PLAYED_START = 117, PLAY_MULTI_END = 118, NOTIFY_OPPO_PLAYED_END = 119,
			PLAY_MULTI_ITEM = 120, NOTIFY_OPPO_PLAYED_ITEM = 121, NOTIFY_GAME_CLOSED = 122, ACQUIRE_MULTI_ITEM = 124,
		}

		// Result codes: the client's own where it names one, else this server's.
		public const uint ERR_INVALID_PARAMETER = 120150005;
		public const uint ERR_NOT_LOGIN = 120153008;
		public const uint ERR_INVALID_AQUA_NUM = 120153005;
		public const uint ERR_INVALID_MAP_CODE = 120153007;
		public const uint ERR_ID_IN_USE = 120110011;
		public const uint ERR_NICKNAME_IN_USE = 120110012;
		public const uint ERR_NO_SUCH_USER = 120121001;
		public const uint ERR_WRONG_PASSWORD = 120121002;
		public const uint ERR_UNKNOWN_GOODS = 120121003;
		public const uint ERR_NOT_ENOUGH_MONEY = 120121004;
		public const uint ERR_INVENTORY_FULL = 120121005;
		public const uint ERR_NOT_PAID = 120121006;
		public const uint ERR_ALREADY_ACTED = 120123001;

		const uint ITEM_COIN = 1000000;
		const uint ITEM_INVENTORY_TAB = 509000020;
		// A kept fish's life: 5 days, on the client's scale, which counts from 7 days before death.
		const uint FISH_LIFE_TIME = 604800 + 432000;
		const byte RANK_MULTI = 1, RANK_SINGLE = 2, RANK_RESET = 87;
		// The multi items the client's enMULTI_ITEM numbers: the guard, and the help items one uses on oneself.
		const byte ITEM_GUARD = 2, ITEM_GROUNDBAIT = 7, ITEM_FISHES = 9;
		// A challenge not taken within this many seconds is given up, as a challenger's own dialog does.
		const int CHALLENGE_SECONDS = 35;

		class Goods
		{
			public uint m_priceCoin;
			public uint m_priceMaterial;
			public bool m_isRealMoney;
			public List<KeyValuePair<uint, uint>> m_items = new List<KeyValuePair<uint, uint>>();
		}

		class Session
		{
			public Stream m_stream;
			public ServerAccount m_account;
			public bool m_inLobby;
			public Room m_room;
			public bool m_isReady;
			public bool m_isSignaled;
			public uint m_score;
			public bool m_hasGuard;

			public void Send(WireWriter w)
			{
				byte[] frame = w.ToFrame();
				try
				{
					lock (this)
					{
						m_stream.Write(frame, 0, frame.Length);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		class Room
		{
			public uint m_mapCode;
			public byte m_league;
			public byte m_size;
			public bool m_isOpen;
			public bool m_isFrozen;
			public bool m_isStarted;
			public List<Session> m_members = new List<Session>();
			public Timer m_timer;
		}

		// What the server keeps between starts (Save, Load).
		class State
		{
			public Dictionary<uint, ServerAccount> m_accounts;
			public uint m_nextSN;
			public ulong m_nextItemSN;
		}

		static readonly JsonSerializerOptions JSON = new JsonSerializerOptions() { IncludeFields = true };

		RankingServer m_ranking;
		object m_lock = new object();
		Random m_random = new Random();
		List<Session> m_sessions = new List<Session>();
		Dictionary<uint, ServerAccount> m_accounts = new Dictionary<uint, ServerAccount>();
		Dictionary<uint, Goods> m_goods = new Dictionary<uint, Goods>();
		Dictionary<uint, uint> m_coupons = new Dictionary<uint, uint>();
		Dictionary<uint, uint[]> m_boxRewards = new Dictionary<uint, uint[]>();
		List<Room> m_rooms = new List<Room>();
		// The rooms in which the held opponent waits for the players he challenged, by their SN.
		Dictionary<uint, Room> m_challenges = new Dictionary<uint, Room>();
		// The notices every user gets at login until the user has read them: title and contents by serial number.
		SortedDictionary<ulong, string[]> m_notices = new SortedDictionary<ulong, string[]>();
		uint m_nextSN = 1000;
		ulong m_nextItemSN = 1;

		/// <summary>
		/// Set only by a test: goods paid with real money are then given as paid.
		/// </summary>
		public bool bAcceptReceipts = false;
		public uint StartCoin = 0;
		// Items a new account holds besides its coins: item code and count pairs.
		public uint[] StartItems = new uint[0];
		// A new account's titanium (material).
		public uint StartMaterial = 0;
		// Strengthening, by an item's level: the percent chance of the next level and the titanium it
		// costs; an item can't be strengthened past them.
		public uint[] UpgradeChances = new uint[0];
		public uint[] UpgradeCosts = new uint[0];
		public uint GachaCoinPrice = 0;
		public uint[] GachaItems = new uint[0];
		// The bait the time machine makes of a fish, by its grade (1 the smallest); 0: none.
		public uint[] BaitsByGrade = new uint[0];
		// The coins the time machine's trip from a theme (a world map) to another costs, by the theme left.
		public Dictionary<uint, uint> ThemeChangeCoins = new Dictionary<uint, uint>();
		// A mini-game played again within these hours (and a minute) of its last play costs its coins,
		// by its code (1 casting, 2 long cast, 3 treasure, 5 shark): the client takes them as the play
		// starts, and the server's count back once the result is sent.
		public uint MiniGameRetryHours = 0;
		public Dictionary<byte, uint> MiniGameCoins = new Dictionary<byte, uint>();
		public uint SellPricePerItem = 0;
		// A fish makes coins for each period of happy seconds, by its grade (1 the smallest).
		public uint CoinHappySeconds = 3600;
		public uint[] CoinsByGrade = { 1 };
		public uint MultiMapCode = 301010010;
		public int MultiGameSeconds = 180;
		// The player the server holds for a quick match: it joins a searcher left alone for
		// MatchSeconds (or, challenged by a friend, the friend's room), ready, and plays elsewhere
		// (it signals at the start and catches nothing).
		public ServerAccount MultiOpponent;
		public int MatchSeconds = 3;
		// Once in a round, this many seconds in, the held opponent uses this attack item (the client's
		// enMULTI_ITEM; 0 the wave) on the others.
		public int OpponentItemSeconds = 20;
		public byte OpponentItem = 0;
		// What a new account holds beside its first aquarium.
		public Action<ServerAccount> Starting;

		public GameServer(RankingServer ranking = null)
		{
			m_ranking = ranking;
		}

		public override void Dispose()
		{
			base.Dispose();
			lock (m_lock)
			{
				m_sessions.ForEach(s => s.m_stream.Close());
			}
		}

		/// <summary>
		/// Goods the server sells: prices and the items given, as item code and count pairs. Item
		/// 1000000 is coins; the item code's kind (its first digits) tells where an item goes.
		/// </summary>
		public void AddGoods(uint goodsCode, uint priceCoin, uint priceMaterial, bool isRealMoney, params uint[] itemsAndCounts)
		{
			Goods goods = new Goods() { m_priceCoin = priceCoin, m_priceMaterial = priceMaterial, m_isRealMoney = isRealMoney };
			for (int i = 0; i + 1 < itemsAndCounts.Length; i += 2)
			{
				goods.m_items.Add(new KeyValuePair<uint, uint>(itemsAndCounts[i], itemsAndCounts[i + 1]));
			}
			lock (m_lock)
			{
				m_goods[goodsCode] = goods;
			}
		}

		/// <summary>
		/// A discount coupon item and the percent it takes off a coin price, once.
		/// </summary>
		public void AddCoupon(uint itemCode, uint percent)
		{
			lock (m_lock)
			{
				m_coupons[itemCode] = percent;
			}
		}

		/// <summary>
		/// The goods a box item may give when used, one of them at random.
		/// </summary>
		public void SetBoxRewards(uint boxItemCode, params uint[] goodsCodes)
		{
			lock (m_lock)
			{
				m_boxRewards[boxItemCode] = goodsCodes;
			}
		}

		/// <summary>
		/// The coins a fish sold from a stage's result pays, by its code and grade (1 to 5, as sent); null for one it doesn't know.
		/// </summary>
		public Func<uint, byte, uint?> FishSellCoins = (fishCode, grade) => null;

		/// <summary>
		/// The coins an achievement gives, once to each user who reports it; null for one it doesn't know.
		/// </summary>
		public Func<uint, uint?> MissionCoins = missionCode => null;

		/// <summary>
		/// The coins of a cleared stage's bonus, as the game's data has them: the first for each step of
		/// the stage past the first, then one for each star score from 3 to 6; null gives nothing.
		/// </summary>
		public Func<int[]> ClearCoins = () => null;

		/// <summary>
		/// Another player the server holds, who plays elsewhere: a nickname and an aquarium, with its
		/// points and popularity this week, which the ranking gets.
		/// </summary>
		public ServerAccount AddUser(string nickname, ulong pointAqua = 0, ulong popularity = 0)
		{
			lock (m_lock)
			{
				ServerAccount a = new ServerAccount() { m_sn = ++m_nextSN, m_userID = "user" + m_nextSN, m_nickname = nickname, m_pointAqua = pointAqua, m_popularity = popularity };
				a.m_aquariums[0] = new ServerAccount.Aquarium();
				m_accounts[a.m_sn] = a;
				ReportTotals(a);
				return a;
			}
		}

		/// <summary>
		/// A gift of a kind (GIFT_TYPE: 1 from a user, 4 a visit) and goods, sent to a user.
		/// </summary>
		public void SendGift(ServerAccount to, string sender, byte type, uint goodsCode)
		{
			lock (m_lock)
			{
				ServerAccount.Gift gift = new ServerAccount.Gift() { m_sn = m_nextItemSN++, m_type = type, m_goodsCode = goodsCode, m_sender = sender };
				to.m_gifts[gift.m_sn] = gift;
			}
		}

		/// <summary>
		/// MultiOpponent challenges a player, as a friend does from the friend list: he waits, ready,
		/// in a room for two, which the player enters on joining the lobby.
		/// </summary>
		public void Challenge(ServerAccount to)
		{
			lock (m_lock)
			{
				Room room = new Room() { m_mapCode = MultiMapCode, m_size = 2 };
				room.m_members.Add(new Session() { m_stream = Stream.Null, m_account = MultiOpponent, m_room = room, m_isReady = true });
				m_rooms.Add(room);
				m_challenges[to.m_sn] = room;
				// Declined (the client's no sends nothing) or left unanswered, the challenge is given up.
				room.m_timer = new Timer(state =>
				{
					lock (m_lock)
					{
						if (!room.m_isFrozen && m_challenges.TryGetValue(to.m_sn, out Room held) && held == room)
						{
							m_challenges.Remove(to.m_sn);
							m_rooms.Remove(room);
						}
					}
				}, null, CHALLENGE_SECONDS * 1000, Timeout.Infinite);
				SessionOf(to.m_sn)?.Send(Notice(Code.NOTIFY_FRIEND_REQUESTED_MATCHING).U4(MultiOpponent.m_sn).Unicode(MultiOpponent.m_nickname));
			}
		}

		public ServerAccount FindAccount(string nickname)
		{
			lock (m_lock)
			{
				return Find(a => a.m_nickname == nickname);
			}
		}

		/// <summary>
		/// A notice for every user, sent at login until the user reads it.
		/// </summary>
		public void AddNotice(ulong sn, string title, string contents)
		{
			lock (m_lock)
			{
				m_notices[sn] = new[] { title, contents };
			}
		}

		/// <summary>
		/// Writes the accounts the server holds, and the serial numbers it gives next, to the file (as
		/// JSON), for the server of a later start (Load).
		/// </summary>
		public void Save(string path)
		{
			lock (m_lock)
			{
				File.WriteAllText(path, JsonSerializer.Serialize(new State() { m_accounts = m_accounts, m_nextSN = m_nextSN, m_nextItemSN = m_nextItemSN }, JSON));
			}
		}

		/// <summary>
		/// Holds the accounts an earlier server saved to the file (Save), as a server that ran on would;
		/// without the file it starts empty. Called before any account is added.
		/// </summary>
		public void Load(string path)
		{
			if (!File.Exists(path))
			{
				return;
			}
			State state = JsonSerializer.Deserialize<State>(File.ReadAllText(path), JSON);
			lock (m_lock)
			{
				m_accounts = state.m_accounts;
				m_nextSN = state.m_nextSN;
				m_nextItemSN = state.m_nextItemSN;
			}
		}

		/// <summary>
		/// A user's cleared play of a stage with its points and a fish landed there (grade, length
		/// and weight in hundredths), kept and reported to the rankings as a play's result is.
		/// </summary>
		public void AddCatch(ServerAccount a, uint mapCode, uint mapPoint, uint fishCode, byte grade, uint length, uint weight)
		{
			lock (m_lock)
			{
				ServerAccount.Stage stage;
				if (!a.m_stages.TryGetValue(mapCode, out stage))
				{
					stage = new ServerAccount.Stage() { m_mapCode = mapCode };
					a.m_stages[mapCode] = stage;
				}
				stage.m_cntClear++;
				stage.m_mapPoint = Math.Max(stage.m_mapPoint, mapPoint);
				ServerAccount.RepFish rep;
				if (!stage.m_repFishes.TryGetValue(fishCode, out rep))
				{
					rep = new ServerAccount.RepFish() { m_fishCode = fishCode };
					stage.m_repFishes[fishCode] = rep;
				}
				rep.m_count++;
				rep.m_gradeMax = Math.Max(rep.m_gradeMax, grade);
				rep.m_lengthMax = Math.Max(rep.m_lengthMax, length);
				rep.m_weightMax = Math.Max(rep.m_weightMax, weight);
				a.m_pointSingle = 0;
				foreach (ServerAccount.Stage each in a.m_stages.Values)
				{
					a.m_pointSingle += each.m_mapPoint;
				}
				ReportFish(a, fishCode);
				Report(RANK_SINGLE, mapCode, a, stage.m_mapPoint, 0);
				ReportTotals(a);
			}
		}

		ServerAccount Find(Predicate<ServerAccount> match)
		{
			foreach (ServerAccount account in m_accounts.Values)
			{
				if (match(account))
				{
					return account;
				}
			}
			return null;
		}

		//------------------------------------------------------------------ connections

		protected override void Serve(TcpClient client)
		{
			Session s = new Session() { m_stream = client.GetStream() };
			lock (m_lock)
			{
				m_sessions.Add(s);
			}
			uint code;
			WireReader r;
			while (WireReader.ReadFrame(s.m_stream, out code, out r))
			{
				try
				{
					lock (m_lock)
					{
						Handle(s, (Code)code, r);
					}
				}
				catch (Exception)
				{
					// A request this server can't read ends the connection, as a broken stream would.
					break;
				}
			}
			client.Close();
			lock (m_lock)
			{
				m_sessions.Remove(s);
				LeaveRoom(s);
				if (s.m_account != null)
				{
					NotifyFriendsOnline(s.m_account, false);
				}
			}
		}

		Session SessionOf(uint userSN)
		{
			return m_sessions.Find(s => s.m_account != null && s.m_account.m_sn == userSN);
		}

		static WireWriter Answer(Code code, ushort transNum, uint result)
		{
			return new WireWriter((uint)code).U2(transNum).U4(result);
		}

		static WireWriter Notice(Code code)
		{
			return new WireWriter((uint)code);
		}

		//------------------------------------------------------------------ requests

		void Handle(Session s, Code code, WireReader r)
		{
			if (code == Code.SYNC)
			{
				s.Send(Notice(Code.SYNC));
				return;
			}
			if (code == Code.REGISTER_USER)
			{
				// REGISTER_USER carries no transaction number either way.
				s.Send(Notice(code).U4(Register(r)));
				return;
			}
			ushort t = r.U2();
			ServerAccount a = s.m_account;
			bool loginFree = code == Code.HELLO || code == Code.CHECK_USER_ID || code == Code.CHECK_NICKNAME || code == Code.GET_GUEST_ID || code == Code.LOGIN;
			if (a == null && !loginFree)
			{
				s.Send(Refusal(code, t, r, ERR_NOT_LOGIN));
				return;
			}
			switch (code)
			{
			case Code.HELLO:
				r.U2(); r.U2(); r.U2(); r.U2(); r.U1();
				byte[] config = r.Buffer();
				if (config.Length == 0)
				{
					config = BitConverter.GetBytes(++m_nextSN);
				}
				s.Send(Answer(code, t, 0).Buffer(config));
				break;
			case Code.CHECK_USER_ID:
			{
				byte type = r.U1();
				string id = r.Ansi();
				s.Send(Answer(code, t, 0).Bool(Find(x => x.m_typeCode == type && x.m_userID == id) != null));
				break;
			}
			case Code.CHECK_NICKNAME:
			{
				string nickname = r.Unicode();
				s.Send(Answer(code, t, 0).Bool(Find(x => x.m_nickname == nickname) != null).Bool(false));
				break;
			}
			case Code.GET_GUEST_ID:
				s.Send(Answer(code, t, 0).Ansi("guest" + (++m_nextSN) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8)));
				break;
			case Code.LOGIN:
				Login(s, t, r);
				break;
			case Code.READ_NOTICE:
				for (int i = r.U1(); i > 0; --i)
				{
					ulong sn = r.U8();
					if (!a.m_readNotices.Contains(sn))
					{
						a.m_readNotices.Add(sn);
					}
				}
				s.Send(Answer(code, t, 0));
				break;
			case Code.CHANGE_COUNTRY_CODE:
				a.m_countryCode = r.U2();
				s.Send(Answer(code, t, 0).U2(a.m_countryCode));
				break;
			case Code.UPDATE_LEVEL:
			{
				a.m_level = r.U1();
				a.m_star = r.U4();
				// The level that opens a rank (the client's 1, then every tenth; the server's is one
				// more) gives the rank's reward, under its achievement's code, once.
				int iLevel = a.m_level - 1;
				Changes changes = new Changes();
				if (iLevel == 1 || iLevel >= 10 && iLevel % 10 == 0)
				{
					GiveMission(a, (70300u + (uint)(iLevel < 10 ? 1 : iLevel / 10 + 1)) * 10000 + 10, changes);
				}
				s.Send(Answer(code, t, 0).U1(a.m_level).U4(a.m_star));
				SendChanges(s, changes);
				break;
			}
			case Code.SET_USER_DATA:
			{
				byte type = r.U1();
				ulong data = r.U8();
				if (type == 1)
				{
					a.m_aquaLastChecked = data;
				}
				s.Send(Answer(code, t, type == 1 ? 0 : ERR_INVALID_PARAMETER).U1(type).U8(data));
				break;
			}
			case Code.GET_RECORD:
				s.Send(WriteRecord(Answer(code, t, 0), a));
				break;
			case Code.PLAY_SINGLE_RECORD:
				for (int i = 0; i < 5; ++i)
				{
					a.m_perfectMovs[i] += r.U1();
				}
				a.m_lineBreak += r.U1();
				s.Send(Answer(code, t, 0));
				break;
			case Code.BUY_GOODS:
			case Code.BUY_GOODS_2:
				BuyGoods(s, code, t, r);
				break;
			case Code.BUY_MULTIPLE_GOODS:
			case Code.BUY_MULTIPLE_GOODS_2:
				BuyMultipleGoods(s, code, t, r);
				break;
			case Code.RESTORE_GOODS:
			{
				uint goodsCode = r.U4();
				s.Send(Answer(code, t, ERR_NOT_PAID).U4(goodsCode));
				break;
			}
			case Code.ACHIEVE_MISSION:
			{
				// An achievement the server doesn't know, or one already rewarded, gives nothing.
				uint missionCode = r.U4();
				Changes changes = new Changes();
				uint result = GiveMission(a, missionCode, changes) ? 0 : ERR_INVALID_PARAMETER;
				s.Send(Answer(code, t, result).U4(missionCode));
				SendChanges(s, changes);
				break;
			}
			case Code.ACQUIRE_ITEM:
			{
				uint itemCode = r.U4();
				Changes changes = new Changes();
				uint result = Give(a, itemCode, 1, 0, changes) ? 0 : ERR_INVENTORY_FULL;
				s.Send(Answer(code, t, result).U4(itemCode));
				SendChanges(s, changes);
				break;
			}
			case Code.MOVE_ITEM:
			case Code.USE_ITEM:
			case Code.EQUIP_ITEM:
			case Code.UPGRADE_ITEM:
			case Code.SELL_ITEM_IN_INVENTORY:
			case Code.PLAY_GACHA:
				Inventory(s, code, t, r);
				break;
			case Code.GET_AQUARIUM_INFO:
			case Code.GET_AQUARIUM_DETAIL:
			case Code.USE_AQUARIUM_ITEM:
			case Code.POSITION_ITEM:
			case Code.CHANGE_FISH_STATE:
			case Code.SELL_ITEM_IN_AQUARIUM:
			case Code.MOVE_FISH:
			case Code.RESURRECT_FISH:
			case Code.CREATE_COIN:
			case Code.MAKE_BAIT:
				Aquarium(s, code, t, r);
				break;
			case Code.GET_STAGE_INFO:
			case Code.GET_STAGE_DETAIL:
			case Code.GET_MINIGAME_INFO:
			case Code.PLAY_SINGLE_RESULT:
			case Code.PLAY_MINIGAME_RESULT:
				StagePlay(s, code, t, r);
				break;
			case Code.GET_GIFT_BOX:
			case Code.RECEIVE_GIFT:
			case Code.GET_CFGIFT_BOX:
			case Code.RECEIVE_CFGIFT:
			case Code.ADD_FRIENDS:
			case Code.GET_FRIEND_LIST:
			case Code.ADD_FRIEND_WITH_NICKNAME:
			case Code.GET_USER_AQUARIUM:
			case Code.DO_ACTION:
			case Code.REQUEST_MATCHING:
				Social(s, code, t, r);
				break;
			default:
				if ((uint)code > 100)
				{
					Multi(s, code, t, r);
				}
				else
				{
					s.Send(Refusal(code, t, r, ERR_INVALID_PARAMETER));
				}
				break;
			}
		}

		/// <summary>
		/// Gives an achievement's coins (MissionCoins) once; false for one the server doesn't know or has given.
		/// </summary>
		bool GiveMission(ServerAccount a, uint missionCode, Changes changes)
		{
			uint? coin = MissionCoins(missionCode);
			if (coin == null || a.m_missions.Contains(missionCode))
			{
				return false;
			}
			a.m_missions.Add(missionCode);
			a.m_coin += coin.Value;
			changes.m_points.Add(5);
			return true;
		}

		/// <summary>
		/// A refusal with what the client reads of a failed answer: the fields it echoes, as sent.
		/// </summary>
		static WireWriter Refusal(Code code, ushort t, WireReader r, uint result)
		{
			WireWriter w = Answer(code, t, result);
			switch (code)
			{
			case Code.CHANGE_COUNTRY_CODE: return w.U2(r.U2());
			case Code.UPDATE_LEVEL: return w.U1(r.U1()).U4(r.U4());
			case Code.SET_USER_DATA: return w.U1(r.U1()).U8(r.U8());
			case Code.BUY_GOODS: case Code.BUY_GOODS_2: case Code.RESTORE_GOODS: case Code.ACQUIRE_ITEM: case Code.ACHIEVE_MISSION: return w.U4(r.U4());
			case Code.GET_AQUARIUM_DETAIL: return w.U1(r.U1());
			case Code.USE_AQUARIUM_ITEM: return w.U4(r.U4()).U2(r.U2());
			case Code.SELL_ITEM_IN_AQUARIUM: return w.U1(r.U1()).U1(r.U1()).U8(r.U8());
			case Code.RESURRECT_FISH: return w.U1(r.U1()).U8(r.U8()).U1(r.U1());
			case Code.GET_STAGE_DETAIL: return w.U4(r.U4());
			case Code.RECEIVE_GIFT: return w.U8(r.U8());
			}
			return w;
		}

		uint Register(WireReader r)
		{
			byte type = r.U1();
			string id = r.Ansi();
			string pwd = r.Ansi();
			string nickname = r.Unicode();
			ushort country = r.U2();
			uint character = r.U4();
			if (Find(x => x.m_typeCode == type && x.m_userID == id) != null)
			{
				return ERR_ID_IN_USE;
			}
			if (Find(x => x.m_nickname == nickname) != null)
			{
				return ERR_NICKNAME_IN_USE;
			}
			ServerAccount a = new ServerAccount() { m_sn = ++m_nextSN, m_typeCode = type, m_userID = id, m_pwd = pwd, m_nickname = nickname, m_countryCode = country, m_coin = StartCoin, m_material = StartMaterial };
			a.m_characters.Add(character);
			a.m_aquariums[0] = new ServerAccount.Aquarium();
			for (int i = 0; i + 1 < StartItems.Length; i += 2)
			{
				Give(a, StartItems[i], StartItems[i + 1], 0, new Changes());
			}
			Starting?.Invoke(a);
			m_accounts[a.m_sn] = a;
			return 0;
		}

		void Login(Session s, ushort t, WireReader r)
		{
			byte type = r.U1();
			string id = r.Ansi();
			string pwd = r.Ansi();
			r.U1();
			ServerAccount a = Find(x => x.m_typeCode == type && x.m_userID == id);
			uint result = a == null ? ERR_NO_SUCH_USER : a.m_pwd != pwd ? ERR_WRONG_PASSWORD : 0;
			if (result != 0)
			{
				s.Send(Answer(Code.LOGIN, t, result));
				return;
			}
			if (s.m_account != null && s.m_account != a)
			{
				LeaveRoom(s);
			}
			s.m_account = a;
			WireWriter user = new WireWriter().BeginRecord(21843);
			user.U4(a.m_sn).Utf8(a.m_userID).Utf8(a.m_nickname).U1(a.m_typeCode).U2(a.m_countryCode).U1(a.m_level).U4(a.m_star).U4(a.m_coin).U4(a.m_material);
			user.U8(a.m_pointSingle).U8(a.m_pointMulti).U8(a.m_pointAqua).U8(a.m_popularity).Bool(a.m_isPaidByProduct).Bool(a.m_isPaidByGoods).U4(a.m_worldMap);
			user.Bool(a.m_isSync).U8(a.m_aquaLastChecked);
			foreach (uint count in a.m_counts)
			{
				user.U4(count);
			}
			WriteRanks(user, a);
			user.U1((byte)a.m_characters.Count);
			a.m_characters.ForEach(c => user.U4(c));
			user.U1(ServerAccount.TAB_COUNT);
			for (byte tab = 0; tab < ServerAccount.TAB_COUNT; ++tab)
			{
				WriteInventory(user.U1(tab), a, tab);
			}
			List<ulong> unread = new List<ulong>(m_notices.Keys).FindAll(sn => !a.m_readNotices.Contains(sn));
			user.U2((ushort)unread.Count);
			unread.ForEach(sn => user.U8(sn).Utf8(m_notices[sn][0]).Utf8(m_notices[sn][1]));
			user.EndRecord();
			a.m_isSync = true;
			WireWriter w = WriteRecord(Answer(Code.LOGIN, t, 0).Buffer(user.ToArray()), a);
			s.Send(w.Ansi(m_ranking != null ? "127.0.0.1" : string.Empty).U2((ushort)(m_ranking != null ? m_ranking.Port : 0)));
			NotifyFriendsOnline(a, true);
			ReportTotals(a);
		}

		static WireWriter WriteRecord(WireWriter w, ServerAccount a)
		{
			w.U4(a.m_win).U4(a.m_lose).U4(a.m_drawTotal).U2(a.m_drawStreak).U4(a.m_playedTotal).U4(a.m_lineBreak);
			foreach (uint count in a.m_perfectMovs)
			{
				w.U4(count);
			}
			return w;
		}

		WireWriter WriteRanks(WireWriter w, ServerAccount a)
		{
			return w.U4(RankOf(a, x => x.m_pointSingle)).U4((uint)m_accounts.Count).U4(RankOf(a, x => x.m_pointMulti)).U4((uint)m_accounts.Count);
		}

		uint RankOf(ServerAccount a, Func<ServerAccount, ulong> points)
		{
			uint rank = 1;
			foreach (ServerAccount other in m_accounts.Values)
			{
				rank += points(other) > points(a) ? 1u : 0u;
			}
			return rank;
		}

		static void WriteInventory(WireWriter w, ServerAccount a, byte tab)
		{
			w.BeginRecord(18774).U1(ServerAccount.SLOT_COUNT);
			for (byte slot = 0; slot < ServerAccount.SLOT_COUNT; ++slot)
			{
				ServerAccount.Slot item = a.m_slots[tab, slot];
				w.U1(slot).U4(item.m_itemCode).U1(item.m_quantity).U1((byte)(item.m_isEquipped ? 1 : 0)).U1(item.m_upgradeLevel);
			}
			w.Bool(a.m_tabUnlocked[tab]).EndRecord();
		}

		//------------------------------------------------------------------ giving items

		/// <summary>
		/// What a request changed, sent afterwards as notices.
		/// </summary>
		class Changes
		{
			public List<KeyValuePair<byte, byte>> m_slots = new List<KeyValuePair<byte, byte>>();
			public List<byte> m_points = new List<byte>();
			public bool m_characters;
			public bool m_inventory;
			public List<uint> m_stages = new List<uint>();
			public List<uint> m_aquaItems = new List<uint>();
			public List<KeyValuePair<byte, ulong>> m_aquaObjects = new List<KeyValuePair<byte, ulong>>();
			public List<byte> m_aquariums = new List<byte>();
		}

		static uint Kind(uint itemCode)
		{
			return itemCode / 10000;
		}

		/// <summary>
		/// Gives items to the user by the item code's kind: coins, a character, a map, fish food, an
		/// aquarium object (into aquarium aquaNum), an inventory tab (the next locked one opens) or
		/// else an inventory item. False when the inventory has no room or no locked tab.
		/// </summary>
		bool Give(ServerAccount a, uint itemCode, uint count, byte aquaNum, Changes changes)
		{
			uint kind = Kind(itemCode);
			if (itemCode == ITEM_COIN)
			{
				a.m_coin += count;
				changes.m_points.Add(5);
			}
			else if (itemCode == ITEM_INVENTORY_TAB)
			{
				int tab = Array.IndexOf(a.m_tabUnlocked, false);
				if (tab < 0)
				{
					return false;
				}
				a.m_tabUnlocked[tab] = true;
				changes.m_inventory = true;
			}
			else if (kind == 50101)
			{
				if (!a.m_characters.Contains(itemCode))
				{
					a.m_characters.Add(itemCode);
				}
				changes.m_characters = true;
			}
			else if (kind == 30101)
			{
				if (!a.m_stages.ContainsKey(itemCode))
				{
					a.m_stages[itemCode] = new ServerAccount.Stage() { m_mapCode = itemCode };
				}
				changes.m_stages.Add(itemCode);
			}
			else if (kind == 50402)
			{
				ushort have;
				a.m_aquaItems.TryGetValue(itemCode, out have);
				a.m_aquaItems[itemCode] = (ushort)Math.Min(ushort.MaxValue, have + count);
				changes.m_aquaItems.Add(itemCode);
			}
			else if (itemCode / 1000000 == 140)
			{
				ServerAccount.Aquarium aquarium;
				if (!a.m_aquariums.TryGetValue(aquaNum, out aquarium))
				{
					aquarium = new ServerAccount.Aquarium();
					a.m_aquariums[aquaNum] = aquarium;
					changes.m_aquariums.Add(aquaNum);
				}
				uint objectKind = itemCode / 100000;
				if (objectKind == 1402 || objectKind == 1405)
				{
					// One background and one lighting per aquarium.
					List<ulong> replaced = new List<ulong>();
					foreach (ServerAccount.AquaObject old in aquarium.m_objects.Values)
					{
						if (old.m_itemCode / 100000 == objectKind)
						{
							replaced.Add(old.m_sn);
						}
					}
					replaced.ForEach(sn => aquarium.m_objects.Remove(sn));
				}
				for (uint i = 0; i < Math.Max(1, count); ++i)
				{
					ServerAccount.AquaObject item = new ServerAccount.AquaObject() { m_sn = m_nextItemSN++, m_itemCode = itemCode };
					aquarium.m_objects[item.m_sn] = item;
					changes.m_aquaObjects.Add(new KeyValuePair<byte, ulong>(aquaNum, item.m_sn));
				}
			}
			else
			{
				return GiveToInventory(a, itemCode, count, changes);
			}
			return true;
		}

		static bool ToInventory(uint itemCode)
		{
			uint kind = Kind(itemCode);
			return itemCode != ITEM_COIN && itemCode != ITEM_INVENTORY_TAB && kind != 50101 && kind != 30101 && kind != 50402 && itemCode / 1000000 != 140;
		}

		/// <summary>
		/// Whether the items that go to the inventory all fit, tried on a copy of the slots: what
		/// doesn't fit is refused whole, nothing of it given.
		/// </summary>
		bool Fits(ServerAccount a, List<KeyValuePair<uint, uint>> items)
		{
			ServerAccount copy = new ServerAccount();
			a.m_tabUnlocked.CopyTo(copy.m_tabUnlocked, 0);
			for (int tab = 0; tab < ServerAccount.TAB_COUNT; ++tab)
			{
				for (int slot = 0; slot < ServerAccount.SLOT_COUNT; ++slot)
				{
					copy.m_slots[tab, slot].m_itemCode = a.m_slots[tab, slot].m_itemCode;
					copy.m_slots[tab, slot].m_quantity = a.m_slots[tab, slot].m_quantity;
				}
			}
			return items.TrueForAll(item => !ToInventory(item.Key) || GiveToInventory(copy, item.Key, item.Value, new Changes()));
		}

		static bool Stackable(uint itemCode)
		{
			return Kind(itemCode) / 10 != 5030;
		}

		bool GiveToInventory(ServerAccount a, uint itemCode, uint count, Changes changes)
		{
			while (count > 0)
			{
				ServerAccount.Slot target = null;
				byte targetTab = 0, targetSlot = 0;
				for (byte tab = 0; tab < ServerAccount.TAB_COUNT && target == null; ++tab)
				{
					for (byte slot = 0; slot < ServerAccount.SLOT_COUNT && target == null && a.m_tabUnlocked[tab]; ++slot)
					{
						ServerAccount.Slot item = a.m_slots[tab, slot];
						if (Stackable(itemCode) && item.m_itemCode == itemCode && item.m_quantity < 63)
						{
							target = item;
							targetTab = tab;
							targetSlot = slot;
						}
					}
				}
				for (byte tab = 0; tab < ServerAccount.TAB_COUNT && target == null; ++tab)
				{
					for (byte slot = 0; slot < ServerAccount.SLOT_COUNT && target == null && a.m_tabUnlocked[tab]; ++slot)
					{
						if (a.m_slots[tab, slot].m_itemCode == 0)
						{
							target = a.m_slots[tab, slot];
							target.m_itemCode = itemCode;
							targetTab = tab;
							targetSlot = slot;
						}
					}
				}
				if (target == null)
				{
					return false;
				}
				uint added = Math.Min(count, 63u - target.m_quantity);
				target.m_quantity += (byte)added;
				count -= added;
				changes.m_slots.Add(new KeyValuePair<byte, byte>(targetTab, targetSlot));
			}
			return true;
		}

		void SendChanges(Session s, Changes changes)
		{
			ServerAccount a = s.m_account;
			if (changes.m_slots.Count > 0)
			{
				WireWriter records = new WireWriter();
				List<KeyValuePair<byte, byte>> slots = new List<KeyValuePair<byte, byte>>();
				changes.m_slots.ForEach(p => { if (!slots.Contains(p)) slots.Add(p); });
				foreach (KeyValuePair<byte, byte> p in slots)
				{
					ServerAccount.Slot item = a.m_slots[p.Key, p.Value];
					records.BeginRecord(18761).U1(p.Key).U1(p.Value).U4(item.m_itemCode).U1(item.m_quantity).U1((byte)(item.m_isEquipped ? 1 : 0)).U1(item.m_upgradeLevel).EndRecord();
				}
				s.Send(Notice(Code.NOTIFY_INVENTORY_SLOT_UPDATED).U1((byte)slots.Count).Buffer(records.ToArray()));
			}
			foreach (byte type in new HashSet<byte>(changes.m_points))
			{
				s.Send(Notice(Code.NOTIFY_POINT_UPDATED).U1(type).U8(PointOf(a, type)));
			}
			if (changes.m_inventory)
			{
				WireWriter w = Notice(Code.NOTIFY_INVENTORY_UPDATED).U1(ServerAccount.TAB_COUNT);
				for (byte tab = 0; tab < ServerAccount.TAB_COUNT; ++tab)
				{
					WireWriter inventory = new WireWriter();
					WriteInventory(inventory, a, tab);
					w.U1(tab).Buffer(inventory.ToArray());
				}
				s.Send(w);
			}
			if (changes.m_characters)
			{
				WireWriter w = Notice(Code.NOTIFY_CHARACTER_UPDATED).U1((byte)a.m_characters.Count);
				a.m_characters.ForEach(c => w.U4(c));
				s.Send(w);
			}
			foreach (uint mapCode in changes.m_stages)
			{
				s.Send(WriteStage(Notice(Code.NOTIFY_STAGE_UPDATED), a.m_stages[mapCode], true));
			}
			foreach (uint itemCode in changes.m_aquaItems)
			{
				ushort have;
				a.m_aquaItems.TryGetValue(itemCode, out have);
				s.Send(Notice(Code.NOTIFY_AQUA_ITEM_UPDATED).U4(itemCode).U2(have));
			}
			// A new aquarium is told of once, each new object once.
			foreach (byte aquaNum in changes.m_aquariums)
			{
				s.Send(Notice(Code.NOTIFY_AQUARIUM_UPDATED).U1(aquaNum).U1(a.m_aquariums[aquaNum].m_grade));
			}
			foreach (KeyValuePair<byte, ulong> p in changes.m_aquaObjects)
			{
				s.Send(WriteObject(Notice(Code.NOTIFY_AQUA_OBJECT_UPDATED).U1(p.Key), a.m_aquariums[p.Key].m_objects[p.Value]));
			}
		}

		static ulong PointOf(ServerAccount a, byte type)
		{
			switch (type)
			{
			case 1: return a.m_pointSingle;
			case 2: return a.m_pointMulti;
			case 3: return a.m_pointAqua;
			case 4: return a.m_popularity;
			case 5: return a.m_coin;
			case 6: return a.m_isPaidByGoods ? 1u : 0u;
			case 7: return a.m_material;
			}
			return type >= 11 && type <= 14 ? a.m_counts[type - 11] : 0;
		}

		//------------------------------------------------------------------ buying

		/// <summary>
		/// Checks goods, payment and room; on success takes the price and gives the goods (to the
		/// receiver's gift box when one is named). A discount coupon the buyer holds lowers the coin
		/// price and is used up (unless more goods bought with it follow).
		/// </summary>
		uint Buy(ServerAccount a, uint goodsCode, string iapData1, byte extra, string receiver, Changes changes, uint couponID = 0, bool useUpCoupon = true)
		{
			Goods goods;
			if (!m_goods.TryGetValue(goodsCode, out goods))
			{
				return ERR_UNKNOWN_GOODS;
			}
			if ((goods.m_isRealMoney || !string.IsNullOrEmpty(iapData1)) && !bAcceptReceipts)
			{
				return ERR_NOT_PAID;
			}
			uint priceCoin = goods.m_priceCoin, percent = 0;
			ServerAccount.Slot coupon = null;
			byte couponTab = 0, couponSlot = 0;
			for (byte tab = 0; tab < ServerAccount.TAB_COUNT && coupon == null && couponID != 0; ++tab)
			{
				for (byte slot = 0; slot < ServerAccount.SLOT_COUNT && coupon == null; ++slot)
				{
					if (a.m_slots[tab, slot].m_itemCode == couponID)
					{
						coupon = a.m_slots[tab, slot];
						couponTab = tab;
						couponSlot = slot;
					}
				}
			}
			if (couponID != 0)
			{
				if (coupon == null || !m_coupons.TryGetValue(couponID, out percent))
				{
					return ERR_INVALID_PARAMETER;
				}
				priceCoin -= priceCoin * percent / 100;
			}
			if (a.m_coin < priceCoin || a.m_material < goods.m_priceMaterial)
			{
				return ERR_NOT_ENOUGH_MONEY;
			}
			ServerAccount target = string.IsNullOrEmpty(receiver) ? a : Find(x => x.m_nickname == receiver);
			if (target == null)
			{
				return ERR_NO_SUCH_USER;
			}
			if (target != a)
			{
				ServerAccount.Gift gift = new ServerAccount.Gift() { m_sn = m_nextItemSN++, m_type = 1, m_goodsCode = goodsCode, m_sender = a.m_nickname };
				target.m_gifts[gift.m_sn] = gift;
				Session targetSession = SessionOf(target.m_sn);
				if (targetSession != null)
				{
					targetSession.Send(Notice(Code.NOTIFY_GIFT_ARRIVED));
				}
			}
			else if (!GiveGoods(a, goods, extra, changes))
			{
				return ERR_INVENTORY_FULL;
			}
			a.m_coin -= priceCoin;
			a.m_material -= goods.m_priceMaterial;
			if (coupon != null && useUpCoupon)
			{
				Take(coupon, 1);
				changes.m_slots.Add(new KeyValuePair<byte, byte>(couponTab, couponSlot));
			}
			if (goods.m_isRealMoney)
			{
				a.m_isPaidByGoods = true;
				changes.m_points.Add(6);
			}
			changes.m_points.Add(5);
			changes.m_points.Add(7);
			return 0;
		}

		bool GiveGoods(ServerAccount a, Goods goods, byte aquaNum, Changes changes)
		{
			if (!Fits(a, goods.m_items))
			{
				return false;
			}
			bool given = true;
			foreach (KeyValuePair<uint, uint> item in goods.m_items)
			{
				given &= Give(a, item.Key, item.Value, aquaNum, changes);
			}
			return given;
		}

		void BuyGoods(Session s, Code code, ushort t, WireReader r)
		{
			uint goodsCode = r.U4();
			string iapData1 = r.Ansi();
			r.Ansi();
			byte extra = r.U1();
			uint couponID = 0;
			if (code == Code.BUY_GOODS_2)
			{
				couponID = r.U4();
			}
			else
			{
				r.U1();
			}
			string receiver = r.Unicode();
			Changes changes = new Changes();
			uint result = Buy(s.m_account, goodsCode, iapData1, extra, receiver, changes, couponID);
			// The changes go first: the client's result callbacks read them on the answer.
			SendChanges(s, changes);
			s.Send(Answer(code, t, result).U4(goodsCode));
			if (result == 0 && !string.IsNullOrEmpty(iapData1))
			{
				s.Send(Notice(Code.NOTIFY_BUY_GOODS_COMPLETED).U4(goodsCode));
			}
		}

		void BuyMultipleGoods(Session s, Code code, ushort t, WireReader r)
		{
			List<KeyValuePair<uint, byte>> list = new List<KeyValuePair<uint, byte>>();
			for (int i = r.U1(); i > 0; --i)
			{
				list.Add(new KeyValuePair<uint, byte>(r.U4(), r.U1()));
			}
			// The second kind names a discount coupon: it takes its percent off each of the goods and
			// is used up with the last.
			uint couponID = code == Code.BUY_MULTIPLE_GOODS_2 ? r.U4() : 0;
			Changes changes = new Changes();
			uint result = 0;
			for (int i = 0; i < list.Count; ++i)
			{
				result = result != 0 ? result : Buy(s.m_account, list[i].Key, null, list[i].Value, null, changes, couponID, i == list.Count - 1);
			}
			s.Send(Answer(code, t, result));
			SendChanges(s, changes);
		}

		//------------------------------------------------------------------ inventory

		void Inventory(Session s, Code code, ushort t, WireReader r)
		{
			ServerAccount a = s.m_account;
			Changes changes = new Changes();
			switch (code)
			{
			case Code.MOVE_ITEM:
			{
				byte srcTab = r.U1(), srcSlot = r.U1(), count = r.U1(), destTab = r.U1(), destSlot = r.U1();
				bool valid = srcTab < ServerAccount.TAB_COUNT && destTab < ServerAccount.TAB_COUNT && srcSlot < ServerAccount.SLOT_COUNT && destSlot < ServerAccount.SLOT_COUNT && a.m_tabUnlocked[destTab];
				if (valid)
				{
					ServerAccount.Slot src = a.m_slots[srcTab, srcSlot];
					ServerAccount.Slot dest = a.m_slots[destTab, destSlot];
					if (dest.m_itemCode == src.m_itemCode && Stackable(src.m_itemCode) && count < src.m_quantity && dest.m_quantity + count <= 63)
					{
						dest.m_quantity += count;
						src.m_quantity -= count;
					}
					else
					{
						a.m_slots[srcTab, srcSlot] = dest;
						a.m_slots[destTab, destSlot] = src;
					}
					changes.m_slots.Add(new KeyValuePair<byte, byte>(srcTab, srcSlot));
					changes.m_slots.Add(new KeyValuePair<byte, byte>(destTab, destSlot));
				}
				s.Send(Answer(code, t, valid ? 0 : ERR_INVALID_PARAMETER));
				break;
			}
			case Code.USE_ITEM:
			{
				byte tab = r.U1(), slot = r.U1(), quantity = r.U1();
				ServerAccount.Slot item = SlotOf(a, tab, slot);
				if (item == null || item.m_itemCode == 0 || item.m_quantity < quantity)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				uint reward = 0;
				uint[] rewards;
				if (m_boxRewards.TryGetValue(item.m_itemCode, out rewards) && rewards.Length > 0)
				{
					reward = rewards[m_random.Next(rewards.Length)];
				}
				bool wasEquipped = item.m_isEquipped;
				byte equipSlot = item.m_equipSlotID;
				Take(item, quantity);
				changes.m_slots.Add(new KeyValuePair<byte, byte>(tab, slot));
				Goods goods;
				if (reward != 0 && m_goods.TryGetValue(reward, out goods))
				{
					GiveGoods(a, goods, 0, changes);
				}
				s.Send(Answer(code, t, 0).U4(reward).Bool(wasEquipped && item.m_itemCode == 0).U1(equipSlot));
				break;
			}
			case Code.EQUIP_ITEM:
			{
				bool equip = r.Bool();
				byte equipSlot = r.U1(), tab = r.U1(), slot = r.U1();
				ServerAccount.Slot item = SlotOf(a, tab, slot);
				if (item == null || item.m_itemCode == 0)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				for (byte otherTab = 0; otherTab < ServerAccount.TAB_COUNT && equip; ++otherTab)
				{
					for (byte otherSlot = 0; otherSlot < ServerAccount.SLOT_COUNT; ++otherSlot)
					{
						ServerAccount.Slot other = a.m_slots[otherTab, otherSlot];
						if (other.m_isEquipped && other.m_equipSlotID == equipSlot)
						{
							other.m_isEquipped = false;
							changes.m_slots.Add(new KeyValuePair<byte, byte>(otherTab, otherSlot));
						}
					}
				}
				item.m_isEquipped = equip;
				item.m_equipSlotID = equipSlot;
				changes.m_slots.Add(new KeyValuePair<byte, byte>(tab, slot));
				s.Send(Answer(code, t, 0));
				break;
			}
			case Code.UPGRADE_ITEM:
			{
				byte tab = r.U1(), slot = r.U1(), addTab = r.U1(), addSlot = r.U1();
				ServerAccount.Slot item = SlotOf(a, tab, slot);
				// An additional item (255: none) is used up with the try.
				ServerAccount.Slot material = addTab == 255 ? null : SlotOf(a, addTab, addSlot);
				int level = item == null ? 0 : item.m_upgradeLevel;
				if (item == null || item.m_itemCode == 0 || (addTab != 255 && (material == null || material.m_itemCode == 0 || material == item))
					|| level >= UpgradeChances.Length || level >= UpgradeCosts.Length)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				if (a.m_material < UpgradeCosts[level])
				{
					s.Send(Answer(code, t, ERR_NOT_ENOUGH_MONEY));
					break;
				}
				// A failure above level 10 takes a level off, unless an additional item was used.
				bool success = m_random.Next(100) < UpgradeChances[level];
				if (success)
				{
					item.m_upgradeLevel++;
				}
				else if (level > 10 && material == null)
				{
					item.m_upgradeLevel--;
				}
				a.m_material -= UpgradeCosts[level];
				changes.m_points.Add(7);
				changes.m_slots.Add(new KeyValuePair<byte, byte>(tab, slot));
				if (material != null)
				{
					Take(material, 1);
					changes.m_slots.Add(new KeyValuePair<byte, byte>(addTab, addSlot));
				}
				s.Send(Answer(code, t, 0).U1(tab).U1(slot).Bool(success));
				break;
			}
			case Code.SELL_ITEM_IN_INVENTORY:
			{
				byte tab = r.U1(), slot = r.U1(), count = r.U1();
				ServerAccount.Slot item = SlotOf(a, tab, slot);
				if (item == null || item.m_itemCode == 0 || item.m_quantity < count)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				bool wasEquipped = item.m_isEquipped;
				byte equipSlot = item.m_equipSlotID;
				Take(item, count);
				a.m_coin += SellPricePerItem * count;
				changes.m_points.Add(5);
				changes.m_slots.Add(new KeyValuePair<byte, byte>(tab, slot));
				s.Send(Answer(code, t, 0).Bool(wasEquipped && item.m_itemCode == 0).U1(equipSlot));
				break;
			}
			case Code.PLAY_GACHA:
			{
				bool useCoin = r.Bool();
				uint result = GachaItems.Length == 0 ? ERR_UNKNOWN_GOODS : 0;
				KeyValuePair<byte, byte> ticket = new KeyValuePair<byte, byte>(255, 255);
				if (result == 0 && useCoin)
				{
					result = a.m_coin < GachaCoinPrice ? ERR_NOT_ENOUGH_MONEY : 0;
				}
				else if (result == 0)
				{
					// A gacha ticket (kind 50803) is used up instead of coins.
					for (byte tab = 0; tab < ServerAccount.TAB_COUNT && ticket.Key == 255; ++tab)
					{
						for (byte slot = 0; slot < ServerAccount.SLOT_COUNT && ticket.Key == 255; ++slot)
						{
							if (Kind(a.m_slots[tab, slot].m_itemCode) == 50803)
							{
								ticket = new KeyValuePair<byte, byte>(tab, slot);
							}
						}
					}
					result = ticket.Key == 255 ? ERR_NOT_ENOUGH_MONEY : 0;
				}
				uint won = result == 0 ? GachaItems[m_random.Next(GachaItems.Length)] : 0;
				if (result == 0 && !Give(a, won, 1, 0, changes))
				{
					result = ERR_INVENTORY_FULL;
				}
				if (result == 0)
				{
					if (useCoin)
					{
						a.m_coin -= GachaCoinPrice;
						changes.m_points.Add(5);
					}
					else
					{
						Take(a.m_slots[ticket.Key, ticket.Value], 1);
						changes.m_slots.Add(ticket);
					}
				}
				WireWriter w = Answer(code, t, result);
				s.Send(result == 0 ? w.U4(won) : w);
				break;
			}
			}
			SendChanges(s, changes);
		}

		static ServerAccount.Slot SlotOf(ServerAccount a, byte tab, byte slot)
		{
			return tab < ServerAccount.TAB_COUNT && slot < ServerAccount.SLOT_COUNT ? a.m_slots[tab, slot] : null;
		}

		static void Take(ServerAccount.Slot item, byte count)
		{
			item.m_quantity -= count;
			if (item.m_quantity == 0)
			{
				item.m_itemCode = 0;
				item.m_isEquipped = false;
				item.m_upgradeLevel = 0;
			}
		}

		//------------------------------------------------------------------ aquarium

		static WireWriter WriteObject(WireWriter w, ServerAccount.AquaObject o)
		{
			return w.U8(o.m_sn).U4(o.m_itemCode).U4((uint)o.m_posX).U4((uint)o.m_posY).U1(o.m_scale).U4((uint)o.m_layerAndSeq);
		}

		static WireWriter WriteFish(WireWriter w, ServerAccount.Fish f)
		{
			return w.U8(f.m_sn).U4(f.m_fishCode).U1(f.m_grade).U4(f.m_length).U4(f.m_weight).U4(f.m_remainedLifeTime).U1(f.m_cntEaten);
		}

		static WireWriter WriteAquarium(WireWriter w, ServerAccount.Aquarium aquarium)
		{
			w.U1(aquarium.m_grade).U2((ushort)aquarium.m_objects.Count);
			foreach (ServerAccount.AquaObject o in aquarium.m_objects.Values)
			{
				WriteObject(w, o);
			}
			w.U2((ushort)aquarium.m_fishes.Count);
			foreach (ServerAccount.Fish f in aquarium.m_fishes.Values)
			{
				WriteFish(w, f);
			}
			return w;
		}

		void Aquarium(Session s, Code code, ushort t, WireReader r)
		{
			ServerAccount a = s.m_account;
			Changes changes = new Changes();
			ServerAccount.Aquarium aquarium;
			ServerAccount.Fish fish;
			switch (code)
			{
			case Code.GET_AQUARIUM_INFO:
			{
				WireWriter w = Answer(code, t, 0).U1((byte)a.m_aquariums.Count);
				foreach (KeyValuePair<byte, ServerAccount.Aquarium> p in a.m_aquariums)
				{
					w.U1(p.Key).U1(p.Value.m_grade);
				}
				w.U2((ushort)a.m_aquaItems.Count);
				foreach (KeyValuePair<uint, ushort> p in a.m_aquaItems)
				{
					w.U4(p.Key).U2(p.Value);
				}
				s.Send(w);
				break;
			}
			case Code.GET_AQUARIUM_DETAIL:
			{
				byte aquaNum = r.U1();
				bool known = a.m_aquariums.TryGetValue(aquaNum, out aquarium);
				WireWriter w = Answer(code, t, known ? 0 : ERR_INVALID_AQUA_NUM).U1(aquaNum);
				s.Send(known ? WriteAquarium(w, aquarium) : w);
				break;
			}
			case Code.USE_AQUARIUM_ITEM:
			{
				uint itemCode = r.U4();
				ushort quantity = r.U2();
				ushort have;
				a.m_aquaItems.TryGetValue(itemCode, out have);
				bool enough = have >= quantity;
				if (enough)
				{
					have -= quantity;
					if (have == 0)
					{
						a.m_aquaItems.Remove(itemCode);
					}
					else
					{
						a.m_aquaItems[itemCode] = have;
					}
				}
				s.Send(Answer(code, t, enough ? 0 : ERR_INVALID_PARAMETER).U4(itemCode).U2(have));
				break;
			}
			case Code.POSITION_ITEM:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				ServerAccount.AquaObject item = a.m_aquariums.TryGetValue(aquaNum, out aquarium) && aquarium.m_objects.ContainsKey(sn) ? aquarium.m_objects[sn] : null;
				if (item != null)
				{
					item.m_posX = (int)r.U4();
					item.m_posY = (int)r.U4();
					item.m_scale = r.U1();
					item.m_layerAndSeq = (int)r.U4();
				}
				s.Send(Answer(code, t, item != null ? 0 : ERR_INVALID_PARAMETER));
				break;
			}
			case Code.CHANGE_FISH_STATE:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				uint lifeTime = r.U4();
				byte eaten = r.U1();
				fish = FishOf(a, aquaNum, sn, out aquarium);
				if (fish != null && lifeTime == 0 && eaten == 0)
				{
					aquarium.m_fishes.Remove(sn);
				}
				else if (fish != null)
				{
					fish.m_remainedLifeTime = lifeTime;
					fish.m_cntEaten = eaten;
				}
				s.Send(Answer(code, t, fish != null ? 0 : ERR_INVALID_PARAMETER));
				break;
			}
			case Code.SELL_ITEM_IN_AQUARIUM:
			{
				byte aquaNum = r.U1();
				byte isFish = r.U1();
				ulong sn = r.U8();
				bool removed = a.m_aquariums.TryGetValue(aquaNum, out aquarium) && (isFish != 0 ? aquarium.m_fishes.Remove(sn) : aquarium.m_objects.Remove(sn));
				if (removed)
				{
					a.m_coin += SellPricePerItem;
					changes.m_points.Add(5);
				}
				s.Send(Answer(code, t, removed ? 0 : ERR_INVALID_PARAMETER).U1(aquaNum).U1(isFish).U8(sn));
				break;
			}
			case Code.MOVE_FISH:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				byte toAquaNum = r.U1();
				fish = FishOf(a, aquaNum, sn, out aquarium);
				ServerAccount.Aquarium target;
				bool moved = fish != null && a.m_aquariums.TryGetValue(toAquaNum, out target);
				if (moved)
				{
					aquarium.m_fishes.Remove(sn);
					a.m_aquariums[toAquaNum].m_fishes[sn] = fish;
				}
				s.Send(Answer(code, t, moved ? 0 : ERR_INVALID_PARAMETER));
				break;
			}
			case Code.RESURRECT_FISH:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				bool deleting = r.Bool();
				fish = FishOf(a, aquaNum, sn, out aquarium);
				WireWriter w = Answer(code, t, fish != null ? 0 : ERR_INVALID_PARAMETER).U1(aquaNum).U8(sn).Bool(deleting);
				if (fish != null && deleting)
				{
					aquarium.m_fishes.Remove(sn);
				}
				else if (fish != null)
				{
					fish.m_remainedLifeTime = FISH_LIFE_TIME;
					w.U4(fish.m_remainedLifeTime);
				}
				s.Send(w);
				break;
			}
			case Code.CREATE_COIN:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				uint happyTime = r.U4();
				fish = FishOf(a, aquaNum, sn, out aquarium);
				if (fish != null)
				{
					a.m_coin += happyTime / CoinHappySeconds * CoinsByGrade[Math.Min(Math.Max(fish.m_grade, (byte)1), CoinsByGrade.Length) - 1];
					changes.m_points.Add(5);
				}
				s.Send(Answer(code, t, fish != null ? 0 : ERR_INVALID_PARAMETER));
				break;
			}
			case Code.MAKE_BAIT:
			{
				byte aquaNum = r.U1();
				ulong sn = r.U8();
				fish = FishOf(a, aquaNum, sn, out aquarium);
				// A fish gives one bait of its grade's kind.
				uint bait = fish != null && fish.m_grade >= 1 && fish.m_grade <= BaitsByGrade.Length ? BaitsByGrade[fish.m_grade - 1] : 0;
				List<KeyValuePair<uint, uint>> baits = new List<KeyValuePair<uint, uint>>() { new KeyValuePair<uint, uint>(bait, 1) };
				uint result = bait == 0 ? ERR_INVALID_PARAMETER : !Fits(a, baits) || !GiveToInventory(a, bait, 1, changes) ? ERR_INVENTORY_FULL : 0;
				if (result == 0)
				{
					aquarium.m_fishes.Remove(sn);
				}
				WireWriter w = Answer(code, t, result);
				s.Send(result == 0 ? w.U4(bait).U1(1) : w);
				break;
			}
			}
			SendChanges(s, changes);
		}

		static ServerAccount.Fish FishOf(ServerAccount a, byte aquaNum, ulong sn, out ServerAccount.Aquarium aquarium)
		{
			ServerAccount.Fish fish = null;
			if (a.m_aquariums.TryGetValue(aquaNum, out aquarium))
			{
				aquarium.m_fishes.TryGetValue(sn, out fish);
			}
			return fish;
		}

		//------------------------------------------------------------------ stages

		static WireWriter WriteStage(WireWriter w, ServerAccount.Stage stage, bool withFishes)
		{
			w.U4(stage.m_mapCode).U4(stage.m_mapPoint).U4(stage.m_cntClear).U4(stage.m_cntFailed);
			w.U1(stage.m_scoreSimulation).U1(stage.m_scoreArcade).U1(stage.m_failStSimulation).U1(stage.m_failStArcade);
			if (withFishes)
			{
				w.U2((ushort)stage.m_repFishes.Count);
				foreach (ServerAccount.RepFish fish in stage.m_repFishes.Values)
				{
					w.U4(fish.m_fishCode).U4(fish.m_count).U1(fish.m_gradeMax).U4(fish.m_lengthMax).U4(fish.m_weightMax);
				}
			}
			return w;
		}

		void StagePlay(Session s, Code code, ushort t, WireReader r)
		{
			ServerAccount a = s.m_account;
			Changes changes = new Changes();
			switch (code)
			{
			case Code.GET_STAGE_INFO:
			{
				WireWriter w = Answer(code, t, 0).U2((ushort)a.m_stages.Count);
				foreach (ServerAccount.Stage stage in a.m_stages.Values)
				{
					WriteStage(w, stage, false);
				}
				s.Send(w);
				break;
			}
			case Code.GET_STAGE_DETAIL:
			{
				uint mapCode = r.U4();
				ServerAccount.Stage stage;
				bool known = a.m_stages.TryGetValue(mapCode, out stage);
				// The stage record starts with its map code, which the answer echoes in any case.
				s.Send(known ? WriteStage(Answer(code, t, 0), stage, true) : Answer(code, t, ERR_INVALID_MAP_CODE).U4(mapCode));
				break;
			}
			case Code.GET_MINIGAME_INFO:
			{
				WireWriter w = Answer(code, t, 0).U1((byte)a.m_miniGames.Count);
				foreach (KeyValuePair<byte, ServerAccount.MiniGame> p in a.m_miniGames)
				{
					w.U1(p.Key).U4(p.Value.m_scoreMax).U8(p.Value.m_lastPlayed);
				}
				s.Send(w);
				break;
			}
			case Code.PLAY_SINGLE_RESULT:
				PlaySingleResult(s, t, r, changes);
				break;
			case Code.PLAY_MINIGAME_RESULT:
			{
				byte miniGameCode = r.U1();
				uint score = r.U4();
				uint coin = r.U4();
				ulong playedTime = r.U8();
				ServerAccount.MiniGame miniGame;
				if (!a.m_miniGames.TryGetValue(miniGameCode, out miniGame))
				{
					miniGame = new ServerAccount.MiniGame();
					a.m_miniGames[miniGameCode] = miniGame;
				}
				// Times are sent as the digits of yyyyMMddHHmmss.
				DateTime Date(ulong time) => DateTime.ParseExact(time.ToString(), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
				if (MiniGameCoins.TryGetValue(miniGameCode, out uint fee) && miniGame.m_lastPlayed != 0 && playedTime > miniGame.m_lastPlayed
					&& Date(playedTime) < Date(miniGame.m_lastPlayed).AddHours(MiniGameRetryHours).AddMinutes(1))
					a.m_coin -= Math.Min(fee, a.m_coin);
				miniGame.m_scoreMax = Math.Max(miniGame.m_scoreMax, score);
				miniGame.m_lastPlayed = Math.Max(miniGame.m_lastPlayed, playedTime);
				a.m_coin += coin;
				changes.m_points.Add(5);
				s.Send(Answer(code, t, 0).U1(miniGameCode).U4(miniGame.m_scoreMax).U8(miniGame.m_lastPlayed));
				// Mini-games 1, 2, 3 and 5 (casting, long cast, treasure, shark) have rankings.
				byte mode = miniGameCode == 1 ? (byte)3 : miniGameCode == 2 ? (byte)4 : miniGameCode == 3 ? (byte)5 : miniGameCode == 5 ? (byte)51 : (byte)0;
				if (mode != 0)
				{
					Report(mode, 0, a, miniGame.m_scoreMax, 0);
				}
				break;
			}
			}
			SendChanges(s, changes);
		}

		void PlaySingleResult(Session s, ushort t, WireReader r, Changes changes)
		{
			ServerAccount a = s.m_account;
			uint mapCode = r.U4();
			bool isArcade = r.Bool(), isClear = r.Bool(), isFailed = r.Bool();
			byte failStreak = r.U1(), score = r.U1();
			uint singlePoint = r.U4();
			ServerAccount.Stage stage;
			if (!a.m_stages.TryGetValue(mapCode, out stage))
			{
				stage = new ServerAccount.Stage() { m_mapCode = mapCode };
				a.m_stages[mapCode] = stage;
			}
			stage.m_cntClear += isClear ? 1u : 0u;
			stage.m_cntFailed += isFailed ? 1u : 0u;
			if (isArcade)
			{
				stage.m_scoreArcade = Math.Max(stage.m_scoreArcade, score);
				stage.m_failStArcade = failStreak;
			}
			else
			{
				stage.m_scoreSimulation = Math.Max(stage.m_scoreSimulation, score);
				stage.m_failStSimulation = failStreak;
			}
			stage.m_mapPoint = Math.Max(stage.m_mapPoint, singlePoint);
			// A clear's bonus: by the stage's step (the tens and hundreds digits of its code) and its
			// star score, up to 6; less than 3 stars gives none.
			int[] clearCoins = isClear && score >= 3 ? ClearCoins() : null;
			if (clearCoins != null && clearCoins.Length >= 5)
			{
				a.m_coin += (uint)(clearCoins[0] * ((int)(mapCode % 1000 / 10) - 1) + clearCoins[Math.Min((int)score, 6) - 2]);
				changes.m_points.Add(5);
			}
			List<KeyValuePair<byte, ServerAccount.Fish>> kept = new List<KeyValuePair<byte, ServerAccount.Fish>>();
			for (int i = r.U1(); i > 0; --i)
			{
				ServerAccount.Fish fish = new ServerAccount.Fish() { m_fishCode = r.U4(), m_grade = r.U1(), m_length = r.U4(), m_weight = r.U4(), m_remainedLifeTime = FISH_LIFE_TIME };
				bool forSelling = r.Bool();
				ServerAccount.RepFish rep;
				if (!stage.m_repFishes.TryGetValue(fish.m_fishCode, out rep))
				{
					rep = new ServerAccount.RepFish() { m_fishCode = fish.m_fishCode };
					stage.m_repFishes[fish.m_fishCode] = rep;
				}
				rep.m_count++;
				rep.m_gradeMax = Math.Max(rep.m_gradeMax, fish.m_grade);
				rep.m_lengthMax = Math.Max(rep.m_lengthMax, fish.m_length);
				rep.m_weightMax = Math.Max(rep.m_weightMax, fish.m_weight);
				ReportFish(a, fish.m_fishCode);
				uint? coins = forSelling ? FishSellCoins(fish.m_fishCode, fish.m_grade) : null;
				if (coins != null)
				{
					a.m_coin += coins.Value;
					changes.m_points.Add(5);
				}
				if (!forSelling && a.m_aquariums.Count > 0)
				{
					// A kept fish goes to the first aquarium.
					byte aquaNum = new List<byte>(a.m_aquariums.Keys)[0];
					fish.m_sn = m_nextItemSN++;
					a.m_aquariums[aquaNum].m_fishes[fish.m_sn] = fish;
					kept.Add(new KeyValuePair<byte, ServerAccount.Fish>(aquaNum, fish));
				}
			}
			ulong total = 0;
			foreach (ServerAccount.Stage each in a.m_stages.Values)
			{
				total += each.m_mapPoint;
			}
			bool pointChanged = total != a.m_pointSingle;
			a.m_pointSingle = total;
			WireWriter w = WriteStage(Answer(Code.PLAY_SINGLE_RESULT, t, 0), stage, true).U1((byte)kept.Count);
			kept.ForEach(p => WriteFish(w.U1(p.Key), p.Value));
			s.Send(w);
			if (pointChanged)
			{
				changes.m_points.Add(1);
				s.Send(WriteRanks(Notice(Code.NOTIFY_RANK_UPDATED), a));
			}
			Report(RANK_SINGLE, mapCode, a, stage.m_mapPoint, 0);
			ReportTotals(a);
		}

		//------------------------------------------------------------------ rankings

		void Report(byte mode, uint mapCode, ServerAccount a, ulong score, ulong scoreParam)
		{
			if (m_ranking != null)
			{
				m_ranking.SetRecord(mode, mapCode, a.m_sn, a.m_nickname, a.m_userID, (uint)Math.Min(score, uint.MaxValue), (uint)Math.Min(scoreParam, uint.MaxValue));
			}
		}

		void ReportTotals(ServerAccount a)
		{
			Report(RANK_SINGLE, 0, a, a.m_pointSingle, 0);
			Report(RANK_MULTI, 0, a, a.m_pointMulti, 0);
			Report(RANK_RESET, 0, a, a.m_pointAqua + a.m_popularity, a.m_popularity);
		}

		/// <summary>
		/// A fish's world record (its heaviest catch in hundredths) goes under the fish's rank mode:
		/// fish 201010010 to 201010160 are modes 6 to 21, 201010165 is 22, 201010170 to 201010440
		/// are 23 to 50, 201050010 to 201050150 are 52 to 66 and 201060010 to 201060200 are 67 to 86.
		/// </summary>
		void ReportFish(ServerAccount a, uint fishCode)
		{
			uint n = fishCode - 201000000;
			int mode = 0;
			if (n / 10000 == 1)
			{
				n -= 10000;
				mode = n == 165 ? 22 : n % 10 != 0 ? 0 : n >= 10 && n <= 160 ? (int)(n / 10 + 5) : n >= 170 && n <= 440 ? (int)(n / 10 + 6) : 0;
			}
			else if (n % 10 == 0 && n >= 50010 && n <= 50150)
			{
				mode = (int)((n - 50000) / 10 + 51);
			}
			else if (n % 10 == 0 && n >= 60010 && n <= 60200)
			{
				mode = (int)((n - 60000) / 10 + 66);
			}
			if (mode == 0)
			{
				return;
			}
			uint best = 0;
			foreach (ServerAccount.Stage stage in a.m_stages.Values)
			{
				ServerAccount.RepFish rep;
				if (stage.m_repFishes.TryGetValue(fishCode, out rep))
				{
					best = Math.Max(best, rep.m_weightMax);
				}
			}
			Report((byte)mode, 0, a, best, 0);
		}

		//------------------------------------------------------------------ gifts, friends, visits

		WireWriter WriteFriend(WireWriter w, ServerAccount f)
		{
			w.BeginRecord(17993).U4(f.m_sn).Utf8(f.m_userID).Utf8(f.m_nickname).U1(f.m_level).U2(f.m_countryCode);
			w.U8(f.m_pointSingle).U8(f.m_pointMulti).U8(f.m_pointAqua).Bool(SessionOf(f.m_sn) != null);
			w.U2((ushort)(f.m_stages.Count + 1)).U4(1).U4((uint)(f.m_pointAqua + f.m_popularity)).U4((uint)f.m_popularity);
			foreach (ServerAccount.Stage stage in f.m_stages.Values)
			{
				w.U4(stage.m_mapCode).U4(stage.m_mapPoint).U4(0);
			}
			return w.EndRecord();
		}

		void MakeFriends(ServerAccount a, ServerAccount b)
		{
			if (a != b && !a.m_friends.Contains(b.m_sn))
			{
				a.m_friends.Add(b.m_sn);
				b.m_friends.Add(a.m_sn);
			}
		}

		void NotifyFriendsOnline(ServerAccount a, bool isOnline)
		{
			foreach (uint friendSN in a.m_friends)
			{
				Session friend = SessionOf(friendSN);
				if (friend != null)
				{
					friend.Send(Notice(Code.NOTIFY_FRIEND_ONLINE_UPDATED).U4(a.m_sn).Bool(isOnline));
				}
			}
		}

		void Social(Session s, Code code, ushort t, WireReader r)
		{
			ServerAccount a = s.m_account;
			Changes changes = new Changes();
			switch (code)
			{
			case Code.GET_GIFT_BOX:
			{
				WireWriter w = Answer(code, t, 0).U2((ushort)a.m_gifts.Count);
				foreach (ServerAccount.Gift gift in a.m_gifts.Values)
				{
					Goods goods;
					m_goods.TryGetValue(gift.m_goodsCode, out goods);
					w.U8(gift.m_sn).U1(gift.m_type).U4(gift.m_goodsCode).Unicode(gift.m_sender).U1((byte)(goods != null ? goods.m_items.Count : 0));
					if (goods != null)
					{
						goods.m_items.ForEach(item => w.U4(item.Key).U4(item.Value));
					}
				}
				s.Send(w);
				break;
			}
			case Code.RECEIVE_GIFT:
			{
				ulong sn = r.U8();
				ServerAccount.Gift gift;
				Goods goods = null;
				bool known = a.m_gifts.TryGetValue(sn, out gift);
				if (known)
				{
					m_goods.TryGetValue(gift.m_goodsCode, out goods);
				}
				uint result = !known ? ERR_INVALID_PARAMETER : goods != null && !GiveGoods(a, goods, 0, changes) ? ERR_INVENTORY_FULL : 0;
				WireWriter w = Answer(code, t, result).U8(sn);
				if (result == 0)
				{
					a.m_gifts.Remove(sn);
					w.U1(1).U4(gift.m_goodsCode);
				}
				s.Send(w);
				break;
			}
			case Code.GET_CFGIFT_BOX:
				s.Send(Answer(code, t, 0).U2(0));
				break;
			case Code.RECEIVE_CFGIFT:
				for (int i = r.U2(); i > 0; --i)
				{
					r.U8();
				}
				s.Send(Answer(code, t, 0));
				break;
			case Code.ADD_FRIENDS:
				for (int i = r.U2(); i > 0; --i)
				{
					string id = r.Ansi();
					ServerAccount friend = Find(x => x.m_userID == id);
					if (friend != null)
					{
						MakeFriends(a, friend);
						a.m_friendRequests.Remove(id);
					}
					else if (!a.m_friendRequests.Contains(id))
					{
						a.m_friendRequests.Add(id);
					}
				}
				s.Send(Answer(code, t, 0));
				break;
			case Code.GET_FRIEND_LIST:
			{
				WireWriter group = new WireWriter().BeginRecord(17987).U2((ushort)a.m_friends.Count);
				a.m_friends.ForEach(sn => WriteFriend(group, m_accounts[sn]));
				group.BeginRecord(18002).U2((ushort)a.m_friendRequests.Count);
				a.m_friendRequests.ForEach(id => group.Utf8(id));
				group.EndRecord().EndRecord();
				s.Send(Answer(code, t, 0).Buffer(group.ToArray()));
				break;
			}
			case Code.ADD_FRIEND_WITH_NICKNAME:
			{
				string nickname = r.Unicode();
				ServerAccount friend = Find(x => x.m_nickname == nickname);
				if (friend == null || friend == a)
				{
					s.Send(Answer(code, t, ERR_NO_SUCH_USER));
					break;
				}
				MakeFriends(a, friend);
				s.Send(Answer(code, t, 0).Buffer(WriteFriend(new WireWriter(), friend).ToArray()));
				break;
			}
			case Code.GET_USER_AQUARIUM:
			{
				string nickname = r.Unicode();
				byte aquaNum = r.U1();
				ServerAccount owner = Find(x => x.m_nickname == nickname);
				ServerAccount.Aquarium aquarium = null;
				if (owner == null || !owner.m_aquariums.TryGetValue(aquaNum, out aquarium))
				{
					s.Send(Answer(code, t, owner == null ? ERR_NO_SUCH_USER : ERR_INVALID_AQUA_NUM));
					break;
				}
				WireWriter w = Answer(code, t, 0).U4(owner.m_sn).Ansi(owner.m_userID).Unicode(owner.m_nickname).U8(owner.m_pointAqua).U1(aquaNum);
				WriteAquarium(w, aquarium).U1((byte)owner.m_aquariums.Count);
				foreach (byte num in owner.m_aquariums.Keys)
				{
					w.U1(num);
				}
				s.Send(w);
				break;
			}
			case Code.DO_ACTION:
				s.Send(Answer(code, t, DoAction(s, r, changes)));
				break;
			case Code.REQUEST_MATCHING:
			{
				for (int i = r.U1(); i > 0; --i)
				{
					uint sn = r.U4();
					Session friend = SessionOf(sn);
					if (friend != null && a.m_friends.Contains(friend.m_account.m_sn))
					{
						friend.Send(Notice(Code.NOTIFY_FRIEND_REQUESTED_MATCHING).U4(a.m_sn).Unicode(a.m_nickname));
					}
					else if (friend == null && MultiOpponent != null && MultiOpponent.m_sn == sn && a.m_friends.Contains(sn) && s.m_room != null)
					{
						// The held opponent takes a friend's challenge: he joins the challenger's room.
						Room room = s.m_room;
						room.m_timer?.Dispose();
						room.m_timer = new Timer(state => Match(room), null, MatchSeconds * 1000, Timeout.Infinite);
					}
				}
				s.Send(Answer(code, t, 0));
				break;
			}
			}
			SendChanges(s, changes);
		}

		/// <summary>
		/// ACTION_ID 1 likes the aquarium of the user whose SN is the first parameter (once a day:
		/// popularity and a visit gift to its owner); 2 to 5 count invitations and show-offs; 6 sets
		/// the world map theme to the first parameter; 7 travels there in the time machine, for the
		/// coins of the theme left.
		/// </summary>
		uint DoAction(Session s, WireReader r, Changes changes)
		{
			ServerAccount a = s.m_account;
			byte action = r.U1();
			uint param1 = r.U4();
			r.U4(); r.U4(); r.U4();
			if (action == 1)
			{
				ServerAccount owner;
				DateTime last;
				if (!m_accounts.TryGetValue(param1, out owner) || owner == a)
				{
					return ERR_NO_SUCH_USER;
				}
				if (a.m_liked.TryGetValue(param1, out last) && last == DateTime.UtcNow.Date)
				{
					return ERR_ALREADY_ACTED;
				}
				a.m_liked[param1] = DateTime.UtcNow.Date;
				owner.m_popularity++;
				ServerAccount.Gift visit = new ServerAccount.Gift() { m_sn = m_nextItemSN++, m_type = 4, m_sender = a.m_nickname };
				owner.m_gifts[visit.m_sn] = visit;
				Session ownerSession = SessionOf(owner.m_sn);
				if (ownerSession != null)
				{
					ownerSession.Send(Notice(Code.NOTIFY_POINT_UPDATED).U1(4).U8(owner.m_popularity));
					ownerSession.Send(Notice(Code.NOTIFY_GIFT_ARRIVED));
				}
				ReportTotals(owner);
			}
			else if (action >= 2 && action <= 5)
			{
				a.m_counts[action - 2]++;
				changes.m_points.Add((byte)(action + 9));
			}
			else if (action == 6)
			{
				a.m_worldMap = param1;
			}
			else if (action == 7)
			{
				uint coin;
				if (param1 == a.m_worldMap || !ThemeChangeCoins.ContainsKey(param1) || !ThemeChangeCoins.TryGetValue(a.m_worldMap, out coin))
				{
					return ERR_INVALID_PARAMETER;
				}
				if (a.m_coin < coin)
				{
					return ERR_NOT_ENOUGH_MONEY;
				}
				a.m_coin -= coin;
				a.m_worldMap = param1;
				changes.m_points.Add(5);
			}
			else
			{
				return ERR_INVALID_PARAMETER;
			}
			return 0;
		}

		//------------------------------------------------------------------ multiplay

		WireWriter WriteRoom(WireWriter w, Room room)
		{
			w.U4(room.m_mapCode).Bool(room.m_isFrozen).Bool(room.m_isStarted).U1((byte)room.m_members.Count);
			foreach (Session m in room.m_members)
			{
				ServerAccount a = m.m_account;
				w.U4(a.m_sn).Unicode(a.m_nickname).U2(a.m_countryCode).U4(RankOf(a, x => x.m_pointMulti)).U4(m.m_score);
				w.Bool(m.m_isSignaled).Bool(m.m_isReady).U4(a.m_playedTotal).U4(a.m_win).U4(a.m_lose);
			}
			return w;
		}

		/// <summary>
		/// Sends a room notice about one player (with a flag) to the room's members, or to all but
		/// that player.
		/// </summary>
		void RoomNotice(Room room, Code code, Session about, bool flag, bool toOthersOnly, Action<WireWriter> extra = null)
		{
			foreach (Session m in room.m_members.ToArray())
			{
				if (toOthersOnly && m == about)
				{
					continue;
				}
				WireWriter w = Notice(code).U4(about != null ? about.m_account.m_sn : 0).Bool(flag);
				if (extra != null)
				{
					extra(w);
				}
				m.Send(WriteRoom(w, room));
			}
		}

		void LeaveRoom(Session s)
		{
			Room room = s.m_room;
			if (room == null)
			{
				return;
			}
			room.m_members.Remove(s);
			s.m_room = null;
			// A room left to the held opponent alone is closed.
			if (!room.m_members.Exists(m => m.m_stream != Stream.Null))
			{
				room.m_timer?.Dispose();
				m_rooms.Remove(room);
			}
			else
			{
				RoomNotice(room, Code.NOTIFY_OPPO_ENTERED_ROOM, s, false, true);
			}
		}

		void Multi(Session s, Code code, ushort t, WireReader r)
		{
			Room room = s.m_room;
			switch (code)
			{
			case Code.JOIN_LOBBY:
				s.m_inLobby = true;
				s.Send(Answer(code, t, 0));
				// A challenged player enters the challenger's room, which is then full.
				if (m_challenges.Remove(s.m_account.m_sn, out room) && m_rooms.Contains(room) && room.m_members.Count == 1)
				{
					room.m_timer?.Dispose();
					LeaveRoom(s);
					room.m_members.Add(s);
					s.m_room = room;
					s.m_isReady = s.m_isSignaled = false;
					s.m_score = 0;
					RoomNotice(room, Code.NOTIFY_USER_ENTERED_ROOM, s, true, false);
					room.m_isFrozen = true;
					RoomNotice(room, Code.NOTIFY_ROOM_FROZEN, null, false, false);
				}
				break;
			case Code.LEAVE_LOBBY:
				LeaveRoom(s);
				s.m_inLobby = false;
				s.Send(Answer(code, t, 0));
				break;
			case Code.MAKE_ROOM:
			case Code.FIND_ROOM:
			{
				if (code == Code.FIND_ROOM)
				{
					r.U1();
				}
				byte league = r.U1();
				uint mapCode = r.U4();
				if (code == Code.MAKE_ROOM)
				{
					room = new Room() { m_league = league, m_size = r.U1() };
				}
				else
				{
					byte size = r.U1();
					room = m_rooms.Find(x => x.m_isOpen && !x.m_isFrozen && x.m_league == league && x.m_members.Count < x.m_size && x != s.m_room) ?? new Room() { m_league = league, m_size = size, m_isOpen = true };
				}
				if (!s.m_inLobby)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				LeaveRoom(s);
				if (!m_rooms.Contains(room))
				{
					room.m_mapCode = mapCode != 0 ? mapCode : MultiMapCode;
					m_rooms.Add(room);
				}
				room.m_members.Add(s);
				s.m_room = room;
				s.m_isReady = s.m_isSignaled = false;
				s.m_score = 0;
				s.Send(WriteRoom(Answer(code, t, 0), room));
				RoomNotice(room, Code.NOTIFY_OPPO_ENTERED_ROOM, s, true, true);
				if (room.m_members.Count >= Math.Max((byte)2, room.m_size))
				{
					room.m_isFrozen = true;
					RoomNotice(room, Code.NOTIFY_ROOM_FROZEN, null, false, false);
				}
				else if (code == Code.FIND_ROOM && room.m_members.Count == 1 && MultiOpponent != null)
				{
					room.m_timer = new Timer(state => Match(room), null, MatchSeconds * 1000, Timeout.Infinite);
				}
				break;
			}
			case Code.EXIT_ROOM:
				LeaveRoom(s);
				s.Send(Answer(code, t, 0));
				break;
			case Code.SET_READY:
				s.m_isReady = r.Bool();
				s.Send(Answer(code, t, room != null ? 0 : ERR_INVALID_PARAMETER));
				if (room != null)
				{
					RoomNotice(room, Code.NOTIFY_OPPO_SET_READY, s, s.m_isReady, true);
					if (room.m_isFrozen && !room.m_isStarted && room.m_members.Count >= 2 && room.m_members.TrueForAll(m => m.m_isReady))
					{
						StartGame(room);
					}
					else if (s.m_isReady && room.m_isFrozen && !room.m_isStarted)
					{
						// A rematch: the held opponent answers it as a match, ready after his wait.
						room.m_timer?.Dispose();
						room.m_timer = new Timer(state => ReadyHeld(room), null, MatchSeconds * 1000, Timeout.Infinite);
					}
				}
				break;
			case Code.SIGNAL_OTHERS:
				s.m_isSignaled = true;
				s.Send(Answer(code, t, room != null ? 0 : ERR_INVALID_PARAMETER));
				if (room != null)
				{
					RoomNotice(room, Code.NOTIFY_OPPO_SIGNALED, s, true, true);
				}
				break;
			case Code.PLAY_MULTI_START:
				s.Send(Answer(code, t, room != null ? 0 : ERR_INVALID_PARAMETER));
				if (room != null)
				{
					RoomNotice(room, Code.NOTIFY_OPPO_PLAYED_START, s, false, true);
				}
				break;
			case Code.PLAY_MULTI_END:
			{
				bool failed = r.Bool();
				r.U4(); r.U1(); r.U4();
				uint weight = r.U4();
				uint bonus = r.U4();
				r.U4();
				if (room == null)
				{
					s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
					break;
				}
				s.m_score += failed ? 0 : weight + bonus;
				s.Send(WriteRoom(Answer(code, t, 0), room));
				RoomNotice(room, Code.NOTIFY_OPPO_PLAYED_END, s, failed, true);
				break;
			}
			case Code.PLAY_MULTI_ITEM:
			{
				byte item = r.U1();
				s.Send(Answer(code, t, room != null ? 0 : ERR_INVALID_PARAMETER));
				if (room != null)
				{
					PlayItem(room, s, item);
				}
				break;
			}
			case Code.ACQUIRE_MULTI_ITEM:
				// The guard is held from its drop until it is pushed out or takes an attack.
				if (r.U1() == ITEM_GUARD)
				{
					s.m_hasGuard = r.Bool();
				}
				s.Send(Answer(code, t, room != null ? 0 : ERR_INVALID_PARAMETER));
				break;
			default:
				s.Send(Answer(code, t, ERR_INVALID_PARAMETER));
				break;
			}
		}

		/// <summary>
		/// An item used goes to every member, the user too (whose client skips its own help item); an
		/// attack item on a member holding the guard is taken by the guard, which goes with it.
		/// </summary>
		void PlayItem(Room room, Session s, byte item)
		{
			Session guarded = item == ITEM_GUARD || (item >= ITEM_GROUNDBAIT && item <= ITEM_FISHES) ? null : room.m_members.Find(m => m != s && m.m_hasGuard);
			uint user = s.m_account.m_sn, guard = guarded != null ? guarded.m_account.m_sn : 0;
			if (guarded != null)
			{
				guarded.m_hasGuard = false;
			}
			RoomNotice(room, Code.NOTIFY_OPPO_PLAYED_ITEM, s, false, false,
				w => w.U1(guarded != null ? ITEM_GUARD : (byte)0).U4(guard).U4(guarded != null ? user : 0).U4(0).U1(item).U4(user).U4(0));
		}

		/// <summary>
		/// The held opponent gets ready for a rematch, which starts once everyone is.
		/// </summary>
		void ReadyHeld(Room room)
		{
			lock (m_lock)
			{
				if (!m_rooms.Contains(room) || room.m_isStarted)
				{
					return;
				}
				foreach (Session m in room.m_members.FindAll(m => m.m_stream == Stream.Null && !m.m_isReady))
				{
					m.m_isReady = true;
					RoomNotice(room, Code.NOTIFY_OPPO_SET_READY, m, true, true);
				}
				if (room.m_members.Count >= 2 && room.m_members.TrueForAll(m => m.m_isReady))
				{
					StartGame(room);
				}
			}
		}

		/// <summary>
		/// The held opponent joins a searcher still alone in its room, ready, and the room freezes.
		/// </summary>
		void Match(Room room)
		{
			lock (m_lock)
			{
				if (!m_rooms.Contains(room) || room.m_isFrozen || room.m_members.Count != 1)
				{
					return;
				}
				Session opponent = new Session() { m_stream = Stream.Null, m_account = MultiOpponent, m_room = room, m_isReady = true };
				room.m_members.Add(opponent);
				RoomNotice(room, Code.NOTIFY_OPPO_ENTERED_ROOM, opponent, true, true);
				room.m_isFrozen = true;
				RoomNotice(room, Code.NOTIFY_ROOM_FROZEN, null, false, false);
			}
		}

		/// <summary>
		/// The game lasts MultiGameSeconds (read each second, so a shorter time ends a running
		/// game); then the best score wins, everyone gets a play and a win or loss, and multi
		/// points equal to a tenth of the score (a catch's weight in hundredths and its bonus). The held opponent signals at the start
		/// and uses OpponentItem OpponentItemSeconds in.
		/// </summary>
		void StartGame(Room room)
		{
			room.m_isStarted = true;
			room.m_members.ForEach(m => { m.m_score = 0; m.m_hasGuard = false; m.m_isSignaled = m.m_stream == Stream.Null; });
			RoomNotice(room, Code.NOTIFY_GAME_STARTED, null, false, false);
			DateTime start = DateTime.UtcNow;
			bool itemUsed = false;
			room.m_timer?.Dispose();
			room.m_timer = new Timer(state =>
			{
				lock (m_lock)
				{
					if (!m_rooms.Contains(room) || !room.m_isStarted)
					{
						return;
					}
					if (!itemUsed && (DateTime.UtcNow - start).TotalSeconds >= OpponentItemSeconds)
					{
						itemUsed = true;
						room.m_members.FindAll(m => m.m_stream == Stream.Null).ForEach(m => PlayItem(room, m, OpponentItem));
					}
					if ((DateTime.UtcNow - start).TotalSeconds < MultiGameSeconds)
					{
						return;
					}
					uint best = 0;
					room.m_members.ForEach(m => best = Math.Max(best, m.m_score));
					List<KeyValuePair<ServerAccount, uint>> results = new List<KeyValuePair<ServerAccount, uint>>();
					// The results go in rank order, the best score first.
					List<Session> ranked = new List<Session>(room.m_members);
					ranked.Sort((x, y) => y.m_score.CompareTo(x.m_score));
					foreach (Session m in ranked)
					{
						ServerAccount a = m.m_account;
						a.m_playedTotal++;
						if (m.m_score == best && best > 0)
						{
							a.m_win++;
						}
						else
						{
							a.m_lose++;
						}
						uint points = m.m_score / 10;
						a.m_pointMulti += points;
						results.Add(new KeyValuePair<ServerAccount, uint>(a, points));
						m.Send(Notice(Code.NOTIFY_POINT_UPDATED).U1(2).U8(a.m_pointMulti));
						ReportTotals(a);
					}
					room.m_isStarted = false;
					room.m_members.ForEach(m => m.m_isReady = false);
					RoomNotice(room, Code.NOTIFY_GAME_CLOSED, null, false, false, w =>
					{
						w.U1((byte)results.Count);
						results.ForEach(p => w.U4(p.Key.m_sn).U4(0).U4(p.Value).U4(0));
					});
				}
			}, null, 1000, 1000);
		}
	}
}

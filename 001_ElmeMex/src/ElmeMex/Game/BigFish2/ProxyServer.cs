/*
 * Runs one game-server session. Initialize connects and blocks on a HELLO exchange, after which a
 * one-second timer polices late answers and keep-alives. Every request passes through Request,
 * which numbers it, parks a Pending entry under m_lock and sends it. OnFrame, on the receive
 * thread, finds that entry by transaction number and code, decodes the answer, runs the caller's
 * closure to update cached state and raises the event. Frames whose code name starts with NOTIFY_
 * skip the table and go to OnNotice. Ranking calls open the RankingClient on demand and route
 * answers back by tag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CyleDor.Foundation.Network.NWI;
using CyleDor.Foundation.Network.NWI.SimpleStream;
using CyleDor.Ranking.Prilevik.Comm2Prilevik;
using ElmeMex.Game.BigFish2.Packet;
using RankingEvent = CyleDor.Ranking.Prilevik.Comm2Prilevik.NOTIFY_EVENT_CODE;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The client's side of the game server. Each request goes out as a packet over TCP and is
	/// answered through NotifyHandler, on the receive thread, with its NOTIFY_EVENT_CODE, the result
	/// code (0 on success) and up to two parameters; notices the server sends on its own arrive the
	/// same way. What the answers carry is kept here: Me, AquariumBox, StageBox, MiniGameBox and
	/// MultiRoom. Ranking requests go to the ranking server whose address the login answer gives.
	/// A lost connection, or a request left unanswered for the method timeout, raises
	/// DISCONNECT_FROM_SERVER and drops every pending request.
	/// </summary>
	public class ProxyServer
	{
		/// <summary>
		/// Created on first use of Instance; the constructor is private, so Instance is the only
		/// way to get one.
		/// </summary>
		static ProxyServer s_instance;

		const byte TOP_RANKING_COUNT = 50;

		/// <summary>
		/// One request in flight. It holds the RetryPacket with the packet, event code and wait
		/// handle, and the closure that turns the decoded packet into the result code and two
		/// parameters to raise. It also holds the UTC send time that OnTimer compares with
		/// m_methodTimeout.
		/// </summary>
		class Pending
		{
			public RetryPacket m_retry;
			public Func<(uint, object, object)> m_onAnswer;
			public DateTime m_sentAt;
		}

		public ServerEventHandler NotifyHandler;
		public ServerLogHandler LogHandler;

		NwiTcpClient m_tcp;
		/// <summary>
		/// One ranking client for the object's lifetime. It connects lazily in RankingRequest, and
		/// its events come back through OnRankingEvent.
		/// </summary>
		RankingClient m_ranking = new RankingClient();
		/// <summary>
		/// Null until a login succeeds. Until then, RankingRequest answers ERR_USER_NOT_LOGIN
		/// without trying to connect.
		/// </summary>
		string m_rankingIP;
		int m_rankingPort;
		object m_lock = new object();
		/// <summary>
		/// The last number handed out; Request keeps it within 1 to 65535.
		/// </summary>
		ushort m_transNum;
		/// <summary>
		/// Keyed by transaction number; a new request under a number that is still pending replaces
		/// the old entry.
		/// </summary>
		Dictionary<ushort, Pending> m_pending = new Dictionary<ushort, Pending>();
		Timer m_timer;
		/// <summary>
		/// In milliseconds; these defaults are replaced by Initialize's arguments.
		/// </summary>
		int m_methodTimeout = 5000;
		int m_keepAliveInterval = 60000;
		/// <summary>
		/// Set on every request and every SYNC; the keep-alive interval is measured from it.
		/// </summary>
		DateTime m_lastSent;
		byte[] m_configData;
		/// <summary>
		/// True once Close has run. It tells OnClosed that the close was requested, so no
		/// DISCONNECT_FROM_SERVER is raised. Initialize clears it.
		/// </summary>
		bool m_closing;

		public static ProxyServer Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new ProxyServer();
				}
				return s_instance;
			}
		}

		ProxyServer()
		{
			m_ranking.NotifyHandler = OnRankingEvent;
			m_ranking.LogHandler = Log;
		}

		public bool IsInitialized { get; private set; }
		public bool IsLogin { get; private set; }
		public bool IsJoinedLobby { get; private set; }
		public User Me { get; private set; }
		public AquariumBox AquariumBox { get; private set; }
		public StageBox StageBox { get; private set; }
		public MiniGameBox MiniGameBox { get; private set; }
		public Room MultiRoom { get; private set; }

		/// <summary>
		/// Connects and says hello. Returns 0, or the ERR_CODE that stopped it.
		/// </summary>
		public uint Initialize(string ip, int port, int methodTimeout, int keepAliveInterval, byte productVersion, byte[] configData)
		{
			// A second call while initialized returns 0 and keeps the existing connection and
			// settings.
			if (IsInitialized)
			{
				return 0;
			}
			m_methodTimeout = methodTimeout;
			m_keepAliveInterval = keepAliveInterval;
			m_closing = false;
			m_tcp = new NwiTcpClient();
			try
			{
				m_tcp.Connect(ip, port, methodTimeout, OnFrame, OnClosed);
			}
			catch (Exception e)
			{
				Log("connect failed: " + e.Message);
				return (uint)ERR_CODE.ERR_NETWORK_CANT_CONNECT;
			}
			// HELLO carries the four version parts, the product version and the config data passed
			// in.
			HelloPacket p = new HelloPacket() { m_version = new ushort[] { (ushort)VERSION.VER1, (ushort)VERSION.VER2, (ushort)VERSION.VER3, (ushort)VERSION.VER4 }, m_productVersion = productVersion, m_configData = configData };
			// NONE makes OnFrame raise nothing for this answer. Initialize waits on the returned
			// event instead, and the closure only supplies the result code.
			RetryPacket retry = Request(NOTIFY_EVENT_CODE.NONE, p, () => (p.m_resultCode, null, null));
			// OnFrame decodes the answer and runs the closure before setting the event, so
			// p.m_resultCode is final once the wait succeeds. After methodTimeout the result is
			// ERR_NETWORK_TIMEOUT, even if the answer comes later.
			uint result = retry.m_event.WaitOne(methodTimeout) ? p.m_resultCode : (uint)ERR_CODE.ERR_NETWORK_TIMEOUT;
			if (result != 0)
			{
				// Close sets m_closing first, so the OnClosed that follows stays silent. Only a
				// client-version rejection is raised, as LOWER_CLIENT_VERSION.
				Close();
				if (result == (uint)ERR_CODE.ERR_VRNA_SVR_CLIENT_VERSION)
				{
					Raise(NOTIFY_EVENT_CODE.LOWER_CLIENT_VERSION, result, null, null);
				}
				return result;
			}
			// The config data as decoded from the answer is what Uninitialize will hand back.
			m_configData = p.m_configData;
			IsInitialized = true;
			// The timer starts only after a successful HELLO: the first tick comes after one
			// second, then one every second.
			m_timer = new Timer(OnTimer, null, 1000, 1000);
			return 0;
		}

		/// <summary>
		/// Closes both connections without raising DISCONNECT_FROM_SERVER and hands back the config
		/// data to give Initialize next time.
		/// </summary>
		public void Uninitialize(out byte[] configData)
		{
			// Taken before closing. Close only sets the flag and closes the connection, and
			// OnClosed leaves m_configData as it is.
			configData = m_configData;
			Close();
			// RankingClient.Close clears its ready flag before closing, so no
			// DISCONNECT_FROM_PRILEVIK follows.
			m_ranking.Close();
		}

		void Close()
		{
			// Set before closing, so OnClosed, which can run on another thread, already sees it.
			m_closing = true;
			if (m_tcp != null)
			{
				m_tcp.Close();
			}
		}

		//------------------------------------------------------------------ account

		public void CheckUserID(USER_TYPE_CODE typeCode, string userID)
		{
			CheckUserIDPacket p = new CheckUserIDPacket() { m_typeCode = (byte)typeCode, m_userID = userID };
			// Each closure reads p after OnFrame has decoded the answer into it; here param1 is
			// the existence flag.
			Request(NOTIFY_EVENT_CODE.CHECK_USER_ID, p, () => (p.m_resultCode, p.m_isExisting, null));
		}

		public void CheckNickname(string nickname)
		{
			CheckNicknamePacket p = new CheckNicknamePacket() { m_nickname = nickname };
			// param1 is whether the nickname exists; param2 is whether that user refuses gifts.
			Request(NOTIFY_EVENT_CODE.CHECK_NICKNAME, p, () => (p.m_resultCode, p.m_isExisting, p.m_isGiftRefused));
		}

		public void GetGuestID()
		{
			GetGuestIDPacket p = new GetGuestIDPacket();
			Request(NOTIFY_EVENT_CODE.GET_GUEST_ID, p, () => (p.m_resultCode, p.m_guestID, null));
		}

		public void RegisterUser(User user, uint characterCode)
		{
			RegisterUserPacket p = new RegisterUserPacket() { m_typeCode = (byte)user.TypeCode, m_userID = user.UserID, m_pwd = user.Pwd, m_nickname = user.Nickname, m_countryCode = user.CountryCode, m_characterCode = characterCode };
			// REGISTER_USER is the one request that Request files under transaction number 0.
			Request(NOTIFY_EVENT_CODE.REGISTER_USER, p, () => (p.m_resultCode, null, null));
		}

		/// <summary>
		/// On success Me becomes the user the server sent, and the boxes filled by earlier requests
		/// are dropped.
		/// </summary>
		public void Login(User user, byte languageCode)
		{
			LoginPacket p = new LoginPacket() { m_typeCode = (byte)user.TypeCode, m_userID = user.UserID, m_pwd = user.Pwd, m_languageCode = languageCode };
			Request(NOTIFY_EVENT_CODE.LOGIN, p, () =>
			{
				uint result = p.m_resultCode;
				if (result == 0)
				{
					// The server's user data is read into a new User that starts with the password
					// passed in. The record from the login answer is attached afterwards.
					User me = new User() { Pwd = user.Pwd };
					if (me.DeSerialize(new SimpleStream(p.m_userData)))
					{
						me.Record = p.m_record;
						me.SetServer(this);
						Me = me;
						// Boxes from an earlier session are dropped. Box() and Stages() recreate
						// empty ones on demand until the Get calls refill them.
						AquariumBox = null;
						StageBox = null;
						MiniGameBox = null;
						m_rankingIP = p.m_rankingIP;
						m_rankingPort = p.m_rankingPort;
						IsLogin = true;
					}
					else
					{
						// A zero result whose user data fails to decode becomes ERR_PACKET_DATA,
						// and nothing is changed.
						result = (uint)ERR_CODE.ERR_PACKET_DATA;
					}
				}
				return (result, null, null);
			});
		}

		//------------------------------------------------------------------ inventory

		public void BuyGoods(uint goodsCode, string iapData1, string iapData2, byte extra, bool useCoupon, string receiver)
		{
			BuyGoodsPacket p = new BuyGoodsPacket(PACKET_CODE.BUY_GOODS) { m_goodsCode = goodsCode, m_iapData1 = iapData1, m_iapData2 = iapData2, m_extra = extra, m_useCoupon = useCoupon, m_receiver = receiver };
			// param1 echoes the goods code from the answer.
			Request(NOTIFY_EVENT_CODE.BUY_GOODS, p, () => (p.m_resultCode, p.m_goodsCode, null));
		}

		public void BuyGoods2(uint goodsCode, string iapData1, string iapData2, byte extra, uint couponID, string receiver)
		{
			BuyGoodsPacket p = new BuyGoodsPacket(PACKET_CODE.BUY_GOODS_2) { m_goodsCode = goodsCode, m_iapData1 = iapData1, m_iapData2 = iapData2, m_extra = extra, m_couponID = couponID, m_receiver = receiver };
			Request(NOTIFY_EVENT_CODE.BUY_GOODS_2, p, () => (p.m_resultCode, p.m_goodsCode, null));
		}

		public void BuyMultipleGoods(List<MultipleGoods> goods, bool useCoupon)
		{
			BuyMultipleGoodsPacket p = new BuyMultipleGoodsPacket(PACKET_CODE.BUY_MULTIPLE_GOODS) { m_goods = goods, m_useCoupon = useCoupon };
			Request(NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS, p, () => (p.m_resultCode, null, null));
		}

		public void BuyMultipleGoods2(List<MultipleGoods> goods, uint couponID)
		{
			BuyMultipleGoodsPacket p = new BuyMultipleGoodsPacket(PACKET_CODE.BUY_MULTIPLE_GOODS_2) { m_goods = goods, m_couponID = couponID };
			Request(NOTIFY_EVENT_CODE.BUY_MULTIPLE_GOODS_2, p, () => (p.m_resultCode, null, null));
		}

		/// <summary>
		/// Gives again goods a store receipt shows as paid; answered with the goods code and the
		/// coins it gave.
		/// </summary>
		public void RestoreGoods(uint goodsCode, string iapData1, string iapData2, byte extra, byte version)
		{
			RestoreGoodsPacket p = new RestoreGoodsPacket() { m_goodsCode = goodsCode, m_iapData1 = iapData1, m_iapData2 = iapData2, m_extra = extra, m_version = version };
			Request(NOTIFY_EVENT_CODE.RESTORE_GOODS, p, () => (p.m_resultCode, p.m_goodsCode, p.m_coin));
		}

		/// <summary>
		/// Answered with the goods code the item gave (0 for none).
		/// </summary>
		public void UseItem(byte invenNum, byte slotNum, byte quantity)
		{
			UseItemPacket p = new UseItemPacket() { m_invenNum = invenNum, m_slotNum = slotNum, m_quantity = quantity };
			Request(NOTIFY_EVENT_CODE.USE_ITEM, p, () => (p.m_resultCode, p.m_goodsCodeReward, null));
		}

		public void EquipItem(bool isEquip, ITEM_SLOT_ID itemSlotID, byte invenNum, byte slotNum)
		{
			EquipItemPacket p = new EquipItemPacket() { m_isEquip = isEquip, m_itemSlotID = (byte)itemSlotID, m_invenNum = invenNum, m_slotNum = slotNum };
			Request(NOTIFY_EVENT_CODE.EQUIP_ITEM, p, () => (p.m_resultCode, null, null));
		}

		/// <summary>
		/// Answered on success with whether the sold item was equipped and its equipment slot.
		/// </summary>
		public void SellItemInInventory(byte invenNum, byte slotNum, byte itemCnt)
		{
			SellItemInInventoryPacket p = new SellItemInInventoryPacket() { m_invenNum = invenNum, m_slotNum = slotNum, m_itemCnt = itemCnt };
			// On success, the second parameter is true when m_isUnequipped is nonzero, and the
			// third is the slot as ITEM_SLOT_ID. On failure both are null.
			Request(NOTIFY_EVENT_CODE.SELL_ITEM_IN_INVENTORY, p, () => p.m_resultCode == 0 ? (0u, p.m_isUnequipped > 0, (ITEM_SLOT_ID)p.m_itemSlotID) : (p.m_resultCode, null, null));
		}

		internal void UpgradeItem(byte targetInvenNum, byte targetSlotNum, byte additionalInvenNum, byte additionalSlotNum)
		{
			UpgradeItemPacket p = new UpgradeItemPacket() { m_targetInvenNum = targetInvenNum, m_targetSlotNum = targetSlotNum, m_additionalInvenNum = additionalInvenNum, m_additionalSlotNum = additionalSlotNum };
			// param1 is whether the upgrade took, as a bool, only when the result is 0; otherwise
			// it is null.
			Request(NOTIFY_EVENT_CODE.UPGRADE_ITEM, p, () => (p.m_resultCode, p.m_resultCode == 0 ? p.m_isSuccess > 0 : null, null));
		}

		internal void UpdateLevel(byte level, uint star)
		{
			UpdateLevelPacket p = new UpdateLevelPacket() { m_level = level, m_star = star };
			Request(NOTIFY_EVENT_CODE.UPDATE_LEVEL, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Me takes the level and star as the answer echoes them, not the method's
					// arguments.
					Me.Level = p.m_level;
					Me.Star = p.m_star;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// Answered on success with the item won as the second parameter.
		/// </summary>
		public void PlayGacha(bool useCoin)
		{
			PlayGachaPacket p = new PlayGachaPacket() { m_useCoin = useCoin };
			Request(NOTIFY_EVENT_CODE.PLAY_GACHA, p, () => (p.m_resultCode, null, p.m_itemCode));
		}

		public void AcquireItem(uint itemCode)
		{
			AcquireItemPacket p = new AcquireItemPacket() { m_itemCode = itemCode };
			Request(NOTIFY_EVENT_CODE.ACQUIRE_ITEM, p, () => (p.m_resultCode, p.m_itemCode, null));
		}

		//------------------------------------------------------------------ aquarium

		public void GetAquariumInfo()
		{
			GetAquariumInfoPacket p = new GetAquariumInfoPacket();
			Request(NOTIFY_EVENT_CODE.GET_AQUARIUM_INFO, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Rebuilds the box. An aquarium already known keeps its object, and so its
					// loaded contents, with only the grade refreshed; a new one is stored as the
					// summary received. Aquariums missing from the answer are dropped, and Items
					// is replaced.
					AquariumBox box = new AquariumBox(this) { Items = p.m_items };
					foreach (Aquarium aquarium in p.m_aquariums)
					{
						Aquarium known = AquariumBox != null ? AquariumBox.Get(aquarium.AquaNum) : null;
						if (known != null)
						{
							known.Grade = aquarium.Grade;
						}
						box.Aquariums[aquarium.AquaNum] = known ?? aquarium;
					}
					AquariumBox = box;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void GetAquariumDetail(byte aquaNum)
		{
			GetAquariumDetailPacket p = new GetAquariumDetailPacket() { m_aquaNum = aquaNum };
			Request(NOTIFY_EVENT_CODE.GET_AQUARIUM_DETAIL, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Replaces the aquarium object under that number, creating the box if none
					// exists yet.
					Box().Aquariums[p.m_aquaNum] = p.m_aquarium;
				}
				return (p.m_resultCode, null, null);
			});
		}

		internal void UseAquariumItem(uint itemCode, ushort quantity)
		{
			UseAquariumItemPacket p = new UseAquariumItemPacket() { m_itemCode = itemCode, m_quantity = quantity };
			Request(NOTIFY_EVENT_CODE.USE_AQUARIUM_ITEM, p, () =>
			{
				// The answer holds the quantity left in stock.
				if (p.m_resultCode == 0)
				{
					// SetAquaItem removes the item when that quantity is 0.
					SetAquaItem(p.m_itemCode, p.m_quantity);
				}
				return (p.m_resultCode, p.m_itemCode, null);
			});
		}

		internal void PositionItem(byte aquaNum, ulong itemSN, int posX, int posY, byte scale, int layerAndSeq)
		{
			PositionItemPacket p = new PositionItemPacket() { m_aquaNum = aquaNum, m_itemSN = itemSN, m_posX = posX, m_posY = posY, m_scale = scale, m_layerAndSeq = layerAndSeq };
			Request(NOTIFY_EVENT_CODE.POSITION_ITEM, p, () =>
			{
				// Uses the method's own arguments, not fields echoed by the answer, and changes
				// the item only if it is known locally. A successful answer for an unknown item
				// still raises success.
				Aquarium aquarium = Box().Get(aquaNum);
				PositionedObject item;
				if (p.m_resultCode == 0 && aquarium != null && aquarium.PositionedItems.TryGetValue(itemSN, out item))
				{
					item.PosX = posX;
					item.PosY = posY;
					item.Scale = scale;
					item.LayerAndSeq = layerAndSeq;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// A life time of 0 with nothing eaten takes a dead fish out of the aquarium.
		/// </summary>
		public void ChangeFishState(byte aquaNum, ulong fishSN, uint lifeTime, byte cntEaten)
		{
			ChangeFishStatePacket p = new ChangeFishStatePacket() { m_aquaNum = aquaNum, m_fishSN = fishSN, m_lifeTime = lifeTime, m_cntEaten = cntEaten };
			Request(NOTIFY_EVENT_CODE.CHANGE_FISH_STATE, p, () =>
			{
				CaughtFish fish = FindFish(aquaNum, fishSN);
				if (p.m_resultCode == 0 && fish != null)
				{
					// When both are zero the fish is removed. Because FindFish returned it,
					// Box().Get(aquaNum) is not null here.
					if (lifeTime == 0 && cntEaten == 0)
					{
						Box().Get(aquaNum).CaughtFishes.Remove(fishSN);
					}
					else
					{
						fish.RemainedLifeTime = lifeTime;
						fish.CntEaten = cntEaten;
					}
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void SellItemInAquarium(byte aquaNum, bool isFish, ulong itemSN)
		{
			SellItemInAquariumPacket p = new SellItemInAquariumPacket() { m_aquaNum = aquaNum, m_isFish = (byte)(isFish ? 1 : 0), m_itemSN = itemSN };
			Request(NOTIFY_EVENT_CODE.SELL_ITEM_IN_AQUARIUM, p, () =>
			{
				Aquarium aquarium = Box().Get(p.m_aquaNum);
				if (p.m_resultCode == 0 && aquarium != null)
				{
					// The SN is removed from both fish and placed items, so isFish plays no part
					// locally.
					aquarium.CaughtFishes.Remove(p.m_itemSN);
					aquarium.PositionedItems.Remove(p.m_itemSN);
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void MoveFish(byte aquaNum, ulong fishSN, byte toAquaNum)
		{
			MoveFishPacket p = new MoveFishPacket() { m_aquaNum = aquaNum, m_fishSN = fishSN, m_toAquaNum = toAquaNum };
			Request(NOTIFY_EVENT_CODE.MOVE_FISH, p, () =>
			{
				CaughtFish fish = FindFish(aquaNum, fishSN);
				Aquarium target = Box().Get(toAquaNum);
				if (p.m_resultCode == 0 && fish != null && target != null)
				{
					// The same fish object leaves the source and is stored in the target under its
					// SN. When source and target are equal, it ends up where it was.
					Box().Get(aquaNum).CaughtFishes.Remove(fishSN);
					target.CaughtFishes[fishSN] = fish;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// Brings a dead fish back to life, or with isDeleting clears it away.
		/// </summary>
		public void ResurrectFish(byte aquaNum, ulong fishSN, bool isDeleting)
		{
			ResurrectFishPacket p = new ResurrectFishPacket() { m_aquaNum = aquaNum, m_fishSN = fishSN, m_isDeleting = isDeleting };
			Request(NOTIFY_EVENT_CODE.RESURRECT_FISH, p, () =>
			{
				CaughtFish fish = FindFish(p.m_aquaNum, p.m_fishSN);
				if (p.m_resultCode == 0 && fish != null)
				{
					// The echoed flag decides whether to clear the fish or to take the remaining
					// life time the answer sends.
					if (p.m_isDeleting)
					{
						Box().Get(p.m_aquaNum).CaughtFishes.Remove(p.m_fishSN);
					}
					else
					{
						fish.RemainedLifeTime = p.m_remainedLifeTime;
					}
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void CreateCoin(byte aquaNum, ulong fishSN, uint happyTime)
		{
			CreateCoinPacket p = new CreateCoinPacket() { m_aquaNum = aquaNum, m_fishSN = fishSN, m_happyTime = happyTime };
			// Changes no local state.
			Request(NOTIFY_EVENT_CODE.CREATE_COIN, p, () => (p.m_resultCode, null, null));
		}

		/// <summary>
		/// Answered on success with the bait item and its count; the fish leaves the aquarium.
		/// </summary>
		internal void MakeBait(byte aquaNum, ulong fishSN)
		{
			MakeBaitPacket p = new MakeBaitPacket() { m_aquaNum = aquaNum, m_fishSN = fishSN };
			Request(NOTIFY_EVENT_CODE.MAKE_BAIT, p, () =>
			{
				if (p.m_resultCode != 0)
				{
					return (p.m_resultCode, null, null);
				}
				// The fish is removed only if it is known locally; either way, success raises the
				// item code and count.
				if (FindFish(aquaNum, fishSN) != null)
				{
					Box().Get(aquaNum).CaughtFishes.Remove(fishSN);
				}
				return (0u, p.m_itemCode, p.m_count);
			});
		}

		/// <summary>
		/// Stores a date (Converter.GetUlong) as the time the aquarium's fish were last checked.
		/// </summary>
		public void SetUserData(ulong aquaLastCheckedDate)
		{
			SetUserDataPacket p = new SetUserDataPacket() { m_type = 1, m_data1 = aquaLastCheckedDate };
			Request(NOTIFY_EVENT_CODE.SET_USER_DATA, p, () =>
			{
				// Me is updated only when the answer echoes the same type and a user is logged in.
				// The stored ulong is turned back into a DateTime.
				if (p.m_resultCode == 0 && p.m_type == 1 && Me != null)
				{
					Me.AquaLastCheckedDate = Converter.GetDateTime(p.m_data1);
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// Answered with the UserAquarium and the list of the owner's aquarium numbers.
		/// </summary>
		public void GetUserAquarium(string nickname, byte aquaNum)
		{
			GetUserAquariumPacket p = new GetUserAquariumPacket() { m_nickname = nickname, m_aquaNum = aquaNum };
			Request(NOTIFY_EVENT_CODE.GET_USER_AQUARIUM, p, () => (p.m_resultCode, p.m_userAquarium, p.m_aquaNums));
		}

		public void DoAction(byte actionID, uint param1, uint param2, uint param3, uint param4)
		{
			DoActionPacket p = new DoActionPacket() { m_actionID = actionID, m_param1 = param1, m_param2 = param2, m_param3 = param3, m_param4 = param4 };
			Request(NOTIFY_EVENT_CODE.DO_ACTION, p, () => (p.m_resultCode, null, null));
		}

		public void GetCFGiftBox()
		{
			GetCFGiftBoxPacket p = new GetCFGiftBoxPacket();
			Request(NOTIFY_EVENT_CODE.GET_CFGIFT_BOX, p, () =>
			{
				if (p.m_resultCode == 0 && Me != null)
				{
					Dictionary<ulong, CaughtFishGift> gifts = new Dictionary<ulong, CaughtFishGift>();
					// The list becomes a dictionary keyed by CFGiftSN, where a repeated SN keeps
					// the later gift, and it replaces Me's whole set.
					p.m_gifts.ForEach(gift => gifts[gift.CFGiftSN] = gift);
					Me.CaughtFishGifts = gifts;
				}
				return (p.m_resultCode, null, null);
			});
		}

		//------------------------------------------------------------------ stage

		public void GetStageInfo()
		{
			GetStageInfoPacket p = new GetStageInfoPacket();
			Request(NOTIFY_EVENT_CODE.GET_STAGE_INFO, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// The whole box is replaced, dropping any stage details fetched before.
					StageBox = p.m_stageBox;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void GetStageDetail(uint mapCode)
		{
			GetStageDetailPacket p = new GetStageDetailPacket() { m_mapCode = mapCode };
			Request(NOTIFY_EVENT_CODE.GET_STAGE_DETAIL, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Stored under the echoed map code, creating the box if needed. param1 carries
					// that code even on failure.
					Stages()[p.m_mapCode] = p.m_stage;
				}
				return (p.m_resultCode, p.m_mapCode, null);
			});
		}

		public void GetMiniGameInfo()
		{
			GetMiniGameInfoPacket p = new GetMiniGameInfoPacket();
			Request(NOTIFY_EVENT_CODE.GET_MINIGAME_INFO, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// Replaced whole, like StageBox.
					MiniGameBox = p.m_miniGameBox;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void GetRecord()
		{
			GetRecordPacket p = new GetRecordPacket();
			Request(NOTIFY_EVENT_CODE.GET_RECORD, p, () =>
			{
				if (p.m_resultCode == 0 && Me != null)
				{
					Me.Record = p.m_record;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// The answer updates the stage and puts the fish kept (not for selling) in the aquarium the
		/// server chose.
		/// </summary>
		public void PlaySingleResult(uint mapCode, bool isArcade, bool isClear, bool isFailed, byte cntFailStreak, byte score, uint singlePoint, List<CaughtFishInMap> fishes)
		{
			PlaySingleResultPacket p = new PlaySingleResultPacket() { m_mapCode = mapCode, m_isArcade = isArcade, m_isClear = isClear, m_isFailed = isFailed, m_cntFailStreak = cntFailStreak, m_score = score, m_singlePoint = singlePoint, m_fishes = fishes };
			Request(NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					// The stage is stored under the answer's map code. m_keptFishes maps an
					// aquarium number to a fish, and a fish for an aquarium not loaded locally is
					// skipped.
					Stages()[p.m_stage.MapCode] = p.m_stage;
					foreach (KeyValuePair<byte, CaughtFish> kept in p.m_keptFishes)
					{
						Aquarium aquarium = Box().Get(kept.Key);
						if (aquarium != null)
						{
							aquarium.CaughtFishes[kept.Value.SN] = kept.Value;
						}
					}
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void PlaySingleRecord(byte perfectMov1, byte perfectMov2, byte perfectMov3, byte perfectMov4, byte perfectMov5, byte lineBreak)
		{
			// The five perfect counts go in argument order.
			PlaySingleRecordPacket p = new PlaySingleRecordPacket() { m_perfectMovs = new byte[] { perfectMov1, perfectMov2, perfectMov3, perfectMov4, perfectMov5 }, m_lineBreak = lineBreak };
			Request(NOTIFY_EVENT_CODE.PLAY_SINGLE_RECORD, p, () => (p.m_resultCode, null, null));
		}

		public void PlayMiniGameResult(byte miniGameCode, uint score, uint coin, ulong playedTime)
		{
			PlayMiniGameResultPacket p = new PlayMiniGameResultPacket() { m_miniGameCode = miniGameCode, m_score = score, m_coin = coin, m_playedTime = playedTime };
			Request(NOTIFY_EVENT_CODE.PLAY_MINIGAME_RESULT, p, () =>
			{
				if (p.m_resultCode == 0 && MiniGameBox != null)
				{
					// Stored only if the box was loaded; otherwise the answer's record is not
					// kept.
					MiniGameBox.MiniGames[p.m_miniGame.MiniGameCode] = p.m_miniGame;
				}
				return (p.m_resultCode, null, null);
			});
		}

		//------------------------------------------------------------------ gifts and friends

		public void GetGiftBox()
		{
			GetGiftBoxPacket p = new GetGiftBoxPacket();
			Request(NOTIFY_EVENT_CODE.GET_GIFT_BOX, p, () =>
			{
				if (p.m_resultCode == 0 && Me != null)
				{
					// Replaces the user's whole gift dictionary.
					Me.Gifts = p.m_gifts;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// Answered on success with the list of goods codes the gift gave.
		/// </summary>
		public void ReceiveGift(ulong giftSN)
		{
			ReceiveGiftPacket p = new ReceiveGiftPacket() { m_giftSN = giftSN };
			Request(NOTIFY_EVENT_CODE.RECEIVE_GIFT, p, () =>
			{
				if (p.m_resultCode == 0 && Me != null)
				{
					// Removes the gift locally. param1 carries the goods codes even when the
					// result is nonzero.
					Me.Gifts.Remove(p.m_giftSN);
				}
				return (p.m_resultCode, p.m_goodsCodes, null);
			});
		}

		public void AddFriends(List<string> friendIDs)
		{
			AddFriendsPacket p = new AddFriendsPacket() { m_friendIDs = friendIDs };
			Request(NOTIFY_EVENT_CODE.ADD_FRIENDS, p, () => (p.m_resultCode, null, null));
		}

		public void GetFriendList()
		{
			GetFriendListPacket p = new GetFriendListPacket();
			Request(NOTIFY_EVENT_CODE.GET_FRIEND_LIST, p, () =>
			{
				uint result = p.m_resultCode;
				if (result == 0 && Me != null)
				{
					// Decodes into the existing FriendGroup. On failure the result becomes
					// ERR_PACKET_DATA and SetServer is skipped.
					if (Me.FriendGroup.DeSerialize(new SimpleStream(p.m_friendGroup)))
					{
						Me.FriendGroup.SetServer(this);
					}
					else
					{
						result = (uint)ERR_CODE.ERR_PACKET_DATA;
					}
				}
				return (result, null, null);
			});
		}

		/// <summary>
		/// Answered on success with the new friend's user SN; the friend joins Me.FriendGroup.
		/// </summary>
		public void AddFriendWithNickname(string nickname)
		{
			AddFriendWithNicknamePacket p = new AddFriendWithNicknamePacket() { m_nickname = nickname };
			Request(NOTIFY_EVENT_CODE.ADD_FRIEND_WITH_NICKNAME, p, () =>
			{
				FriendInfo friend = new FriendInfo();
				if (p.m_resultCode != 0 || Me == null)
				{
					return (p.m_resultCode, null, null);
				}
				if (!friend.DeSerialize(new SimpleStream(p.m_friendInfo)))
				{
					return ((uint)ERR_CODE.ERR_PACKET_DATA, null, null);
				}
				friend.SetServer(this);
				// A friend whose SN is already listed keeps its existing entry, and success is
				// still reported with that SN.
				if (!Me.FriendGroup.Friends.ContainsKey(friend.FriendUserInfo.UserSN))
				{
					Me.FriendGroup.AddFriendInfo(friend);
				}
				return (0u, friend.FriendUserInfo.UserSN, null);
			});
		}

		public void RequestMatching(List<uint> friendSNs)
		{
			RequestMatchingPacket p = new RequestMatchingPacket() { m_friendSNs = friendSNs };
			Request(NOTIFY_EVENT_CODE.REQUEST_MATCHING, p, () => (p.m_resultCode, null, null));
		}

		//------------------------------------------------------------------ ranking

		/// <summary>
		/// The best of one rank mode, answered as GET_TOP_RANKING with UserRankingInfo[].
		/// </summary>
		public void GetTopRanking(RANK_MODE rankMode)
		{
			// Map code 0, with TOP_RANKING_COUNT rows for the one mode.
			RankingRequest(NOTIFY_EVENT_CODE.GET_TOP_RANKING, tag => m_ranking.GetTopRanking(new byte[] { (byte)rankMode }, 0, TOP_RANKING_COUNT, tag));
		}

		/// <summary>
		/// The world record of every fish (the FISH_ rank modes), one row each, answered as
		/// GET_TOP_RANKING.
		/// </summary>
		public void GetFishTopScores()
		{
			List<byte> modes = new List<byte>();
			// Collects every RANK_MODE whose name begins with FISH_, in enum value order, and asks
			// for one row of each in a single request.
			foreach (RANK_MODE mode in Enum.GetValues(typeof(RANK_MODE)))
			{
				if (mode.ToString().StartsWith("FISH_"))
				{
					modes.Add((byte)mode);
				}
			}
			RankingRequest(NOTIFY_EVENT_CODE.GET_TOP_RANKING, tag => m_ranking.GetTopRanking(modes.ToArray(), 0, 1, tag));
		}

		/// <summary>
		/// This week's best aquariums, answered as GET_AQUA_RANKING: m_score is the aquarium total
		/// and m_scoreParam its charm part.
		/// </summary>
		public void GetAquaRanking(int count)
		{
			// count is cast to a byte, so 300 becomes 44.
			RankingRequest(NOTIFY_EVENT_CODE.GET_AQUA_RANKING, tag => m_ranking.GetResetRanking((byte)RANK_MODE.RESET, (byte)count, tag));
		}

		/// <summary>
		/// The best single points on one stage, answered as GET_MAP_RANKING.
		/// </summary>
		public void GetMapRanking(uint mapCode, byte count)
		{
			RankingRequest(NOTIFY_EVENT_CODE.GET_MAP_RANKING, tag => m_ranking.GetTopRanking(new byte[] { (byte)RANK_MODE.SINGLE }, mapCode, count, tag));
		}

		/// <summary>
		/// The rows of the given users in one rank mode (on one stage for SINGLE with a map code),
		/// with their ranks, answered as GET_USER_RANKING; a user without a record is left out.
		/// </summary>
		public void GetUserRanking(RANK_MODE rankMode, uint mapCode, List<uint> userSNs)
		{
			RankingRequest(NOTIFY_EVENT_CODE.GET_USER_RANKING, tag => m_ranking.GetUserRanking((byte)rankMode, mapCode, userSNs, tag));
		}

		/// <summary>
		/// The event code travels as the request's tag, and OnRankingEvent raises it instead of the
		/// ranking client's own code. That is how GET_AQUA_RANKING and GET_MAP_RANKING get
		/// reported. A first call blocks the caller while the ranking handshake runs.
		/// </summary>
		void RankingRequest(NOTIFY_EVENT_CODE nec, Action<object> send)
		{
			if (!m_ranking.IsConnected)
			{
				// Before any login there is no address, so the request fails with
				// ERR_USER_NOT_LOGIN.
				uint result = m_rankingIP == null ? (uint)ERR_CODE.ERR_USER_NOT_LOGIN : m_ranking.Connect(m_rankingIP, m_rankingPort, m_methodTimeout);
				if (result != 0)
				{
					// A failed connect drops the request; its own event is never raised, only
					// DISCONNECT_FROM_PRILEVIK.
					Raise(NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK, result, null, null);
					return;
				}
			}
			send(nec);
		}

		void OnRankingEvent(RankingEvent code, uint retCode, object param1, object param2)
		{
			if (code == RankingEvent.DISCONNECT_FROM_SERVER)
			{
				Raise(NOTIFY_EVENT_CODE.DISCONNECT_FROM_PRILEVIK, retCode, null, null);
			}
			else
			{
				// param2 is the tag set in RankingRequest. The rows move to param1, and the raised
				// param2 is null.
				Raise((NOTIFY_EVENT_CODE)param2, retCode, param1, null);
			}
		}

		//------------------------------------------------------------------ multiplay

		public void JoinLobby()
		{
			MultiPacket p = new MultiPacket(PACKET_CODE.JOIN_LOBBY);
			Request(NOTIFY_EVENT_CODE.JOIN_LOBBY, p, () =>
			{
				// The |= keeps the flag once it is true; a failed join does not clear it.
				IsJoinedLobby |= p.m_resultCode == 0;
				return (p.m_resultCode, null, null);
			});
		}

		public void LeaveLobby()
		{
			MultiPacket p = new MultiPacket(PACKET_CODE.LEAVE_LOBBY);
			Request(NOTIFY_EVENT_CODE.LEAVE_LOBBY, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					IsJoinedLobby = false;
					// Leaving the lobby also forgets the room.
					MultiRoom = null;
				}
				return (p.m_resultCode, null, null);
			});
		}

		/// <summary>
		/// Opens a room for the invited friends; a map code of 0 lets the server choose the map.
		/// </summary>
		public void MakeRoom(byte league, uint mapCode, byte roomSize)
		{
			EnterRoom(new MultiPacket(PACKET_CODE.MAKE_ROOM) { m_league = league, m_mapCode = mapCode, m_roomSize = roomSize }, NOTIFY_EVENT_CODE.MAKE_ROOM);
		}

		/// <summary>
		/// Joins (or opens) a room of the league for a quick match.
		/// </summary>
		public void FindRoom(byte matchType, byte league, uint mapCode, byte roomSize)
		{
			EnterRoom(new MultiPacket(PACKET_CODE.FIND_ROOM) { m_matchType = matchType, m_league = league, m_mapCode = mapCode, m_roomSize = roomSize }, NOTIFY_EVENT_CODE.FIND_ROOM);
		}

		void EnterRoom(MultiPacket p, NOTIFY_EVENT_CODE nec)
		{
			// The packet carries a fresh Room bound to this server; MultiRoom takes it only on
			// success.
			p.m_room = new Room(this);
			Request(nec, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					MultiRoom = p.m_room;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void ExitRoom()
		{
			MultiPacket p = new MultiPacket(PACKET_CODE.EXIT_ROOM);
			Request(NOTIFY_EVENT_CODE.EXIT_ROOM, p, () =>
			{
				if (p.m_resultCode == 0)
				{
					MultiRoom = null;
				}
				return (p.m_resultCode, null, null);
			});
		}

		public void SetReady(bool isReady)
		{
			RoomRequest(new MultiPacket(PACKET_CODE.SET_READY) { m_flag = isReady }, NOTIFY_EVENT_CODE.SET_READY);
		}

		internal void RoomRequest(MultiPacket p, NOTIFY_EVENT_CODE nec)
		{
			// No local state changes; the room itself is refreshed by room notices.
			Request(nec, p, () => (p.m_resultCode, null, null));
		}

		//------------------------------------------------------------------ transport

		/// <summary>
		/// Sends a request; onAnswer runs on the receive thread once the answer is decoded, updates
		/// what it carries and gives the result code and parameters to raise.
		/// </summary>
		internal RetryPacket Request(NOTIFY_EVENT_CODE nec, CloneableSmartPacket packet, Func<(uint, object, object)> onAnswer)
		{
			RetryPacket retry = new RetryPacket() { m_nec = nec, m_packet = packet };
			// Without a connection nothing is parked or sent. DISCONNECT_FROM_SERVER is raised
			// with ERR_NOT_INITIALIZED, and the returned event is never set.
			if (m_tcp == null || !m_tcp.IsConnected)
			{
				Raise(NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER, (uint)ERR_CODE.ERR_NOT_INITIALIZED, null, null);
				return retry;
			}
			lock (m_lock)
			{
				// REGISTER_USER sends no transaction number; its answer is found under 0.
				packet.m_transNum = 0;
				if (packet.m_code != (uint)PACKET_CODE.REGISTER_USER)
				{
					// Wraps from 65535 back to 1, skipping 0: 65534 gives 65535, and 65535 gives 0
					// + 1.
					m_transNum = (ushort)(m_transNum % ushort.MaxValue + 1);
					packet.m_transNum = m_transNum;
				}
				// Parked before sending so that an answer arriving at once finds it; OnTimer
				// judges lateness from the stored time.
				m_pending[packet.m_transNum] = new Pending() { m_retry = retry, m_onAnswer = onAnswer, m_sentAt = DateTime.UtcNow };
			}
			m_lastSent = DateTime.UtcNow;
			m_tcp.Send(packet);
			return retry;
		}

		void OnFrame(uint code, byte[] body)
		{
			try
			{
				// Frames are classified by enum name. A code named NOTIFY_... is a notice, while a
				// code with no name prints as digits and falls through to the table lookup.
				if (((PACKET_CODE)code).ToString().StartsWith("NOTIFY_"))
				{
					OnNotice(code, body);
					return;
				}
				// SYNC frames have no table entry and are dropped.
				if (code == (uint)PACKET_CODE.SYNC)
				{
					return;
				}
				// REGISTER_USER answers, and bodies shorter than two bytes, look up transaction 0.
				ushort transNum = code == (uint)PACKET_CODE.REGISTER_USER || body.Length < 2 ? (ushort)0 : BitConverter.ToUInt16(body, 0);
				Pending pending;
				lock (m_lock)
				{
					// A frame under a known number but with another code leaves that entry in
					// place, so it can still time out.
					if (!m_pending.TryGetValue(transNum, out pending) || pending.m_retry.m_packet.m_code != code)
					{
						Log("no request waits for packet " + (PACKET_CODE)code + " #" + transNum);
						return;
					}
					m_pending.Remove(transNum);
				}
				// Decoded outside the lock. A bad answer ends the connection; because m_closing
				// stays false, OnClosed raises DISCONNECT_FROM_SERVER and drops every pending
				// request.
				if (!pending.m_retry.m_packet.DoDecoding(new ISmartStream(body, 0, body.Length)))
				{
					Log("bad answer " + (PACKET_CODE)code);
					m_tcp.Close();
					return;
				}
				(uint result, object param1, object param2) = pending.m_onAnswer();
				pending.m_retry.m_event.Set();
				// NONE, used by Initialize, raises nothing.
				if (pending.m_retry.m_nec != NOTIFY_EVENT_CODE.NONE)
				{
					Raise(pending.m_retry.m_nec, result, param1, param2);
				}
			}
			catch (Exception e)
			{
				Log("packet " + code + ": " + e);
			}
		}

		void OnNotice(uint code, byte[] body)
		{
			// Room notices decode into the current MultiRoom in place. An entered-room notice with
			// no room yet gets a new one, which is adopted as MultiRoom below.
			NotifyPacket p = new NotifyPacket(code) { m_room = MultiRoom };
			PACKET_CODE packetCode = (PACKET_CODE)code;
			if (packetCode == PACKET_CODE.NOTIFY_USER_ENTERED_ROOM && p.m_room == null)
			{
				p.m_room = new Room(this);
			}
			if (!p.DoDecoding(new ISmartStream(body, 0, body.Length)))
			{
				Log("bad notice " + packetCode);
				return;
			}
			NOTIFY_EVENT_CODE nec;
			// The event is the NOTIFY_EVENT_CODE with the same name. When there is none, the
			// notice is dropped, though decoding has already updated the room.
			if (!Enum.TryParse(packetCode.ToString(), out nec))
			{
				Log("unknown notice " + packetCode);
				return;
			}
			object param1 = null;
			object param2 = null;
			// Read once. Before login it is null and the user updates are skipped, but the event
			// is still raised.
			User me = Me;
			switch (packetCode)
			{
			case PACKET_CODE.NOTIFY_POINT_UPDATED:
				me?.SetPoint(p.m_pointType, p.m_pointValue);
				param1 = (int)p.m_pointType;
				break;
			case PACKET_CODE.NOTIFY_INVENTORY_SLOT_UPDATED:
				foreach (InvenInfo info in p.m_invenInfos)
				{
					// An unknown inventory number gets an empty Inventory before its slot is set.
					if (me != null && !me.Inventories.ContainsKey(info.m_invenNum))
					{
						me.Inventories[info.m_invenNum] = new Inventory();
					}
					me?.Inventories[info.m_invenNum].SetSlot(info);
				}
				param1 = p.m_invenInfos;
				break;
			case PACKET_CODE.NOTIFY_INVENTORY_UPDATED:
				if (me != null)
				{
					// Replaces the whole inventory map.
					me.Inventories = p.m_inventories;
				}
				break;
			case PACKET_CODE.NOTIFY_CHARACTER_UPDATED:
				if (me != null)
				{
					me.ChrCodePlayers = p.m_chrCodes;
				}
				break;
			case PACKET_CODE.NOTIFY_STAGE_UPDATED:
				// Creates the stage box if needed and stores the stage by its map code.
				Stages()[p.m_stage.MapCode] = p.m_stage;
				param1 = p.m_stage.MapCode;
				break;
			case PACKET_CODE.NOTIFY_AQUA_ITEM_UPDATED:
				SetAquaItem(p.m_itemCode, p.m_quantity);
				param1 = p.m_itemCode;
				break;
			case PACKET_CODE.NOTIFY_AQUA_OBJECT_UPDATED:
				Aquarium aquarium = Box().Get(p.m_aquaNum);
				if (aquarium != null)
				{
					// Adds or replaces the object by SN, but only in an aquarium known locally;
					// the event fires either way.
					aquarium.PositionedItems[p.m_object.SN] = p.m_object;
				}
				param1 = p.m_object.SN;
				param2 = p.m_object.ItemCode;
				break;
			case PACKET_CODE.NOTIFY_AQUARIUM_UPDATED:
				// An aquarium not known yet is added with its grade only, without contents.
				Aquarium known = Box().Get(p.m_aquaNum);
				if (known != null)
				{
					known.Grade = p.m_grade;
				}
				else
				{
					Box().Aquariums[p.m_aquaNum] = new Aquarium() { AquaNum = p.m_aquaNum, Grade = p.m_grade };
				}
				param1 = p.m_aquaNum;
				break;
			case PACKET_CODE.NOTIFY_BUY_GOODS_COMPLETED:
				param1 = p.m_goodsCode;
				break;
			case PACKET_CODE.NOTIFY_RANK_UPDATED:
				me?.SetRanks(p.m_ranks);
				break;
			case PACKET_CODE.NOTIFY_FRIEND_ONLINE_UPDATED:
				me?.FriendGroup.UpdateOnline(p.m_userSN, p.m_flag);
				param1 = p.m_userSN;
				param2 = p.m_flag;
				break;
			case PACKET_CODE.NOTIFY_FRIEND_POINT_UPDATED:
				me?.FriendGroup.UpdatePointMap(p.m_userSN, p.m_mapCode, p.m_point1, p.m_point2);
				param1 = p.m_userSN;
				break;
			case PACKET_CODE.NOTIFY_FRIEND_REQUESTED_MATCHING:
				param1 = p.m_userSN;
				param2 = p.m_nickname;
				break;
			case PACKET_CODE.NOTIFY_GIFT_ARRIVED:
				break;
			default:
				// Room notices: the room was refreshed while decoding.
				if (packetCode == PACKET_CODE.NOTIFY_USER_ENTERED_ROOM)
				{
					MultiRoom = p.m_room;
				}
				// Room notices report the user SN as param1 unless a case below changes it.
				param1 = p.m_userSN;
				switch (packetCode)
				{
				case PACKET_CODE.NOTIFY_OPPO_ENTERED_ROOM:
					param1 = p.m_flag;
					break;
				case PACKET_CODE.NOTIFY_OPPO_SET_READY:
					param2 = p.m_flag;
					break;
				case PACKET_CODE.NOTIFY_OPPO_PLAYED_END:
					// The score comes from the room's copy of that user, or 0 when the room or the
					// user is missing.
					DeleUser user = p.m_room != null ? p.m_room.Find(p.m_userSN) : null;
					param2 = new MultiPlayResult() { IsFailed = p.m_flag, Score = user != null ? user.Score : 0 };
					break;
				case PACKET_CODE.NOTIFY_OPPO_PLAYED_ITEM:
					param1 = p.m_appliedItem;
					break;
				case PACKET_CODE.NOTIFY_GAME_CLOSED:
					// A closed game reports no user; param2 is the result list.
					param1 = null;
					param2 = p.m_results;
					break;
				}
				break;
			}
			// Notices are always raised with result 0.
			Raise(nec, 0, param1, param2);
		}

		void OnClosed(Exception e)
		{
			// Read first, because a close requested through Close must not raise
			// DISCONNECT_FROM_SERVER.
			bool wasClosing = m_closing;
			Timer timer = m_timer;
			// Cleared before disposing, so that only this call stops the timer.
			m_timer = null;
			if (timer != null)
			{
				timer.Dispose();
			}
			lock (m_lock)
			{
				// Dropped without raising their events; a waiting Initialize runs into its
				// timeout.
				m_pending.Clear();
			}
			// Only the session flags are reset; Me and the boxes stay as they were.
			IsInitialized = false;
			IsLogin = false;
			IsJoinedLobby = false;
			Log("connection closed" + (e != null ? ": " + e.Message : string.Empty));
			if (!wasClosing)
			{
				Raise(NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER, (uint)ERR_CODE.ERR_NETWORK_CONNECTION_CLOSED, null, null);
			}
		}

		/// <summary>
		/// Each second: a request unanswered for the method timeout ends the connection, and after
		/// the keep-alive interval without a request a SYNC goes out.
		/// </summary>
		void OnTimer(object state)
		{
			DateTime now = DateTime.UtcNow;
			bool late = false;
			lock (m_lock)
			{
				foreach (Pending pending in m_pending.Values)
				{
					// One late entry is enough: with the 5000 ms default, a request sent 5200 ms
					// ago is late.
					late |= (now - pending.m_sentAt).TotalMilliseconds > m_methodTimeout;
				}
			}
			if (late)
			{
				Log("request timed out");
				// Uses m_tcp.Close rather than Close, so m_closing stays false and OnClosed raises
				// DISCONNECT_FROM_SERVER.
				m_tcp.Close();
			}
			else if ((now - m_lastSent).TotalMilliseconds >= m_keepAliveInterval)
			{
				m_lastSent = now;
				m_tcp.Send(new SyncPacket());
			}
		}

		//------------------------------------------------------------------ helpers

		AquariumBox Box()
		{
			// Creates an empty box on demand, so callers need no null check for the box itself.
			// Get can still return null for an unknown number.
			if (AquariumBox == null)
			{
				AquariumBox = new AquariumBox(this);
			}
			return AquariumBox;
		}

		Dictionary<uint, Stage> Stages()
		{
			if (StageBox == null)
			{
				StageBox = new StageBox();
			}
			return StageBox.Stages;
		}

		CaughtFish FindFish(byte aquaNum, ulong fishSN)
		{
			// Null when either the aquarium or the fish is not known.
			Aquarium aquarium = Box().Get(aquaNum);
			CaughtFish fish;
			return aquarium != null && aquarium.CaughtFishes.TryGetValue(fishSN, out fish) ? fish : null;
		}

		void SetAquaItem(uint itemCode, ushort quantity)
		{
			// A quantity of 0 removes the item instead of storing 0.
			if (quantity == 0)
			{
				Box().Items.Remove(itemCode);
			}
			else
			{
				Box().Items[itemCode] = quantity;
			}
		}

		void Raise(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
		{
			// Copied to a local so that a handler cleared on another thread between the check and
			// the call cannot cause a null call.
			ServerEventHandler handler = NotifyHandler;
			if (handler != null)
			{
				handler(code, retCode, param1, param2);
			}
		}

		void Log(string message)
		{
			ServerLogHandler handler = LogHandler;
			if (handler != null)
			{
				handler(message);
			}
		}
	}
}

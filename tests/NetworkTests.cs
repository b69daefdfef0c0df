using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ElmeMex.Game.BigFish2;
using Servers;
using UnityEngine;
using Xunit;

// The game's network jobs against the stand-in servers: the scene's BFProxyServer finds the game
// server through GLSLoader and the launch server, requests go out through ProxyServer, and the
// answers come back through BFProxyServer's frame loop to the game's own handlers.
public class NetworkTests : IDisposable
{
	readonly string strDir = Path.Combine(Path.GetTempPath(), "network-tests-" + Guid.NewGuid().ToString("N"));
	readonly RankingServer ranking = new RankingServer();
	readonly GameServer game;
	readonly LaunchServer launch;

	public NetworkTests()
	{
		Reset();
		EngineHost.SetScreen(960, 640);
		Time.fixedDeltaTime = 1f / BF2Global.GAME_FRAME;
		EngineHost.PersistentDataPath = strDir;
		EngineHost.ResourcesPath = Path.Combine(strDir, "res");
		ranking.Start();
		game = new GameServer(ranking);
		game.Start();
		launch = new LaunchServer("127.0.0.1", game.Port);
		// GLSLoader's URL names port 9091; another program on this machine may hold it a while.
		for (int i = 0; ; i++)
		{
			try
			{
				launch.Start(9091);
				break;
			}
			catch (System.Net.Sockets.SocketException) when (i < 120)
			{
				Thread.Sleep(500);
			}
		}
	}

	public void Dispose()
	{
		Reset();
		launch.Dispose();
		game.Dispose();
		ranking.Dispose();
		Directory.Delete(strDir, true);
	}

	// The engine, the server connection (one for the whole program) and the game's statics.
	static void Reset()
	{
		ProxyServer.Instance.Uninitialize(out _);
		EngineHost.Reset();
		GUIGlobalLoginCheck.bProgressLoginCheck = false;
		PacketHandler_BuyGoods.CreateCount = 0;
		PacketHandler_SellItem.CreateCount = 0;
	}

	static GameObject Obj(string strName, params Type[] types)
	{
		GameObject go = new GameObject(strName);
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		go.SetActive(true);
		return go;
	}

	// The game table as BF2Table reads it: a folder of each element type (the stages' folder is 3),
	// no strings, no item categories, and in the data folder the two rows the aquarium reads, a
	// fish's coin time and coin count by grade.
	void WriteTable()
	{
		Directory.CreateDirectory(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE"));
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE", "TABLE.bytes")));
		w.Write(0); w.Write(0); w.Write(0);
		w.Write(8);
		for (int i = 0; i < 8; i++)
		{
			w.Write(i);
			w.Write(0); w.Write(0u); w.Write((uint)i);
			uint[] arrRows = i == (int)TABLE_ELEMENT_TYPE.DATA ? new uint[] { 603000060, 603000070 } : new uint[0];
			w.Write(arrRows.Length);
			foreach (uint id in arrRows)
			{
				w.Write(0u); w.Write(id);
				w.Write((int)enFISH_GRADE.MAX);
				for (int g = 0; g < (int)enFISH_GRADE.MAX; g++)
				{
					w.Write((int)enTABLE_ELEMENT_DATA_TYPE.INT); w.Write(id == 603000060 ? 3600 : 1);
				}
				w.Write(0u);
			}
			w.Write(0);
		}
		for (int i = 0; i < 5; i++)
			w.Write(0);
		w.Write(0);
	}

	// What the first scene holds that the network jobs use: the globals, the account, the server
	// proxy and the user data.
	void StartScene()
	{
		WriteTable();
		Obj("BF2Global", typeof(BF2Global), typeof(BF2SceneLevel), typeof(BF2SceneAssetBundlePrepare), typeof(SEWebStreaming),
			typeof(AccountInfo), typeof(SENotification), typeof(SENotificationManager), typeof(SettingInfo), typeof(BF2Table),
			typeof(BF2AndroidSupport), typeof(InputControl), typeof(PlayObjectTransitionManager), typeof(InitData));
		Obj("BFProxyServer", typeof(BFProxyServer), typeof(MultiplayData));
		Obj("SEInAppPurchase", typeof(SEInAppPurchase));
		Obj("UserPlayData", typeof(UserProfileInfo), typeof(UserInventoryInfo), typeof(UserFishRecord), typeof(UserStageInfo),
			typeof(UserAquariumInfo), typeof(UserAchievement), typeof(UserStagePlayingData), typeof(UserUseCoinDataInfo),
			typeof(UserInAppPurchaseInfo), typeof(UserMessengerCommunity), typeof(UserStageRankingInfo), typeof(UserNoticeDataInfo),
			typeof(UserGiftBoxInfo));
	}

	// Runs frames until bDone, at most iFrames; the servers answer on their own threads.
	static bool RunUntil(Func<bool> bDone, int iFrames = 600)
	{
		for (int i = 0; i < iFrames && !bDone(); i++)
		{
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
			Thread.Sleep(5);
		}
		return bDone();
	}

	// The server list from the launch server, where GLSLoader finds the game server.
	static void LoadServerList()
	{
		bool? bGLS = null;
		GLSLoader.LoadGLS_Async(b => bGLS = b);
		Assert.True(RunUntil(() => bGLS != null));
		Assert.True(bGLS);
	}

	// The answers BFProxyServer hands to the scene's handlers, as a screen receives them.
	static List<(NOTIFY_EVENT_CODE, uint, object)> Listen()
	{
		List<(NOTIFY_EVENT_CODE, uint, object)> list = new List<(NOTIFY_EVENT_CODE, uint, object)>();
		BFProxyServer.shared.AddServerHandler((code, retCode, param1, param2) => list.Add((code, retCode, param1)), 0);
		return list;
	}

	// A guest id and a registration, as the character select screen asks them.
	static string RegisterGuest(string strNickname, uint characterCode)
	{
		LoadServerList();
		Assert.True(BFProxyServer.shared.Initialize());

		var answers = Listen();
		BFProxyServer.shared.Server.GetGuestID();
		Assert.True(RunUntil(() => answers.Exists(a => a.Item1 == NOTIFY_EVENT_CODE.GET_GUEST_ID)));
		var guest = answers.Find(a => a.Item1 == NOTIFY_EVENT_CODE.GET_GUEST_ID);
		Assert.Equal(0u, guest.Item2);
		AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, (string)guest.Item3);

		User user = AccountInfo.shared.MakeUserForLogin();
		user.Nickname = strNickname;
		BFProxyServer.shared.Server.RegisterUser(user, characterCode);
		Assert.True(RunUntil(() => answers.Exists(a => a.Item1 == NOTIFY_EVENT_CODE.REGISTER_USER)));
		Assert.Equal(0u, answers.Find(a => a.Item1 == NOTIFY_EVENT_CODE.REGISTER_USER).Item2);
		return (string)guest.Item3;
	}

	// The login check every screen runs: login, then the user data synced with the server's.
	static void Login()
	{
		bool? bLogin = null;
		GUIGlobalLoginCheck.LoginCheck(b => bLogin = b);
		Assert.True(RunUntil(() => bLogin != null));
		Assert.True(bLogin);
	}

	[Fact]
	public void GuestRegistersAndLogsIn()
	{
		StartScene();
		string strGuestID = RegisterGuest("Angler1", UserInventoryItemID.CHAR_ARIEL);
		Login();
		uint userSN = game.FindAccount("Angler1").m_sn;
		Assert.Equal(strGuestID, BFProxyServer.shared.Server.Me.UserID);
		Assert.Equal(userSN, AccountInfo.shared.userSN);
		Assert.Equal("Angler1", UserProfileInfo.shared.GetUserName());
		Assert.Equal(enANGLER.ARIEL, UserProfileInfo.shared.startAngler);
		Assert.True(UserInventoryInfo.shared.GetBuyAriel());

		// The next start logs in with the account it saved.
		Reset();
		StartScene();
		Assert.Equal(strGuestID, AccountInfo.shared.GetAccountID());
		LoadServerList();
		Login();
		Assert.True(BFProxyServer.shared.Server.IsLogin);
		Assert.Equal(userSN, BFProxyServer.shared.Server.Me.UserSN);
	}

	[Fact]
	public void BoughtItemComesBackInTheInventory()
	{
		game.StartCoin = 500;
		game.AddGoods(7001, 300, 0, false, BF2Global.ITEM_TABLE_ID_DEFAULT_FOOD_USER, 3);
		StartScene();
		RegisterGuest("Angler1", UserInventoryItemID.CHAR_JOE);
		Login();
		Assert.False(UserInventoryInfo.shared.isHasItem(BF2Global.ITEM_TABLE_ID_DEFAULT_FOOD_USER));

		enPACKET_HANDLER_BUY_GOODS_RESULT? result = null;
		PacketHandler_BuyGoods.BuyGoods(7001, 0, (r, p) => result = r);
		Assert.True(RunUntil(() => result != null));
		Assert.Equal(enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS, result);

		UserInvenItem item = null;
		Assert.True(RunUntil(() => UserInventoryInfo.shared.isHasItem(BF2Global.ITEM_TABLE_ID_DEFAULT_FOOD_USER, out item)));
		Assert.Equal(3, item.Count);
		Assert.True(RunUntil(() => UserProfileInfo.shared.GetCoin() == 200));
	}

	[Fact]
	public void SellsAFishFromTheAquarium()
	{
		game.SellPricePerItem = 40;
		StartScene();
		RegisterGuest("Angler1", UserInventoryItemID.CHAR_JOE);
		ServerAccount account = game.FindAccount("Angler1");
		account.m_aquariums[0].m_fishes[77] = new ServerAccount.Fish { m_sn = 77, m_fishCode = 201010010, m_grade = 2, m_length = 3500, m_weight = 1200, m_remainedLifeTime = 3600 };
		Login();
		Assert.True(UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].dicCatchedFishInfo.ContainsKey(77));

		enPACKET_HANDLER_SELL_GOODS_RESULT? result = null;
		object sold = null;
		PacketHandler_SellItem.SellItem_AquaObj(0, true, 77, (r, p) => { result = r; sold = p; });
		Assert.True(RunUntil(() => result != null));
		Assert.Equal(enPACKET_HANDLER_SELL_GOODS_RESULT.SUCCESS, result);
		Assert.Equal(77ul, sold);
		Assert.False(account.m_aquariums[0].m_fishes.ContainsKey(77));
		Assert.False(BFProxyServer.shared.Server.AquariumBox.Get(0).CaughtFishes.ContainsKey(77));
		Assert.True(RunUntil(() => UserProfileInfo.shared.GetCoin() == 40));
	}

	[Fact]
	public void RefusedPurchasesReachTheHandlersFailPath()
	{
		const uint BAIT = 503040010, ROD = 503010010, REEL = 503020010;
		game.StartCoin = 1000;
		game.AddGoods(7002, 0, 0, true, ROD, 1);
		game.AddGoods(7003, 100, 0, false, ROD, 1, REEL, 1);
		StartScene();
		RegisterGuest("Angler1", UserInventoryItemID.CHAR_JOE);
		ServerAccount account = game.FindAccount("Angler1");
		for (int i = 0; i < ServerAccount.SLOT_COUNT - 1; i++)
			account.m_slots[0, i] = new ServerAccount.Slot { m_itemCode = BAIT, m_quantity = 1 };
		Login();

		// Goods paid with real money: a store receipt alone doesn't pay for them.
		enPACKET_HANDLER_BUY_GOODS_RESULT? result = null;
		PacketHandler_BuyGoods.BuyGoods_ForIAP(7002, "receipt", "signature", null, (r, p) => result = r);
		Assert.True(RunUntil(() => result != null));
		Assert.Equal(enPACKET_HANDLER_BUY_GOODS_RESULT.FAIL, result);

		// A package only half of which has room in the inventory is refused whole.
		result = null;
		PacketHandler_BuyGoods.BuyGoods(7003, 0, (r, p) => result = r);
		Assert.True(RunUntil(() => result != null));
		Assert.Equal(enPACKET_HANDLER_BUY_GOODS_RESULT.FAIL, result);
		// Nothing of the refused goods comes after the answer.
		RunUntil(() => false, 60);
		Assert.False(UserInventoryInfo.shared.isHasItem(ROD));
		Assert.False(UserInventoryInfo.shared.isHasItem(REEL));
		Assert.Equal(1000, UserProfileInfo.shared.GetCoin());
	}
}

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
	readonly StringWriter log = new StringWriter();
	readonly TextWriter oldOut = Console.Out;
	readonly RankingServer ranking = new RankingServer();
	readonly GameServer game;
	readonly LaunchServer launch;

	public NetworkTests()
	{
		Console.SetOut(log);
		EngineHost.Reset();
		GUIGlobalLoginCheck.bProgressLoginCheck = false;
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
		if (BFProxyServer.shared != null)
			BFProxyServer.shared.Uninitialize();
		EngineHost.Reset();
		launch.Dispose();
		game.Dispose();
		ranking.Dispose();
		Console.SetOut(oldOut);
		File.WriteAllText("/tmp/proto/log.txt", log.ToString());
		Directory.Delete(strDir, true);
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

	// The game table as BF2Table reads it, with no rows: a folder of each element type (the stages'
	// folder is 3), no strings, no item categories.
	void WriteTable()
	{
		Directory.CreateDirectory(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE"));
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE", "TABLE.bytes")));
		w.Write(0); w.Write(0); w.Write(0);
		w.Write(8);
		for (int i = 0; i < 8; i++)
		{
			w.Write(i);
			w.Write(0); w.Write(0u); w.Write((uint)i); w.Write(0); w.Write(0);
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

	// Runs frames until bDone (at most 600 frames; the servers answer on their own threads).
	static bool RunUntil(Func<bool> bDone)
	{
		for (int i = 0; i < 600 && !bDone(); i++)
		{
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
			Thread.Sleep(5);
		}
		return bDone();
	}

	// The answers BFProxyServer hands to the scene's handlers, as a screen receives them.
	static List<(NOTIFY_EVENT_CODE, uint, object)> Listen()
	{
		List<(NOTIFY_EVENT_CODE, uint, object)> list = new List<(NOTIFY_EVENT_CODE, uint, object)>();
		BFProxyServer.shared.AddServerHandler((code, retCode, param1, param2) => list.Add((code, retCode, param1)), 0);
		return list;
	}

	// The server list, then a guest id, a registration and a login with the data sync.
	static string RegisterGuest(string strNickname)
	{
		bool? bGLS = null;
		GLSLoader.LoadGLS_Async(b => bGLS = b);
		Assert.True(RunUntil(() => bGLS != null));
		Assert.True(bGLS);
		Assert.True(BFProxyServer.shared.Initialize());

		var answers = Listen();
		BFProxyServer.shared.Server.GetGuestID();
		Assert.True(RunUntil(() => answers.Exists(a => a.Item1 == NOTIFY_EVENT_CODE.GET_GUEST_ID)));
		var guest = answers.Find(a => a.Item1 == NOTIFY_EVENT_CODE.GET_GUEST_ID);
		Assert.Equal(0u, guest.Item2);
		AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, (string)guest.Item3);

		User user = AccountInfo.shared.MakeUserForLogin();
		user.Nickname = strNickname;
		BFProxyServer.shared.Server.RegisterUser(user, UserInventoryItemID.CHAR_JOE);
		Assert.True(RunUntil(() => answers.Exists(a => a.Item1 == NOTIFY_EVENT_CODE.REGISTER_USER)));
		Assert.Equal(0u, answers.Find(a => a.Item1 == NOTIFY_EVENT_CODE.REGISTER_USER).Item2);

		bool? bLogin = null;
		GUIGlobalLoginCheck.LoginCheck(b => bLogin = b);
		Assert.True(RunUntil(() => bLogin != null));
		Assert.True(bLogin);
		return (string)guest.Item3;
	}

	[Fact]
	public void GuestRegistersAndLogsIn()
	{
		StartScene();
		string strGuestID = RegisterGuest("Angler1");

		ProxyServer server = BFProxyServer.shared.Server;
		Assert.True(server.IsLogin);
		Assert.Equal(strGuestID, server.Me.UserID);
		Assert.Equal("Angler1", server.Me.Nickname);
		Assert.Equal(game.FindAccount("Angler1").m_sn, server.Me.UserSN);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ElmeMex.Game.BigFish2;
using Servers;
using UnityEngine;
using Xunit;

public class HostTests
{
	// Guest button, "connect?" yes, the left angler, confirm, a name, its check, the world map's
	// welcome, back: the main title at frame 722, logged in.
	static readonly string[] START = { "600,400@300", "388,337@350", "230,320@420", "840,580@450", "type:Anna@480",
		"360,384@520", "480,337@680", "key:Escape@720" };

	// Runs the host in-process from a new install (or the data folder strData of an earlier run) with
	// the game's statics reset; returns the game's log and the scenes loaded, in order.
	static string Run(int iFrames, List<string> listInput, Func<bool> bStop, List<string> listScenes, Action<GameServer> started = null, string strData = null)
	{
		foreach (string strField in new[] { "dicSprite", "dicAni" })
			((IDictionary)typeof(SprMotManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		if (ProxyServer.Instance.IsInitialized)
			ProxyServer.Instance.Uninitialize(out _);
		StageCustumMainMenuTitle.bFirstEnterMainTitle = true;
		GUIGlobalLoginCheck.bProgressLoginCheck = false;
		GUIGlobalLoginCheck.bLastResult = false;
		AquariumPlay.bTutorialMode = false;
		string strDir = strData ?? Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());

		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		Program.Run(strDir, iFrames, listInput, 10, () =>
		{
			if (Application.loadedLevelName.Length > 0 && (listScenes.Count == 0 || listScenes[listScenes.Count - 1] != Application.loadedLevelName))
				listScenes.Add(Application.loadedLevelName);
			return bStop();
		}, started);
		System.Console.SetOut(console);
		ProxyServer.Instance.Uninitialize(out _);
		if (strData == null)
			Directory.Delete(strDir, true);
		return log.ToString();
	}

	// The host's own start, in-process: BF2BeginScript, the intro, the title's account popup (a
	// new guest from the game server), character select with a name, the world map, then back
	// to the main title, where the guest is logged in.
	[Fact]
	public void StartReachesMainTitleWithLoggedInGuest()
	{
		List<string> listScenes = new List<string>();
		bool bGuestOnTitle = false;
		string strLog = Run(1200, new List<string>(START), () => bGuestOnTitle = Application.loadedLevelName == SCENE_LEVEL_NAME.MAIN_TITLE && MainMenuManager.shared != null
			&& AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST && BFProxyServer.shared.Server.IsLogin, listScenes);

		Assert.True(bGuestOnTitle, string.Join(" ", listScenes));
		Assert.Equal(new[] { "BEGIN", "INTRO_PLAY", "LOADING", "MAIN_TITLE", "LOADING", "CHARACTER_SELECT", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.ToArray());
		Assert.Equal("Anna", UserProfileInfo.shared.GetUserName());
		// The game's log: no step of the start may throw or report an error.
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// After the start, the title's aquarium button: the aquarium scene shows the player's aquarium
	// as the server holds it (a fish put in it once the account is made), with its main UI.
	[Fact]
	public void TitleOpensTheAquariumTheServerHolds()
	{
		GameServer game = null;
		ServerAccount account = null;
		bool bFishShown = false;
		List<string> listScenes = new List<string>();
		string strLog = Run(1300, new List<string>(START) { "760,560@800" }, () =>
		{
			if (account == null && (account = game.FindAccount("Anna")) != null)
				account.m_aquariums[0].m_fishes[77] = new ServerAccount.Fish { m_sn = 77, m_fishCode = 201010010, m_grade = 1, m_length = 3000, m_weight = 900, m_remainedLifeTime = 3600 };
			return bFishShown = AquariumPlay.shared != null && AquariumPlay.shared.AquariumUIShared != null
				&& AquariumPlay.shared.AquaData.aquariumAll[0].dicCatchedFishInfo.ContainsKey(77) && AquariumFishObjectManager.shared.ListFishObject.Count == 1;
		}, listScenes, server => game = server);

		Assert.True(bFishShown, string.Join(" ", listScenes));
		// The aquarium loads its main UI's scene on top in the frame it is built.
		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", nameof(SEUIType.AquariumMainUI) }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.Equal(SCENE_LEVEL_NAME.AQUARIUM, BF2SceneLevel.shared.CurrentScene);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// After the start, the title's single menu, its shop button, the item tab, the first rod's buy
	// button and the question's yes: the game server sells the rod for coins, its price comes off
	// the player's coins and the rod is in the inventory.
	[Fact]
	public void ShopBuysARodWithCoins()
	{
		const uint ROD = 503010020;
		MainShopCategoryUI.shared = null;
		int iCoin = -1;
		List<string> listScenes = new List<string>();
		string strLog = Run(1100, new List<string>(START) { "200,560@780", "710,70@840", "850,84@870", "686,316@900", "388,337@940" }, () =>
		{
			if (iCoin < 0 && MainShopCategoryUI.shared != null)
				iCoin = UserProfileInfo.shared.GetCoin();
			return iCoin >= 0 && UserInventoryInfo.shared.isHasItem(ROD) && UserProfileInfo.shared.GetCoin() != iCoin;
		}, listScenes);

		Assert.True(UserInventoryInfo.shared.isHasItem(ROD), string.Join(" ", listScenes));
		Assert.Equal(iCoin - BF2Table.shared.GetElement(ROD).ItemInfo.BuyPrice, UserProfileInfo.shared.GetCoin());
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// From the world map (the start without the way back): the first stage, one-touch mode, go
	// fishing; a cast at the mark, the strike when the float goes under, the fight's first help
	// closed, reeling in until the fish is landed; on the result popup the fish is kept, then the
	// out-of-stamina notice's OK, the pause button and its exit: the catch is in the player's
	// records and on the game server (its stage and aquarium), and the player is on the world map.
	[Fact]
	public void FishingKeepsTheCatchInTheRecordsAndReturnsToTheWorldMap()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "280,420@760", "110,148@820", "790,590@850", "450,440@1110", "860,560@1140", "480,340@1160", "860,560@1182",
			"480,320@1310", "480,320@1330", "480,320@1345-2150", "583,490@2170", "480,337@2500", "50,50@2540", "480,360@2600" });
		string strLog = Run(2700, listInput, () => listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP
			&& WorldMapManager.shared != null, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(1, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
		Assert.Contains(account.m_aquariums[0].m_fishes.Values, f => f.m_fishCode == FISH);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// After the start, the title's option button, its settings entry, the effect volume's row (full
	// steps over to none) and the back button: the sound is off in the player's settings, and the
	// next start from the same data folder finds it off.
	[Fact]
	public void SettingsKeepTheSoundOffForTheNextStart()
	{
		string strData = Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());
		List<string> listScenes = new List<string>();
		string strLog = Run(1100, new List<string>(START) { "480,560@800", "480,320@900", "300,230@960", "905,45@1000" },
			() => listScenes.Contains(SCENE_LEVEL_NAME.SETTING) && MainMenuManager.shared != null, listScenes, null, strData);

		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "SETTING", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(0f, SettingInfo.shared.fEffectVolume);
		strLog += Run(10, new List<string>(), () => Application.loadedLevelName == SCENE_LEVEL_NAME.INTRO, new List<string>(), null, strData);
		Directory.Delete(strData, true);
		Assert.Equal(0f, SettingInfo.shared.fEffectVolume);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// After the start, a bass recorded as the catch's result popup records it, then the title's
	// option button and its wall of fish entry: the wall opens on one of its three folders (the
	// right arrow turns to the next) and on the lake fish's page the bass's frame shows it caught.
	[Fact]
	public void WallOfFishShowsTheCaughtFish()
	{
		bool bCaught = false;
		AnimationPlay aniBass = null;
		List<string> listInput = new List<string>(START) { "480,560@800", "480,400@900" };
		List<string> listScenes = new List<string>();
		string strLog = Run(1200, listInput, () =>
		{
			if (!bCaught && listScenes.Count == 10 && MainMenuManager.shared != null)
			{
				UserFishRecord.shared.FishRecord.AddCatchInfo(new stUserFishInfo { fishID = 201010010, grade = enFISH_GRADE.SMALL, fLength = 25, fWeight = 1.5f });
				UserFishRecord.shared.SaveToLocal();
				bCaught = true;
			}
			if (GUIWallOfFishCustum.shared == null || Time.frameCount % 20 != 0)
				return false;
			if ((aniBass = GUIWallOfFishCustum.shared.GetPlayObjectManager().FindAniPlayByContatins("FISH_201010010")) == null)
				listInput.Add("680,50@" + (Time.frameCount + 2));
			return aniBass != null;
		}, listScenes);

		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "WALL_OF_FISH" }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.NotNull(aniBass);
		// A caught fish plays its clip 0, one not caught yet its clip 4.
		Assert.Equal(0, aniBass.CurrAniIdx);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// After the start, the guest's mark at the title's top left: the player's info shows the
	// player's name, level and coins.
	[Fact]
	public void UserInfoShowsTheProfile()
	{
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		string strLog = Run(1000, new List<string>(START) { "60,60@800" }, () =>
		{
			if (GUIUserInfoCustum.shared == null || GUIUserInfo_Scroll.shared == null)
				return false;
			Texts(GUIUserInfoCustum.shared.transform, listTexts);
			return true;
		}, listScenes);

		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "USERINFO" }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.Contains("Anna", listTexts);
		Assert.Contains("Level " + UserProfileInfo.shared.Level, listTexts);
		Assert.Contains("Coins " + UserProfileInfo.shared.coin.ToString("n0"), listTexts);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// From the world map (the start without the way back), its shop, with a discount coupon the
	// game server gives the new player: the shop scene's item sign, the second rod bought without
	// the coupon; the first rod without it costs too much, so the bank opens and its coin pack
	// (real money) goes to the store stand-in, which answers unpaid; then the first rod with the
	// coupon, the tab's exit and the shop's exit. Both rods are bought with coins, the coupon took
	// its 20% off and is used up, nothing was paid or given for the coin pack (on the game server
	// too), and the player is back on the world map.
	[Fact]
	public void ShopSceneBuysWithCoinsAndACouponButNotUnpaidCoins()
	{
		const uint ROD1 = 503010010, ROD2 = 503010020, COUPON = 508020010, COINS = 506010010;
		GameServer game = null;
		int iQueued = -1;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "780,120@760", "150,120@820", "686,484@880", "480,454@920", "686,316@980", "480,454@1020", "388,337@1060",
			"686,484@1100", "305,337@1140", "850,84@1180", "686,316@1220", "246,454@1260", "858,544@1320", "870,570@1360" });
		string strLog = Run(1500, listInput, () =>
		{
			if (!listScenes.Contains(SCENE_LEVEL_NAME.SHOP_MAIN) || WorldMapManager.shared == null)
				return false;
			// The store purchases the game keeps to send to the server.
			iQueued = UserInAppPurchaseInfo.shared.GetCountContain(COINS);
			return true;
		}, listScenes, server =>
		{
			game = server;
			game.StartItems = new[] { COUPON, 1u };
		});

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "SHOP_MAIN", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.True(UserInventoryInfo.shared.isHasItem(ROD1) && UserInventoryInfo.shared.isHasItem(ROD2));
		Assert.Empty(UserInventoryInfo.shared.GetHaveCouponList());
		Assert.Equal(1000 - 300 - (800 - 800 * 20 / 100), UserProfileInfo.shared.GetCoin());
		Assert.Contains("OnPurchaseFailed - " + InAppStore.strUnpaid, strLog);
		Assert.Equal(0, iQueued);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)UserProfileInfo.shared.GetCoin(), account.m_coin);
		Assert.False(account.m_isPaidByGoods);
		Assert.Contains(ROD1, Held(account));
		Assert.Contains(ROD2, Held(account));
		Assert.DoesNotContain(COUPON, Held(account));
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// The item codes in a server account's inventory slots.
	static List<uint> Held(ServerAccount account)
	{
		List<uint> list = new List<uint>();
		foreach (ServerAccount.Slot slot in account.m_slots)
			list.Add(slot.m_itemCode);
		return list;
	}

	// The texts shown under a play object.
	static void Texts(Transform t, List<string> list)
	{
		if (t.GetComponent<SETextMesh>() != null)
			list.Add(t.GetComponent<SETextMesh>().GetText());
		foreach (Transform child in t)
			Texts(child, list);
	}

	// From the world map, the first stage in one-touch mode as above, but the catch's result popup
	// sells the fish: the game server pays its sell coins for its grade and the player's coins follow.
	[Fact]
	public void FishingSellsTheCatchForItsCoins()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "280,420@760", "110,148@820", "790,590@850", "450,440@1110", "860,560@1140", "480,340@1160", "860,560@1182",
			"480,320@1310", "480,320@1330", "480,320@1345-2150", "377,490@2170" });
		string strLog = Run(2500, listInput, () => UserStageInfo.shared != null && UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount() == 1
			&& UserProfileInfo.shared.GetCoin() != 1000, listScenes, server => game = server);

		int iSellCoin = BF2Table.shared.GetElement_FISH(FISH).GetSellCoin(enFISH_GRADE.SMALL);
		Assert.Equal(1000 + iSellCoin, UserProfileInfo.shared.GetCoin());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1000u + (uint)iSellCoin, account.m_coin);
		Assert.Equal(1u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
		Assert.DoesNotContain(account.m_aquariums[0].m_fishes.Values, f => f.m_fishCode == FISH);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// From the world map to the first strengthening's yes, as host/strengthen-gacha.touches goes.
	static readonly string[] TO_STRENGTHEN = { "780,120@760", "160,520@820", "480,320@860", "480,320@900", "480,320@940", "640,480@990",
		"640,480@1100", "110,100@1200", "480,320@1230", "480,320@1270", "480,320@1310", "480,320@1350", "550,202,300,300@1380-1384",
		"480,320@1420", "752,550@1450", "388,337@1480" };

	// From the world map, the shop scene's robot (run as host/strengthen-gacha.touches): the gacha
	// machine with its tutorial and two spins for coins; its switch to strengthening with its tutorial,
	// the rod held from the start dragged to the strengthen slot and strengthened twice, then once more
	// with no titanium left; the back button and the shop's exit. The rod is +2, the titanium spent, the
	// two prizes held and their coins paid, on the client and on the game server; both tutorials are done.
	[Fact]
	public void ShopSceneStrengthensARodAndPlaysTheGacha()
	{
		const uint ROD = 503010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(TO_STRENGTHEN);
		listInput.AddRange(new[] { "480,320@1560", "480,480@1600", "752,550@1640", "388,337@1680", "480,480@1800", "752,550@1840",
			"480,337@1880", "844,86@1920", "388,337@1960", "870,570@2000" });
		string strLog = Run(2200, listInput, () => listScenes.Contains(SCENE_LEVEL_NAME.SHOP_MAIN) && WorldMapManager.shared != null, listScenes, server =>
		{
			game = server;
			game.StartItems = new[] { ROD, 1u };
		});

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "SHOP_MAIN", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(ROD, UserInventoryInfo.shared.GetInvenInfoItem(0, 0).id);
		Assert.Equal(2, UserInventoryInfo.shared.GetInvenInfoItem(0, 0).enchantCount);
		Assert.Equal(2, account.m_slots[0, 0].m_upgradeLevel);
		Assert.Equal(0, UserProfileInfo.shared.GetTitanium());
		Assert.Equal(0u, account.m_material);
		// The gacha's two prizes beside the rod held from the start.
		Assert.Equal(3, UserInventoryInfo.shared.HasItemCount(game.GachaItems[0]) + UserInventoryInfo.shared.HasItemCount(game.GachaItems[1]));
		Assert.Equal(3, Held(account).FindAll(c => Array.IndexOf(game.GachaItems, c) >= 0).Count);
		Assert.Equal(1000 - 2 * 300, UserProfileInfo.shared.GetCoin());
		Assert.Equal(1000u - 2 * 300, account.m_coin);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_GACHA);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_STRENGTHEN);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}

	// As above to the first strengthening, where the game server's chance at level 0 is none: the
	// failure's popup shows, and the rod keeps its level while its titanium is spent, on both sides.
	[Fact]
	public void ShopSceneStrengthenFailsAndTheRodKeepsItsLevel()
	{
		const uint ROD = 503010010;
		GameServer game = null;
		bool bFailedShown = false;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(TO_STRENGTHEN);
		string strLog = Run(1700, listInput, () => (bFailedShown |= GUIFailedStrengthen.shared != null) && UserProfileInfo.shared.GetTitanium() == 1,
			listScenes, server =>
			{
				game = server;
				game.StartItems = new[] { ROD, 1u };
				game.UpgradeChances = new uint[] { 0 };
			});

		Assert.True(bFailedShown, string.Join(" ", listScenes));
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(0, UserInventoryInfo.shared.GetInvenInfoItem(0, 0).enchantCount);
		Assert.Equal(0, account.m_slots[0, 0].m_upgradeLevel);
		Assert.Equal(1, UserProfileInfo.shared.GetTitanium());
		Assert.Equal(1u, account.m_material);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}
}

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

	// The texts shown under a play object.
	static void Texts(Transform t, List<string> list)
	{
		if (t.GetComponent<SETextMesh>() != null)
			list.Add(t.GetComponent<SETextMesh>().GetText());
		foreach (Transform child in t)
			Texts(child, list);
	}

	// host/fishing-simulation.touches: from the world map, the first stage in simulation mode (its
	// lesson declined); a catch reeled in and sold, a fish lost for want of a strike, a catch kept;
	// the exit to the map and back to the main title. Both catches are in the player's records and
	// on the game server, the kept one in its aquarium, the sold one's coins with the player on both
	// sides, and the catches' experience has raised the player's level.
	[Fact]
	public void SimulationFishingSellsOneLosesOneKeepsOneAndLevelsUp()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		string strRoot = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(strRoot, "host")))
			strRoot = Path.GetDirectoryName(strRoot.TrimEnd('/', '\\'));
		List<string> listInput = new List<string>(Program.Touches(Path.Combine(strRoot, "host", "fishing-simulation.touches")));
		string strLog = Run(3900, listInput, () => listScenes.Contains("STAGE") && MainMenuManager.shared != null && game.FindAccount("Anna").m_level == 2,
			listScenes, server => game = server);

		Assert.Equal(new[] { "STAGE", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(enSTAGE_PLAY_MODE.SIMULATION, UserProfileInfo.shared.lastPlayedMode);
		Assert.Equal(2, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(2, UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount());
		Assert.Equal(1, UserProfileInfo.shared.fishingFailed);
		int iSellCoin = BF2Table.shared.GetElement_FISH(FISH).GetSellCoin(enFISH_GRADE.SMALL);
		Assert.Equal(1000 + iSellCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal(1, UserProfileInfo.shared.Level);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1000u + (uint)iSellCoin, account.m_coin);
		Assert.Equal(2u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
		Assert.Single(account.m_aquariums[0].m_fishes.Values, f => f.m_fishCode == FISH);
		Assert.DoesNotMatch("(?m)^(Exception|Error): ", strLog);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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

	// The touches of the scripts host/NAME, one after another, as the host reads them.
	static List<string> Touches(params string[] strNames)
	{
		string strRoot = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(strRoot, "host")))
			strRoot = Path.GetDirectoryName(strRoot.TrimEnd('/', '\\'));
		return strNames.SelectMany(strName => Program.Touches(Path.Combine(strRoot, "host", strName))).ToList();
	}

	// Runs the host in-process from a new install (or the data folder strData of an earlier run; with
	// strServer, servers that keep what they hold in that folder) with the game's statics reset;
	// returns the game's log and the scenes loaded, in order.
	static string Run(int iFrames, List<string> listInput, Func<bool> bStop, List<string> listScenes, Action<GameServer> started = null, string strData = null, Action<LaunchServer> launched = null, string strServer = null)
	{
		foreach (string strField in new[] { "dicSprite", "dicAni" })
			((IDictionary)typeof(SprMotManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		if (ProxyServer.Instance.IsInitialized)
			ProxyServer.Instance.Uninitialize(out _);
		StageCustumMainMenuTitle.bFirstEnterMainTitle = true;
		GUIGlobalLoginCheck.bProgressLoginCheck = false;
		GUIGlobalLoginCheck.bLastResult = false;
		AquariumPlay.bTutorialMode = false;
		GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.INIT;
		// What a run leaves open at its end: the inventory and the back key's handlers.
		GUIInventory.shared = null;
		GUIInventory_Tabs.shared = null;
		GUIInventory_Character.shared = null;
		InputControl.listDelegateMethod_BackPressed.Clear();
		// And the play ends still queued when the game quits itself.
		PlayObjectRoot.dicPlayEndDelegate.Clear();
		string strDir = strData ?? Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());

		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		Program.Run(strDir, iFrames, listInput, 10, () =>
		{
			if (Application.loadedLevelName.Length > 0 && (listScenes.Count == 0 || listScenes[listScenes.Count - 1] != Application.loadedLevelName))
				listScenes.Add(Application.loadedLevelName);
			return bStop();
		}, started, launched, strServer);
		System.Console.SetOut(console);
		ProxyServer.Instance.Uninitialize(out _);
		if (strData == null)
			Directory.Delete(strDir, true);
		// What the engine stand-in logged as an exception or an error during the run fails the test,
		// named with its first lines.
		string strLog = log.ToString();
		string[] arrLogged = Regex.Matches(strLog, "(?m)^(Exception|Error): .*(\n +at .*){0,3}").Select(m => m.Value).ToArray();
		Assert.True(arrLogged.Length == 0, arrLogged.Length + " logged:\n" + string.Join("\n", arrLogged.Distinct().Take(5)));
		return strLog;
	}

	// The host's own start, in-process: BF2BeginScript, the intro, the title's account popup (a
	// new guest from the game server), character select with a name, the world map, then back
	// to the main title, where the guest is logged in.
	[Fact]
	public void StartReachesMainTitleWithLoggedInGuest()
	{
		List<string> listScenes = new List<string>();
		bool bGuestOnTitle = false;
		Run(1200, new List<string>(START), () => bGuestOnTitle = Application.loadedLevelName == SCENE_LEVEL_NAME.MAIN_TITLE && MainMenuManager.shared != null
			&& AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST && BFProxyServer.shared.Server.IsLogin, listScenes);

		Assert.True(bGuestOnTitle, string.Join(" ", listScenes));
		Assert.Equal(new[] { "BEGIN", "INTRO_PLAY", "LOADING", "MAIN_TITLE", "LOADING", "CHARACTER_SELECT", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.ToArray());
		Assert.Equal("Anna", UserProfileInfo.shared.GetUserName());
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
		Run(1300, new List<string>(START) { "760,560@800" }, () =>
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
	}

	// After the start, the title's single menu, its shop button, the item tab, the first rod's buy
	// button and the question's yes: the game server sells the rod for coins, its price comes off
	// the player's coins and the rod is in the inventory. Then the item tab's reel tab: its list
	// shows the table's reel.
	[Fact]
	public void ShopBuysARodWithCoins()
	{
		const uint ROD = 503010020, REEL = 503030010;
		MainShopCategoryUI.shared = null;
		int iCoin = -1;
		List<string> listScenes = new List<string>();
		FieldInfo fieldList = typeof(MainShopCategoryUI).GetField("listEleItems", BindingFlags.NonPublic | BindingFlags.Instance);
		List<BF2TableElement> listShown = null;
		Run(1100, new List<string>(START) { "200,560@780", "710,70@840", "850,84@870", "686,316@900", "388,337@940", "370,80@975" }, () =>
		{
			if (iCoin < 0 && MainShopCategoryUI.shared != null)
				iCoin = UserProfileInfo.shared.GetCoin();
			listShown = MainShopCategoryUI.shared != null ? (List<BF2TableElement>)fieldList.GetValue(MainShopCategoryUI.shared) : listShown;
			return iCoin >= 0 && UserInventoryInfo.shared.isHasItem(ROD) && UserProfileInfo.shared.GetCoin() != iCoin && listShown.Any(e => e.UIID == REEL);
		}, listScenes);

		Assert.True(UserInventoryInfo.shared.isHasItem(ROD), string.Join(" ", listScenes));
		Assert.Equal(iCoin - BF2Table.shared.GetElement(ROD).ItemInfo.BuyPrice, UserProfileInfo.shared.GetCoin());
		Assert.Equal(new[] { REEL }, listShown.Select(e => e.UIID).ToArray());
	}

	// host/fishing.touches, from the world map (the start without the way back): the first stage,
	// one-touch mode, go fishing; a cast at the mark, the strike when the float goes under, the
	// fight's first help closed, reeling in; a tap on the stamina bar opens its help while the fish
	// is on, its OK, reeling on until the fish is landed; on the result popup the fish is kept, then
	// the out-of-stamina notice's OK, the pause button and its exit: the catch is in the player's
	// records and on the game server (its stage and aquarium), and the player is on the world map.
	[Fact]
	public void FishingKeepsTheCatchInTheRecordsAndReturnsToTheWorldMap()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		bool bStaminaHelp = false;
		List<string> listScenes = new List<string>();
		Run(2700, Touches("fishing.touches"), () =>
		{
			GameObject goDialog = GameObject.Find("GUIGlobalDialog");
			bStaminaHelp |= goDialog != null && ProAngler.shared?.state == enANGLER_ACTION_STATE.FISHING
				&& goDialog.GetComponent<GUIGlobalDialog>().text.textMesh.GetText() == BF2Table.shared.GetElement_STRING(402060120).GetString();
			return listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.True(bStaminaHelp);
		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(1, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
		Assert.Contains(account.m_aquariums[0].m_fishes.Values, f => f.m_fishCode == FISH);
	}

	// host/fishing.touches for a player levelled to 9 by the game's own level-up, the catch's experience
	// short of the tenth by one: the catch opens the Silver rank, whose popup names its reward, and
	// the game server gives its coins (and the Bronze rank's, at level 1), once each.
	[Fact]
	public void TheTenthLevelOpensTheSilverRankAndItsReward()
	{
		GameServer game = null;
		List<string> listTexts = new List<string>();
		Run(2800, Touches("fishing.touches"), () =>
		{
			UserProfileInfo profile = UserProfileInfo.shared;
			if (StageManager.shared != null && profile.Level == 0)
			{
				while (profile.Level < 9)
				{
					profile.currentLevelExp = UserProfileInfo.GetLevelUpNeedExpByLevelType(profile.LevelType);
					profile.checkLevelAchievementComplete();
				}
				profile.currentLevelExp = UserProfileInfo.GetLevelUpNeedExpByLevelType(profile.LevelType) - 1;
			}
			if (listTexts.Count == 0 && GUIPopupFishingLevelUp.shared != null && GUIPopupFishingLevelUp.shared.enabled)
				Texts(GUIStageCustum.shared.transform, listTexts);
			ServerAccount a = game.FindAccount("Anna");
			return listTexts.Count > 0 && a != null && a.m_coin == profile.GetCoin() && a.m_missions.Contains(703020010);
		}, new List<string>(), server => game = server);

		Assert.Equal(10, UserProfileInfo.shared.Level);
		Assert.Contains("A new rank: 0 points and 200 coins.", listTexts);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(11, account.m_level);
		Assert.Equal(new[] { 703010010u, 703020010u }, account.m_missions.Where(m => m / 1000000 == 703).ToArray());
		Assert.Equal(game.StartCoin + (uint)account.m_missions.Sum(m => game.MissionCoins(m)), account.m_coin);
	}

	// After the start, the title's option button, its settings entry, the music volume's row twice
	// (over full to none, then a fifth), the hand's row, the vibration's and the two-hand play's
	// switches (off; the latter's notice closed), the terms' row and the back key: the
	// terms page opened, the settings are changed and the title is back at its option menu; the
	// next start from the same data folder reads them back.
	[Fact]
	public void SettingsChangedOnTheTitleAreReadBackOnTheNextStart()
	{
		string strData = Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());
		List<string> listScenes = new List<string>();
		bool bTerms = false, bOptionMenu = false;
		Run(1200, new List<string>(START) { "480,560@800", "480,320@900", "660,230@960", "660,230@980", "660,400@1000", "300,90@1010", "660,90@1020", "480,337@1040", "480,540@1070", "key:Escape@1110" },
			() =>
			{
				bTerms |= GameObject.Find("GUIProvisionPage")?.GetComponent<GUIProvisionPage>() != null;
				return bOptionMenu = listScenes.Contains(SCENE_LEVEL_NAME.SETTING) && MainMenuManager.shared?.mainMenuLevel == enMAINMENU_LEVEL.OPTION;
			}, listScenes, null, strData);

		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "SETTING", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.True(bOptionMenu);
		Assert.True(bTerms);
		Assert.Equal((0.2f, false, false, false), (SettingInfo.shared.fBGMVolume, SettingInfo.shared.bRightHand, SettingInfo.shared.bVibration, SettingInfo.shared.bTwoHandPlay));
		Run(10, new List<string>(), () => Application.loadedLevelName == SCENE_LEVEL_NAME.INTRO, new List<string>(), null, strData);
		Directory.Delete(strData, true);
		Assert.Equal((0.2f, false, false, false), (SettingInfo.shared.fBGMVolume, SettingInfo.shared.bRightHand, SettingInfo.shared.bVibration, SettingInfo.shared.bTwoHandPlay));
	}

	// host/language.touches: the settings' language row switches to Korean; in Korean the title's
	// single button opens the single menu, its go-fishing the world map, a stage's go-fishing the
	// stage; the stage's settings step the row round to English, which the next loading applies.
	[Fact]
	public void TitleAndGoFishingButtonsWorkAfterALanguageChange()
	{
		List<string> listScenes = new List<string>();
		bool bKoreanSingle = false, bKoreanStage = false;
		string strKoreanOK = null;
		Run(2100, Touches("start.touches", "language.touches"), () =>
		{
			bool bKorean = BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL;
			bKoreanSingle |= bKorean && MainMenuManager.shared?.mainMenuLevel == enMAINMENU_LEVEL.SINGLE;
			bKoreanStage |= bKorean && StageManager.shared != null;
			if (bKorean && StageManager.shared != null)
				strKoreanOK = BF2Table.shared.GetElement_STRING(401010010).GetString();
			return listScenes.Count(s => s == SCENE_LEVEL_NAME.STAGE) == 2 && StageManager.shared != null;
		}, listScenes);

		Assert.True(bKoreanSingle);
		Assert.True(bKoreanStage);
		Assert.Equal("OK", strKoreanOK);
		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "WORLD_MAP", "LOADING", "STAGE", "LOADING", "SETTING", "LOADING", "STAGE" }, listScenes.GetRange(listScenes.Count - 9, 9).ToArray());
		Assert.Equal((STRING_LANGUAGE.ENGLISH, STRING_LANGUAGE.ENGLISH), (SettingInfo.shared.nLanguage, BF2TableElementString.CurrentLanguage));
	}

	// A left-handed player (set on the world map) goes fishing: the stage reads the hand from the
	// settings and is drawn mirrored, so its pause button is at the top right; the pause menu's
	// settings open the settings page.
	[Fact]
	public void LeftHandedStageIsMirroredAndItsPauseMenuOpensTheSettings()
	{
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "280,420@760", "110,148@820", "790,590@850", "910,50@1110", "480,290@1150" });
		bool bLeftHandStage = false;
		Run(1300, listInput, () =>
		{
			if (WorldMapManager.shared != null)
				SettingInfo.shared.bRightHand = false;
			bLeftHandStage |= StageManager.shared != null && !StageManager.shared.bRightHand;
			return Application.loadedLevelName == SCENE_LEVEL_NAME.SETTING && GUISettingCustum.shared != null;
		}, listScenes);

		Assert.True(bLeftHandStage);
		Assert.Equal(new[] { "STAGE", "LOADING", "SETTING" }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.Equal(enSTAGE_PAUSE_MENU.OPTION, GUIStagePause.selectedMenu);
	}

	// After the fishing path (the catch kept; leaving the stage, the game server gives the rewards
	// of the two achievements the catch completed and of the rank its level opened, once) and back
	// to the title: the guest's mark opens the player's info, which counts the catch, the share of
	// achievements and the coins; its flag opens the country
	// dialog, a tap between the flags does nothing, the second flag chooses Korea; back to the
	// title, where the game server takes the country. The option menu's wall of fish, turned to
	// the lake fish's page: the bass's frame shows it caught, and a tap on it opens its detail.
	[Fact]
	public void UserInfoCountryAndTheWallOfTheCaughtFish()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		List<string> listDetail = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "280,420@760", "110,148@820", "790,590@850", "450,440@1110", "860,560@1140", "480,340@1160", "860,560@1182",
			"480,320@1310", "480,320@1330", "480,320@1345-2150", "583,490@2170", "480,337@2500", "50,50@2540", "480,360@2600",
			"key:Escape@2650", "60,60@2730", "760,90@2820", "480,345@2850", "296,195@2880", "905,45@2940", "480,560@3020", "480,400@3120" });
		AnimationPlay aniBass = null;
		Run(3500, listInput, () =>
		{
			if (listTexts.Count == 0 && GUIUserInfo_Scroll.shared != null)
				Texts(GUIUserInfoCustum.shared.transform, listTexts);
			if (GUIWallOfFishCustum.shared == null || Time.frameCount % 20 != 0)
				return false;
			// The wall opens on one of its three folders: the right arrow turns to the lake fish, then the bass is tapped.
			if (aniBass == null && (aniBass = GUIWallOfFishCustum.shared.GetPlayObjectManager().FindAniPlayByContatins("FISH_201010010")) == null)
				listInput.Add("680,50@" + (Time.frameCount + 2));
			else if (aniBass != null && GUIWallOfFishCustum.shared.GetComponent<GUIWallOfFishDetailInfo>() == null)
				listInput.Add("160,280@" + (Time.frameCount + 2));
			else if (aniBass != null)
				Texts(GUIWallOfFishCustum.shared.transform, listDetail);
			return listDetail.Count > 0;
		}, listScenes, server => game = server);

		Assert.Contains("Fish caught 1", listTexts);
		ServerAccount account = game.FindAccount("Anna");
		// The catch's level (1) opens the Bronze rank, whose reward the server gives too.
		Assert.Equal(new[] { 701010030u, 701010050u, 703010010u }, account.m_missions.ToArray());
		Assert.Equal(game.StartCoin + 300, account.m_coin);
		// 2 of the 41 achievements, the ranks' rewards not counted.
		Assert.Contains("Achievements 5%", listTexts);
		Assert.Contains("Coins " + account.m_coin.ToString("n0"), listTexts);
		Assert.Equal((int)account.m_coin, UserProfileInfo.shared.coin);
		Assert.Equal(enNATIONAL_FLAG.KOREA, UserProfileInfo.shared.nationalflag);
		Assert.False(UserProfileInfo.shared.bChangedNationalFlag);
		Assert.Equal((ushort)enNATIONAL_FLAG.KOREA, account.m_countryCode);
		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "USERINFO", "LOADING", "MAIN_TITLE", "LOADING", "WALL_OF_FISH" },
			listScenes.GetRange(listScenes.Count - 7, 7).ToArray());
		// A caught fish plays its clip 0, one not caught yet its clip 4.
		Assert.Equal(0, aniBass.CurrAniIdx);
		Assert.Contains("Caught 1", listDetail);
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
	}

	// The item codes in a server account's inventory slots.
	static List<uint> Held(ServerAccount account)
	{
		List<uint> list = new List<uint>();
		foreach (ServerAccount.Slot slot in account.m_slots)
			list.Add(slot.m_itemCode);
		return list;
	}

	// How many of an item a server account's inventory slots hold.
	static uint HeldCount(ServerAccount account, uint itemCode) => (uint)account.m_slots.Cast<ServerAccount.Slot>().Where(s => s.m_itemCode == itemCode).Sum(s => s.m_quantity);

	// After the start and the shop's rod, the back key closes the shop and the single menu's
	// inventory button opens the inventory. The rod (its fourth slot) and the reel (the first) are
	// dragged onto the angler; the float (the second) is chosen and thrown away on the sell button;
	// the equipped rod dragged from the angler onto the sell button stays; the treasure box (the
	// third) is opened with the use button; the locked second tab is bought; Ariel's tab buys her,
	// who is the angler then, and Joe's tab switches back. The rod and the reel are equipped (the
	// stats shown change), the float is sold for its price, the box gave its line, the tab is open
	// and Ariel is the player's, on the client and on the game server.
	[Fact]
	public void InventoryEquipsSellsOpensTheBoxExtendsAndSwitchesAnglers()
	{
		const uint ROD = 503010020, REEL = 503030010, FLOAT = 503020010, BOX = 508010010, LINE = 503050010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listBefore = new List<string>(), listAfter = new List<string>();
		bool bAriel = false;
		Run(1900, new List<string>(START) { "200,560@780", "710,70@840", "850,84@870", "686,316@900", "388,337@940", "370,80@975", "key:Escape@1000",
			"800,70@1040", "793,182>350,300@1080-1095", "577,182>350,300@1110-1125", "649,182@1150", "919,514@1180", "355,387@1220",
			"235,147>919,514@1300-1315", "721,182@1350", "585,522@1380", "480,320@1500", "645,118@1540", "388,337@1580", "480,337@1640", "118,223@1680", "388,337@1720", "480,337@1780", "118,148@1820" }, () =>
		{
			if (GUIInventory.shared == null)
				return false;
			// The stats before the first drag, and as they are now.
			List<string> list = Time.frameCount < 1080 ? listBefore : listAfter;
			list.Clear();
			Texts(GUIInventory.shared.GetPanel().transform, list);
			bAriel |= UserProfileInfo.shared.lastPlayedAngler == enANGLER.ARIEL;
			return bAriel && UserProfileInfo.shared.lastPlayedAngler == enANGLER.JOE;
		}, listScenes, server => game = server);

		UserInventoryInfo inventory = UserInventoryInfo.shared;
		Assert.Equal(ROD, inventory.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)?.id);
		Assert.Equal(REEL, inventory.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_REEL)?.id);
		Assert.True(inventory.isHasItem(LINE) && !inventory.isHasItem(FLOAT) && !inventory.isHasItem(BOX));
		// The reel adds 5 to the tension, the rod to the casting range.
		Assert.Contains("Tension 0", listBefore);
		Assert.Contains("Tension 5", listAfter);
		Assert.NotEqual(listBefore.Find(s => s.StartsWith("Casting")), listAfter.Find(s => s.StartsWith("Casting")));
		// The shop's rod, the float's sale, the tab and Ariel.
		int iCoin = 1000 - BF2Table.shared.GetElement(ROD).ItemInfo.BuyPrice + BF2Table.shared.GetElement(FLOAT).ItemInfo.SellPrice
			- BF2Table.shared.GetElement(BF2Global.BUY_TAB_ITEM_CODE).ItemInfo.BuyPrice - BF2Table.shared.GetElement(UserInventoryItemID.CHAR_ARIEL).ItemInfo.BuyPrice;
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)iCoin, account.m_coin);
		Assert.True(inventory.GetBuyTab2() && account.m_tabUnlocked[1]);
		Assert.True(bAriel && inventory.GetBuyAriel() && account.m_characters.Contains(UserInventoryItemID.CHAR_ARIEL));
		List<ServerAccount.Slot> listSlots = new List<ServerAccount.Slot>();
		foreach (ServerAccount.Slot slot in account.m_slots)
			if (slot.m_itemCode != 0)
				listSlots.Add(slot);
		// The line took the float's slot.
		Assert.Equal(new[] { (REEL, true), (LINE, false), (ROD, true) }, listSlots.ConvertAll(slot => (slot.m_itemCode, slot.m_isEquipped)).ToArray());
	}

	// After the start, the title's aquarium button, past the coins the happy fish made, the hungry
	// fish's notice and the first visit's tutorial (no, thanks); the second tank, two fish's info and
	// the second one sold; two feedings the hungry fish eats and a third with no food left; the other
	// happy fish moved to the first tank; back to the title: the client and the game server hold the
	// same fish, food and coins.
	[Fact]
	public void AquariumShowsSellsAndFeedsFish()
	{
		GameServer game = null;
		SortedSet<ulong> setShown = new SortedSet<ulong>();
		List<string> listScenes = new List<string>();
		Run(2200, new List<string>(START) { "760,560@800", "480,337@900", "480,337@930", "480,320@1030", "480,320@1110",
			"572,337@1190", "880,572@1230", "722,562@1250", "184,95@1300", "480,600@1340", "641,435@1380", "780,250@1420", "388,337@1460",
			"480,600@1500", "880,202@1530", "431,190@1550", "500,300@1580", "520,300@1620", "540,300@1700", "572,337@1740", "401,142@1780", "670,250@1820", "756,240@1850", "480,337@1890", "key:Escape@1940" }, () =>
		{
			if (AquariumFishInfo.shared != null && AquariumFishInfo.shared._CatchedFishInfo_ != null)
				setShown.Add(AquariumFishInfo.shared._CatchedFishInfo_.sn);
			// Back on the title once the game server has the fed fish and the used food.
			ServerAccount a = listScenes.Contains(nameof(SEUIType.AquariumMainUI)) && MainMenuManager.shared != null ? game.FindAccount("Anna") : null;
			return a != null && !a.m_aquaItems.ContainsKey(504020010) && a.m_aquariums[1].m_fishes[1000003].m_cntEaten > 0;
		}, listScenes, server => game = server);

		ServerAccount account = game.FindAccount("Anna");
		AquariumData aquaData = UserAquariumInfo.Shared().GetAquariumData();
		Assert.Equal(new ulong[] { 1000001, 1000002 }, setShown);
		Assert.Equal(1, aquaData.activeAquariumIndex);
		// The sold fish is gone, the moved one is in the first tank; the hungry fish ate both foods and is happy.
		Assert.Equal(new ulong[] { 1000002 }, aquaData.aquariumAll[0].dicCatchedFishInfo.Keys);
		Assert.Equal(new ulong[] { 1000002 }, account.m_aquariums[0].m_fishes.Keys);
		Assert.Equal(new ulong[] { 1000003 }, aquaData.aquariumAll[1].dicCatchedFishInfo.Keys);
		Assert.Equal(new ulong[] { 1000003 }, account.m_aquariums[1].m_fishes.Keys);
		Assert.Equal(FISH_STATE.HAPPY, aquaData.aquariumAll[1].dicCatchedFishInfo[1000003].GetFishState());
		Assert.Equal(2, aquaData.aquariumAll[1].dicCatchedFishInfo[1000003].eatFoodCount);
		Assert.Equal(2, account.m_aquariums[1].m_fishes[1000003].m_cntEaten);
		// The food is used up on both sides.
		Assert.Equal(0, aquaData.GetFishFoodInfoByIndex(0).count);
		Assert.False(account.m_aquaItems.ContainsKey(504020010));
		// The start's 1000 coins, the fish's coins and the sale's 10.
		Assert.True(account.m_coin > 1010, account.m_coin.ToString());
		Assert.Equal((int)account.m_coin, UserProfileInfo.shared.GetCoin());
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
	// lesson declined); a catch reeled in and sold, a fish lost for want of a strike, the cork float
	// equipped from the angler's inventory, a catch kept after its result's treasure box is opened;
	// Al tapped ten times in a row; the exit to the map and back to the main title. Both catches are
	// in the player's records and on the game server, the kept one in its aquarium, the sold one's
	// coins with the player on both sides, and the catches' experience has raised the player's level.
	// The box's line is held on both sides, and the new player's brown box is left. Al reacted to the
	// taps, the tenth angered him with the input locked, and the tap after it reached him again.
	[Fact]
	public void SimulationFishingSellsOneLosesOneKeepsOneAndLevelsUp()
	{
		const uint FISH = 201010010, STAGE = 301010010, FLOAT = 503020010, BOX = 508010010, LINE = 503050010;
		GameServer game = null;
		bool bBoxShown = false;
		// Al's clips in turn from his first reaction to a tap, each with whether the input was locked.
		List<(int, bool)> listAl = new List<(int, bool)>();
		List<string> listScenes = new List<string>();
		List<string> listInput = Touches("fishing-simulation.touches");
		Run(4500, listInput, () =>
		{
			bBoxShown |= GUIPopupFishingResult.shared != null && typeof(GUIPopupFishingResult).GetField("aniTreasure", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(GUIPopupFishingResult.shared) != null;
			if (ProAssistant.shared != null && (ProAssistant.shared.animationPlay.CurrAniIdx == 19 || listAl.Count > 0)
				&& (listAl.Count == 0 || listAl[listAl.Count - 1].Item1 != ProAssistant.shared.animationPlay.CurrAniIdx))
				listAl.Add((ProAssistant.shared.animationPlay.CurrAniIdx, InputControl.shared.GetInputDisableCount() > 0));
			return listScenes.Contains("STAGE") && MainMenuManager.shared != null && game.FindAccount("Anna").m_level == 2
				&& game.FindAccount("Anna").m_coin == UserProfileInfo.shared.GetCoin();
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "STAGE", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(enSTAGE_PLAY_MODE.SIMULATION, UserProfileInfo.shared.lastPlayedMode);
		Assert.Equal(2, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(2, UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount());
		Assert.Equal(1, UserProfileInfo.shared.fishingFailed);
		// The sold fish's coins, the coins of the two achievements the first catch completes and the Bronze rank's.
		int iCoin = 1000 + BF2Table.shared.GetElement_FISH(FISH).GetSellCoin(enFISH_GRADE.SMALL) + 2 * 100 + 100;
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal(1, UserProfileInfo.shared.Level);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)iCoin, account.m_coin);
		Assert.Equal(2u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
		Assert.Single(account.m_aquariums[0].m_fishes.Values, f => f.m_fishCode == FISH);
		Assert.True(bBoxShown);
		Assert.Equal(new[] { (19, false), (21, true), (5, true), (0, false), (19, false) }, listAl);
		Assert.Equal(FLOAT, UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_FLOAT)?.id);
		Assert.Equal((1, 1), (UserInventoryInfo.shared.HasItemCount(LINE), UserInventoryInfo.shared.HasItemCount(BOX)));
		Assert.Equal((1u, 1u), (HeldCount(account, LINE), HeldCount(account, BOX)));
	}

	// The shop scene's robot, run as host/strengthen-gacha.touches with --item 503010010 (the rod
	// after the host's start items, in the fourth slot): the gacha machine with its tutorial and two
	// spins for coins; its switch to strengthening with its tutorial, the rod strengthened once, the
	// reel once, then once more with no titanium left; the back button and the shop's exit. The rod
	// and the reel are +1, the titanium spent, the two prizes held and their coins paid, on the client
	// and on the game server; both tutorials are done.
	[Fact]
	public void ShopSceneStrengthensARodAndPlaysTheGacha()
	{
		const uint ROD = 503010010, REEL = 503030010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		Run(2200, Touches("strengthen-gacha.touches"), () =>
		{
			// The texts of the gacha tutorial's panel, to see its second speech.
			if (GACHATutorial.shared != null)
				Texts(GACHATutorial.shared.playObjectRootPanel.transform, listTexts);
			return listScenes.Contains(SCENE_LEVEL_NAME.SHOP_MAIN) && WorldMapManager.shared != null;
		}, listScenes, server =>
		{
			game = server;
			game.StartItems = game.StartItems.Concat(new[] { ROD, 1u }).ToArray();
		});

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "SHOP_MAIN", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		ServerAccount account = game.FindAccount("Anna");
		foreach ((int iSlot, uint uItem) in new[] { (0, REEL), (3, ROD) })
		{
			Assert.Equal(uItem, UserInventoryInfo.shared.GetInvenInfoItem(0, iSlot).id);
			Assert.Equal(1, UserInventoryInfo.shared.GetInvenInfoItem(0, iSlot).enchantCount);
			Assert.Equal(1, account.m_slots[0, iSlot].m_upgradeLevel);
		}
		Assert.Equal(0, UserProfileInfo.shared.GetTitanium());
		Assert.Equal(0u, account.m_material);
		// The gacha's two prizes beside the rod held from the start.
		Assert.Equal(3, UserInventoryInfo.shared.HasItemCount(game.GachaItems[0]) + UserInventoryInfo.shared.HasItemCount(game.GachaItems[1]));
		Assert.Equal(3, Held(account).FindAll(c => Array.IndexOf(game.GachaItems, c) >= 0).Count);
		Assert.Equal(1000 - 2 * 300, UserProfileInfo.shared.GetCoin());
		Assert.Equal(1000u - 2 * 300, account.m_coin);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_GACHA);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_STRENGTHEN);
		Assert.Contains(BF2Table.shared.GetElement_STRING(406030190).GetString(), listTexts);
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
		Run(1700, Touches("strengthen-gacha.touches"), () => (bFailedShown |= GUIFailedStrengthen.shared != null) && UserProfileInfo.shared.GetTitanium() == 1,
			listScenes, server =>
			{
				game = server;
				game.StartItems = game.StartItems.Concat(new[] { ROD, 1u }).ToArray();
				game.UpgradeChances = new uint[] { 0 };
			});

		Assert.True(bFailedShown, string.Join(" ", listScenes));
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(ROD, UserInventoryInfo.shared.GetInvenInfoItem(0, 3).id);
		Assert.Equal(0, UserInventoryInfo.shared.GetInvenInfoItem(0, 3).enchantCount);
		Assert.Equal(0, account.m_slots[0, 3].m_upgradeLevel);
		Assert.Equal(1, UserProfileInfo.shared.GetTitanium());
		Assert.Equal(1u, account.m_material);
	}

	// A start that buys a rod in the shop and records a catch, then a second start from the same
	// data and server folders, whose game server reads back the accounts the first one kept: the saved
	// player is logged in on the title without the account popup or character select, with the
	// saved name and records, and the coins and the rod the server holds.
	[Fact]
	public void SecondStartContinuesTheSavedPlayerLoggedIn()
	{
		const uint ROD = 503010020;
		string strData = Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());
		string strServer = Path.Combine(Path.GetTempPath(), "host-test-server-" + Path.GetRandomFileName());
		GameServer game = null;
		List<string> listScenes = new List<string>();
		Run(1100, new List<string>(START) { "200,560@780", "710,70@840", "850,84@870", "686,316@900", "388,337@940" }, () =>
		{
			if (UserInventoryInfo.shared == null || !UserInventoryInfo.shared.isHasItem(ROD))
				return false;
			UserFishRecord.shared.FishRecord.AddCatchInfo(new stUserFishInfo { fishID = 201010010, grade = enFISH_GRADE.SMALL, fLength = 25, fWeight = 1.5f });
			UserFishRecord.shared.SaveToLocal();
			return true;
		}, listScenes, null, strData, null, strServer);
		int iCoin = 1000 - BF2Table.shared.GetElement(ROD).ItemInfo.BuyPrice;

		bool bPopup = false;
		string strLoggedIn = null;
		listScenes.Clear();
		Run(600, new List<string>(), () =>
		{
			bPopup |= GameObject.Find("GUIGlobalCreateAccount") != null;
			// The title's account checks have run.
			if (MainMenuManager.shared == null || StageCustumMainMenuTitle.bFirstEnterMainTitle)
				return false;
			// Who the game server logged in.
			strLoggedIn = BFProxyServer.shared.Server.IsLogin ? BFProxyServer.shared.Server.Me.UserID : null;
			return true;
		}, listScenes, server => game = server, strData, null, strServer);
		Directory.Delete(strData, true);
		Directory.Delete(strServer, true);

		Assert.Equal(new[] { "BEGIN", "INTRO_PLAY", "LOADING", "MAIN_TITLE" }, listScenes.ToArray());
		Assert.False(bPopup);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(account.m_userID, strLoggedIn);
		Assert.Equal(account.m_userID, AccountInfo.shared.GetAccountID());
		Assert.Equal("Anna", UserProfileInfo.shared.GetUserName());
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal((uint)iCoin, account.m_coin);
		Assert.True(UserInventoryInfo.shared.isHasItem(ROD));
		Assert.Contains(ROD, Held(account));
		Assert.Equal(1, UserFishRecord.shared.FishRecord.GetFishCatchInfo(201010010).catchCount);
	}

	// After the start, the title's premium badge and its offer's yes: the purchase goes to the store
	// stand-in, which answers unpaid, and nothing is given (nor queued, nor on the game server).
	// Then the back key asks to quit: no keeps the game running, the back key again and yes end it.
	[Fact]
	public void TitlePremiumStaysUnpaidAndTheBackKeyQuits()
	{
		const uint PREMIUM = 506020010;
		GameServer game = null;
		int iFrame = 0, iQueued = -1;
		string strLog = Run(1400, new List<string>(START) { "880,440@800", "388,337@850", "key:Escape@900", "572,337@940", "key:Escape@1000", "388,337@1040" }, () =>
		{
			iFrame = Time.frameCount;
			if (UserInAppPurchaseInfo.shared != null)
				iQueued = UserInAppPurchaseInfo.shared.GetCountContain(PREMIUM);
			return false;
		}, new List<string>(), server => game = server);

		Assert.Contains("OnPurchaseFailed - " + InAppStore.strUnpaid, strLog);
		Assert.Equal(0, iQueued);
		Assert.False(UserProfileInfo.shared.IsPaid);
		ServerAccount account = game.FindAccount("Anna");
		Assert.False(account.m_isPaidByProduct || account.m_isPaidByGoods);
		// The game ended at the yes, not at the no nor at the last frame.
		Assert.InRange(iFrame, 1040, 1045);
	}

	// After the start, the title's aquarium button: a new player's first visit starts the aquarium's
	// tutorial (yes, show me), whose lit editor button opens the editor, where the tutorial's shell is
	// chosen, touched and set; the tutorial ends with its achievement. The editor again, on its cart:
	// the rock (dragged and made bigger) and the coral go in, the castle costs too much (the bank is
	// declined), the cart is bought with the discount coupon the game server gives the new player;
	// the inventory's coral is dragged and set; back to the title. The client and the game server
	// hold the two objects where they were put, their price less 20% is paid, the tutorial's
	// 100 coins are given and the coupon is used up.
	[Fact]
	public void AquariumEditorPlacesBoughtObjectsAfterTheFirstVisitsTutorial()
	{
		const uint ROCK = 140110010, CORAL = 140110020, TUTORIAL = 701010130, COUPON = 508020010;
		GameServer game = null;
		int iCoin = -1;
		List<string> listScenes = new List<string>();
		Run(3400, new List<string>(START) { "760,560@800", "480,337@900", "480,337@930", "480,320@1030", "480,320@1110", "388,337@1190",
			"480,320@1300", "875,288@1400", "384,384@1500", "384,384@1540", "862,600@1600", "300,300@1700", "300,300@1800", "300,300@2150", "875,288@2200",
			"448,48@2260", "312,48@2300", "384,384>250,450@2340-2370", "306,418@2400", "770,48@2440", "448,48@2480", "770,48@2520", "584,48@2560",
			"770,48@2600", "572,337@2640", "820,600@2680", "246,454@2720", "908,29@2780", "384,384>560,300@2840-2870", "862,600@2920", "key:Escape@2980" }, () =>
		{
			// The coins once the tutorial is over and the editor is open again.
			if (iCoin < 0 && AquariumEditorUI.shared != null && !AquariumPlay.bTutorialMode)
				iCoin = UserProfileInfo.shared.GetCoin();
			// Back on the title once the game server has the coral where the inventory set it.
			ServerAccount a = iCoin >= 0 && MainMenuManager.shared != null ? game.FindAccount("Anna") : null;
			ItemSlotInfo coral = a == null ? null : UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].dicItemSlotInfo.Values.FirstOrDefault(i => i.id == CORAL);
			return coral != null && a.m_aquariums[0].m_objects.TryGetValue(coral.sn, out ServerAccount.AquaObject o) && o.m_posX == coral.ServerPosXAndFlip && o.m_posY == coral.ServerPosY
				&& a.m_missions.Contains(TUTORIAL) && a.m_coin == UserProfileInfo.shared.GetCoin();
		}, listScenes, server =>
		{
			game = server;
			game.StartItems = game.StartItems.Concat(new[] { COUPON, 1u }).ToArray();
		});

		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(TUTORIAL));
		List<ItemSlotInfo> listSlots = new List<ItemSlotInfo>(UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].dicItemSlotInfo.Values);
		listSlots.Sort((x, y) => x.id.CompareTo(y.id));
		Assert.Equal(new[] { ROCK, CORAL }, listSlots.ConvertAll(i => i.id).ToArray());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(2, account.m_aquariums[0].m_objects.Count);
		foreach (ItemSlotInfo slot in listSlots)
		{
			ServerAccount.AquaObject o = account.m_aquariums[0].m_objects[slot.sn];
			Assert.Equal((slot.id, slot.ServerPosXAndFlip, slot.ServerPosY, slot.rateIndex), (o.m_itemCode, o.m_posX, o.m_posY, (int)o.m_scale));
		}
		// Both left the middle where they came in; the rock is a size bigger than it came.
		Assert.All(listSlots, i => Assert.NotEqual((480f, 320f), (i.posX, i.posY)));
		Assert.Equal((4, 3), (listSlots[0].rateIndex, listSlots[1].rateIndex));
		int iPrice = (BF2Table.shared.GetElement(ROCK).ItemInfo.BuyPrice + BF2Table.shared.GetElement(CORAL).ItemInfo.BuyPrice) * 80 / 100;
		// The tutorial's reward is given on the way back to the title.
		Assert.Equal(iCoin - iPrice + 100, UserProfileInfo.shared.GetCoin());
		Assert.Equal((uint)(iCoin - iPrice + 100), account.m_coin);
		Assert.Empty(UserInventoryInfo.shared.GetHaveCouponList());
		Assert.DoesNotContain(COUPON, Held(account));
	}

	// The server list and the game server hold two notices each; the start's login brings the
	// game server's: the world map's balloon tells of them. Back on the title the server list's
	// notices open in a scroll on the newest; a tap closes it, a tap on the second opens that one,
	// the exit closes the scroll. Then the game server's notices, the same way. All are read: the
	// server list's in the player's messenger data, the game server's in the player's notices and
	// messages and on the game server.
	[Fact]
	public void TitleShowsTheServersNoticesAndReadsThem()
	{
		GameServer game = null;
		bool bGLSPaper = false, bPaper = false, bBalloon = false;
		(ulong, bool)[] notices = null;
		Run(1300, new List<string>(START) { "400,400@840", "250,236@870", "818,88@920", "400,400@1020", "250,236@1050", "818,88@1100" }, () =>
		{
			bGLSPaper |= GameObject.Find("GLSGameObject") != null;
			// The balloon's clip for new notices, as the world map is left.
			bBalloon |= Time.frameCount == 700 && (WorldMapSelect.shared?.aniWorldMapBasic.GetAniTrackPlayObjectBaseForName("AIR BALLOON") as AnimationPlay)?.CurrAniIdx == 32;
			bool bShown = GameObject.Find("PaperGO") != null;
			bPaper |= bShown;
			notices = UserNoticeDataInfo.shared?.ListUserNoticeData.ConvertAll(n => (n.sn, n.bRead)).ToArray();
			return bPaper && !bShown;
		}, new List<string>(), server =>
		{
			game = server;
			game.AddNotice(1, "Spring fishing", "The lakes are full of bass this week.");
			game.AddNotice(2, "Server rest", "The server rests on Monday morning.");
		}, null, launch =>
		{
			launch.AddNotice(0, 1, "Summer event", "Big fish all week.");
			launch.AddNotice(0, 2, "New lake", "A new lake opens soon.");
		});

		Assert.True(bGLSPaper && bPaper && bBalloon);
		Assert.Equal(new[] { true, true }, new[] { UserMessengerCommunity.shared.dicGLSReadDATA[1], UserMessengerCommunity.shared.dicGLSReadDATA[2] });
		Assert.Equal(new[] { (2ul, true), (1ul, true) }, notices);
		Assert.Equal(2, UserMessengerCommunity.shared.listMessageData.FindAll(m => m.sn <= 2 && m.bRead).Count);
		Assert.Equal(new[] { 1ul, 2ul }, game.FindAccount("Anna").m_readNotices.ToArray());
	}

	// The server list names a newer client of the same first number and an update address: back on
	// the title after the start, the optional update's question; yes opens the address and the
	// title's chain goes on (it asks for the aquarium of the week).
	[Fact]
	public void TitleAsksForTheOptionalUpdateAndYesOpensItsAddress()
	{
		const string URL = "http://updates.example/fishing";
		List<string> listTexts = new List<string>();
		string strLog = Run(900, new List<string>(START) { "388,337@800" }, () =>
		{
			string strText = Time.frameCount > 722 ? GameObject.Find("GUIGlobalDialog")?.GetComponent<GUIGlobalDialog>().text.textMesh.GetText() : null;
			if (strText != null && !listTexts.Contains(strText))
				listTexts.Add(strText);
			return false;
		}, new List<string>(), null, null, launch => (launch.UpdateVersion, launch.UpdateURL) = ("4.1.0.0", URL));

		Assert.Equal(new[] { "A new version is out. Update now?" }, listTexts.ToArray());
		int iOpened = strLog.IndexOf("Application.OpenURL: " + URL);
		Assert.True(iOpened >= 0 && strLog.IndexOf("PopResponse GET_AQUA_RANKING", iOpened) > iOpened);
	}

	// From the world map, the shop scene's time machine (run as host/timemachine.touches): its
	// tutorial; the bait tab with its tutorial, the third tank's big and giant bass checked and made
	// into ancient lures; the time tab's lever to the past (500 coins), its world map's hut to the
	// past's shop, whose time machine goes back to the present (200 coins); the world map's time
	// machine, whose lever asks for more coins than are left: the coin message. Each bass gave the
	// lure of its grade and is gone, the trips' coins are paid and the player is in the present, on
	// the client and on the game server; both tutorials are done.
	[Fact]
	public void TimeMachineMakesAncientBaitAndTravelsToThePastAndBack()
	{
		const uint FLOWER = 503040040, ICEBERG = 503040050;
		GameServer game = null;
		bool bPastShop = false, bCoinMessage = false;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "780,120@760", "640,540@820", "480,320@900", "480,320@940", "480,320@980", "330,560@1040", "480,320@1100",
			"480,320@1140", "480,320@1180", "298,256@1240", "298,332@1270", "858,237@1300", "480,400@1380", "150,560@1420", "858,237@1470",
			"388,337@1500", "780,120@1620", "640,540@1680", "858,237@1740", "388,337@1770", "36,37@1900", "858,237@1960", "388,337@1990",
			"572,337@2030", "880,570@2070" });
		Run(2150, listInput, () =>
		{
			// The past shop's map holds its menu; the coin message is the dialog shown.
			bPastShop |= ShopMainManager.shared != null && BF2Stage.shared.GetCurrentMap().FindWithTableID(130420070) != null;
			GameObject goDialog = GameObject.Find("GUIGlobalDialog");
			bCoinMessage |= goDialog != null && goDialog.GetComponent<GUIGlobalDialog>().text.textMesh.GetText() == BF2Table.shared.GetElement_STRING(404070040).GetString();
			return bCoinMessage && GUITimeMachine.shared == null;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "SHOP_MAIN", "LOADING", "WORLD_MAP", "LOADING", "SHOP_MAIN", "LOADING", "WORLD_MAP" },
			listScenes.GetRange(listScenes.Count - 9, 9).ToArray());
		Assert.True(bPastShop);
		Assert.True(bCoinMessage);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)SHOP_MAIN_THEME.CONTEMPORARY, UserProfileInfo.shared.theme);
		Assert.Equal((uint)SHOP_MAIN_THEME.CONTEMPORARY, account.m_worldMap);
		Assert.Equal(1000 - 500 - 200, UserProfileInfo.shared.GetCoin());
		Assert.Equal(1000u - 500 - 200, account.m_coin);
		Assert.Equal(1, UserInventoryInfo.shared.HasItemCount(FLOWER));
		Assert.Equal(1, UserInventoryInfo.shared.HasItemCount(ICEBERG));
		Assert.Contains(FLOWER, Held(account));
		Assert.Contains(ICEBERG, Held(account));
		Assert.Empty(UserAquariumInfo.Shared().GetAquariumData().aquariumAll[2].dicCatchedFishInfo);
		Assert.Empty(account.m_aquariums[2].m_fishes);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_TIMEMACHINE);
		Assert.True(UserProfileInfo.shared.bIsTutorialComplete_ANCIENT_MAKEBAIT);
	}

	// A new player's trip to the past by the shop's time machine (its tutorial, the time tab's lever
	// and yes), then the past's world map: its first stage, one-touch mode, go fishing; a cast, the
	// strike, the perch reeled in and landed, kept; the pause menu's exit. The catch is in the past
	// stage's records and on the game server, and the player is back on the past's world map.
	[Fact]
	public void PastStageIsFishedAfterTheTimeMachinesTrip()
	{
		const uint FISH = 201010020, STAGE = 302010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		Run(2800, Touches("past-stage.touches"), () => listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP
			&& WorldMapManager.shared != null, listScenes, server => game = server);

		Assert.Equal(new[] { "SHOP_MAIN", "LOADING", "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 7, 7).ToArray());
		Assert.Equal(302u, WorldMapManager.shared.theme);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(STAGE).fishRecord.GetCatchTotalCount());
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(302u, account.m_worldMap);
		Assert.Equal(1u, account.m_stages[STAGE].m_repFishes[FISH].m_count);
	}

	// host/past-stage-sell.touches: the past's first stage as above, but the result popup's sell: the
	// perch's sell coins, as the popup computes them, are the player's on the client and the server.
	[Fact]
	public void PastStagePerchIsSoldForItsCoins()
	{
		GameServer game = null;
		int iSell = 0;
		List<string> listScenes = new List<string>();
		Run(2800, Touches("past-stage-sell.touches"), () =>
		{
			if (GUIPopupFishingResult.shared != null && SmartFish.shared != null && SmartFish.table != null)
				iSell = SmartFish.table.GetSellCoin(SmartFish.shared.grade);
			return listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		// The start's 1000, less the time machine's 500, the perch's and the first catch's two achievements' 100 each.
		int iCoin = 1000 - 500 + iSell + 2 * 100;
		Assert.True(iSell > 0);
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal((uint)iCoin, game.FindAccount("Anna").m_coin);
	}

	// A new player's first stage detail: its guide book button buys two guide books (400 coins
	// each); a third is refused for too few coins (the coin message, no). On the stage the play
	// info's question uses one (its notice, OK), then a fish is landed and kept and the pause menu's
	// exit returns to the world map. One guide book is left, on the client and the game server.
	[Fact]
	public void GuideBookBoughtOnTheStageDetailAndUsedOnTheStage()
	{
		const uint GUIDE_BOOK = 502010010;
		GameServer game = null;
		bool bCoinMessage = false, bUsed = false;
		int iCoinOnStage = -1;
		List<string> listScenes = new List<string>();
		Run(3150, Touches("guidebook.touches"), () =>
		{
			GameObject goDialog = GameObject.Find("GUIGlobalDialog");
			bCoinMessage |= goDialog != null && goDialog.GetComponent<GUIGlobalDialog>().text.textMesh.GetText() == BF2Table.shared.GetElement_STRING(401070310).GetString();
			if (StageManager.shared != null)
			{
				if (iCoinOnStage < 0)
					iCoinOnStage = UserProfileInfo.shared.GetCoin();
				bUsed |= UserStagePlayingData.shared.GetPlayingData().bGuideBook && UserInventoryInfo.shared.HasItemCount(GUIDE_BOOK) == 1;
			}
			return listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.True(bCoinMessage);
		Assert.Equal(1000 - 2 * 400, iCoinOnStage);
		Assert.True(bUsed);
		Assert.Equal(1, UserInventoryInfo.shared.HasItemCount(GUIDE_BOOK));
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1u, HeldCount(account, GUIDE_BOOK));
		Assert.Equal((uint)UserProfileInfo.shared.GetCoin(), account.m_coin);
	}

	// A new install: the account popup's Facebook button (an ID account) meets the sign-in
	// stand-in, which answers not signed in: the account could not be made (OK) and the popup
	// stays, so the player starts as a guest. On the single menu the Facebook icon's offer to
	// connect the guest, yes: not signed in again, and the player stays the guest the server holds.
	[Fact]
	public void IdAccountsAnswerNotSignedInAndThePlayerStaysAGuest()
	{
		GameServer game = null;
		bool bLogin = false;
		List<string> listScenes = new List<string>();
		string strLog = Run(1200, new List<string> { "360,400@300", "480,337@340", "600,400@400", "388,337@450", "230,320@520", "840,580@550", "type:Anna@580",
			"360,384@620", "480,337@780", "key:Escape@820", "200,560@900", "275,233@960", "388,337@1000" }, () =>
		{
			bool bShown = GameObject.Find("GUIGlobalLogin") != null;
			bLogin |= bShown;
			return bLogin && !bShown;
		}, listScenes, server => game = server);

		Assert.Equal(2, strLog.Split("facebookLoginDidFail").Length - 1);
		Assert.Contains(SCENE_LEVEL_NAME.CHARACTER_SELECT, listScenes);
		Assert.Equal(enACCOUNT_TYPE.GUEST, AccountInfo.shared.AccountType);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((byte)USER_TYPE_CODE.GUEST, account.m_typeCode);
		Assert.Equal(AccountInfo.shared.GetAccountID(), account.m_userID);
	}

	// A new player to whom Mira, one of the game server's two other players, has sent a gift (a
	// line) and whose aquarium she has visited: past the world map's notice of the gift, back to
	// the title. Its friend list adds Mira and Tom by name, sorts them by name and refuses a name
	// nobody has; its messenger reads the visit and takes the gift. Both are friends on the client
	// and the game server, the line is in the inventory on both, the gift is gone and no message is
	// unread.
	[Fact]
	public void FriendsAddedByNameAndMiraGiftTakenFromTheMessenger()
	{
		const uint LINE = 503050010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		List<string> listSorted = null;
		bool bMessenger = false;
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "480,337@720", "key:Escape@760", "901,70@840", "118,586@900", "type:Mira@930", "360,384@1000",
			"118,586@1060", "type:Tom@1090", "360,384@1160", "183,128@1190", "118,586@1220", "type:Nobody@1250", "360,384@1320", "480,337@1380", "858,56@1420",
			"806,70@1480", "594,169@1560", "480,600@1600", "594,238@1640", "852,262@1680", "480,337@1740", "862,58@1780" });
		Run(1900, listInput, () =>
		{
			// The title's dialogs.
			if (GUIMainMenuCustum.shared != null && GUIGlobalDialog.bIsShowingDialog() && Time.frameCount % 5 == 0)
				Texts(GUIMainMenuCustum.shared.transform, listTexts);
			// The friend list's rows once sorted by name (Tom was added on top).
			if (Time.frameCount == 1210)
				listSorted = ((List<FriendListContainer>)typeof(GUIFriendListDialog).GetField("listFriendListContainers", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue(GUIFriendListDialog.shared)).ConvertAll(row => row.sprTxtFriendName.txt.textMesh.GetText());
			bMessenger |= GUIMessengerMainFrame.shared != null;
			return bMessenger && GUIMessengerMainFrame.shared == null && UserInventoryInfo.shared.isHasItem(LINE);
		}, listScenes, server =>
		{
			game = server;
			game.Starting += a => { game.SendGift(a, "Mira", 1, 1005); game.SendGift(a, "Mira", 4, 0); };
		});

		ServerAccount account = game.FindAccount("Anna"), mira = game.FindAccount("Mira"), tom = game.FindAccount("Tom");
		List<string> listNames = UserMessengerCommunity.shared.listFriendListData.ConvertAll(f => f.name);
		listNames.Sort();
		Assert.Equal(new[] { "Mira", "Tom" }, listNames);
		Assert.Equal(2, BFProxyServer.shared.Server.Me.FriendGroup.Friends.Count);
		Assert.Equal(new[] { mira.m_sn, tom.m_sn }, account.m_friends);
		Assert.Contains(account.m_sn, mira.m_friends);
		Assert.Equal(new[] { "Mira", "Tom" }, listSorted);
		Assert.Contains("Nobody has that name.", listTexts);
		Assert.Contains("Mira sent you Nylon Line.", listTexts);
		// The line arrived on both sides; only Mira's visit is left in the gift box, read.
		Assert.True(UserInventoryInfo.shared.isHasItem(LINE));
		Assert.Contains(LINE, Held(account));
		Assert.Equal(4, Assert.Single(account.m_gifts.Values).m_type);
		Assert.Equal(0, UserMessengerCommunity.shared.GetNonReadMessageCount());
		Assert.Single(UserMessengerCommunity.shared.listMessageData, m => m.messageType == MESSENGER_MESSAGETYPE.VISITOR && m.bRead);
	}

	// host/minigames.touches: from the world map, the long cast's panel; a round of three casts (the
	// first swung hard), its grade, and a second round, played again at once for coins, with no swing;
	// the treasure's panel: brown boxes and a gray one caught in its three minutes; back on the world
	// map the casting minigame is still locked: its lock info, and back. Each round reached the game
	// server (none is left queued): the better long cast is kept on both sides, the treasure's score
	// and boxes too, and on both the reward each result showed is given, less the second long cast's price.
	[Fact]
	public void MinigamesKeepTheBestScoresAndTheCoinsOnBothSides()
	{
		const uint LONGCAST = 301020030, TREASURE = 301020040, CASTING = 301020010, BROWN = 508010010, GRAY = 508010020;
		GameServer game = null;
		bool bLocked = false;
		int iTreasure = -1;
		List<float> listRecords = new List<float>();
		List<int> listRewards = new List<int>();
		List<string> listScenes = new List<string>();
		List<string> listInput = Touches("minigames.touches");
		Run(10300, listInput, () =>
		{
			// Each long cast's best cast, and the treasure's score, as the round ends.
			bool bEnd = ProAngler.shared?.state == enANGLER_ACTION_STATE.MINIGAME_END;
			if (bEnd && StageManager.shared.minigameType == enMINIGAME_TYPE.LONGCAST && listRecords.Count < listScenes.Count(s => s == "STAGE"))
				listRecords.Add(GUIStageMinigameLongCast_CastingRecord.shared.GetBestRecord());
			if (bEnd && StageManager.shared.minigameType == enMINIGAME_TYPE.TREASURE)
				iTreasure = GUIStageMinigameTreasure.shared.GetPoint();
			// The reward each round's result shows ("Reward 100").
			SETextMesh_Play textReward = GUIStageMinigameLongCastResult.shared?.textReward ?? GUIStageMinigameTreasureResult.shared?.textReward;
			if (textReward != null && listRewards.Count < listScenes.Count(s => s == "STAGE"))
				listRewards.Add(int.Parse(textReward.textMesh.GetText().Split(' ').Last()));
			bLocked |= WorldMapSelect.shared?.tableSelectedStage?.UIID == CASTING;
			return bLocked && WorldMapSelect.shared.tableSelectedStage == null;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "STAGE", "LOADING", "STAGE", "LOADING", "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" },
			listScenes.GetRange(listScenes.Count - 9, 9).ToArray());
		Assert.False(BF2Table.shared.GetElement_STAGE(CASTING).IsCanPlay(false));
		Assert.Equal(2, listRecords.Count);
		Assert.True(listRecords[0] > listRecords[1]);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)(listRecords[0] * 100f), account.m_miniGames[2].m_scoreMax);
		UserStagePlayInfo info = UserStageInfo.shared.GetStageInfo(LONGCAST);
		Assert.Equal(account.m_miniGames[2].m_scoreMax / 100f, info.minigame_bestScore);
		Assert.Equal(2, info.clearCount);
		// The treasure's boxes, held on both sides (besides the brown one a new player holds), make its score.
		int iBrown = UserInventoryInfo.shared.HasItemCount(BROWN) - 1, iGray = UserInventoryInfo.shared.HasItemCount(GRAY);
		Assert.True(iBrown > 0 && iGray > 0);
		Assert.Equal(((uint)iBrown + 1, (uint)iGray), (HeldCount(account, BROWN), HeldCount(account, GRAY)));
		BF2TableElementData points = BF2Table.shared.GetElement_DATA(601000140);
		Assert.Equal(iBrown * (points.datas[0] as TableElementDataInt).iValue + iGray * (points.datas[1] as TableElementDataInt).iValue, iTreasure);
		Assert.Equal((uint)iTreasure, account.m_miniGames[3].m_scoreMax);
		Assert.Equal((float)iTreasure, UserStageInfo.shared.GetStageInfo(TREASURE).minigame_bestScore);
		Assert.Empty((IList)typeof(UserStageInfo).GetField("listMinigameResultHistory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UserStageInfo.shared));
		Assert.Equal(new[] { 100, 20, 50 }, listRewards);
		int iCoin = 1000 - BF2Table.shared.GetElement_STAGE(LONGCAST).GetMinigameNeedCoin() + listRewards.Sum();
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal((uint)iCoin, account.m_coin);
	}

	// host/fishing.touches, then host/rankings.touches: the first stage's top ranker picture and its
	// bubble open the stage's ranking, which takes the player's row in third (its share offer meets
	// the sign-in stand-in); the single menu's ranking, the type menu's multiplay ranking and world
	// records, the bass's ranking from its column, and the multi menu's ranking. Each board is the
	// ranking server's, filled with Mira's and Tom's records and the player's: the catch stands
	// between Mira's and Tom's bass.
	[Fact]
	public void RankingsShowTheCatchAmongTheOtherPlayersRecords()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listInput = Touches("fishing.touches", "rankings.touches");
		// The boards shown, in order, and by rank mode each row's name and score.
		List<RANK_MODE> listShown = new List<RANK_MODE>();
		Dictionary<RANK_MODE, string[]> dicBoards = new Dictionary<RANK_MODE, string[]>();
		List<string> listRecords = new List<string>();
		enMAINMENU_LEVEL? level = null;
		Run(4300, listInput, () =>
		{
			GUIRankingDetailPage page = GUIRankingMain.shared?.guiDetailPage;
			if (page != null && page.bShow)
			{
				List<GUIGlobalStageRanking_User> rows = (List<GUIGlobalStageRanking_User>)typeof(GUIRankingDetailPage)
					.GetField("listRow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
				RANK_MODE mode = rows.Count > 0 ? (RANK_MODE)rows[0].userInfo.m_rankMode : 0;
				if (mode != 0 && (listShown.Count == 0 || listShown[listShown.Count - 1] != mode))
					listShown.Add(mode);
				if (mode != 0)
					dicBoards[mode] = rows.ConvertAll(row => row.userInfo.m_nickname + " " + row.userInfo.m_score).ToArray();
			}
			if (listRecords.Count == 0 && GUIRankingMain.shared?.guiWorldRecord.panel.gameObject.activeSelf == true)
				Texts(GUIRankingMain.shared.guiWorldRecord.panel.transform, listRecords);
			// The last board is closed on the multi menu.
			if (listShown.Count == 4 && GUIRankingMain.shared == null)
				level = MainMenuManager.shared.mainMenuLevel;
			return level != null;
		}, new List<string>(), server => game = server);

		// The stage's ranking: Mira, Tom and the player third, who caught a fish there but cleared nothing.
		StageRankingData stage = UserStageRankingInfo.shared.GetStageRankingDataFromCache(STAGE);
		Assert.Equal(new[] { "Mira", "Tom", "Anna" }, Array.ConvertAll(stage.rankInfo, info => info.m_nickname));
		Assert.Equal(3u, stage.myInfo.m_ranking);
		Assert.Equal(new[] { RANK_MODE.SINGLE, RANK_MODE.MULTI, RANK_MODE.FISH_010, RANK_MODE.MULTI }, listShown);
		Assert.Equal(enMAINMENU_LEVEL.MULTI, level);
		Assert.Equal(new[] { "Mira 2400", "Tom 900", "Anna 0" }, dicBoards[RANK_MODE.SINGLE]);
		Assert.Equal(new[] { "Mira 1500", "Tom 400", "Anna 0" }, dicBoards[RANK_MODE.MULTI]);
		// The bass's world record is Mira's; the player's record, as the game server keeps it, is next.
		float fWeight = UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).maxFishInfo.fWeight;
		uint uWeight = game.FindAccount("Anna").m_stages[STAGE].m_repFishes[FISH].m_weightMax;
		Assert.Equal(fWeight.ToString("0.00"), (uWeight / 100f).ToString("0.00"));
		Assert.Equal(new[] { "Mira 480", "Anna " + uWeight, "Tom 105" }, dicBoards[RANK_MODE.FISH_010]);
		Assert.Contains("Mira", listRecords);
		Assert.Contains(fWeight.ToString("0.00") + " kg", listRecords);
	}

	// From the world map, the photo studio (run as host/photo.touches): the world map as the
	// background, shot and saved; a stage not yet cleared can't be chosen; the special scene as the
	// background, shot with the other camera and left unsaved. The album holds the one saved shot:
	// a JPEG of the screen's size, in the player's data.
	[Fact]
	public void PhotoStudioShootsTwoBackgroundsAndSavesOne()
	{
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "730,190@760", "830,590@830", "735,237@900", "800,590@930", "800,590@980", "676,366@1020", "480,337@1050",
			"885,50@1080", "735,357@1120", "800,590@1150", "735,317@1180", "800,590@1210", "100,80@1260", "800,590@1290", "885,50@1340", "160,590@1400" });
		string strData = Path.Combine(Path.GetTempPath(), "host-test-" + Path.GetRandomFileName());
		Run(1500, listInput, () => listScenes.Count(s => s == SCENE_LEVEL_NAME.PHOTO_TAKE_SHOT) == 2
			&& Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP, listScenes, null, strData);
		string[] files = Directory.GetFiles(strData, "*.jpg", SearchOption.AllDirectories);
		byte[] jpg = files.Length == 1 ? File.ReadAllBytes(files[0]) : new byte[0];
		Directory.Delete(strData, true);

		Assert.Equal(new[] { "WORLD_MAP", "PHOTO_STUDIO", "WORLD_MAP", "PHOTO_TAKE_SHOT", "PHOTO_STUDIO", "PHOTO_PREVIEW", "PHOTO_TAKE_SHOT", "PHOTO_STUDIO", "WORLD_MAP" },
			listScenes.Where(s => s != BF2SceneLevel.strLoadingScene).Skip(4).ToArray());
		Assert.Single(files);
		// The JPEG's start, and its frame's height and width (its SOF0 segment): the host's screen.
		int iFrame = Enumerable.Range(0, jpg.Length - 9).First(i => jpg[i] == 0xFF && jpg[i + 1] == 0xC0);
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2).ToArray());
		Assert.Equal((640, 960), (jpg[iFrame + 5] << 8 | jpg[iFrame + 6], jpg[iFrame + 7] << 8 | jpg[iFrame + 8]));
	}

	// The photo studio's other backgrounds: a player whose first stage the game server holds as
	// cleared chooses it in the studio; its preview loads the stage's map of the player's stars
	// (none: level 0), the background of the camera's screen; its exit back to the studio, where the
	// aquarium's preview shows the player's aquarium.
	[Fact]
	public void PhotoStudioShootsAClearedStageAndTheAquarium()
	{
		string strPreviewMap = null;
		bool bAquarium = false;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.Remove("key:Escape@720");
		listInput.AddRange(new[] { "730,190@760", "830,590@830", "735,357@900", "800,590@930", "160,590@1000", "735,277@1060", "800,590@1090" });
		Run(1300, listInput, () =>
		{
			if (Application.loadedLevelName == SCENE_LEVEL_NAME.STAGE_PREVIEW)
				strPreviewMap = BF2Stage.shared.GetStageInfo().strName;
			bAquarium |= BF2SceneLevel.shared?.CurrentScene == SCENE_LEVEL_NAME.AQUARIUM_PREVIEW && AquariumLayer.shared != null
				&& BF2Stage.shared.GetStageInfo().strName == "AQUARIUM_140200010";
			return bAquarium && GUIPhotoTakeShotPreview.shared != null && PhotoStudioMakeSnapshot.shared == null;
		}, listScenes, server =>
		{
			Action<ServerAccount> starting = server.Starting;
			server.Starting = a =>
			{
				starting(a);
				a.m_stages[301010010] = new ServerAccount.Stage { m_mapCode = 301010010, m_cntClear = 1 };
			};
		});

		// The aquarium's preview loads its main UI on top in the frame it is built.
		Assert.Equal(new[] { "PHOTO_STUDIO", "STAGE_PREVIEW", "PHOTO_TAKE_SHOT", "PHOTO_STUDIO", nameof(SEUIType.AquariumMainUI), "PHOTO_TAKE_SHOT" },
			listScenes.Where(s => s != BF2SceneLevel.strLoadingScene).Skip(5).ToArray());
		Assert.Equal("STAGE_301010010_0", strPreviewMap);
		Assert.True(bAquarium);
	}

	// After the start, the title's multi menu joins the lobby; on the world map Ariel's picture offers
	// Ariel (no), the arcade mode and the quick match, whose search is cancelled once and started
	// again: the game server's Tom joins and the multi stage starts. Two casts: the first fish is
	// landed, the second carries the ground bait, used at once. The round ends (the test shortens it)
	// and the results show the player first, whose exit goes back to the lobby's quick match: the win
	// and the multi points are the player's on the client and on the server.
	[Fact]
	public void MultiplayQuickMatchUsesAnItemAndWinsTheRound()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START) { "760,460@780", "765,560@900", "457,420@940", "572,337@950", "450,320@960", "566,203@970", "480,337@980", "457,203@990", "675,420@995",
			"810,580@1000", "810,580@1040", "810,580@1100" };
		List<string> listTexts = new List<string>();
		int iStage = 0;
		bool bItemUsed = false;
		string strQuestion = null;
		enANGLER eOffered = enANGLER.NONE;
		Run(4000, listInput, () =>
		{
			// The quick match's notices: the Pro league refused; the angler its purchase offer asks for.
			if (GUIWorldMapQuickMatch.shared != null && GUIGlobalDialog.bIsShowingDialog() && Time.frameCount % 5 == 0)
				Texts(BF2Global.shared.GetCurrentGUICustum().transform, listTexts);
			if (eOffered == enANGLER.NONE && listTexts.Contains("Buy this angler for 100 coins?"))
				eOffered = (enANGLER)typeof(GUIWorldMapQuickMatch).GetField("trySelectAngler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GUIWorldMapQuickMatch.shared);
			// The stage's touches, from the frame it is built (host/multiplay.touches has them from 1194).
			if (iStage == 0 && StageManager.shared != null)
			{
				iStage = Time.frameCount;
				foreach (string s in new[] { "450,440@330", "860,560@360", "860,560@420", "480,320@512", "480,320@517-677", "480,320@860-1100", "480,337@1200",
					"480,337@1210", "450,440@1250", "860,560@1280", "860,560@1325", "480,320@1432", "480,320@1437-1480", "480,337@1520", "480,337@1530", "890,240@1540" })
					listInput.Add(s.Substring(0, s.IndexOf('@') + 1) + string.Join("-", s.Substring(s.IndexOf('@') + 1).Split('-').Select(f => int.Parse(f) + iStage)));
			}
			bItemUsed |= StageMultiItem.shared != null && StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.HELP_GROUNDBAIT) && !GUIStageMultiItem.shared.HasItem(enMULTI_ITEM.HELP_GROUNDBAIT);
			if (iStage > 0 && Time.frameCount == iStage + 1560)
				game.MultiGameSeconds = 0;
			// On the results, the out-of-stamina notice's OK, then the exit.
			if (GUIStageMultiResult.shared != null && GUIStageMultiResult.shared.IsShow() && Time.frameCount % 30 == 0)
				listInput.Add((GUIGlobalDialog.bIsShowingDialog() ? "480,337@" : "740,615@") + (Time.frameCount + 1));
			// Back on the quick match, the win's question: its text, and no.
			if (strQuestion == null && listScenes.Contains(SCENE_LEVEL_NAME.STAGE) && GUIWorldMapQuickMatch.shared != null && GUIGlobalDialog.bIsShowingDialog())
			{
				strQuestion = GameObject.Find("GUIGlobalDialog").GetComponent<GUIGlobalDialog>().text.textMesh.GetText();
				listInput.Add("572,337@" + (Time.frameCount + 30));
			}
			return strQuestion != null && !GUIGlobalDialog.bIsShowingDialog();
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.True(bItemUsed);
		Assert.Contains("Clear the fourth stage to play in the Pro league.", listTexts);
		Assert.Equal(enANGLER.ARIEL, eOffered);
		Assert.Equal(enMULTI_LEAGUE.AMA, UserProfileInfo.shared.lastPlayedLeague);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(new[] { account.m_sn, game.FindAccount("Tom").m_sn }, MultiplayData.shared.listMultiGameResult.Select(r => r.UserSN).ToArray());
		ulong uPoints = MultiplayData.shared.listMultiGameResult[0].RewardMultiPoint;
		Assert.True(uPoints > 0);
		Assert.Equal((uPoints, 1, 1), (UserProfileInfo.shared.multiPoint, UserProfileInfo.shared.multiWinCount, UserProfileInfo.shared.multiTotalPlayingCount));
		Assert.Equal((uPoints, 1u, 1u), (account.m_pointMulti, account.m_win, account.m_playedTotal));
		Assert.Equal(1u, game.FindAccount("Tom").m_lose);
		Assert.Equal(BF2Table.shared.GetElement_STRING(411070090).GetString(), strQuestion);
		Assert.False(GUIGlobalDialog.bIsShowingDialog());
	}

	// A challenged multi round: from the frame its stage is built (iStage), the round is cut short two
	// seconds in; true once both players' results have come.
	static bool MultiRoundEnded(GameServer game, ref int iStage)
	{
		if (iStage == 0 && StageManager.shared != null)
			iStage = Time.frameCount;
		if (iStage > 0 && Time.frameCount == iStage + 60)
			game.MultiGameSeconds = 0;
		return iStage > 0 && MultiplayData.shared.listMultiGameResult != null && MultiplayData.shared.listMultiGameResult.Count == 2;
	}

	// After the start, the title's friend list adds Tom and challenges him (run as
	// host/multiplay-challenge.touches): first with nobody chosen, which the list refuses, then Tom,
	// whom the game server holds: he takes the challenge, the multi stage starts with him, and the
	// round (the test shortens it) ends with no catch, counted for both on the client and the server.
	[Fact]
	public void FriendChallengedFromTheFriendListPlaysAMultiRound()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		int iStage = 0;
		List<string> listInput = new List<string>(START) { "901,70@840", "118,586@900", "type:Tom@930", "360,384@1000", "648,586@1060", "480,337@1100",
			"300,170@1140", "648,586@1180", "480,340@1200", "480,337@1215", "380,340@1225", "364,436@1240" };
		Run(1800, listInput, () =>
		{
			if (GUIMainMenuCustum.shared != null && GUIGlobalDialog.bIsShowingDialog() && Time.frameCount % 5 == 0)
				Texts(GUIMainMenuCustum.shared.transform, listTexts);
			return MultiRoundEnded(game, ref iStage);
		}, listScenes, server => game = server);

		ServerAccount account = game.FindAccount("Anna"), tom = game.FindAccount("Tom");
		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "STAGE" }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.Contains("Choose a friend first.", listTexts);
		Assert.Contains("Clear the fourth stage to play in the Pro league.", listTexts);
		Assert.Equal(new[] { account.m_sn, tom.m_sn }, MultiplayData.shared.listMultiGameResult.Select(r => r.UserSN).OrderBy(sn => sn != account.m_sn).ToArray());
		Assert.Equal((0ul, 0, 1), (UserProfileInfo.shared.multiPoint, UserProfileInfo.shared.multiWinCount, UserProfileInfo.shared.multiTotalPlayingCount));
		Assert.Equal((1u, 1u), (account.m_playedTotal, account.m_lose));
		Assert.Equal((1u, 1u), (tom.m_playedTotal, tom.m_lose));
	}

	// Stage progression (host/progression.touches): four catches fill the first stage's good gauge
	// and clear it; its points and grade count toward the player's single points and the map's
	// record, and on the world map the eighth stage is open while the seventh, which needs the
	// eighth, shows its lock info. Four catches clear the eighth: the boss's island (the ninth stage)
	// rises on the world map. In its cave, after three catches in a row, the boss shows itself and
	// the Cave Giant bites; it is landed and kept (the player's records and the game server hold it).
	// Bare-handed in the cave's sub-stage, three catches in a row bring the Cave Queen, landed and
	// kept too; the assistant comes back and the credits roll, whose tap leads back to the world map.
	[Fact]
	public void ClearedStagesOpenTheNextAndTheBossIsLanded()
	{
		const uint FIRST = 301010010, EIGHTH = 301010080, SEVENTH = 301010070, NINTH = 301010090, SUB = 301010091, BOSS = 201010440, QUEEN = 201010430;
		GameServer game = null;
		bool bLockInfo = false, bOpening = false, bBoss = false, bIsland = false, bGrade = false, bCredit = false;
		List<string> listScenes = new List<string>();
		List<string> listInput = Touches("progression.touches");
		FieldInfo panel = typeof(GUIWorldMapLockInfos).GetField("panel", BindingFlags.NonPublic | BindingFlags.Instance);
		Run(18000, listInput, () =>
		{
			bool bShown = GUIWorldMapLockInfos.shared != null && ((PlayObjectPanel)panel.GetValue(GUIWorldMapLockInfos.shared)).gameObject.activeSelf;
			bLockInfo |= bShown && WorldMapSelect.shared.tableSelectedStage.UIID == SEVENTH && !BF2Table.shared.GetElement_STAGE(SEVENTH).IsCanPlay();
			bOpening |= WorldMapManager.shared?.GetComponent<WorldMap_Opening_AL>() != null;
			bBoss |= StageBossFishEvent.shared != null && StageBossFishEvent.shared.aniBossFish.gameObject.activeSelf;
			// The risen island is the ninth stage's button.
			bIsland |= WorldMapSelect.shared != null && UserStageInfo.shared.theme1_CustumInfo.bAL_Opening
				&& WorldMapSelect.shared.dicStageFloat.TryGetValue(BF2Table.shared.GetElement_STAGE(NINTH), out AnimationPlay island) && island == WorldMap_Opening_AL.aniAL;
			bGrade |= GUIFishingGrade.shared != null && GUIFishingGrade.shared.isShow();
			bCredit |= GUIPopupFishingCredit.shared != null && StageManager.shared?.tableStage?.UIID == SUB && ProAssistant.shared != null;
			return bCredit && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.True(bLockInfo);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(FIRST).clearCount);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(EIGHTH).clearCount);
		Assert.True(BF2Table.shared.GetElement_STAGE(SEVENTH).IsCanPlay());
		Assert.True(bIsland);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(1u, account.m_stages[FIRST].m_cntClear);
		Assert.Equal(1u, account.m_stages[EIGHTH].m_cntClear);
		Assert.Equal(account.m_pointSingle, UserProfileInfo.shared.singlePoint);
		// Back on the world map after the credits, the cave's play (its sub-stage's too) counts as well.
		Assert.Equal(account.m_stages[FIRST].m_mapPoint + account.m_stages[EIGHTH].m_mapPoint + account.m_stages[NINTH].m_mapPoint, (uint)account.m_pointSingle);
		// Each cleared stage's points and grade (its stars) are the map's record on both sides.
		Assert.True(bGrade);
		foreach (uint id in new[] { FIRST, EIGHTH })
		{
			Assert.True(account.m_stages[id].m_mapPoint > 0);
			Assert.True(account.m_stages[id].m_scoreArcade > 0);
			Assert.Equal(account.m_stages[id].m_scoreArcade, UserStageInfo.shared.GetStageInfo(id).GetStarRecord(enSTAGE_PLAY_MODE.ARCADE));
		}
		Assert.True(bBoss);
		Assert.Equal(1, UserFishRecord.shared.FishRecord.GetFishCatchInfo(BOSS).catchCount);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(NINTH).fishRecord.GetFishCatchInfo(BOSS).catchCount);
		Assert.Equal(1u, account.m_stages[NINTH].m_repFishes[BOSS].m_count);
		// The sub-stage's catches are the cave's on the game server.
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(SUB).fishRecord.GetFishCatchInfo(QUEEN).catchCount);
		Assert.Equal(1u, account.m_stages[NINTH].m_repFishes[QUEEN].m_count);
		Assert.True(bCredit);
	}

	// host/other-aquariums.touches: the aquarium's week-top button lists the week's best aquariums (the
	// ranking's); Mira's is visited and she is added as a friend from it; Tom's is visited from hers
	// and left for the title; the title's friend list visits Mira again, where adding her once more is
	// refused and her bass eat the player's two foods; after the friend list, the title's aquarium
	// button visits Tom's. Each visit shows the owner's fish and objects as the game server holds
	// them, the player's own aquarium stays as it was, the food is used up on both sides, and Mira
	// alone is a friend on both sides.
	[Fact]
	public void AquariumOfTheWeekVisitsMiraAndTomAndAddsMiraOnce()
	{
		GameServer game = null;
		AquariumPlay visit = null;
		int iEaten = 0;
		List<(string, ulong[], uint[], int)> listVisits = new List<(string, ulong[], uint[], int)>();
		List<string> listScenes = new List<string>(), listTexts = new List<string>(), listWeek = null;
		List<string> listInput = new List<string>(START) { "760,560@800", "480,337@900", "480,337@930", "480,320@1030", "480,320@1110", "572,337@1190",
			"880,392@1250", "145,174@1330", "814,594@1370", "880,560@1450", "388,337@1490", "880,208@1540", "145,535@1620", "814,594@1660", "100,540@1720", "880,110@1760",
			"901,70@1850", "63,167@1920", "836,586@1960", "880,560@2060", "480,337@2100", "880,306@2130", "431,292@2150", "500,300@2180",
			"520,300@2220", "880,110@2400", "880,110@2430", "901,70@2500", "858,56@2580", "760,560@2660", "480,337@2760", "100,540@2790", "480,337@2830", "480,337@2910", "480,337@2940", "880,110@2990" };
		Run(3200, listInput, () =>
		{
			// Each visited aquarium once its fish swim: its owner, fish, objects and fish shown.
			if (AquariumPlay.shared != null && AquariumPlay.shared != visit && AquariumPlay.bOtherPlayerEnterAquarium && AquariumFishObjectManager.shared.ListFishObject.Count > 0)
			{
				AquariumInfo shown = UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0];
				listVisits.Add((AquariumPlay.enterAquariumOtherUserName, shown.dicCatchedFishInfo.Keys.OrderBy(sn => sn).ToArray(),
					shown.dicItemSlotInfo.Values.Select(i => i.id).ToArray(), AquariumFishObjectManager.shared.ListFishObject.Count));
				visit = AquariumPlay.shared;
			}
			// The feedings Mira's fish have eaten in the last visit.
			if (listVisits.Count == 3 && AquariumPlay.shared != null && AquariumPlay.shared == visit && AquariumPlay.bOtherPlayerEnterAquarium)
				iEaten = UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].dicCatchedFishInfo.Values.Sum(f => f.eatFoodCount);
			if (GUIAquariumOfTheWeek.IsValidShared())
				listWeek = UserMessengerCommunity.shared.listAquariumOfTheWeekData.ConvertAll(w => w.name + " " + (w.aquariumScore + w.charmScore));
			if (GUIGlobalDialog.bIsShowingDialog() && Time.frameCount % 5 == 0)
				Texts(BF2Global.shared.GetCurrentGUICustum().transform, listTexts);
			if (GUIAchievementReward.shared != null && GUIAchievementReward.shared.IsShow() && Time.frameCount % 5 == 0)
				Texts(GUIAchievementReward.shared.GetPanel().transform, listTexts);
			return listVisits.Count == 4 && MainMenuManager.shared != null && Time.frameCount > 2990 && !game.FindAccount("Anna").m_aquaItems.ContainsKey(504020010);
		}, listScenes, server => game = server);

		ServerAccount account = game.FindAccount("Anna"), mira = game.FindAccount("Mira"), tom = game.FindAccount("Tom");
		Assert.Equal(new[] { "Mira 320", "Tom 155", "Anna 0" }, listWeek);
		Assert.Equal(new[] { "Mira", "Tom", "Mira", "Tom" }, listVisits.ConvertAll(v => v.Item1));
		foreach ((string strName, ulong[] fishes, uint[] objects, int iFishShown) in listVisits)
		{
			ServerAccount.Aquarium aquarium = game.FindAccount(strName).m_aquariums[0];
			Assert.Equal(aquarium.m_fishes.Keys.OrderBy(sn => sn), fishes);
			Assert.Equal(aquarium.m_objects.Values.Select(o => o.m_itemCode), objects);
			Assert.Equal(fishes.Length, iFishShown);
		}
		// Back home: the player's own tanks as the game server gave them.
		Assert.False(UserAquariumInfo.GetbVisitMode());
		Assert.Equal(new ulong[] { 1000001, 1000002, 1000003 }, UserAquariumInfo.Shared().GetAquariumData().aquariumAll[1].dicCatchedFishInfo.Keys.OrderBy(sn => sn));
		Assert.Contains("Add Mira as a friend?", listTexts);
		Assert.Contains("Mira is already your friend.", listTexts);
		Assert.Contains("Welcome to Tom's aquarium!", listTexts);
		// The player's food, eaten in Mira's aquarium, is used up on both sides.
		Assert.Equal(2, iEaten);
		Assert.Equal(0, UserAquariumInfo.Shared().GetAquariumData().GetFishFoodInfoByIndex(0).count);
		Assert.False(account.m_aquaItems.ContainsKey(504020010));
		Assert.Equal(new[] { mira.m_sn }, account.m_friends);
		Assert.Equal(new[] { account.m_sn }, mira.m_friends);
		Assert.Empty(tom.m_friends);
		// Tom's aquarium liked once: his popularity and a visit gift from the player on the game
		// server, the Cool achievement and its coins; the second like refused.
		Assert.Equal(new[] { (uint)tom.m_sn }, account.m_liked.Keys);
		Assert.Equal(6ul, tom.m_popularity);
		Assert.Contains(tom.m_gifts.Values, g => g.m_type == 4 && g.m_sender == "Anna");
		Assert.Contains(701020170u, account.m_missions);
		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(701020170));
		Assert.Contains("Cool", listTexts);
		Assert.Contains("You already rated this aquarium.", listTexts);
	}

	// host/shark.touches: from the world map, the shark attack's panel; the first round with the
	// keyboard's tutorial (a tap doesn't end it, the keys do), a second for coins with none, the
	// angler steered on the bottom band, under Al's help item, which it collects and uses from its
	// icon; each ends when the sharks have taken his stamina, in its result and grade, then the world
	// map. Both results reached the game server, which keeps the first round's better score and takes
	// the second round's coins as the client did.
	[Fact]
	public void SharkAttackRoundsKeepTheBestScoreAndTheCoinsOnBothSides()
	{
		const uint SHARK = 301020070;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<bool> listTutorial = new List<bool>();
		List<(int, int)> listRounds = new List<(int, int)>();
		bool bHeld = false, bUsed = false;
		FieldInfo fieldItem = typeof(GUIStageMinigameSharkAttack).GetField("aniItem", BindingFlags.NonPublic | BindingFlags.Instance);
		IList listHistory() => (IList)typeof(UserStageInfo).GetField("listMinigameResultHistory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UserStageInfo.shared);
		Run(5400, Touches("shark.touches"), () =>
		{
			int iRound = listScenes.Count(s => s == "STAGE");
			// Each round: whether the tutorial held it once the play info had gone, and its points and coins at its result.
			if (listTutorial.Count < iRound && GUIPopupFishingPlayInfo_Minigame.shared?.IsPlayInfoShowEnd() == true)
				listTutorial.Add(!GUIStageMinigameSharkKeyboardTutorial.shared.TutorialEnd());
			if (listRounds.Count < iRound && GUIStageMinigameSharkResult.shared?.enabled == true)
				listRounds.Add((GUIStageMinigameSharkAttack.shared.GetPoint(), GUIStageMinigameSharkAttack.shared.coin.GetValue()));
			// The help item's icon held after its gain (clip 1), then Al's help played from it.
			if (GUIStageMinigameSharkAttack.shared != null)
			{
				AnimationPlay aniItem = (AnimationPlay)fieldItem.GetValue(GUIStageMinigameSharkAttack.shared);
				bHeld |= aniItem.gameObject.activeSelf && aniItem.CurrAniIdx == 1;
				bUsed |= bHeld && GUIStageMinigameSharkAttack.shared.aniALEffect.gameObject.activeSelf;
			}
			return iRound == 2 && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && listHistory().Count == 0;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "STAGE", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(new[] { true, false }, listTutorial);
		Assert.Equal(2, listRounds.Count);
		Assert.True(bHeld && bUsed);
		Assert.True(listRounds[0].Item1 > listRounds[1].Item1);
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal((uint)listRounds[0].Item1, account.m_miniGames[5].m_scoreMax);
		UserStagePlayInfo info = UserStageInfo.shared.GetStageInfo(SHARK);
		Assert.Equal(listRounds[0].Item1, info.minigame_bestScore);
		Assert.Equal(2, info.clearCount);
		Assert.Empty(listHistory());
		int iCoin = 1000 - BF2Table.shared.GetElement_STAGE(SHARK).GetMinigameNeedCoin() + listRounds[0].Item2 + listRounds[1].Item2;
		Assert.Equal(iCoin, UserProfileInfo.shared.GetCoin());
		Assert.Equal((uint)iCoin, account.m_coin);
	}

	// host/toby.touches: three catches in a row on the first stage, then Toby comes in the fourth
	// fight, swims to the lure while the reel rests and steals; the fish is reeled in and landed under
	// his nose, so his steal fails and he leaves; the catch is kept, which clears the stage, and the
	// player goes back to the world map. Every catch is in the player's records and the game server's stage.
	[Fact]
	public void TobyComesInTheFourthFightAndHisStealFailsWhenTheFishIsLanded()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<enTOBY_STEAL_STATE> listToby = new List<enTOBY_STEAL_STATE>();
		int iCountAtToby = -1;
		Run(6700, Touches("toby.touches"), () =>
		{
			// Toby's states in turn, and the run of catches that brought him.
			if (StageTobySteal.shared != null && (listToby.Count == 0 || listToby[listToby.Count - 1] != StageTobySteal.shared.state))
			{
				if (listToby.Count == 0)
					iCountAtToby = UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby;
				listToby.Add(StageTobySteal.shared.state);
			}
			return listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(new[] { enTOBY_STEAL_STATE.IDLE, enTOBY_STEAL_STATE.COME, enTOBY_STEAL_STATE.SWIM, enTOBY_STEAL_STATE.STEALING, enTOBY_STEAL_STATE.STEALING_FAIL }, listToby);
		// His coming starts the run of catches again.
		Assert.Equal(0, iCountAtToby);
		Assert.Null(StageTobySteal.shared);
		Assert.Equal(4, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(4u, game.FindAccount("Anna").m_stages[STAGE].m_repFishes[FISH].m_count);
		// The clear's bonus by its star score (the first stage's: 150 coins for 6), the achievements' and the rank's coins, on both sides.
		ServerAccount account = game.FindAccount("Anna");
		Assert.Equal(6, account.m_stages[STAGE].m_scoreArcade);
		Assert.Equal(game.StartCoin + 150 + (uint)account.m_missions.Sum(m => game.MissionCoins(m)), account.m_coin);
		Assert.Equal((int)account.m_coin, UserProfileInfo.shared.GetCoin());
	}

	// After the start, the title's option menu opens the tutorial menu, whose one-touch tutorial
	// runs the first stage with Al teaching (host/tutorial.touches): a cast tapped before his cue
	// is let pass, the stage's pause menu continues the tutorial, the fish is fought and kept, the
	// lesson's achievement is rewarded (on the game server too) and its end leads back to the
	// tutorial menu. Its simulation tutorial then teaches the same stage with the reel, the device's
	// tilt and the rod's buttons (a wrong button waits for the right one) to its own achievement.
	// The one-touch tutorial, played again, is left through the stage's pause menu back to the
	// tutorial menu, whose back returns to the title's option menu.
	// Al's first line of the lesson shows on screen.
	[Fact]
	public void TutorialTeachesOneTouchAndSimulationFishingAndReturnsToTheTitle()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.AddRange(Touches("tutorial.touches"));
		bool bPaused = false;
		string strLesson = null;
		Run(11700, listInput, () =>
		{
			bPaused |= GUIStagePause.shared != null && GUIStagePause.shared.GetbShow() && StageManager.shared.bTutorialMode;
			// Al's first line of the one-touch lesson, as his speech bubble shows it.
			if (strLesson == null && ProAssistant.shared != null && ProAssistant.shared.speech.TextMeshPlay.GetTable()?.UIID == 407130010)
				strLesson = ProAssistant.shared.speech.TextMeshPlay.GetText();
			return listScenes.Count(s => s == SCENE_LEVEL_NAME.STAGE) == 3 && MainMenuManager.shared?.mainMenuLevel == enMAINMENU_LEVEL.OPTION;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "TUTORIAL", "LOADING", "STAGE", "LOADING", "TUTORIAL", "LOADING", "STAGE", "LOADING", "TUTORIAL",
			"LOADING", "STAGE", "LOADING", "TUTORIAL", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 17, 17).ToArray());
		Assert.True(bPaused);
		Assert.False(string.IsNullOrEmpty(strLesson));
		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(701010010));
		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(701010020));
		Assert.True(UserProfileInfo.shared.bAracdeGreeting_Done && UserProfileInfo.shared.bSimulationGreeting_Done);
		Assert.Contains(701010010u, game.FindAccount("Anna").m_missions);
		Assert.Contains(701010020u, game.FindAccount("Anna").m_missions);
	}

	// host/easy-guide.touches: the tutorial menu's simulation guide, refused with no star yet; the
	// one-touch guide's pages turned right twice and left once; its back pays the guide's reward, on
	// the game server too, and the tutorial menu's back returns to the title's option menu.
	[Fact]
	public void EasyGuideTurnsItsPagesAndPaysItsReward()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listPages = new List<string>();
		List<string> listInput = new List<string>(START);
		listInput.AddRange(Touches("easy-guide.touches"));
		FieldInfo fieldPage = typeof(GUITutorialGuide).GetField("textPage", BindingFlags.NonPublic | BindingFlags.Instance);
		Run(1500, listInput, () =>
		{
			// The page counter, each time it changes.
			string strPage = GUITutorialGuide.shared != null ? ((SETextMesh_Play)fieldPage.GetValue(GUITutorialGuide.shared)).textMesh.GetText() : null;
			if (strPage != null && strPage.EndsWith("/8") && (listPages.Count == 0 || listPages.Last() != strPage))
				listPages.Add(strPage);
			return listScenes.Contains(SCENE_LEVEL_NAME.TUTORIAL) && MainMenuManager.shared?.mainMenuLevel == enMAINMENU_LEVEL.OPTION;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "1/8", "2/8", "3/8", "2/8" }, listPages.ToArray());
		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(701010021));
		Assert.Contains(701010021u, game.FindAccount("Anna").m_missions);
		Assert.Equal(1100u, game.FindAccount("Anna").m_coin);
	}

	// On the title Tom, whom the game server holds, challenges the player (run as
	// host/multiplay-challenged.touches): the challenge's OK joins the lobby, where the server puts
	// the player in Tom's room, and the multi stage starts with him; the round (the test shortens it)
	// ends with no catch, counted for both on the client and the server.
	[Fact]
	public void ChallengeFromTomTakenOnTheTitlePlaysAMultiRound()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listTexts = new List<string>();
		int iStage = 0;
		Run(1300, new List<string>(START) { "364,436@830" }, () =>
		{
			if (Time.frameCount == 760)
				game.Challenge(game.FindAccount("Anna"));
			if (GUIGlobalMultiChallenge.shared != null && Time.frameCount % 5 == 0)
				Texts(GUIMainMenuCustum.shared.transform, listTexts);
			return MultiRoundEnded(game, ref iStage);
		}, listScenes, server => game = server);

		ServerAccount account = game.FindAccount("Anna"), tom = game.FindAccount("Tom");
		Assert.Equal(new[] { "MAIN_TITLE", "LOADING", "STAGE" }, listScenes.GetRange(listScenes.Count - 3, 3).ToArray());
		Assert.Contains("Tom challenges you!", listTexts);
		Assert.Equal(new[] { account.m_sn, tom.m_sn }, MultiplayData.shared.listMultiGameResult.Select(r => r.UserSN).OrderBy(sn => sn != account.m_sn).ToArray());
		Assert.Equal(1, UserProfileInfo.shared.multiTotalPlayingCount);
		Assert.Equal((1u, 1u), (account.m_playedTotal, tom.m_playedTotal));
	}

	// host/toby-steal.touches: Toby comes in the fourth fight after three catches, as in
	// host/toby.touches, and steals while the reel is left alone: the slack line passes its last break
	// point, the fish gets away and his steal succeeds (he smiles over it, then is gone). The lost fish
	// counts as the play's failure on the client, and only the three landed fish are in the player's
	// records and the game server's stage.
	[Fact]
	public void TobysStealSucceedsWhenTheFishGetsAwayOnASlackLine()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<(enTOBY_STEAL_STATE, int)> listToby = new List<(enTOBY_STEAL_STATE, int)>();
		enANGLER_ACTION_STATE anglerAtSuccess = enANGLER_ACTION_STATE.NONE;
		bool bShownAtSuccess = false;
		FieldInfo fieldToby = typeof(StageTobySteal).GetField("toby", BindingFlags.NonPublic | BindingFlags.Instance);
		Run(6200, Touches("toby-steal.touches"), () =>
		{
			// Toby's states in turn, each with the animation he plays on entering it.
			if (StageTobySteal.shared != null && (listToby.Count == 0 || listToby[listToby.Count - 1].Item1 != StageTobySteal.shared.state))
			{
				AnimationPlay toby = (AnimationPlay)fieldToby.GetValue(StageTobySteal.shared);
				listToby.Add((StageTobySteal.shared.state, toby.CurrAniIdx));
				if (StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING_SUCCESS)
				{
					anglerAtSuccess = ProAngler.shared.state;
					bShownAtSuccess = toby.gameObject.activeSelf;
				}
			}
			return listScenes.Contains("STAGE") && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.Equal(new[] { "WORLD_MAP", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.Equal(new[] { (enTOBY_STEAL_STATE.IDLE, 34), (enTOBY_STEAL_STATE.COME, 34), (enTOBY_STEAL_STATE.SWIM, 36),
			(enTOBY_STEAL_STATE.STEALING, 36), (enTOBY_STEAL_STATE.STEALING_SUCCESS, 33) }, listToby);
		Assert.Equal(enANGLER_ACTION_STATE.MISSING, anglerAtSuccess);
		Assert.True(bShownAtSuccess);
		Assert.Null(StageTobySteal.shared);
		UserStagePlayingDataByMap play = UserStagePlayingData.shared.GetPlayingData(STAGE, false);
		Assert.Equal((3, 1), (play.listCaughtFish.Count, play.fishingFailCount));
		Assert.Equal(1, UserProfileInfo.shared.fishingFailed);
		Assert.Equal(1, UserStageInfo.shared.GetStageInfo(STAGE).continuesMissingCount_Arcade);
		Assert.Equal(3, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(3u, game.FindAccount("Anna").m_stages[STAGE].m_repFishes[FISH].m_count);
	}

	// host/pause.touches: the app sent to the background while the fish is on saves the play data
	// and comes back on the stage's pause menu, whose continue goes on to the catch; sent to the
	// background over the catch's result popup, it comes back with no pause menu. The catch is kept
	// and the player goes back to the world map and the title.
	[Fact]
	public void AppSentToTheBackgroundSavesThePlayAndComesBackOnThePauseMenu()
	{
		List<string> listScenes = new List<string>();
		byte[] before = null, saved = null;
		bool bPauseMenu = false, bResultShown = false, bPauseOverResult = true;
		Run(3000, Touches("pause.touches"), () =>
		{
			// The play data's file as the app goes to the background at 1345, and after.
			if (Time.frameCount == 1345 || Time.frameCount == 1346)
			{
				byte[] file = File.ReadAllBytes(BF2FilePath.GetUserStagePlayingDataPath(AccountInfo.shared.GetAccountFileID()));
				(before, saved) = Time.frameCount == 1345 ? (file, null) : (before, file);
			}
			// Back at 1400 on the pause menu; back at 2300 over the result popup, with none.
			if (Time.frameCount == 1401)
				bPauseMenu = GUIStagePause.shared.GetbShow();
			if (Time.frameCount == 2301)
				(bResultShown, bPauseOverResult) = (GUIPopupFishingResult.shared.IsShow(), GUIStagePause.shared.GetbShow());
			return listScenes.Contains(SCENE_LEVEL_NAME.STAGE) && MainMenuManager.shared != null && Time.frameCount > 2960;
		}, listScenes);

		Assert.NotEqual(before, saved);
		Assert.True(bPauseMenu);
		Assert.True(bResultShown);
		Assert.False(bPauseOverResult);
		Assert.Equal(1, UserFishRecord.shared.FishRecord.GetFishCatchInfo(201010010).catchCount);
		Assert.Equal(new[] { "STAGE", "LOADING", "WORLD_MAP", "LOADING", "MAIN_TITLE" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
	}

	// host/facebook.touches with the README's --facebook user and friends: the title's Facebook
	// button makes Anna's Facebook account (her Facebook id on the game server); after its login her
	// Facebook friends the server knows, Mira and Tom, are game friends on both sides (Zoe, who doesn't
	// play, stays asked); the free-coins invitation and the rank's story reach the game server, the
	// photo print's picture is posted. Then
	// host/facebook-login.touches, a new install on the server that kept the account: the Facebook
	// button finds her account and logs it in, with no character select.
	[Fact]
	public void FacebookAccountBringsItsFriendsInvitesSharesAndLogsInOnANewInstall()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listFacebook = new List<string> { "1001:Anna", "2001:Mira", "2002:Tom", "2003:Zoe" };
		string strServer = Path.Combine(Path.GetTempPath(), "host-test-server-" + Path.GetRandomFileName());
		string strLog = Run(4800, Touches("facebook.touches"), () => false, listScenes, server =>
		{
			game = server;
			Program.SignInFacebook(game, listFacebook);
		}, strServer: strServer);
		ServerAccount account = game.FindAccount("Anna"), mira = game.FindAccount("Mira"), tom = game.FindAccount("Tom");
		Assert.Equal(((byte)USER_TYPE_CODE.FACEBOOK, "1001"), (account.m_typeCode, account.m_userID));
		Assert.Equal((enACCOUNT_TYPE.FACEBOOK, "1001"), (AccountInfo.shared.AccountType, AccountInfo.shared.GetAccountID()));
		Assert.Equal(new[] { mira.m_sn, tom.m_sn }, account.m_friends.OrderBy(sn => sn).ToArray());
		Assert.Equal(new[] { "2003" }, account.m_friendRequests.ToArray());
		Assert.Equal(new[] { "Mira", "Tom" }, UserMessengerCommunity.shared.listFriendListData.ConvertAll(f => f.name).OrderBy(n => n).ToArray());
		// The invitation (ACTION_ID 2) and the story (3).
		Assert.Equal(new[] { 1u, 1u }, account.m_counts.Take(2).ToArray());
		Assert.Contains("publishStory_Success", strLog);
		// The photo print's picture posted: its achievement, whose coins the game server gave.
		Assert.Equal(enACHIEVEMENT_STATE.COMPLETE, UserAchievement.shared.GetAchievementState(701010100));
		Assert.Contains(701010100u, account.m_missions);

		List<string> listScenes2 = new List<string>();
		Run(800, Touches("facebook-login.touches"), () => false, listScenes2, server => Program.SignInFacebook(server, listFacebook), strServer: strServer);
		Directory.Delete(strServer, true);

		Assert.DoesNotContain(SCENE_LEVEL_NAME.CHARACTER_SELECT, listScenes2);
		Assert.Equal((enACCOUNT_TYPE.FACEBOOK, "1001", "Anna"), (AccountInfo.shared.AccountType, AccountInfo.shared.GetAccountID(), UserProfileInfo.shared.GetUserName()));
		Assert.Equal(new[] { "Mira", "Tom" }, UserMessengerCommunity.shared.listFriendListData.ConvertAll(f => f.name).OrderBy(n => n).ToArray());
	}

	// host/multiplay-items.touches: in the quick match's round with Tom the first fish's attack item
	// (the confusion) is used on him, the second fish landed, the third's help item (the big fish)
	// used, and Tom's attack (the wave) taken; the results' rematch, which Tom answers ready after his
	// wait, plays a second round, where the second fish's guard takes Tom's attack. Both rounds count
	// on the server. The test starts Tom's attacks and shortens the rounds.
	[Fact]
	public void MultiplayItemsAndARematchPlayASecondRound()
	{
		GameServer game = null;
		List<string> listScenes = new List<string>();
		List<string> listInput = new List<string>(START) { "760,460@780", "765,560@900", "450,320@960", "810,580@1000", "810,580@1040", "810,580@1100" };
		// Each round's touches from the frame its stage is built (host/multiplay-items.touches has them from 1194 and 3438).
		string[][] arrRounds =
		{
			new[] { "450,440@330", "860,560@360", "860,560@405", "480,320@510", "480,320@515-555", "480,337@588", "480,337@598", "890,240@608",
				"450,440@628", "860,560@658", "860,560@703", "480,320@810", "480,320@815-1130", "480,337@1190", "480,337@1200", "450,440@1230",
				"860,560@1260", "860,560@1305", "480,320@1410", "480,320@1415-1460", "480,337@1500", "480,337@1510", "890,240@1520" },
			new[] { "450,440@330", "860,560@360", "860,560@405", "480,320@510", "480,320@515-549", "480,337@588", "480,337@598", "890,240@608",
				"450,440@628", "860,560@658", "860,560@703", "480,320@810", "480,320@815-860", "480,337@900", "480,337@910" },
		};
		// Tom's attack and the round's end, by round, from its stage's frame: the end leaves the game
		// server's once-a-second check time to send the attack first.
		int[] arrAttack = { 1480, 950 }, arrEnd = { 1640, 1100 };
		FieldInfo fieldTimes = typeof(StageMultiItem).GetField("dicListItemTime", BindingFlags.NonPublic | BindingFlags.Instance);
		StageManager stage = null;
		int iRound = 0, iStage = 0;
		bool bAttackOnTom = false, bHelpUsed = false, bWaveTaken = false, bGuardHeld = false, bGuardTook = false, bWaveInSecond = false;
		Run(6500, listInput, () =>
		{
			if (StageManager.shared != null && StageManager.shared != stage)
			{
				stage = StageManager.shared;
				iStage = Time.frameCount;
				foreach (string s in arrRounds[iRound++])
					listInput.Add(s.Substring(0, s.IndexOf('@') + 1) + string.Join("-", s.Substring(s.IndexOf('@') + 1).Split('-').Select(f => int.Parse(f) + iStage)));
			}
			if (iStage > 0 && Time.frameCount == iStage + arrAttack[iRound - 1])
				game.OpponentItemSeconds = 0;
			if (iStage > 0 && Time.frameCount == iStage + arrEnd[iRound - 1])
			{
				game.OpponentItemSeconds = 1000;
				game.MultiGameSeconds = 0;
			}
			if (StageMultiItem.shared != null && GUIStageMultiItem.shared != null)
			{
				bool bWave = StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.ATTACK_WAVE), bGuard = GUIStageMultiItem.shared.HasItem(enMULTI_ITEM.HELP_GUARD);
				if (iRound == 1)
				{
					bAttackOnTom |= ((IDictionary)fieldTimes.GetValue(StageMultiItem.shared)).Contains("Tom");
					bHelpUsed |= StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.HELP_BIGFISH) && !GUIStageMultiItem.shared.HasItem(enMULTI_ITEM.HELP_BIGFISH);
					bWaveTaken |= bWave;
				}
				else
				{
					bGuardTook |= bGuardHeld && !bGuard;
					bGuardHeld |= bGuard;
					bWaveInSecond |= bWave;
				}
			}
			// On the results, the notices' OK, then the rematch in the first round and in the second the exit.
			if (GUIStageMultiResult.shared != null && GUIStageMultiResult.shared.IsShow() && Time.frameCount % 30 == 0)
			{
				game.MultiGameSeconds = 60;
				listInput.Add((GUIGlobalDialog.bIsShowingDialog() ? "480,337@" : iRound == 1 ? "220,615@" : "740,615@") + (Time.frameCount + 1));
			}
			return iRound == 2 && GUIWorldMapQuickMatch.shared != null;
		}, listScenes, server => game = server);

		ServerAccount account = game.FindAccount("Anna"), tom = game.FindAccount("Tom");
		Assert.Equal(new[] { "STAGE", "LOADING", "STAGE", "LOADING", "WORLD_MAP" }, listScenes.GetRange(listScenes.Count - 5, 5).ToArray());
		Assert.True(bAttackOnTom && bHelpUsed && bWaveTaken, (bAttackOnTom, bHelpUsed, bWaveTaken).ToString());
		Assert.True(bGuardTook && !bWaveInSecond, (bGuardHeld, bGuardTook, bWaveInSecond).ToString());
		// The first round is the player's (a fish landed), the second no one's.
		Assert.Equal((2u, 1u, 1u), (account.m_playedTotal, account.m_win, account.m_lose));
		Assert.Equal((2u, 2u), (tom.m_playedTotal, tom.m_lose));
		Assert.Equal((2, 1), (UserProfileInfo.shared.multiTotalPlayingCount, UserProfileInfo.shared.multiWinCount));
	}

	// host/fishing.touches, then host/stage-again.touches: the first stage opened again after its catch
	// shows the bass's mastery gauge; Electra asks for the review (yes: she is the assistant), Brendan,
	// not owned, is offered for 100 coins (yes: bought and chosen); the stage fished again by Brendan
	// with Electra: the second catch on the client and the game server.
	[Fact]
	public void StagePlayedAgainWithElectraChosenOnItsDetail()
	{
		const uint FISH = 201010010, STAGE = 301010010;
		GameServer game = null;
		bool bGauge = false;
		List<string> listTexts = new List<string>(), listScenes = new List<string>();
		List<(enASSISTANT, enANGLER)> listChosen = new List<(enASSISTANT, enANGLER)>();
		FieldInfo fieldGauges = typeof(GUIWorldMapSelectDetail).GetField("sprMasteryGauge", BindingFlags.NonPublic | BindingFlags.Instance);
		Run(4200, Touches("fishing.touches", "stage-again.touches"), () =>
		{
			if (Time.frameCount < 2700)
				return false;
			bGauge |= GUIWorldMapSelectDetail.shared != null && ((GUIWorldMapFishMasteryGaugeSpr[])fieldGauges.GetValue(GUIWorldMapSelectDetail.shared))[0] != null;
			GameObject goDialog = GameObject.Find("GUIGlobalDialog");
			string strText = goDialog?.GetComponent<GUIGlobalDialog>().text.textMesh.GetText();
			if (strText != null && !listTexts.Contains(strText))
				listTexts.Add(strText);
			if (StageManager.shared != null && !listChosen.Contains((StageManager.shared.assistant, StageManager.shared.angler)))
				listChosen.Add((StageManager.shared.assistant, StageManager.shared.angler));
			return listScenes.Count(s => s == "STAGE") == 2 && Application.loadedLevelName == SCENE_LEVEL_NAME.WORLD_MAP && WorldMapManager.shared != null;
		}, listScenes, server => game = server);

		Assert.True(bGauge);
		Assert.Equal(new[] { "Review the game to get Electra as your assistant?", "Buy this angler for 100 coins?" }, listTexts.Take(2).ToArray());
		Assert.Equal(new[] { (enASSISTANT.ELECTRA, enANGLER.BRANDEN) }, listChosen.ToArray());
		Assert.Equal(2, UserFishRecord.shared.FishRecord.GetFishCatchInfo(FISH).catchCount);
		Assert.Equal(2u, game.FindAccount("Anna").m_stages[STAGE].m_repFishes[FISH].m_count);
	}
}

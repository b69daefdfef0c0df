// The engine's part of the program: sets the screen and the data folders, starts the stand-in
// servers, builds each scene the game asks for with the objects that scene itself holds, runs the
// frames and feeds the touches it is given. Everything else the game's own code creates.
//   dotnet run --project host -- [--data DIR] [--server DIR] [--frames N] [--item CODE] [--gift CODE] [--challenge FRAME] [--notice TITLE|CONTENTS] [--gls-notice TITLE|CONTENTS] [--gls-update VERSION|URL] [--facebook ID:NAME ...] [--touches FILE] [X,Y@FRAME ...]
// A touch file holds one "X Y FRAME" a line: a tap at (X, Y) of the game's 960x640 layout (origin
// top left, as the game places its objects), down at that frame and up at the next ("X Y FRAME
// UPFRAME": held down until UPFRAME; "X Y FRAME UPFRAME X2 Y2": dragged to (X2, Y2) by UPFRAME);
// "type TEXT FRAME" types TEXT on the open on-screen keyboard and closes it; "key NAME FRAME" presses a key
// (Escape is the device's back button); "shake G FRAME [UPFRAME]" shakes the device at G times
// gravity (until UPFRAME); "tilt G FRAME [UPFRAME]" tilts it, G of gravity to the right (less than 0:
// to the left); "circle X Y R FRAME UPFRAME" holds a finger down going round (X, Y) at
// radius R, counter-clockwise, until UPFRAME; "pause FRAME UPFRAME" sends the app to the background
// at FRAME and brings it back at UPFRAME. As arguments: X,Y[>X2,Y2]@FRAME[-UPFRAME], type:TEXT@FRAME,
// key:NAME@FRAME, shake:G@FRAME[-UPFRAME], tilt:G@FRAME[-UPFRAME], circle:X,Y,R@FRAME-UPFRAME, pause:@FRAME-UPFRAME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;

public static class Program
{
	public const string BEGIN = "BEGIN";

	// An EZ GUI button.
	static readonly Type[] BUTTON = { typeof(UIButton) };

	// The objects of each scene, each with its components, woken in this order.
	static readonly Dictionary<string, (string, Type[])[]> dicScenes = new Dictionary<string, (string, Type[])[]>
	{
		[BEGIN] = new[]
		{
			("Main Camera", new[] { typeof(Camera), typeof(AudioListener), typeof(StageCamera) }),
			("BF2Global", new[] { typeof(BF2Global), typeof(BF2SceneLevel), typeof(BF2SceneAssetBundlePrepare), typeof(SEWebStreaming),
				typeof(AccountInfo), typeof(SENotification), typeof(SENotificationManager), typeof(SettingInfo), typeof(BF2Table), typeof(SESoundTable),
				typeof(BF2AndroidSupport), typeof(InputControl), typeof(PlayObjectTransitionManager), typeof(InitData), typeof(FishGaugeInfo),
				typeof(AnglerInfo), typeof(FishProbabiltyInfo) }),
			("SESoundManager", new[] { typeof(SESoundManager) }),
			("BFProxyServer", new[] { typeof(BFProxyServer), typeof(MultiplayData) }),
			// SEFacebook's object takes the picture downloads' messages to FacebookManager.
			("FacebookManager", new[] { typeof(FacebookManager), typeof(BF2FacebookHandler), typeof(SEFacebook) }),
			("SEInAppPurchase", new[] { typeof(SEInAppPurchase) }),
			("BF2ShaderLink", new[] { typeof(BF2ShaderLink) }),
			("UserPlayData", null),
			("BF2BeginScript", new[] { typeof(BF2BeginScript) }),
		},
		[SCENE_LEVEL_NAME.INTRO] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("IntroManager", new[] { typeof(IntroManager) }) },
		[BF2SceneLevel.strLoadingScene] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("LoadingManager", new[] { typeof(LoadingManager) }) },
		[SCENE_LEVEL_NAME.MAIN_TITLE] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("MainMenuManager", new[] { typeof(MainMenuManager) }), ("Stage", new[] { typeof(StageCustumMainMenu) }), ("GUIMainMenuCustum", new[] { typeof(GUIMainMenuCustum) }) },
		[SCENE_LEVEL_NAME.CHARACTER_SELECT] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("CharacterSelectManager", new[] { typeof(CharacterSelectManager) }), ("GUICharacterSelectCustum", new[] { typeof(GUICharacterSelectCustum) }) },
		[SCENE_LEVEL_NAME.WORLD_MAP] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("WorldMapManager", new[] { typeof(WorldMapManager) }), ("GUIWorldMapCustum", new[] { typeof(GUIWorldMapCustum) }) },
		[SCENE_LEVEL_NAME.SETTING] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("SettingManager", new[] { typeof(SettingManager) }), ("GUISettingCustum", new[] { typeof(GUISettingCustum) }) },
		[SCENE_LEVEL_NAME.WALL_OF_FISH] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("GUIWallOfFishCustum", new[] { typeof(GUIWallOfFishCustum) }) },
		[SCENE_LEVEL_NAME.USERINFO] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("UserInfoManager", new[] { typeof(UserInfoManager) }), ("GUIUserInfoCustum", new[] { typeof(GUIUserInfoCustum) }) },
		[SCENE_LEVEL_NAME.STAGE] = new[] { ("Main Camera", new[] { typeof(Camera), typeof(StageCamera) }), ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }),
			("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }), ("FishInfo", new[] { typeof(FishDifficultInfo), typeof(PlaySinglePointInfo), typeof(MultiItemDropInfo) }), ("StageManager", new[] { typeof(StageManager), typeof(StageVibrate) }),
			("GUIStageCustum", new[] { typeof(GUIStageCustum) }), ("Effect", new[] { typeof(EffectStage) }) },
		[SCENE_LEVEL_NAME.AQUARIUM] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("PlayObjectRootGUI", new[] { typeof(PlayObjectRootGUI) }),
			("FloatZoomCamera", new[] { typeof(Camera), typeof(FloatZoomCamera) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }), ("Sounds", Type.EmptyTypes),
			("Sounds/FishTouch", new[] { typeof(AudioSource) }), ("Sounds/UIButtonEditorBuyCancel", new[] { typeof(AudioSource) }),
			("Sounds/UIButtonInvenSet", new[] { typeof(AudioSource) }), ("Sounds/UIButtonMainMenuPop", new[] { typeof(AudioSource) }), ("FishFoods", Type.EmptyTypes),
			("SEUIManager", new[] { typeof(SEUIManager) }), ("AquariumPlay", new[] { typeof(AquariumLayer), typeof(AquariumFishObjectManager), typeof(AquariumPlay) }) },
		[nameof(SEUIType.AquariumMainUI)] = new[] { ("AquariumMainUI", new[] { typeof(UIPanel), typeof(AquariumUI) }),
			("AquariumMainUI/AquaChange", BUTTON), ("AquariumMainUI/AquaEditorButton", BUTTON),
			("AquariumMainUI/ExitButton", BUTTON), ("AquariumMainUI/FishFoodButton", BUTTON),
			("AquariumMainUI/PictureButton", BUTTON), ("AquariumMainUI/WeekTopButton", BUTTON),
			("AquariumMainUI/AddFriend", BUTTON), ("AquariumMainUI/AquaChangeBase", Type.EmptyTypes),
			("AquariumMainUI/AquaChangeBase/AquaChangeWindow", BUTTON), ("AquariumMainUI/AquaChangeBase/AquaChange1", BUTTON),
			("AquariumMainUI/AquaChangeBase/AquaChange2", BUTTON), ("AquariumMainUI/AquaChangeBase/AquaChange3", BUTTON),
			("AquariumMainUI/AquaFishFoodBase", Type.EmptyTypes), ("AquariumMainUI/AquaFishFoodBase/AquaFFWindow", BUTTON),
			("AquariumMainUI/AquaFishFoodBase/AquaFFWindowTri", BUTTON), ("AquariumMainUI/AquaFishFoodBase/AquaFFAdd", BUTTON) },
		// A fish's info: its window's nine pieces and dimming, the tank picker, its state, coins, move and sell, its texts and coin gauge.
		[nameof(SEUIType.FishInfoDialog)] = new[] { ("FishInfoDialog", new[] { typeof(UIPanel), typeof(AquariumFishInfo) }), ("FishInfoDialog/DialogBase", Type.EmptyTypes),
			("FishInfoDialog/DialogBase/ImageBase", Type.EmptyTypes), ("FishInfoDialog/FishInfoCoinGauge", new[] { typeof(UISlider) }) }
			.Concat(Controls("FishInfoDialog/DialogBase/ImageBase/", BUTTON, "Top TopLeft TopRight Bottom BottomLeft BottomRight Left Right Center BG"))
			.Concat(Controls("FishInfoDialog/", BUTTON, "AquariumBase FishInfoState FishInfoCoinNumber FishInfoAquariumMove FishInfoSell"))
			.Concat(Controls("FishInfoDialog/AquariumBase/", BUTTON, "Aquarium1 Aquarium2 Aquarium3"))
			.Concat(Controls("FishInfoDialog/", new[] { typeof(SETextMesh_EZ) }, "FishInfoNotice FishInfoWeightLength FishCreateCoinLaterHour")).ToArray(),
		[SCENE_LEVEL_NAME.SHOP_MAIN] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("ShopMainManager", new[] { typeof(ShopMainManager), typeof(StageVibrate) }), ("PlayObjectRootGUI", new[] { typeof(PlayObjectRootGUI) }) },
		// The aquarium's editor: its cart (the shop's lists, the layer radios, the buttons) and its
		// inventory, the two tabs, its sounds.
		[nameof(SEUIType.AquariumEditorUI)] = new[] { ("AquariumEditorUI", new[] { typeof(AquariumEditorUI) }), ("AquariumEditorUI/CartBase", Type.EmptyTypes),
			("AquariumEditorUI/CartBase/LayerSettingRadio", Type.EmptyTypes), ("AquariumEditorUI/CartBase/ItemScrollPanel", new[] { typeof(UIPanel) }),
			("AquariumEditorUI/CartBase/ItemScrollPanel/ItemScrollList", new[] { typeof(UIScrollList) }), ("AquariumEditorUI/CartBase/CartItemList", new[] { typeof(UIScrollList) }),
			("AquariumEditorUI/InventoryBase", Type.EmptyTypes), ("AquariumEditorUI/InventoryBase/InvenItemList", new[] { typeof(UIScrollList) }),
			("AquariumEditorUI/EditorTabRadio", Type.EmptyTypes), ("AquariumEditorUI/Sounds", Type.EmptyTypes) }
			.Concat(Controls("AquariumEditorUI/CartBase/", BUTTON, "TopMenuBase CartMenuBase CartBottomLayer BuyAllButton CancelButton ItemExplainButton ItemInCartButton"))
			.Concat(Controls("AquariumEditorUI/CartBase/", new[] { typeof(UIButton), typeof(AudioSource) }, "LeftScrollButton RightScrollButton"))
			.Concat(Controls("AquariumEditorUI/CartBase/LayerSettingRadio/", new[] { typeof(UIRadioBtn), typeof(AudioSource) }, "Layer1_Radio Layer2_Radio"))
			.Concat(Controls("AquariumEditorUI/CartBase/", new[] { typeof(SETextMesh_EZ) }, "ItemNotice ItemPrice"))
			.Concat(Controls("AquariumEditorUI/InventoryBase/", BUTTON, "InvenBottomLayer SetButton ElectraImage"))
			.Concat(Controls("AquariumEditorUI/InventoryBase/", new[] { typeof(SETextMesh_EZ) }, "NoticeMessage"))
			.Concat(Controls("AquariumEditorUI/EditorTabRadio/", new[] { typeof(UIRadioBtn) }, "CartRadio InvenRadio"))
			.Concat(Controls("AquariumEditorUI/Sounds/", new[] { typeof(AudioSource) }, "UIButtonItemSelection UIButtonEdit UIButtonItemDelete UIButtonInCart")).ToArray(),
		// The photo studio: its choice of a background, the background's preview, and the shot.
		[SCENE_LEVEL_NAME.PHOTO_STUDIO] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("PhotoStudioManager", new[] { typeof(PhotoStudioManager) }), ("GUIPhotoStudioCustum", new[] { typeof(GUIPhotoStudioCustum) }) },
		[SCENE_LEVEL_NAME.PHOTO_PREVIEW] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("PhotoPreviewManager", new[] { typeof(PhotoPreviewManager) }) },
		[SCENE_LEVEL_NAME.STAGE_PREVIEW] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("StagePreviewManager", new[] { typeof(StagePreviewManager) }) },
		[SCENE_LEVEL_NAME.PHOTO_TAKE_SHOT] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("PhotoTakeShotManager", new[] { typeof(PhotoTakeShotManager) }), ("GUIPhotoTakeShotCustum", new[] { typeof(GUIPhotoTakeShotCustum) }) },
		[SCENE_LEVEL_NAME.TUTORIAL] = new[] { ("PlayObjectRoot", new[] { typeof(PlayObjectRootCreate) }), ("BGM", new[] { typeof(AudioSource), typeof(BGMScript) }),
			("GUITutorialCustum", new[] { typeof(GUITutorialCustum) }) },
	};

	// Where a scene places an object in its parent (x, y; y up, the screen's centre at 0; in front of
	// a window's pieces) and the size of a control (its collision box), where the code sets neither;
	// a prefab's part too ("Prefab/Part").
	static readonly Dictionary<string, (float x, float y, float w, float h)> dicPlaces = new Dictionary<string, (float, float, float, float)>
	{
		// The fish info fills the top half; its buttons sit on its right, the tank picker below them.
		["FishInfoDialog"] = (0, 160, 0, 0), ["FishInfoDialog/FishInfoAquariumMove"] = (190, -90, 96, 64),
		["FishInfoDialog/FishInfoSell"] = (300, -90, 96, 64), ["FishInfoDialog/AquariumBase"] = (276, -160, 120, 260),
		["FishInfoDialog/AquariumBase/Aquarium1"] = (0, 80, 96, 64), ["FishInfoDialog/AquariumBase/Aquarium2"] = (0, 0, 96, 64),
		["FishInfoDialog/AquariumBase/Aquarium3"] = (0, -80, 96, 64),
		// The aquarium's buttons down its right edge (the code places them), its tank picker's three
		// tanks in a row and the food window's add button.
		["AquariumMainUI/AquaChange"] = (400, -252, 80, 80), ["AquariumMainUI/AquaEditorButton"] = (395, 32, 80, 80),
		["AquariumMainUI/ExitButton"] = (400, 210, 80, 80), ["AquariumMainUI/FishFoodButton"] = (400, 118, 80, 80),
		["AquariumMainUI/PictureButton"] = (400, -170, 80, 80), ["AquariumMainUI/WeekTopButton"] = (400, -72, 80, 80),
		["AquariumMainUI/AddFriend"] = (400, -240, 80, 80), ["AquariumMainUI/AquaChangeBase/AquaChange1"] = (-80, 0, 70, 70),
		["AquariumMainUI/AquaChangeBase/AquaChange2"] = (0, 0, 70, 70), ["AquariumMainUI/AquaChangeBase/AquaChange3"] = (80, 0, 70, 70),
		["AquariumMainUI/AquaFishFoodBase/AquaFFAdd"] = (52, 0, 40, 40),
		// The editor: the shop's list along the top (the code places the other lists and the tabs), the
		// cart button at its end; the layer radios, the cart's and the inventory's buttons down the
		// right; a list's size is its viewable area.
		["AquariumEditorUI/CartBase/ItemScrollPanel/ItemScrollList"] = (-32, 272, 520, 80), ["AquariumEditorUI/CartBase/CartItemList"] = (0, 0, 160, 200),
		["AquariumEditorUI/InventoryBase/InvenItemList"] = (0, 0, 160, 260), ["AquariumEditorUI/CartBase/ItemInCartButton"] = (290, 272, 64, 64),
		["AquariumEditorUI/CartBase/LayerSettingRadio/Layer1_Radio"] = (350, 235, 48, 48), ["AquariumEditorUI/CartBase/LayerSettingRadio/Layer2_Radio"] = (415, 235, 48, 48),
		["AquariumEditorUI/CartBase/BuyAllButton"] = (340, -280, 80, 60), ["AquariumEditorUI/CartBase/CancelButton"] = (425, -280, 80, 60),
		["AquariumEditorUI/InventoryBase/SetButton"] = (382, -280, 120, 60), ["AquariumEditorUI/CartBase/ItemPrice"] = (-406, 224, 0, 0),
		["AquariumEditorUI/EditorTabRadio/CartRadio"] = (0, 0, 90, 56), ["AquariumEditorUI/EditorTabRadio/InvenRadio"] = (0, 0, 90, 56),
		// The editor's rows (a list's items) and an object's buttons: back, front and flip on its left,
		// zoom in and out on its right (the code sets their x).
		["AquaInvenItemObject/SellBtn"] = (50, 0, 36, 36), ["AquaCartItemObject/CloseBtn"] = (40, 24, 28, 28), ["AquaCartItemObject/Price"] = (0, -40, 0, 0),
		["AquaActiveItemObject/Back"] = (0, 60, 48, 48), ["AquaActiveItemObject/Front"] = (0, 0, 48, 48), ["AquaActiveItemObject/Flip"] = (0, -60, 48, 48),
		["AquaActiveItemObject/ZoomIn"] = (0, 30, 48, 48), ["AquaActiveItemObject/ZoomOut"] = (0, -30, 48, 48),
	};

	static IEnumerable<(string, Type[])> Controls(string strParent, Type[] types, string strNames) => strNames.Split(' ').Select(s => (strParent + s, types));

	// Prefabs: the ones the scenes name and the ones the code loads from Resources.
	static readonly Dictionary<string, Type[]> dicPrefabs = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase)
	{
		["UserPlayData"] = new[] { typeof(UserProfileInfo), typeof(UserInventoryInfo), typeof(UserFishRecord), typeof(UserStageInfo),
			typeof(UserAquariumInfo), typeof(UserAchievement), typeof(UserStagePlayingData), typeof(UserUseCoinDataInfo),
			typeof(UserInAppPurchaseInfo), typeof(UserMessengerCommunity), typeof(UserStageRankingInfo), typeof(UserNoticeDataInfo),
			typeof(UserGiftBoxInfo) },
		["AudioSource"] = new[] { typeof(AudioSource) },
		["SEEntireFade"] = new[] { typeof(GUITexture), typeof(SEEntireFade) },
		["SharedMesh"] = new[] { typeof(CreateSharedMesh) },
		["SharedMesh_Mask"] = new[] { typeof(CreateSharedMesh_Mask) },
		// The shop's EZ GUI: its camera, its UI manager, and a row of its item list ("Parent/Child").
		["UICameraObject"] = new[] { typeof(Camera) },
		["SEUIManagerObject"] = new[] { typeof(SEUIManager) },
		["MainShopAllItemObject"] = new[] { typeof(UIListItemContainer) },
		["MainShopAllItemObject/BuyBtn"] = BUTTON, ["MainShopAllItemObject/ItemBG"] = BUTTON, ["MainShopAllItemObject/ItemIcon"] = BUTTON,
		["MainShopAllItemObject/ItemPriceImage"] = BUTTON, ["MainShopAllItemObject/SoldOutImage"] = BUTTON, ["MainShopAllItemObject/HotNewIconImage"] = BUTTON,
		["MainShopAllItemObject/ItemPrice"] = new[] { typeof(SETextMesh_EZ) }, ["MainShopAllItemObject/ItemName"] = new[] { typeof(SETextMesh_EZ) },
		["MainShopAllItemObject/ItemNotice"] = new[] { typeof(SETextMesh_EZ) },
		// The aquarium editor's rows (an object in the inventory, one in the cart) and an object's buttons.
		["AquaInvenItemObject"] = new[] { typeof(UIListItemContainer) }, ["AquaInvenItemObject/ItemIcon"] = BUTTON, ["AquaInvenItemObject/SellBtn"] = BUTTON,
		["AquaInvenItemObject/ItemCursor"] = new[] { typeof(UIRadioBtn) }, ["AquaCartItemObject"] = new[] { typeof(UIListItemContainer) },
		["AquaCartItemObject/CloseBtn"] = BUTTON, ["AquaCartItemObject/ItemIcon"] = BUTTON, ["AquaCartItemObject/ItemCursor"] = new[] { typeof(UIRadioBtn) },
		["AquaCartItemObject/Price"] = new[] { typeof(SETextMesh_EZ) }, ["AquaActiveItemObject"] = Type.EmptyTypes,
		["AquaActiveItemObject/Back"] = BUTTON, ["AquaActiveItemObject/Front"] = BUTTON, ["AquaActiveItemObject/Flip"] = BUTTON,
		["AquaActiveItemObject/ZoomIn"] = BUTTON, ["AquaActiveItemObject/ZoomOut"] = BUTTON,
	};

	public static int Main(string[] args)
	{
		// A new install unless --data names the folder of an earlier run.
		string strData = Path.Combine(Path.GetTempPath(), "fishing-host-" + Path.GetRandomFileName());
		int iFrames = 3000;
		List<string> listInput = new List<string>();
		// Items the game server stand-in gives a new player, one of each.
		List<uint> listItems = new List<uint>();
		// Notices the game server stand-in holds for every player: "TITLE|CONTENTS".
		List<string> listNotices = new List<string>();
		// And those the server list (the launch server stand-in) holds.
		List<string> listGLSNotices = new List<string>();
		// The client version and update address the server list names: "VERSION|URL".
		string strGLSUpdate = null;
		// Goods Mira has sent a new player as a gift, with a visit to the player's aquarium.
		uint uGift = 0;
		// The frame at which Tom, whom the game server holds, challenges the player.
		int iChallenge = -1;
		// The Facebook user the sign-in stand-in signs in, then that user's friends: "ID:NAME" each.
		List<string> listFacebook = new List<string>();
		// The folder where the game and ranking server stand-ins keep what they hold between starts.
		string strServer = null;
		GameServer server = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
				strData = args[++i];
			else if (args[i] == "--server")
				strServer = args[++i];
			else if (args[i] == "--frames")
				iFrames = int.Parse(args[++i]);
			else if (args[i] == "--item")
				listItems.AddRange(new[] { uint.Parse(args[++i]), 1u });
			else if (args[i] == "--notice")
				listNotices.Add(args[++i]);
			else if (args[i] == "--gls-notice")
				listGLSNotices.Add(args[++i]);
			else if (args[i] == "--gls-update")
				strGLSUpdate = args[++i];
			else if (args[i] == "--gift")
				uGift = uint.Parse(args[++i]);
			else if (args[i] == "--challenge")
				iChallenge = int.Parse(args[++i]);
			else if (args[i] == "--facebook")
				listFacebook.Add(args[++i]);
			else if (args[i] == "--touches")
				listInput.AddRange(Touches(args[++i]));
			else
				listInput.Add(args[i]);
		}
		Run(strData, iFrames, listInput, 1000 / BF2Global.GAME_FRAME, () =>
		{
			if (Time.frameCount == iChallenge)
				server.Challenge(server.FindAccount(UserProfileInfo.shared.GetUserName()));
			return false;
		}, game =>
		{
			server = game;
			game.StartItems = game.StartItems.Concat(listItems).ToArray();
			for (int i = 0; i < listNotices.Count; i++)
				game.AddNotice((ulong)i + 1, listNotices[i].Split('|')[0], listNotices[i].Substring(listNotices[i].IndexOf('|') + 1));
			if (uGift != 0)
				game.Starting += a => { game.SendGift(a, "Mira", 1, uGift); game.SendGift(a, "Mira", 4, 0); };
			SignInFacebook(game, listFacebook);
		}, launch =>
		{
			for (int i = 0; i < listGLSNotices.Count; i++)
				launch.AddNotice(0, (uint)i + 1, listGLSNotices[i].Split('|')[0], listGLSNotices[i].Substring(listGLSNotices[i].IndexOf('|') + 1));
			if (strGLSUpdate != null)
				(launch.UpdateVersion, launch.UpdateURL) = (strGLSUpdate.Split('|')[0], strGLSUpdate.Substring(strGLSUpdate.IndexOf('|') + 1));
		}, strServer);
		return 0;
	}

	/// <summary>
	/// The sign-in stand-in signs in the first "ID:NAME" as the Facebook user, whose friends are the
	/// others; a friend named as a player the game server holds (Mira, Tom) has that ID as a Facebook
	/// account there.
	/// </summary>
	public static void SignInFacebook(GameServer game, List<string> listFacebook)
	{
		if (listFacebook.Count == 0)
			return;
		List<string[]> listUsers = listFacebook.ConvertAll(s => s.Split(':', 2));
		FB.SignIn(listUsers[0], listUsers.Skip(1));
		foreach (string[] friend in listUsers.Skip(1))
		{
			ServerAccount a = game.FindAccount(friend[1]);
			if (a != null)
				(a.m_typeCode, a.m_userID) = ((byte)ElmeMex.Game.BigFish2.USER_TYPE_CODE.FACEBOOK, friend[0]);
		}
	}

	/// <summary>
	/// A touch file's lines as arguments.
	/// </summary>
	public static IEnumerable<string> Touches(string strFile)
	{
		foreach (string strLine in File.ReadAllLines(strFile))
		{
			string[] t = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (t.Length >= 6 && t[0] == "circle")
				yield return "circle:" + string.Join(",", t, 1, 3) + "@" + t[4] + "-" + t[5];
			else if (t.Length >= 3 && t[0] == "pause")
				yield return "pause:@" + t[1] + "-" + t[2];
			else if (t.Length >= 3 && !t[0].StartsWith("#"))
				yield return t[0] + (t[0] == "type" || t[0] == "key" || t[0] == "shake" || t[0] == "tilt" ? ":" : ",") + t[1] + (t.Length > 5 ? ">" + t[4] + "," + t[5] : "") + "@" + t[2] + (t.Length > 3 ? "-" + t[3] : "");
		}
	}

	/// <summary>
	/// Runs the program for at most iFrames frames, or until bStop says so. Each frame is 1/30 s of
	/// game time and lasts at least iFrameMs of real time, which the servers' answers arrive in.
	/// Input as the arguments give it: X,Y[>X2,Y2]@FRAME[-UPFRAME], type:TEXT@FRAME, key:NAME@FRAME, shake:G@FRAME[-UPFRAME],
	/// circle:X,Y,R@FRAME-UPFRAME, pause:@FRAME-UPFRAME. started gets the game server once it runs, launched the launch server.
	/// With strServerPath the game and ranking servers read what they held at the last start from
	/// that folder and write what they hold there at the end; without it they start empty.
	/// </summary>
	public static void Run(string strDataPath, int iFrames, List<string> listInput, int iFrameMs, Func<bool> bStop, Action<GameServer> started = null, Action<LaunchServer> launched = null, string strServerPath = null)
	{
		using RankingServer ranking = new RankingServer();
		ranking.Start();
		using GameServer game = new GameServer(ranking);
		game.Start();
		if (strServerPath != null)
		{
			ranking.Load(Path.Combine(strServerPath, "ranking.json"));
			game.Load(Path.Combine(strServerPath, "game.json"));
		}
		// A new player's coins, and the goods the shipped table's shop sells for them (its rods).
		game.StartCoin = 1000;
		// What the shipped table's small fish sells for in the aquarium, and its items in the inventory.
		game.SellPricePerItem = 10;
		// The coins a happy fish makes (the table's 603000060 and 603000070): per 2 happy seconds, by grade.
		game.CoinHappySeconds = 2;
		game.CoinsByGrade = new uint[] { 1, 2, 3, 4, 5 };
		// A new player's second tank holds two happy bass and a hungry one (serial, grade, length and
		// weight in hundredths, seconds of life: 5 days, 1 hour), and two of the first fish food. Lives
		// are on the client's scale, which counts from 7 days before death.
		game.Starting = a =>
		{
			a.m_aquariums[1] = new ServerAccount.Aquarium();
			foreach ((ulong sn, byte grade, uint length, uint weight, uint life) in new[] { (1000001ul, (byte)1, 2500u, 150u, 432000u),
				(1000002ul, (byte)2, 3500u, 250u, 432000u), (1000003ul, (byte)1, 2200u, 120u, 3600u) })
				a.m_aquariums[1].m_fishes[sn] = new ServerAccount.Fish { m_sn = sn, m_fishCode = 201010010, m_grade = grade, m_length = length,
					m_weight = weight, m_remainedLifeTime = 604800 + life };
			a.m_aquaItems[504020010] = 2;
			// A third tank holds a big and a giant bass, which the time machine can make into bait.
			a.m_aquariums[2] = new ServerAccount.Aquarium();
			foreach ((ulong sn, byte grade) in new[] { (1000004ul, (byte)3), (1000005ul, (byte)4) })
				a.m_aquariums[2].m_fishes[sn] = new ServerAccount.Fish { m_sn = sn, m_fishCode = 201010010, m_grade = grade, m_length = 4500u,
					m_weight = 400u, m_remainedLifeTime = 604800 + 432000u };
		};
		game.AddGoods(1001, 300, 0, false, 503010010, 1);
		game.AddGoods(1002, 800, 0, false, 503010020, 1);
		// What a table fish sells for from the catch's result, by grade (one above the client's), as the result popup computes it.
		game.FishSellCoins = (uFish, grade) => grade >= 1 && BF2Table.shared?.GetElement_FISH(uFish) is BF2TableElementFish e ? (uint)e.GetSellCoin((enFISH_GRADE)(grade - 1)) : null;
		// The table's discount coupon: the digits of its name, percent off.
		game.AddCoupon(508020010, 20);
		// The bank's coin pack, for real money: the store stand-in leaves it unpaid.
		game.AddGoods(1010, 0, 0, true, 1000000, 1000);
		// A new player's reel, float and treasure box; the box holds a line, and so do the gray and
		// white boxes a catch may bring.
		game.StartItems = new uint[] { 503030010, 1, 503020010, 1, 508010010, 1 };
		game.AddGoods(1005, 100, 0, false, 503050010, 1);
		for (uint i = 0; i < 3; i++)
			game.SetBoxRewards(508010010 + 10 * i, 1005);
		// A new inventory tab, under the goods code the inventory buys it with, and the three anglers.
		game.AddGoods(239, 100, 0, false, 509000020, 1);
		for (uint i = 0; i < 3; i++)
			game.AddGoods(1011 + i, 100, 0, false, 501010010 + 10 * i, 1);
		// The first stage's guide book, under the table's goods code and price.
		game.AddGoods(1007, 400, 0, false, 502010010, 1);
		// The coins of an achievement, from the game's table.
		game.MissionCoins = uMission => BF2Table.shared?.GetElement_ACHIEVEMENT(uMission) is BF2TableElementAchievement e ? (uint)e.coin : null;
		// A cleared stage's bonus coins, from the game's data.
		game.ClearCoins = () => BF2Table.shared?.GetElement_DATA(602000010u)?.datas.Select(d => (d as TableElementDataInt).iValue).ToArray();
		// A new player's titanium; strengthening as the table has it, by an item's level: the percent
		// chance and the titanium it costs; the gacha machine's coins a spin and its prizes (the rods).
		game.StartMaterial = 2;
		game.UpgradeChances = new uint[] { 100, 100, 90, 80, 70, 60, 50, 40, 30, 25, 20, 15, 10, 5, 5 };
		game.UpgradeCosts = new uint[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 10, 10, 10, 10, 10 };
		game.GachaCoinPrice = 300;
		game.GachaItems = new uint[] { 503010010, 503010020 };
		// The aquarium editor's rock, coral and castle, under the table's goods codes and prices.
		for (uint i = 0; i < 3; i++)
			game.AddGoods(1021 + i, new uint[] { 100, 200, 5000 }[i], 0, false, 140110010 + 10 * i, 1);
		// The time machine's ancient lures, by the grade of the fish made into bait: big, giant, monster.
		game.BaitsByGrade = new uint[] { 0, 0, 503040040, 503040050, 503040060 };
		// The time machine's trips, as its lever asks: from the present (theme 301) and from the past (302).
		game.ThemeChangeCoins[301] = 500;
		game.ThemeChangeCoins[302] = 200;
		// Two other players, whose aquariums are this week's best (aquarium points, popularity): Mira's
		// first tank holds a small and a big bass and the rock, Tom's a giant bass and the coral, set
		// in the middle (x with 2000 added, y, in hundredths; layer F1). A server that kept its
		// accounts holds them already.
		ServerAccount mira = game.FindAccount("Mira"), tom = game.FindAccount("Tom");
		if (mira == null)
		{
			mira = game.AddUser("Mira", 300, 20);
			tom = game.AddUser("Tom", 150, 5);
			foreach ((ServerAccount a, ulong sn, byte grade) in new[] { (mira, 2000001ul, (byte)1), (mira, 2000002ul, (byte)3), (tom, 2000003ul, (byte)4) })
				a.m_aquariums[0].m_fishes[sn] = new ServerAccount.Fish { m_sn = sn, m_fishCode = 201010010, m_grade = grade, m_length = 3000u,
					m_weight = 200u, m_remainedLifeTime = 604800 + 432000u };
			foreach ((ServerAccount a, ulong sn, uint item) in new[] { (mira, 2000004ul, 140110010u), (tom, 2000005ul, 140110020u) })
				a.m_aquariums[0].m_objects[sn] = new ServerAccount.AquaObject { m_sn = sn, m_itemCode = item, m_posX = 50000, m_posY = 30000,
					m_layerAndSeq = (int)BF2STAGE_LAYER.F1 * 10000000 + 1 };
			// Their records in the rankings: multiplay points, and the first stage cleared with a bass
			// landed there (Mira's bigger than a new player's first, Tom's smaller).
			mira.m_pointMulti = 1500;
			tom.m_pointMulti = 400;
			game.AddCatch(mira, 301010010, 2400, 201010010, 4, 5200, 480);
			game.AddCatch(tom, 301010010, 900, 201010010, 1, 2100, 105);
		}
		// Tom is the one a quick match finds. A multi game lasts a minute; 50 s in, Tom uses the wave on the player.
		game.MultiOpponent = tom;
		game.MultiGameSeconds = 60;
		game.OpponentItemSeconds = 50;
		// The coins of a long cast, a treasure round or a shark attack played within an hour of the last, as
		// the table has them.
		game.MiniGameRetryHours = 1;
		game.MiniGameCoins[2] = game.MiniGameCoins[3] = game.MiniGameCoins[5] = 100;
		// Nobody is signed in to Facebook unless started names the user.
		FB.SignIn(null, null);
		started?.Invoke(game);
		using LaunchServer launch = new LaunchServer("127.0.0.1", game.Port);
		launch.Start(9091);
		launched?.Invoke(launch);

		EngineHost.Reset();
		// A new program: the game's quit flag is clear.
		BF2Global.bOnApplicationQuit = false;
		UnityEngine.Random.seed = 1;
		EngineHost.SetScreen(960, 640);
		Time.fixedDeltaTime = 1f / BF2Global.GAME_FRAME;
		EngineHost.PersistentDataPath = strDataPath;
		string strRoot = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(strRoot, "001_ElmeMex")))
			strRoot = Path.GetDirectoryName(strRoot.TrimEnd('/', '\\'));
		EngineHost.ResourcesPath = Path.Combine(strRoot, "001_ElmeMex", "Resources");
		List<string> listScenes = new List<string> { BEGIN, BF2SceneLevel.strLoadingScene };
		foreach (System.Reflection.FieldInfo f in typeof(SCENE_LEVEL_NAME).GetFields())
			listScenes.Add((string)f.GetValue(null));
		listScenes.AddRange(Enum.GetNames(typeof(SEUIType)));
		EngineHost.SceneNames = listScenes.ToArray();
		EngineHost.LoadLevelHandler = (strScene, bAdditive) => Build(strScene);
		EngineHost.ResourceHandler = (strPath, type) => NewPrefab(Path.GetFileName(strPath));
		Application.LoadLevel(BEGIN);

		for (int iFrame = 0; iFrame < iFrames && !EngineHost.QuitRequested && (bStop == null || !bStop()); iFrame++)
		{
			foreach (string strInput in listInput)
			{
				string[] at = strInput.Substring(strInput.LastIndexOf('@') + 1).Split('-');
				int iAt = int.Parse(at[0]), iUp = at.Length > 1 ? int.Parse(at[1]) : iAt + 1;
				string strWhat = strInput.Substring(0, strInput.LastIndexOf('@'));
				string[] ends = strWhat.Split('>');
				string[] t = ends[0].Split(','), t2 = ends[ends.Length - 1].Split(',');
				if (strWhat.StartsWith("key:") && iAt == iFrame)
					EngineHost.QueueKey(Enum.Parse<KeyCode>(strWhat.Substring(4)));
				else if (strWhat.StartsWith("shake:") && iAt <= iFrame && iFrame <= iUp)
					EngineHost.QueueShake(float.Parse(strWhat.Substring(6)));
				else if (strWhat.StartsWith("tilt:") && iAt <= iFrame && iFrame <= iUp)
					EngineHost.QueueTilt(float.Parse(strWhat.Substring(5)));
				else if (strWhat == "pause:" && (iAt == iFrame || iUp == iFrame))
					EngineHost.ApplicationPause(iAt == iFrame);
				else if (strWhat.StartsWith("circle:") && iAt <= iFrame && iFrame <= iUp)
				{
					// A finger going round the centre counter-clockwise, a sixth of a turn a frame.
					float[] c = Array.ConvertAll(strWhat.Substring(7).Split(','), float.Parse);
					float fAngle = (iFrame - iAt) * Mathf.PI / 3f;
					EngineHost.QueueTouch(new Touch { position = new Vector2(c[0] + c[2] * Mathf.Cos(fAngle), 640f - c[1] + c[2] * Mathf.Sin(fAngle)) * (Screen.height / 640f),
						phase = iAt == iFrame ? TouchPhase.Began : iUp == iFrame ? TouchPhase.Ended : TouchPhase.Moved, tapCount = 1 });
				}
				else if (strWhat.StartsWith("type:") && iAt == iFrame && TouchScreenKeyboard.Opened != null)
				{
					TouchScreenKeyboard.Opened.text = strWhat.Substring(5);
					TouchScreenKeyboard.Opened.done = true;
				}
				else if (t.Length == 2 && iAt <= iFrame && iFrame <= iUp)
				{
					// A drag glides from X,Y to X2,Y2 while it is held.
					Vector2 v = Vector2.Lerp(new Vector2(float.Parse(t[0]), float.Parse(t[1])), new Vector2(float.Parse(t2[0]), float.Parse(t2[1])),
						iUp > iAt ? (float)(iFrame - iAt) / (iUp - iAt) : 0f);
					EngineHost.QueueTouch(new Touch { position = new Vector2(v.x, 640f - v.y) * (Screen.height / 640f), tapCount = 1,
						phase = iAt == iFrame ? TouchPhase.Began : iUp == iFrame ? TouchPhase.Ended : ends.Length > 1 ? TouchPhase.Moved : TouchPhase.Stationary });
				}
			}
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
			System.Threading.Thread.Sleep(iFrameMs);
		}
		// The program ends as the engine ends one: OnApplicationQuit to every script, then every object goes.
		if (!EngineHost.QuitRequested)
			Application.Quit();
		EngineHost.Reset();
		BF2Global.bOnApplicationQuit = false;
		if (strServerPath != null)
		{
			Directory.CreateDirectory(strServerPath);
			game.Save(Path.Combine(strServerPath, "game.json"));
			ranking.Save(Path.Combine(strServerPath, "ranking.json"));
		}
	}

	static GameObject NewObject(string strName, Type[] types)
	{
		GameObject go = new GameObject(strName);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// A prefab with its children and the values it holds; null for a name it doesn't list.
	static GameObject NewPrefab(string strName)
	{
		if (strName.Contains('/') || !dicPrefabs.TryGetValue(strName, out Type[] types))
			return null;
		GameObject go = NewObject(strName, types);
		int iGUI = LayerMask.NameToLayer("GUI");
		foreach (KeyValuePair<string, Type[]> child in dicPrefabs)
			if (child.Key.StartsWith(strName + "/", StringComparison.OrdinalIgnoreCase))
			{
				// A prefab with parts is a piece of the GUI, on its layer.
				GameObject goChild = NewObject(Path.GetFileName(child.Key), child.Value);
				goChild.transform.parent = go.transform;
				goChild.layer = go.layer = iGUI;
				Place(goChild, child.Key);
			}
		if (strName == "UICameraObject")
		{
			// Looks at the 960x640 layout centred on the world origin.
			Camera camera = go.GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 320f;
			camera.cullingMask = 1 << iGUI;
			go.transform.position = new Vector3(0f, 0f, -100f);
		}
		else if (strName == "SEUIManagerObject")
			// The main camera's rays hit no control; the UI camera's hit the GUI layer.
			go.GetComponent<SEUIManager>().uiCameras = new[] { new EZCameraSettings { mask = 0 }, new EZCameraSettings { mask = 1 << iGUI } };
		return go;
	}

	// Places the object of that name where dicPlaces says, if it says; a list's size is its viewable area.
	static void Place(GameObject go, string strName)
	{
		if (!dicPlaces.TryGetValue(strName, out var v))
			return;
		go.transform.localPosition = new Vector3(v.x, v.y, -5f);
		go.GetComponent<AutoSpriteControlBase>()?.SetSize(v.w, v.h);
		UIScrollList list = go.GetComponent<UIScrollList>();
		if (list != null)
		{
			list.viewableArea = new Vector2(v.w, v.h);
			list.orientation = v.h > v.w ? UIScrollList.ORIENTATION.VERTICAL : UIScrollList.ORIENTATION.HORIZONTAL;
		}
	}

	// Creates the scene's objects asleep, sets what the scene sets on them, then wakes them in order.
	static void Build(string strScene)
	{
		Console.WriteLine("[host] frame " + Time.frameCount + ": scene " + strScene);
		// The aquarium's preview (a background of the photo studio) holds what the aquarium holds.
		if (!dicScenes.TryGetValue(strScene == SCENE_LEVEL_NAME.AQUARIUM_PREVIEW ? SCENE_LEVEL_NAME.AQUARIUM : strScene, out (string, Type[])[] objects))
			return;
		List<GameObject> list = new List<GameObject>();
		foreach ((string strName, Type[] types) in objects)
		{
			GameObject go = types == null ? null : new GameObject(Path.GetFileName(strName));
			// "Parent/Child": a child of the object of that name listed before it, made whole (its
			// scripts awake) before its parent's scripts look at it.
			bool bChild = strName.Contains('/');
			if (!bChild)
				go?.SetActive(false);
			if (strName == "Main Camera")
				go.tag = "MainCamera";
			foreach (Type t in types ?? Type.EmptyTypes)
				go.AddComponent(t);
			if (bChild)
				go.transform.parent = list[Array.FindIndex(objects, o => o.Item1 == Path.GetDirectoryName(strName))].transform;
			Place(go, strName);
			// A UI scene's objects are on the GUI layer, which the UI camera's rays hit.
			if (go != null && Enum.IsDefined(typeof(SEUIType), strScene))
				go.layer = LayerMask.NameToLayer("GUI");
			list.Add(go);
		}
		if (strScene == BEGIN)
		{
			// The anglers' tuning (a cast's accuracy bands in pixels of the casting gauge), in enANGLER
			// order, and a small fish sure at every mastery.
			list[1].GetComponent<AnglerInfo>().anglerInfoDatas = Array.ConvertAll(new[] { "JOE", "BRANDEN", "ARIEL" },
				s => new AnglerInfoData { ResourceFile = s, Position = new Vector2(150, 470), maxDistance = 80, GageProgressTime = 2,
					accuracy_Step1 = 20, accuracy_Step2 = 10, accuracy_NoStamina_Step1 = 20, accuracy_NoStamina_Step2 = 10 });
			FishProbabiltyInfo probability = list[1].GetComponent<FishProbabiltyInfo>();
			for (int i = 0; i < 3; i++)
				probability.simulationNibble[i] = probability.arcadeNibble[i] = new FishProByGrade { small = 100 };
			list[1].GetComponent<FishGaugeInfo>().staminaReducePeriod = new FishValueByDifficult();
			// Seconds a bitten hook waits for the strike.
			probability.simulation3StepTime = probability.arcade3StepTime = new FishProByGrade { small = 2, medium = 2, big = 2, giant = 2, monster = 2 };
			list[1].GetComponent<BF2Global>().prefab_UserPlayData = (GameObject)Resources.Load("UserPlayData");
			list[2].GetComponent<SESoundManager>().prefabAudioSource = Resources.Load("AudioSource");
			list[6].GetComponent<BF2ShaderLink>().prefab_Sprite2D_SharedMesh = Resources.Load("SharedMesh");
			list[6].GetComponent<BF2ShaderLink>().prefab_Sprite2D_SharedMesh_Mask = Resources.Load("SharedMesh_Mask");
		}
		else if (strScene == SCENE_LEVEL_NAME.STAGE)
		{
			// The stage's chances (bites, the fish's moves) start from the same seed however long
			// the servers took before it, so a touch script plays the same each time.
			UnityEngine.Random.seed = 1;
			// The fight's tuning: the fish swims at 50, angers a step every 3 s, shakes its head
			// after 30 s and rampages only as near as the catch area, where it is landed.
			FishDifficultInfo difficult = list[3].GetComponent<FishDifficultInfo>();
			difficult.swimSpeed.values = new[] { new FishRangeValue(50, 50) };
			difficult.one_touch_fury.values = new[] { 3f };
			difficult.one_touch_shake.values = new[] { new FishRangeValue(30, 30) };
			difficult.implicitRampageArea = CELL_SIZE.CATCH_AREA_FEET;
			// Line let out (the reel not held) slackens it by a fiftieth a second.
			difficult.reelingMissingTension.values = new[] { -2f };
			// A one-touch jump's timing bar: its size 1, and the needle's sweep of 2 s each way.
			difficult.one_touch_HeadShakeTiming.values = new[] { new FishRangeValue(1, 2) };
		}
		else if (strScene == SCENE_LEVEL_NAME.MAIN_TITLE)
			// The title's chances are the same each time the host builds it: its aquarium button opens
			// the player's own aquarium, not one of the week's best (a 30% chance), unless the friend
			// list has drawn its order first; then it visits Tom's.
			UnityEngine.Random.seed = 9;
		else if (strScene == SCENE_LEVEL_NAME.SHOP_MAIN)
			// The shop's chances (which machine the robot opens) are the same in every run, however long the way there took.
			UnityEngine.Random.seed = 1;
		else if (strScene == SCENE_LEVEL_NAME.AQUARIUM || strScene == SCENE_LEVEL_NAME.AQUARIUM_PREVIEW)
			// The UI's cameras: the main camera's rays hit no control, the UI camera's the GUI layer.
			list[10].GetComponent<SEUIManager>().uiCameras = new[] { new EZCameraSettings { camera = Camera.main, mask = 0 },
				new EZCameraSettings { camera = NewPrefab("UICameraObject").GetComponent<Camera>(), mask = 1 << LayerMask.NameToLayer("GUI") } };
		else if (strScene == nameof(SEUIType.AquariumEditorUI))
			foreach (GameObject go in list)
			{
				// The cart's tab is on; the two tabs stand where the code puts them, the cart's to the
				// left of that point, the inventory's to its right. The scroll buttons and the layer
				// radios play their own sound.
				if (go.name == "CartRadio" || go.name == "InvenRadio")
					go.GetComponent<UIRadioBtn>().offset = new Vector3(go.name == "CartRadio" ? -45f : 45f, 0f, 0f);
				if (go.name == "CartRadio")
					go.GetComponent<UIRadioBtn>().SetControlState(UIRadioBtn.CONTROL_STATE.True);
				if (go.GetComponent<AudioSource>() != null && go.GetComponent<UIButton>() != null)
					go.GetComponent<UIButton>().soundOnClick = go.GetComponent<AudioSource>();
				if (go.GetComponent<AudioSource>() != null && go.GetComponent<UIRadioBtn>() != null)
					go.GetComponent<UIRadioBtn>().soundToPlay = go.GetComponent<AudioSource>();
			}
		for (int i = 0; i < list.Count; i++)
			if (list[i] == null)
				UnityEngine.Object.Instantiate(Resources.Load(objects[i].Item1)).name = objects[i].Item1;
			// Only the asleep ones: a child its parent's scripts turned off stays off.
			else if (!objects[i].Item1.Contains('/'))
				list[i].SetActive(true);
	}
}

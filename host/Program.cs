// The engine's part of the program: sets the screen and the data folders, starts the stand-in
// servers, builds each scene the game asks for with the objects that scene itself holds, runs the
// frames and feeds the touches it is given. Everything else the game's own code creates.
//   dotnet run --project host -- [--data DIR] [--frames N] [--touches FILE] [X,Y@FRAME ...]
// A touch file holds one "X Y FRAME" a line: a tap at (X, Y) of the game's 960x640 layout (origin
// top left, as the game places its objects), down at that frame and up at the next; "type TEXT
// FRAME" types TEXT on the open on-screen keyboard and closes it; "key NAME FRAME" presses a key
// (Escape is the device's back button). As arguments: X,Y@FRAME, type:TEXT@FRAME, key:NAME@FRAME.
using System;
using System.Collections.Generic;
using System.IO;
using Servers;
using UnityEngine;

public static class Program
{
	public const string BEGIN = "BEGIN";

	// The objects of each scene, each with its components, woken in this order.
	static readonly Dictionary<string, (string, Type[])[]> dicScenes = new Dictionary<string, (string, Type[])[]>
	{
		[BEGIN] = new[]
		{
			("Main Camera", new[] { typeof(Camera), typeof(AudioListener), typeof(StageCamera) }),
			("BF2Global", new[] { typeof(BF2Global), typeof(BF2SceneLevel), typeof(BF2SceneAssetBundlePrepare), typeof(SEWebStreaming),
				typeof(AccountInfo), typeof(SENotification), typeof(SENotificationManager), typeof(SettingInfo), typeof(BF2Table), typeof(SESoundTable),
				typeof(BF2AndroidSupport), typeof(InputControl), typeof(PlayObjectTransitionManager), typeof(InitData), typeof(FishGaugeInfo) }),
			("SESoundManager", new[] { typeof(SESoundManager) }),
			("BFProxyServer", new[] { typeof(BFProxyServer), typeof(MultiplayData) }),
			("FacebookManager", new[] { typeof(FacebookManager), typeof(BF2FacebookHandler) }),
			("SEFacebook", new[] { typeof(SEFacebook) }),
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
	};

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
	};

	public static int Main(string[] args)
	{
		// A new install unless --data names the folder of an earlier run.
		string strData = Path.Combine(Path.GetTempPath(), "fishing-host-" + Path.GetRandomFileName());
		int iFrames = 3000;
		List<string> listInput = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
				strData = args[++i];
			else if (args[i] == "--frames")
				iFrames = int.Parse(args[++i]);
			else if (args[i] == "--touches")
				foreach (string strLine in File.ReadAllLines(args[++i]))
				{
					string[] t = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (t.Length == 3 && !t[0].StartsWith("#"))
						listInput.Add(t[0] + (t[0] == "type" || t[0] == "key" ? ":" : ",") + t[1] + "@" + t[2]);
				}
			else
				listInput.Add(args[i]);
		}
		Run(strData, iFrames, listInput, 1000 / BF2Global.GAME_FRAME, null);
		return 0;
	}

	/// <summary>
	/// Runs the program for at most iFrames frames, or until bStop says so. Each frame is 1/30 s of
	/// game time and lasts at least iFrameMs of real time, which the servers' answers arrive in.
	/// Input as the arguments give it: X,Y@FRAME, type:TEXT@FRAME, key:NAME@FRAME.
	/// </summary>
	public static void Run(string strDataPath, int iFrames, List<string> listInput, int iFrameMs, Func<bool> bStop)
	{
		using RankingServer ranking = new RankingServer();
		ranking.Start();
		using GameServer game = new GameServer(ranking);
		game.Start();
		using LaunchServer launch = new LaunchServer("127.0.0.1", game.Port);
		launch.Start(9091);

		EngineHost.Reset();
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
		EngineHost.ResourceHandler = (strPath, type) => dicPrefabs.TryGetValue(Path.GetFileName(strPath), out Type[] types) ? NewObject(Path.GetFileName(strPath), types) : null;
		Application.LoadLevel(BEGIN);

		for (int iFrame = 0; iFrame < iFrames && !EngineHost.QuitRequested && (bStop == null || !bStop()); iFrame++)
		{
			foreach (string strInput in listInput)
			{
				int iAt = int.Parse(strInput.Substring(strInput.LastIndexOf('@') + 1));
				string strWhat = strInput.Substring(0, strInput.LastIndexOf('@'));
				string[] t = strWhat.Split(',');
				if (strWhat.StartsWith("key:") && iAt == iFrame)
					EngineHost.QueueKey(Enum.Parse<KeyCode>(strWhat.Substring(4)));
				else if (strWhat.StartsWith("type:") && iAt == iFrame && TouchScreenKeyboard.Opened != null)
				{
					TouchScreenKeyboard.Opened.text = strWhat.Substring(5);
					TouchScreenKeyboard.Opened.done = true;
				}
				else if (t.Length == 2 && (iAt == iFrame || iAt + 1 == iFrame))
					EngineHost.QueueTouch(new Touch { position = new Vector2(float.Parse(t[0]), 640f - float.Parse(t[1])) * (Screen.height / 640f), phase = iAt == iFrame ? TouchPhase.Began : TouchPhase.Ended, tapCount = 1 });
			}
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
			System.Threading.Thread.Sleep(iFrameMs);
		}
	}

	static GameObject NewObject(string strName, Type[] types)
	{
		GameObject go = new GameObject(strName);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// Creates the scene's objects asleep, sets what the scene sets on them, then wakes them in order.
	static void Build(string strScene)
	{
		Console.WriteLine("[host] frame " + Time.frameCount + ": scene " + strScene);
		if (!dicScenes.TryGetValue(strScene, out (string, Type[])[] objects))
			return;
		List<GameObject> list = new List<GameObject>();
		foreach ((string strName, Type[] types) in objects)
		{
			GameObject go = types == null ? null : new GameObject(strName);
			go?.SetActive(false);
			foreach (Type t in types ?? Type.EmptyTypes)
				go.AddComponent(t);
			list.Add(go);
		}
		if (strScene == BEGIN)
		{
			list[0].tag = "MainCamera";
			list[1].GetComponent<BF2Global>().prefab_UserPlayData = (GameObject)Resources.Load("UserPlayData");
			list[2].GetComponent<SESoundManager>().prefabAudioSource = Resources.Load("AudioSource");
			list[7].GetComponent<BF2ShaderLink>().prefab_Sprite2D_SharedMesh = Resources.Load("SharedMesh");
			list[7].GetComponent<BF2ShaderLink>().prefab_Sprite2D_SharedMesh_Mask = Resources.Load("SharedMesh_Mask");
		}
		for (int i = 0; i < list.Count; i++)
			if (list[i] == null)
				UnityEngine.Object.Instantiate(Resources.Load(objects[i].Item1)).name = objects[i].Item1;
			else
				list[i].SetActive(true);
	}
}

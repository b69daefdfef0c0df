using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class AnglerTests : IDisposable
{
	readonly string strDir = Path.Combine(Path.GetTempPath(), "angler-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter oldOut = Console.Out;

	static string DataDir([CallerFilePath] string strSource = "")
	{
		return Path.Combine(Path.GetDirectoryName(strSource), "data", "angler");
	}

	public AnglerTests()
	{
		Console.SetOut(log);
		EngineHost.Reset();
		Directory.CreateDirectory(Path.Combine(strDir, "res", "Maps"));
		EngineHost.SetScreen(960, 640);
		EngineHost.PersistentDataPath = Path.Combine(strDir, "data");
		EngineHost.ResourcesPath = Path.Combine(strDir, "res");
		foreach (string strFile in Directory.GetFiles(DataDir(), "*", SearchOption.AllDirectories))
		{
			string strTo = Path.Combine(strDir, "res", Path.GetRelativePath(DataDir(), strFile));
			Directory.CreateDirectory(Path.GetDirectoryName(strTo));
			File.Copy(strFile, strTo);
		}
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Console.SetOut(oldOut);
		File.WriteAllText("/tmp/angler.log", log.ToString());
		Directory.Delete(strDir, true);
	}

	static GameObject Obj(string strName, params Type[] types)
	{
		GameObject go = new GameObject(strName);
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// The stage's map file as BF2Stage reads it: one map, no layer objects, no music, every cell
	// of the grid castable.
	void WriteMap(uint stageID)
	{
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "Maps", "STAGE_" + stageID + "_0.BFS")));
		w.Write(1);
		w.Write(0u); w.Write(960f); w.Write(640f);
		w.Write(1);
		w.Write(0u); w.Write(960f); w.Write(640f);
		w.Write(0);
		w.Write(0);
		w.Write(0);
		for (int i = 0; i < (int)enSTAGE_PLAY_MODE.MAX; i++)
			w.Write(0f);
		for (int i = 0; i < CELL_COUNT.WIDTH * CELL_COUNT.HEIGHT; i++)
		{
			w.Write(true); w.Write((byte)0); w.Write(0);
		}
		w.Write(0);
	}

	// The sound table: 40 sounds of each type, all of a silent file.
	void WriteSoundTable()
	{
		Directory.CreateDirectory(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE"));
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE", "SOUND.bytes")));
		w.Write(6);
		for (int i = 0; i < 6; i++)
		{
			w.Write(40);
			for (int j = 0; j < 40; j++)
			{
				w.Write(j);
				w.Write(0u);
				byte[] arrName = System.Text.Encoding.Unicode.GetBytes("SILENT.wav\0");
				w.Write((uint)arrName.Length);
				w.Write(arrName);
				w.Write((sbyte)1); w.Write((sbyte)100); w.Write((short)0); w.Write((short)0);
				w.Write(false); w.Write(false); w.Write(false);
			}
		}
	}

	// A string as the game's data files hold it: a byte count, UTF-16 chars and a terminator.
	static void Str(BinaryWriter w, string s)
	{
		byte[] arr = System.Text.Encoding.Unicode.GetBytes(s + "\0");
		w.Write(s.Length == 0 ? 0u : (uint)arr.Length);
		if (s.Length > 0)
			w.Write(arr);
	}

	// A text row (the same text in all five languages).
	static void Text(BinaryWriter w, uint id, string s)
	{
		Str(w, ""); w.Write(id);
		w.Write(false); w.Write(0xFFFFFFFFu); w.Write(0xFF000000u); w.Write(0u); w.Write(0u); w.Write(false); w.Write(0u); w.Write(0u);
		for (int i = 0; i < 5; i++)
		{
			w.Write(1); w.Write(20f); Str(w, s); w.Write((sbyte)0);
		}
	}

	static void Folder(BinaryWriter w, TABLE_ELEMENT_TYPE type, uint id, int nElements)
	{
		w.Write((int)type); w.Write(0); Str(w, type.ToString()); w.Write(id); w.Write(nElements);
	}

	// The game's table file with the rows the stage reads: the stage, and a fishing line the angler
	// has on (its stamina is the angler's stamina).
	void WriteTable(uint stageID, uint lineID)
	{
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE", "TABLE.bytes")));
		w.Write(0); w.Write(0); w.Write(0);
		w.Write((int)TABLE_ELEMENT_TYPE.MAX);
		foreach (TABLE_ELEMENT_TYPE type in new[] { TABLE_ELEMENT_TYPE.NONE, TABLE_ELEMENT_TYPE.OBJ_ENV, TABLE_ELEMENT_TYPE.BF_FISH,
			TABLE_ELEMENT_TYPE.DATA, TABLE_ELEMENT_TYPE.ACHIEVEMENT })
		{
			Folder(w, type, (uint)type, 0);
			w.Write(0);
		}
		Folder(w, TABLE_ELEMENT_TYPE.BF_STRING, 4, 4);
		Text(w, GUIGlobalDialog.stringTable_OK, "OK");
		Text(w, 402060250, "Tap when the gauge reaches the mark.");
		Text(w, 402040310, "Arcade");
		Text(w, 402040330, "Joe");
		w.Write(0);
		Folder(w, TABLE_ELEMENT_TYPE.BF_STAGE, 3, 1);
		w.Write(false); w.Write(false);
		w.Write(0u); w.Write(301u); w.Write(8u); w.Write((ushort)0); w.Write(100u); w.Write((byte)0); w.Write((byte)0); w.Write(0u); w.Write(0u);
		for (int i = 0; i < 5; i++)
			Text(w, 0, "Lake");
		Str(w, ""); w.Write(0u); w.Write(0); Str(w, "");
		Str(w, "STAGE"); w.Write(stageID); Str(w, ""); w.Write((byte)0);
		w.Write(0);
		Folder(w, TABLE_ELEMENT_TYPE.EQUIP, 50305, 1);
		Str(w, "LINE"); w.Write(lineID); Str(w, ""); w.Write((byte)0);
		for (int i = 0; i < 14; i++)
			w.Write(0f);
		w.Write(0); w.Write(0f); w.Write(0f); w.Write(0); w.Write(0f);
		w.Write(true);
		w.Write(0); w.Write(0);
		Text(w, 0, ""); Text(w, 0, ""); Text(w, 0, "Fishing line");
		Str(w, ""); w.Write(0); w.Write(0); w.Write(0);
		w.Write(false); w.Write(false); w.Write(false); w.Write(false); w.Write(false);
		w.Write(0); w.Write(0);
		w.Write(0f); w.Write(0f); w.Write(0f); w.Write(0f); w.Write(100f); w.Write(0f);
		w.Write(0);
		for (int i = 0; i < 5; i++)
			w.Write(0);
		w.Write(0);
	}

	static void Step(int nFrames)
	{
		for (int i = 0; i < nFrames; i++)
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
	}

	// A tap at a layout point (960x640, y up from the bottom): down this frame, up the next.
	static void Tap(float x, float y)
	{
		EngineHost.QueueTouch(new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Began, tapCount = 1 });
		Step(1);
		EngineHost.QueueTouch(new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Ended, tapCount = 1 });
		Step(1);
	}

	static void StepUntil(Func<bool> done, int nMaxFrames)
	{
		for (int i = 0; i < nMaxFrames && !done(); i++)
			Step(1);
	}

	[Fact]
	public void CastGoesFromStandThroughCastingToWaitingForABite()
	{
		WriteSoundTable();
		WriteTable(StageManager.stageID, 503050010);
		GameObject global = Obj("BF2Global", typeof(BF2Global), typeof(BF2SceneLevel), typeof(SEWebStreaming), typeof(AccountInfo),
			typeof(SettingInfo), typeof(BF2Table), typeof(InputControl), typeof(PlayObjectTransitionManager), typeof(InitData),
			typeof(AnglerInfo), typeof(SESoundTable), typeof(FishProbabiltyInfo));
		FishProbabiltyInfo probability = global.GetComponent<FishProbabiltyInfo>();
		foreach (FishProByGrade[] nibble in new[] { probability.simulationNibble, probability.arcadeNibble })
			for (int i = 0; i < nibble.Length; i++)
				nibble[i] = new FishProByGrade { small = 100 };
		global.GetComponent<AnglerInfo>().anglerInfoDatas = new[] { new AnglerInfoData { ResourceFile = "JOE", Position = new Vector2(150, 470), maxDistance = 80, GageProgressTime = 2 } };
		global.SetActive(true);
		WriteMap(StageManager.stageID);
		GameObject sound = Obj("SESoundManager", typeof(SESoundManager));
		GameObject audio = new GameObject("AudioSource");
		audio.AddComponent<AudioSource>();
		sound.GetComponent<SESoundManager>().prefabAudioSource = audio;
		sound.SetActive(true);
		Obj("BFProxyServer", typeof(BFProxyServer), typeof(MultiplayData)).SetActive(true);
		Console.WriteLine("---- user data");
		Obj("UserPlayData", typeof(UserProfileInfo), typeof(UserInventoryInfo), typeof(UserFishRecord), typeof(UserStageInfo),
			typeof(UserAquariumInfo), typeof(UserAchievement), typeof(UserStagePlayingData), typeof(UserUseCoinDataInfo), typeof(UserStageRankingInfo)).SetActive(true);
		// The player has a fishing line on, and picks the stage on the world map.
		UserInvenItem line = UserInventoryInfo.shared.GetInvenInfoItem(0, 0);
		line.Set(503050010, 1, 0, 0);
		UserInventoryInfo.shared.SetEquipedInventoryItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE, line);
		UserStagePlayingData.shared.Init(StageManager.stageID, false);
		StageManager.s_angler = enANGLER.JOE;
		StageManager.s_assistant = enASSISTANT.NONE;
		StageManager.s_playMode = enSTAGE_PLAY_MODE.ARCADE;
		Console.WriteLine("---- stage");
		GameObject cam = Obj("Main Camera", typeof(Camera), typeof(StageCamera));
		cam.tag = "MainCamera";
		cam.SetActive(true);
		Obj("PlayObjectRoot", typeof(PlayObjectRootCreate)).SetActive(true);
		Obj("FishInfo", typeof(FishDifficultInfo), typeof(FishGaugeInfo), typeof(PlaySinglePointInfo)).SetActive(true);
		Obj("StageManager", typeof(StageManager)).SetActive(true);
		Obj("GUIStageCustum", typeof(GUIStageCustum)).SetActive(true);
		Obj("Effect", typeof(EffectCastingTarget), typeof(EffectTimingEffect)).SetActive(true);
		// The loading screen shows the stage once it is built.
		PlayObjectRoot.shared.enabled = true;
		// The stage opens with its play-info popup, which hides by itself.
		StepUntil(() => GUIPopupFishingPlayInfo.shared.IsPlayInfoShowEnd(), 400);
		Console.WriteLine("---- cast " + ProAngler.shared.state);
		var states = new System.Collections.Generic.List<enANGLER_ACTION_STATE> { ProAngler.shared.state };
		Action record = () => { if (states[states.Count - 1] != ProAngler.shared.state) states.Add(ProAngler.shared.state); };
		// Aim at the water: the gauge opens and the cast button moves in.
		Tap(450, 200);
		StepUntil(() => GUICastingButton.shared.state == enCASTING_BUTTON_STATE.CAST_TOUCH, 60);
		Console.WriteLine("---- button " + GUICastingGauge.shared.State);
		// The cast button starts the gauge; a first cast shows the gauge's help first.
		Tap(860, 80);
		record();
		Step(15);
		Tap(480, 300);
		Console.WriteLine("---- power " + GUICastingGauge.shared.State);
		// The player taps again as the needle reaches the mark of the aimed distance.
		StepUntil(() => GUICastingGauge.shared.CheckGaugePosInExpectPower(), 120);
		Tap(860, 80);
		record();
		Console.WriteLine("---- thrown " + ProAngler.shared.state);
		for (int i = 0; i < 200 && ProAngler.shared.state != enANGLER_ACTION_STATE.WAITING_BITE; i++)
		{
			Step(1);
			record();
		}
		Console.WriteLine("---- states " + string.Join(",", states));
		Console.WriteLine("---- aim " + StageCellTouch.shared.vCastingPoint + " float " + FishingFloatAni.shared.GetPosition() + " expect " + GUICastingGauge.shared.IsExpectPower() + " acc " + GUICastingGauge.shared.accSetLevel);
		Step(30);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Xunit;

// A cast on a fishing stage. The scene is built as the game holds it: the objects of the first scene
// the stage reads (tables, input, sound, angler and fish tuning, the player's data), then the stage
// scene (camera, play-object root, StageManager, which makes the map, ProAngler, SmartFish and the
// touch and item parts, GUIStageCustum with its GUI parts, the effects). The player's input goes in
// as touches. The art the path reads (collision boxes, tracks, the angler) is the game's own data;
// the map, the sound table and the table rows are written here in the files' own layouts.
public class AnglerTests : IDisposable
{
	const uint LINE_ID = 503050010;
	// Layout points (960x640, y up): the water aimed at, the cast button, the dialog's OK button.
	static readonly Vector2 vWater = new Vector2(450, 200);
	static readonly Vector2 vCastButton = new Vector2(860, 80);
	static readonly Vector2 vDialogOK = new Vector2(480, 300);

	readonly string strDir = Path.Combine(Path.GetTempPath(), "angler-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter oldOut = Console.Out;

	static string DataDir([CallerFilePath] string strSource = "")
	{
		return Path.Combine(Path.GetDirectoryName(strSource), "..", "001_ElmeMex", "Resources");
	}

	public AnglerTests()
	{
		Console.SetOut(log);
		EngineHost.Reset();
		foreach (string strField in new[] { "dicSprite", "dicAni" })
			((IDictionary)typeof(SprMotManager).GetField(strField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		PlayObjectRoot.shared = PlayObjectRoot.prevShared = null;
		PlayObjectRoot.dicPlayEndDelegate.Clear();
		PlayObjectManager.equalLevelPlayObjectList.Clear();
		BF2Stage.shared = null;
		StageManager.stageID = 301010080;
		StageManager.bReTutorial = StageManager.bTournamentMode = false;

		EngineHost.SetScreen(960, 640);
		EngineHost.PersistentDataPath = Path.Combine(strDir, "data");
		EngineHost.ResourcesPath = Path.Combine(strDir, "res");
		foreach (string strFile in Directory.GetFiles(DataDir(), "*", SearchOption.AllDirectories))
		{
			string strTo = Path.Combine(strDir, "res", Path.GetRelativePath(DataDir(), strFile));
			Directory.CreateDirectory(Path.GetDirectoryName(strTo));
			File.Copy(strFile, strTo);
		}
		Directory.CreateDirectory(Path.Combine(strDir, "res", "Maps"));
		Directory.CreateDirectory(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE"));
		WriteMap(StageManager.stageID);
		WriteSoundTable();
		WriteTable(StageManager.stageID);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		BF2Stage.shared = null;
		Console.SetOut(oldOut);
		Directory.Delete(strDir, true);
	}

	//------------------------------------------------ data files
	// A string as the game's data files hold it: a byte count, UTF-16 chars and a terminator.
	static void Str(BinaryWriter w, string s)
	{
		byte[] arr = Encoding.Unicode.GetBytes(s + "\0");
		w.Write(s.Length == 0 ? 0u : (uint)arr.Length);
		if (s.Length > 0)
			w.Write(arr);
	}

	// The stage's map (BF2Stage): one map with no objects and no music, every cell castable.
	void WriteMap(uint stageID)
	{
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "Maps", "STAGE_" + stageID + "_0.BFS")));
		w.Write(1);
		Str(w, ""); w.Write(960f); w.Write(640f);
		w.Write(1);
		Str(w, ""); w.Write(960f); w.Write(640f);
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

	// The sound table (SESoundTable): 40 sounds of each type, all of one silent file.
	void WriteSoundTable()
	{
		using BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(strDir, "res", "DATA-BUILTIN", "TABLE", "SOUND.bytes")));
		w.Write(6);
		for (int i = 0; i < 6; i++)
		{
			w.Write(40);
			for (int j = 0; j < 40; j++)
			{
				w.Write(j);
				Str(w, ""); Str(w, "SILENT.wav");
				w.Write((sbyte)1); w.Write((sbyte)100); w.Write((short)0); w.Write((short)0);
				w.Write(false); w.Write(false); w.Write(false);
			}
		}
	}

	// A text row, the same text in all five languages.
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

	// The game's table (BF2Table): the stage, the texts the stage shows, and a fishing line whose
	// stamina is the angler's.
	void WriteTable(uint stageID)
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
		Text(w, 402060250, "Tap when the needle reaches the mark.");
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
		Str(w, "LINE"); w.Write(LINE_ID); Str(w, ""); w.Write((byte)0);
		for (int i = 0; i < 14; i++)
			w.Write(0f);
		w.Write(0); w.Write(0f); w.Write(0f); w.Write(0); w.Write(0f);
		w.Write(true);
		w.Write(0); w.Write(0);
		Text(w, 0, ""); Text(w, 0, ""); Text(w, 0, "Fishing line");
		Str(w, ""); w.Write(0); w.Write(0); w.Write(0);
		w.Write(false); w.Write(false); w.Write(false); w.Write(false); w.Write(false);
		w.Write(0); w.Write(0);
		// GoldenFish, FishStamina, HookingTime, JumpingTime, TotalStamina, BonusExpPer
		w.Write(0f); w.Write(0f); w.Write(0f); w.Write(0f); w.Write(100f); w.Write(0f);
		w.Write(0);

		for (int i = 0; i < 5; i++)
			w.Write(0);
		w.Write(0);
	}

	//------------------------------------------------ scene and input
	static GameObject Asleep(string strName, params Type[] types)
	{
		GameObject go = new GameObject(strName);
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// The game up to a stage chosen on the world map: Joe with no assistant, arcade play, a fishing
	// line on. Returns once the stage's play-info popup has gone.
	static void StartStage()
	{
		GameObject global = Asleep("BF2Global", typeof(BF2Global), typeof(BF2SceneLevel), typeof(SEWebStreaming), typeof(AccountInfo),
			typeof(SettingInfo), typeof(BF2Table), typeof(InputControl), typeof(PlayObjectTransitionManager), typeof(InitData),
			typeof(SESoundTable), typeof(AnglerInfo), typeof(FishProbabiltyInfo));
		global.GetComponent<AnglerInfo>().anglerInfoDatas = new[]
		{
			new AnglerInfoData { ResourceFile = "JOE", Position = new Vector2(150, 470), maxDistance = 80, GageProgressTime = 2 }
		};
		FishProbabiltyInfo probability = global.GetComponent<FishProbabiltyInfo>();
		foreach (FishProByGrade[] nibble in new[] { probability.simulationNibble, probability.arcadeNibble })
			for (int i = 0; i < nibble.Length; i++)
				nibble[i] = new FishProByGrade { small = 100 };
		global.SetActive(true);
		GameObject sound = Asleep("SESoundManager", typeof(SESoundManager));
		GameObject audio = new GameObject("AudioSource");
		audio.AddComponent<AudioSource>();
		sound.GetComponent<SESoundManager>().prefabAudioSource = audio;
		sound.SetActive(true);
		Asleep("BFProxyServer", typeof(BFProxyServer), typeof(MultiplayData)).SetActive(true);
		Asleep("UserPlayData", typeof(UserProfileInfo), typeof(UserInventoryInfo), typeof(UserFishRecord), typeof(UserStageInfo),
			typeof(UserAquariumInfo), typeof(UserAchievement), typeof(UserStagePlayingData), typeof(UserUseCoinDataInfo),
			typeof(UserStageRankingInfo)).SetActive(true);

		// The inventory puts the line on; the world map starts the stage.
		UserInvenItem line = UserInventoryInfo.shared.GetInvenInfoItem(0, 0);
		line.Set(LINE_ID, 1, 0, 0);
		UserInventoryInfo.shared.SetEquipedInventoryItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE, line);
		UserStagePlayingData.shared.Init(StageManager.stageID, false);
		StageManager.s_angler = enANGLER.JOE;
		StageManager.s_assistant = enASSISTANT.NONE;
		StageManager.s_playMode = enSTAGE_PLAY_MODE.ARCADE;

		GameObject cam = Asleep("Main Camera", typeof(Camera), typeof(StageCamera));
		cam.tag = "MainCamera";
		cam.SetActive(true);
		Asleep("PlayObjectRoot", typeof(PlayObjectRootCreate)).SetActive(true);
		Asleep("FishInfo", typeof(FishDifficultInfo), typeof(FishGaugeInfo), typeof(PlaySinglePointInfo)).SetActive(true);
		Asleep("StageManager", typeof(StageManager)).SetActive(true);
		Asleep("GUIStageCustum", typeof(GUIStageCustum)).SetActive(true);
		Asleep("Effect", typeof(EffectCastingTarget), typeof(EffectTimingEffect)).SetActive(true);
		// The loading screen shows the stage once it is built.
		PlayObjectRoot.shared.enabled = true;

		StepUntil(() => GUIPopupFishingPlayInfo.shared.IsPlayInfoShowEnd(), 400);
	}

	static void Step(int nFrames)
	{
		for (int i = 0; i < nFrames; i++)
			EngineHost.Step(1f / BF2Global.GAME_FRAME);
	}

	static void StepUntil(Func<bool> done, int nMaxFrames)
	{
		for (int i = 0; i < nMaxFrames && !done(); i++)
			Step(1);
	}

	// A tap: down this frame, up the next.
	static void Tap(Vector2 vPos)
	{
		EngineHost.QueueTouch(new Touch { fingerId = 0, position = vPos, phase = TouchPhase.Began, tapCount = 1 });
		Step(1);
		EngineHost.QueueTouch(new Touch { fingerId = 0, position = vPos, phase = TouchPhase.Ended, tapCount = 1 });
		Step(1);
	}

	// Aims at the water and waits for the cast button.
	static void Aim()
	{
		Tap(vWater);
		StepUntil(() => GUICastingButton.shared.state == enCASTING_BUTTON_STATE.CAST_TOUCH, 60);
	}

	void AssertNoException()
	{
		string strLog = log.ToString();
		int i = strLog.IndexOf("Exception:");
		Assert.True(i < 0, i < 0 ? "" : strLog.Substring(i, Math.Min(1500, strLog.Length - i)));
	}

	//------------------------------------------------ tests
	[Fact]
	public void CastGoesFromStandThroughCastingToWaitingForABite()
	{
		StartStage();
		List<enANGLER_ACTION_STATE> states = new List<enANGLER_ACTION_STATE> { ProAngler.shared.state };
		Action record = () => { if (states[states.Count - 1] != ProAngler.shared.state) states.Add(ProAngler.shared.state); };

		Aim();
		// The cast button starts the power needle. A first cast shows the gauge's help first,
		// holding the stage until OK.
		Tap(vCastButton);
		record();
		Step(15);
		Tap(vDialogOK);
		// The second tap as the needle reaches the mark of the aimed distance.
		StepUntil(() => GUICastingGauge.shared.CheckGaugePosInExpectPower(), 120);
		Tap(vCastButton);
		record();
		for (int i = 0; i < 200 && ProAngler.shared.state != enANGLER_ACTION_STATE.WAITING_BITE; i++)
		{
			Step(1);
			record();
		}

		Assert.Equal(new[] { enANGLER_ACTION_STATE.STAND, enANGLER_ACTION_STATE.CASTING_PREPARE, enANGLER_ACTION_STATE.CASTING,
			enANGLER_ACTION_STATE.WAITING_BITE }, states);
		// Thrown with the expected power, the float lies where the player aimed.
		Assert.Equal(StageCellTouch.shared.vCastingPoint, FishingFloatAni.shared.GetPosition());
		Step(30);
		Assert.Equal(enANGLER_ACTION_STATE.WAITING_BITE, ProAngler.shared.state);
		AssertNoException();
	}

	// Left alone, the needle sweeps to the angler's limit and back to nothing: the cast fails, the
	// angler lowers the rod and stands again, the gauge and the button go. A new aim then casts.
	[Fact]
	public void CastLeftUntilTheNeedleRunsOutGoesBackToStandAndCastsAgain()
	{
		StartStage();
		Aim();
		Tap(vCastButton);
		Step(15);
		Tap(vDialogOK);
		StepUntil(() => ProAngler.shared.state != enANGLER_ACTION_STATE.CASTING_PREPARE, 200);
		Assert.Equal(enANGLER_ACTION_STATE.STAND, ProAngler.shared.state);
		StepUntil(() => GUICastingButton.shared.state == enCASTING_BUTTON_STATE.NONE, 30);
		Step(10);
		Assert.Equal(enCASTING_GAUGE_STATE.NONE, GUICastingGauge.shared.State);
		Assert.Equal((int)enANGLER_ANI.STAND_DEFAULT, ProAngler.shared.GetAnimationPlay().CurrAniIdx);

		Aim();
		Tap(vCastButton);
		Assert.Equal(enANGLER_ACTION_STATE.CASTING_PREPARE, ProAngler.shared.state);
		StepUntil(() => GUICastingGauge.shared.CheckGaugePosInExpectPower(), 120);
		Tap(vCastButton);
		StepUntil(() => ProAngler.shared.state == enANGLER_ACTION_STATE.WAITING_BITE, 200);
		Assert.Equal(enANGLER_ACTION_STATE.WAITING_BITE, ProAngler.shared.state);
		AssertNoException();
	}
}

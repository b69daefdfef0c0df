using UnityEngine;

/// <summary>
/// Scene controller of the world map. It loads the map of the player's theme under itself, so a
/// water wave can shake the whole map, starts the stage selection and plays an island opening the
/// first visit after its stage is cleared.
/// </summary>
public class WorldMapManager : PlayObjectPanel
{
	public static WorldMapManager shared = null;

	// Stage to select when the map opens, 0 for none.
	public static uint preSelectStageID = 0;

	public uint		theme = 301;
	public bool		bWorldMapUpgraded = false;

	float			fWaveEffectTime;
	float			fWaveStrength = 15f;
	float			fWaveSeqTime;
	int				iWaveSeq;

	protected override void Awake()
	{
		base.Awake();
		shared = this;

		theme = UserProfileInfo.shared.theme;
		BF2Stage.SetInitStage("Maps/WORLDMAP_" + theme + ".BFS");

		PlayObjectRoot.shared.playObjectManager.InsertToFront(this);
		BF2Stage.shared.GetCurrentMap().stageTransform.Detach();
		playObjectManager.InsertToLast(BF2Stage.shared.GetCurrentMap().stageTransform);

		// The island of 301010090 on this map is that stage's button, which the stage selection takes.
		WorldMap_Opening_AL.aniAL = theme == 301 ? BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("WORLDMAP_301010090") : null;
		gameObject.AddComponent<WorldMapSelect>();

		if(theme == 301)
		{
			// The blue hole rises after 301010070 is first cleared, Atlantis after 301010080.
			if(UserStageInfo.shared.GetStageInfo(301010070).clearCount > 0 && UserStageInfo.shared.theme1_CustumInfo.bBlueHoleOpening == false)
			{
				gameObject.AddComponent<WorldMap_Opening_BlueHole>();
			}
			else if(UserStageInfo.shared.GetStageInfo(301010080).clearCount > 0 && UserStageInfo.shared.theme1_CustumInfo.bAL_Opening == false
				&& WorldMap_Opening_AL.aniAL != null)
			{
				gameObject.AddComponent<WorldMap_Opening_AL>();
			}
		}
	}

	/// <summary>
	/// A shorter request than the wave still running is ignored; 0 stops the wave.
	/// </summary>
	public void SetWaveEffect(float fWaveEffectTime_)
	{
		if(fWaveEffectTime_ > 0 && fWaveEffectTime > fWaveEffectTime_)
		{
			return;
		}
		fWaveEffectTime = fWaveEffectTime_;
	}

	/// <summary>
	/// While the wave runs the map steps through three offsets every 0.01 s, as the stage does.
	/// </summary>
	public override void FixedPlay()
	{
		if(fWaveEffectTime > 0.0f)
		{
			fWaveEffectTime -= Time.deltaTime;
			fWaveSeqTime += Time.deltaTime;
			if(fWaveSeqTime >= 0.010f)
			{
				fWaveSeqTime = 0.0f;
				iWaveSeq = (iWaveSeq + 1) % 3;
			}
			if(iWaveSeq == 0)
			{
				SetPosition(0, -fWaveStrength);
			}
			else if(iWaveSeq == 1)
			{
				SetPosition(-fWaveStrength, fWaveStrength);
			}
			else
			{
				SetPosition(fWaveStrength, fWaveStrength);
			}
		}
		else
		{
			SetPosition(0, 0);
		}

		base.FixedPlay();
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		base.OnDestroy();
		shared = null;
	}
}

/*
 * Shows a modal detail dialog for one caught fish and can send the player from it to the world
 * map. Show adds the component to the current GUI custom object, and PrivateShow builds the
 * dialog. The dialog's height depends on the scene and the key-fish flag. It lists the mastery,
 * the catch count and the largest catch, then shows either a go-fishing button (in the Wall of
 * Fish scene, for a non-special fish) or the fish name. TouchBegin and BackPressed are installed
 * as the dialog's intercepts. Hide_End, run by the dialog once hidden, frees the panel and removes
 * the component.
 */
using UnityEngine;

public class GUIWallOfFishDetailInfo : MonoBehaviour {
	
	GUIGlobalDialog 	dialog;
	PlayObjectPanel		panel;

	SETextMesh_Play		textGoFishing;
	AnimationPlay		aniGoFishing;

	/// <summary>
	/// Kept after PrivateShow so that TouchBegin can look for stages whose fish list contains this
	/// fish.
	/// </summary>
	uint				fishID;
	
	void Awake(){
	}
	
	void PrivateShow(uint fishID_){
		fishID = fishID_;
		UserFishCatchInfo fishCatchInfo = UserFishRecord.shared.FishRecord.GetFishCatchInfo(fishID);
		
		dialog = GUIGlobalDialog.Create();
		// Table row of the largest recorded catch; it decides both the dialog height and whether
		// the go-fishing button or the name text is shown.
		BF2TableElementFish info = fishCatchInfo.maxFishInfo.GetTable();
        if (BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.WALL_OF_FISH))
		{
			dialog.Show( 0, 560f, 320f );
		}
		else if (info.bKeyFish)
		{
			dialog.Show( 0, 560f, 300f );
		}
		else
		{
			dialog.Show( 0, 560f, 280f );
		}
		
		panel = PlayObjectPanel.CreatePanel( dialog.panel );
		
		dialog.deleBeginMethod_Intercept = TouchBegin;
		dialog.deleBackPressedMethod_Intercept = BackPressed;
		
		dialog.deleHide_End = Hide_End;
		
		
		// The panel is forced to scale 1 and updated so that the world positions set below are
		// computed against the full-size dialog bounds.
		dialog.panel.SetScale( 1f );
		dialog.panel.UpdateAnimationRecursively();
		panel.UpdateAnimationRecursively();


		SETextMesh_Play sText = null;
		// A mastery value outside the four listed falls back to the same text as NOVICE.
		if (fishCatchInfo.GetMastery() == enFISH_MASTERY.NOVICE)
		{
			sText = SETextMesh_Play.CreateTextMeshPlay( panel, 408020010 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.ADEPT)
		{
			sText = SETextMesh_Play.CreateTextMeshPlay( panel, 408020020 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.EXPERT)
		{
			sText = SETextMesh_Play.CreateTextMeshPlay( panel, 408020030 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.MASTER)
		{
			sText = SETextMesh_Play.CreateTextMeshPlay( panel, 408020031 );
		}
		else
		{
			sText = SETextMesh_Play.CreateTextMeshPlay( panel, 408020010 );
		}
		sText.SetCenterAlignment();
        sText.SetWorldPosition(dialog.boundaryRect.middleTop + new Vector2(0f, 35f));

		// The icon frame index is the mastery cast to int, and the icon is a child of the mastery
		// text, 50 units below it, so it follows that text.
		SpritePlay.CreateSpritePlay( sText, BF2FilePath.BUILTIN_UI_SPLIT + "WALL_OF_FISH/UI_PROFICIENCY_ICON.ISP", (int)fishCatchInfo.GetMastery() ).SetPosition( 0f, 50f );
		

		SETextMesh_Play sText02 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020040 );
		sText02.SetCenterAlignment();
		// The "n0" format adds group separators and no decimals, so 12345 shows as 12,345 under an
		// English culture.
		sText02.textMesh.SetAppendFormatInTable( 0, fishCatchInfo.catchCount.ToString("n0") );
        sText02.SetWorldPosition(dialog.boundaryRect.middleTop + new Vector2(0f, 140f));
		
		SETextMesh_Play sText03 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020050 );
		sText03.SetCenterAlignment();
		sText03.textMesh.SetAppendFormatInTable( 0,
			fishCatchInfo.maxFishInfo.GetLocalizeWeight(),
			fishCatchInfo.maxFishInfo.GetLocalizeLength() 
			 );
		sText03.SetWorldPosition(dialog.boundaryRect.middleTop + new Vector2(0f, 170f));
		
		SETextMesh_Play sText04 = null;
		if (fishCatchInfo.GetMastery() == enFISH_MASTERY.NOVICE)
		{
			sText04 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020060 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.ADEPT)
		{
			sText04 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020070 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.EXPERT)
		{
			sText04 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020080 );
		}
		else if (fishCatchInfo.GetMastery() == enFISH_MASTERY.MASTER)
		{
			sText04 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020085 );
		}
		else
		{
			sText04 = SETextMesh_Play.CreateTextMeshPlay( panel, 408020060 );
		}
		sText04.SetCenterUpAlignment();
        sText04.SetWorldPosition(dialog.boundaryRect.middleTop + new Vector2(0f, 195f));
		
		if (BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.WALL_OF_FISH) &&
			info.IsSpecialFish() == false)
		{
			// This is the only place the button is created, so a null textGoFishing tells
			// TouchBegin that no go-fishing button exists.
			textGoFishing = SETextMesh_Play.CreateTextMeshPlay( panel, 408020090 );
			textGoFishing.SetCenterAlignment();
			textGoFishing.textMesh.SetAppendFormatInTable( 0,
				fishCatchInfo.maxFishInfo.GetLocalizeWeight(),
				fishCatchInfo.maxFishInfo.GetLocalizeLength() 
				 );
            textGoFishing.SetWorldPosition(dialog.boundaryRect.middleBottom + new Vector2(-25f, -50f));
			
			aniGoFishing = AnimationPlay.CreateAnimationPlay( textGoFishing, BF2FilePath.BUILTIN + "UI/WORLDMAP_BUTTON_OBJ.ANI", 32 );
			// Offset from the text's centre by half its width plus 40, so the button animation
			// sits just right of the text whatever its length.
			aniGoFishing.SetPosition( textGoFishing.GetSize().x/2 + 40f, -15f );
		}
		else
		{
			SETextMesh_Play sText05 = SETextMesh_Play.CreateTextMeshPlay( panel, 
				fishCatchInfo.maxFishInfo.GetTable().GetElementStrName() );
			sText05.SetCenterAlignment();
			if (info.bKeyFish)
			{
                sText05.SetWorldPosition(dialog.boundaryRect.middleBottom + new Vector2(0f, -45f));
			}
			else
			{
                sText05.SetWorldPosition(dialog.boundaryRect.middleBottom + new Vector2(0f, -35f));
			}
		}


		// The panel is left at scale 0 when PrivateShow returns, after the layout was done at full
		// size.
		dialog.panel.SetScale( 0f );
		dialog.panel.UpdateAnimationRecursively();
	}
	
	/// <summary>
	/// Entry point. The component is added to the current GUI custom object's GameObject, so
	/// Destroy(this) in Hide_End removes only this component.
	/// </summary>
	public static void Show(uint fishID_){
		GUIWallOfFishDetailInfo pThis = BF2Global.shared.GetCurrentGUICustum().gameObject.AddComponent<GUIWallOfFishDetailInfo>();
		pThis.PrivateShow(fishID_);
		
		BF2Sound.PlayButtonPush();
	}
	
	/// <summary>
	/// Hides the dialog and drops both intercepts so further input no longer reaches this
	/// component; returning true reports the key as handled.
	/// </summary>
	bool BackPressed(){
		dialog.Hide();

		dialog.deleBeginMethod_Intercept = null;
		dialog.deleBackPressedMethod_Intercept = null;

		dialog = null;
		return true;
	}
	
	/// <summary>
	/// Every touch is consumed. A touch inside the go-fishing text searches the stages for this
	/// fish; any other touch, or any touch when the button is absent, closes the dialog.
	/// </summary>
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if (textGoFishing != null)
		{		
			SERect boundary;
			textGoFishing.GetBoundaryRect( out boundary );
			if (boundary.PtInRect( touch.GetLTScreenPositionRate() ))
			{
				System.Collections.Generic.List<BF2TableElement> elements = new System.Collections.Generic.List<BF2TableElement>();

                elements.AddRange(BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101).GetElements());
                elements.AddRange(BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30201).GetElements());

				// One BF2Stage is reused for every candidate stage; UnLoad before each Load clears
				// the previous map.
				BF2Stage pStage = gameObject.AddComponent<BF2Stage>();
				foreach (BF2TableElementStage el in elements)
				{
					pStage.UnLoad();
                    pStage.Load("Maps/STAGE_" + el.UIID + "_0.BFS", true);
					BF2Stage_Cell cell = (pStage.GetMap( 0 ).GetGameData() as BF2Stage_GameData).GetCell();
					foreach (BF2CellFish fish in cell.cellTotalFish.listFish)
					{
						if (fish.fishID == fishID)
						{
							// A matching stage that cannot be played closes this dialog and opens
							// a confirm dialog instead.
							if (el.IsCanPlay() == false)
							{
								dialog.Hide();
								dialog.deleBeginMethod_Intercept = null;
								dialog = null;
								
								GUIGlobalDialog.Create_Confirm(null).Show( 408060010 );
								Destroy(pStage);
								return true;								
							}
                            // Rounds the stage ID down to a multiple of ten before the world map
                            // scene is requested, e.g. 30127 becomes 30120.
                            WorldMapManager.preSelectStageID = el.UIID - (el.UIID % 10);
							BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.WORLD_MAP );
							return true;
						}
					}
				}
				// When no stage in either folder holds the fish, the temporary stage is removed
				// and the dialog stays open.
				Destroy(pStage);
				return true;
			}
		}
		
		
		dialog.Hide();
		dialog.deleBeginMethod_Intercept = null;
		dialog = null;
		return true;
	}
	
	/// <summary>
	/// Set as deleHide_End, so it runs after the dialog has finished hiding; the panel is destroyed
	/// first so that OnDestroy finds it already null.
	/// </summary>
	private void Hide_End()
	{
		if (panel != null)
		{
			panel.Destroy();
		}
		panel = null;
		
		Destroy( this );
	}
	
	void OnDestroy()
	{
		// Panel teardown is skipped while the application is quitting.
		if (BF2Global.bOnApplicationQuit) return;
		if (panel != null)
		{
			panel.Destroy();
		}
		panel = null;
	}
}

/*
 * Shows a stage detail panel for photo-studio stages on the world map, with the map name,
 * description, a sample image, a go button and a back button. Awake builds the hidden panel and
 * registers touch and back-key handlers on the WORLDMAP_DETAIL_PHOTO_STUDIO layer. Show fills the
 * text from WorldMapSelect.shared.tableSelectedStage and fades the panel in; Hide fades it out and
 * then deactivates it. Touches count only while the panel is active and fully opaque.
 */
using UnityEngine;

public class GUIWorldMapSelectDetail_PhotoStudio : MonoBehaviour
{
	static public GUIWorldMapSelectDetail_PhotoStudio shared = null;
	PlayObjectPanel panel;
	
	SETextMesh_Play textMapName;
	SETextMesh_Play textDescription;

	SpritePlay sprBack;
	SpritePlay sprSample;
	SpritePlay sprGoPhotostudio;
	
	void Awake()
	{
		shared = this;
		panel = PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);
		// The panel starts inactive, so no input reaches it until Show turns it on.
		panel.gameObject.SetActive(false);
		
		// 맵 이름
		textMapName = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
		textMapName.SetPosition(37, 17);
		Vector3[] pos = new Vector3[2];
		pos[0] = new Vector2(0,90);
		pos[1] = new Vector2(960,90);
		Color[] colors = new Color[2];
		colors[0] = new Color(1,1,1,1);
		colors[1] = new Color(1,1,1,0);
		// A separator line at y 90 that fades from opaque to transparent across the 960-pixel
		// width.
		LinePlay.CreateLinePlay(panel, pos, colors);
		
		// Description
		textDescription = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
		textDescription.SetPosition(37,120);
		
		// 가볼까요?
		sprGoPhotostudio = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 409010010 );
		sprGoPhotostudio.SetPosition(830,590);
		
		// 촬영 샘플.
		sprSample = SpritePlay.CreateSpritePlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "PHOTOSTUDIO_SAMPLE.ISP", 0);
		sprSample.SetPosition(185,440);
		
		// 뒤로가기 버튼.
		sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
		sprBack.SetPosition(885,48);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.WORLDMAP_DETAIL_PHOTO_STUDIO);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)enINPUT_LAYER.WORLDMAP_DETAIL_PHOTO_STUDIO);
	}
	
	/// <summary>
	/// Plays the button sound, fades the panel out and clears the world map selection; it returns
	/// false while input is blocked so the back key can pass on.
	/// </summary>
	bool BackPressed()
	{
		if(!CheckInputEnable())
			return false;
		
		BF2Sound.PlayButtonPush();
		Hide();
		WorldMapSelect.shared.UnSelect();
		return true;
	}
	
	/// <summary>
	/// Rejects input while hidden or while a fade is running, since the alpha stays below 1 during
	/// the 0.5 s transition.
	/// </summary>
	bool CheckInputEnable()
	{
		if(!panel.gameObject.activeSelf)
			return false;
		
		if(panel.aniColor.a < 1)
			return false;
		
		return true;
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(!CheckInputEnable())
			return false;
		
		if(sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BackPressed();
			return true;
		}
		
		// Devices without camera support get a notice and never start the scene; otherwise loading
		// is left to the asset bundle check, which is given no result callback here.
		if(sprGoPhotostudio.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			if(!BF2Global.shared.bCameraSupport)
				GUIGlobalDialog.Create_Confirm().Show(409060100);
			else
			{
				BF2Sound.PlayButtonPush();
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.PHOTO_STUDIO);
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs when Hide's fade to alpha 0 ends, deactivating the panel.
	/// </summary>
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1,1,1,0), 0.5f, 0, PlayObjectTransitionEndDelegate);
	}

	void FixedUpdate()
	{
	}
	
	public void Show()
	{
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets("GUIWorldMapSelectDetail");
		
		BF2TableElementStage element = WorldMapSelect.shared.tableSelectedStage;
		textMapName.textMesh.SetTable(element.GetStringName());
		textDescription.textMesh.SetTable(element.GetElementStringExplain());
		textMapName.UpdateAniMatrix();
		
		SERect boundaryMyBrandName;
		textMapName.GetBoundaryRect(out boundaryMyBrandName);
		
		// Starts from alpha 0 and fades to 1 with no end callback; input is accepted once the
		// alpha reaches 1.
		panel.SetColor(new Color(1,1,1,0));
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1,1,1,1), 0.5f);
		
		panel.gameObject.SetActive(true);
	}
	
	void SetStarRecord()
	{
		// star
		if(WorldMapSelect.shared == null)
			return;
		
		if(WorldMapSelect.shared.tableSelectedStage == null)
			return;
		
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
	}

	void OnDestroy()
	{
		// During application quit the cleanup is skipped; otherwise the shared reference and this
		// layer's handlers are removed.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.WORLDMAP_DETAIL_PHOTO_STUDIO);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.WORLDMAP_DETAIL_PHOTO_STUDIO);
	}
}

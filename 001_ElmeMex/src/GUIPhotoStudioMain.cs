/*
 * Builds the photo studio selection screen under one panel: a title, a thumbnail animation, a
 * scrollable list of targets and exit/select buttons. The list holds three fixed entries, then one
 * entry per stage in table folder 30101 whose UIID is a multiple of ten, and a lock sprite marks
 * stages with no clears. TouchBegin scrolls the list, calls SelectMap to recolor entries and swap
 * the thumbnail, or on select starts a snapshot of the matching scene. The static selectID and the
 * ID-to-animation lookups are read later by GUIPhotoTakeShotPreview to build its full-size
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPhotoStudioMain : MonoBehaviour {
    const uint WORLD_MAP = 0;
    const uint AQUARIUM = 1;
    const uint SHINGEKI = 2;

    /// <summary>
    /// Static so the choice outlives this screen; GUIPhotoTakeShotPreview passes it to GetAniForID
    /// to pick the animation it draws.
    /// </summary>
    public static uint selectID = WORLD_MAP;

    PlayObjectPanel panel;
	SpritePlay      sprBG;
    SETextMesh_Play textTitle;
    AnimationPlay   aniWindowLayout;
    AnimationPlay   aniExample;
    SETextMesh_Play textExplain;
    SpritePlay      sprExit;
    SpritePlay      sprSelect;

    SETextMesh_Play textCaptionBG;
    
    SpritePlay sprUpArrow;
    SpritePlay sprDownArrow;

    public int scrollIndex = 0;
    const int SHOW_SIZE = 6;
    /// <summary>
    /// Maps each selectable ID to its list label; keys are the three fixed IDs or stage UIIDs, and
    /// a key is what SelectMap stores in selectID.
    /// </summary>
    Dictionary<uint, SETextMesh_Play> dicList = new Dictionary<uint, SETextMesh_Play>();

    /// <summary>
    /// Thumbnail lookup used by SelectMap; any ID not listed falls back to the world-map thumbnail.
    /// </summary>
    static public enPHOTOSTUDIO_ANI GetSmallAniForID( uint id ){
        switch(id){
        case WORLD_MAP: return enPHOTOSTUDIO_ANI.S_WORLDMAP;
        case AQUARIUM:  return enPHOTOSTUDIO_ANI.S_AQUARIUM;
        case SHINGEKI:  return enPHOTOSTUDIO_ANI.S_SHINGEKI;
        //ワールドマップ
        case 301010010:	return enPHOTOSTUDIO_ANI.S_MAP_1;
        case 301010020:	return enPHOTOSTUDIO_ANI.S_MAP_2;
        case 301010030:	return enPHOTOSTUDIO_ANI.S_MAP_3;
        case 301010040:	return enPHOTOSTUDIO_ANI.S_MAP_4;
        case 301010050:	return enPHOTOSTUDIO_ANI.S_MAP_5;
        case 301010060:	return enPHOTOSTUDIO_ANI.S_MAP_6;
        case 301010070:	return enPHOTOSTUDIO_ANI.S_MAP_7;
        case 301010080:	return enPHOTOSTUDIO_ANI.S_MAP_8;
        case 301010090:	return enPHOTOSTUDIO_ANI.S_MAP_9;
        }
        return enPHOTOSTUDIO_ANI.S_WORLDMAP;
    }

    /// <summary>
    /// Full-size counterpart of GetSmallAniForID with the same cases and the same world-map
    /// fallback, used by the take-shot preview and for the third fixed entry's preview index.
    /// </summary>
    static public enPHOTOSTUDIO_ANI GetAniForID( uint id ){
        switch(id){
        case WORLD_MAP: return enPHOTOSTUDIO_ANI.WORLDMAP;
        case AQUARIUM:  return enPHOTOSTUDIO_ANI.AQUARIUM;
        case SHINGEKI:  return enPHOTOSTUDIO_ANI.SHINGEKI;
        //ワールドマップ
        case 301010010:	return enPHOTOSTUDIO_ANI.MAP_1;
        case 301010020:	return enPHOTOSTUDIO_ANI.MAP_2;
        case 301010030:	return enPHOTOSTUDIO_ANI.MAP_3;
        case 301010040:	return enPHOTOSTUDIO_ANI.MAP_4;
        case 301010050:	return enPHOTOSTUDIO_ANI.MAP_5;
        case 301010060:	return enPHOTOSTUDIO_ANI.MAP_6;
        case 301010070:	return enPHOTOSTUDIO_ANI.MAP_7;
        case 301010080:	return enPHOTOSTUDIO_ANI.MAP_8;
        case 301010090:	return enPHOTOSTUDIO_ANI.MAP_9;
        }
        return enPHOTOSTUDIO_ANI.WORLDMAP;
    }

    static public SpritePlay CreatePhotoSprite( PlayObjectBase parent, enPHOTOSTUDIO_SPR index ){
        return SpritePlay.CreateSpritePlay(parent, BF2FilePath.PHOTOSTUDIO + "MINI_PHOTOSTUDIO.ISP", (int)index);
    }

    static public AnimationPlay CreatePhotoAnimation( PlayObjectBase parent, enPHOTOSTUDIO_ANI index ){
        return AnimationPlay.CreateAnimationPlay(parent, BF2FilePath.PHOTOSTUDIO + "MINI_PHOTOSTUDIO.ANI", (int)index);
    }

	void Awake () {
		sprBG = CreatePhotoSprite( GUIPhotoStudioCustum.shared, enPHOTOSTUDIO_SPR.BG );
		sprBG.SetPosition(BF2Global.ScreenW / 2f, BF2Global.ScreenH / 2f);
		sprBG.SetScale(10000,10000);

        panel = PlayObjectPanel.CreatePanel( GUIPhotoStudioCustum.shared, "GUIPhotoStudioMain" );
		
		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, 409040420, 0);
        textTitle.SetLeftCenterAlignment();
        textTitle.SetPosition(60,60);

        aniWindowLayout = CreatePhotoAnimation( panel, enPHOTOSTUDIO_ANI.TOBY );
        aniWindowLayout.SetPosition(BF2Global.ScreenW / 2f, BF2Global.ScreenH / 2f);

        aniExample = CreatePhotoAnimation( panel, enPHOTOSTUDIO_ANI.S_WORLDMAP );
        aniExample.SetPosition(300, 300);

        textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 409020050);
        textExplain.gameObject.SetActive(false);
        textExplain.SetPosition(70, 470);

		sprExit = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NO, 401010160);
        sprExit.SetPosition(160, 590);

        sprSelect = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 409010010);
        sprSelect.SetPosition(800, 590);

        textCaptionBG = SETextMesh_Play.CreateTextMeshPlay(panel, 409040370);
        textCaptionBG.SetCenterAlignment();
        textCaptionBG.SetPosition(735, 155);

        // Both arrows use one sprite; the negative Y scale flips the up arrow vertically.
        sprUpArrow = CreatePhotoSprite( panel, enPHOTOSTUDIO_SPR.ARROW );
        sprUpArrow.SetScale(1, -1);
        sprUpArrow.SetPosition(735, 197);
        sprDownArrow = CreatePhotoSprite( panel, enPHOTOSTUDIO_SPR.ARROW );
        sprDownArrow.SetPosition(735, 480);

        dicList.Add( WORLD_MAP, SETextMesh_Play.CreateTextMeshPlay(panel, 409040380) );
        dicList.Add( AQUARIUM,  SETextMesh_Play.CreateTextMeshPlay(panel, 409040390) );
        dicList.Add( SHINGEKI,  SETextMesh_Play.CreateTextMeshPlay(panel, 409040430) );

        BF2TableFolder folder = BF2Table.shared.GetFolder( TABLE_ELEMENT_TYPE.BF_STAGE, 30101 );
        foreach(BF2TableElementStage element in folder.GetElements()){
            // Only stages whose UIID is a multiple of ten become entries, e.g. 301010010 is kept
            // and 301010011 is skipped.
            if(0 != element.UIID%10){continue;}

            UserStagePlayInfo info = UserStageInfo.shared.GetStageInfo( element.UIID );

            dicList.Add( element.UIID, SETextMesh_Play.CreateTextMeshPlay(panel, 409050010) );
            dicList[element.UIID].textMesh.SetText( element.GetStringName().GetString() );
            // Uncleared stages get a lock sprite as a child of the label, 160 units left of its
            // center.
            if(0==info.clearCount){
                CreatePhotoSprite( dicList[element.UIID], enPHOTOSTUDIO_SPR.LOCK).SetPosition(-160, 0);
            }
        }

        foreach(var value in dicList.Values){ value.SetCenterAlignment();}

        SelectMap( WORLD_MAP );
        // Scrolling by -1 from index 0 clamps back to 0, so this only lays out the first SHOW_SIZE
        // entries and hides the rest.
        Scroll(-1);

        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 1001);
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 1001);
	}

    /// <summary>
    /// Returns true on both paths; when PlayObjectRoot.prevShared is set it does nothing else,
    /// otherwise it requests the world map scene through the asset bundle preparer.
    /// </summary>
    bool BackPressed(){
		if(PlayObjectRoot.prevShared != null){ return true;}
		BF2Sound.PlayButtonPush();
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
        return true;
    }

    /// <summary>
    /// Checks run in order exit, select, up arrow, down arrow, then visible list entries; the first
    /// hit consumes the touch, and a touch that hits nothing returns false.
    /// </summary>
    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
		if(sprExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			BackPressed();
			return true;
		}

		if(sprSelect.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
            // IDs with no stage table entry can always be previewed; stage IDs need at least one
            // clear, so selecting a locked stage only plays the button sound.
            BF2TableElementStage table = BF2Table.shared.GetElement_STAGE(selectID);
            bool bIsPlay = false;
            if(table == null){bIsPlay = true;}
            else{
                UserStagePlayInfo info  = UserStageInfo.shared.GetStageInfo( selectID );
                if(0 != info.clearCount){bIsPlay = true; }
            }
            if(bIsPlay){
                // Each fixed entry opens its own scene; the third also stores its full animation
                // index for the photo preview, and any stage ID is stored for the stage preview
                // scene.
                if     ( selectID == WORLD_MAP){
			        PhotoStudioMakeSnapshot.MakeSnapshot(SCENE_LEVEL_NAME.WORLD_MAP);             
                }else if( selectID == AQUARIUM){
			        PhotoStudioMakeSnapshot.MakeSnapshot(SCENE_LEVEL_NAME.AQUARIUM_PREVIEW);             
                }else if( selectID == SHINGEKI){
                    PhotoPreviewManager.photoAniIndex = (int)GetAniForID(selectID);
			        PhotoStudioMakeSnapshot.MakeSnapshot(SCENE_LEVEL_NAME.PHOTO_PREVIEW);             
                }else{
                    StagePreviewManager.stagePreview = selectID;
			        PhotoStudioMakeSnapshot.MakeSnapshot(SCENE_LEVEL_NAME.STAGE_PREVIEW);             
                }
            }

			return true;
		}

        if(-1 != sprUpArrow.checkCollisionWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
            Scroll(-1);
			return true;
        }
        if(-1 != sprDownArrow.checkCollisionWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
            Scroll(1);
			return true;
        }

        foreach(var item in dicList){
            if(!item.Value.gameObject.activeSelf){continue;}

		    if(item.Value.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
				BF2Sound.PlayButtonPush();
                SelectMap( item.Key );
			    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Moves the window by dir, clamps it, then shows only entries at positions scrollIndex to
    /// scrollIndex + SHOW_SIZE - 1, stacked 40 units apart from y 237. Example: with 12 entries
    /// scrollIndex is held at 6 at most; at scrollIndex 2, entries 2 to 7 show at y 237, 277, ...,
    /// 437 and the rest are hidden, which also keeps them out of TouchBegin.
    /// </summary>
    void Scroll( int dir ){
        scrollIndex += dir;
        if(scrollIndex<0){scrollIndex=0;}
        if((dicList.Count-SHOW_SIZE) < scrollIndex){scrollIndex=dicList.Count-SHOW_SIZE;}

        int index = -1;
        foreach(var item in dicList){
            ++index;
            if(index < scrollIndex || ((scrollIndex + SHOW_SIZE) <= index)){
                item.Value.gameObject.SetActive(false);
                continue;
            }
            item.Value.gameObject.SetActive(true);
            item.Value.SetPosition(735, 237 + 40 * (index-scrollIndex));
            item.Value.UpdateAnimationRecursively();
        }
    }

    void SelectMap( uint id ){
        if(!dicList.ContainsKey(id)){return;}

        // Recolors the previous selection with one string element's color and the new one with
        // another's; this runs before selectID is overwritten, since selectID still holds the old
        // key here.
        BF2TableElementString selectUnColor = BF2Table.shared.GetElement_STRING( 409050010 );
        dicList[selectID].textMesh.SetColor(selectUnColor.color);
        BF2TableElementString selectColor = BF2Table.shared.GetElement_STRING( 409050020 );
        dicList[id].textMesh.SetColor(selectColor.color);

        selectID = id;

        aniExample.SetAnimation((int)GetSmallAniForID(id));

        BF2TableElementStage table = BF2Table.shared.GetElement_STAGE(id);
        if(null == table){
            textExplain.gameObject.SetActive(false);
            return;
        }

        UserStagePlayInfo info  = UserStageInfo.shared.GetStageInfo( id );
        // The explanation appears only for uncleared stages, with the stage name passed twice as
        // format arguments.
        if(0 == info.clearCount){
            textExplain.textMesh.SetAppendFormatInTable( 0, table.GetStringName().GetString(), table.GetStringName().GetString());
            textExplain.gameObject.SetActive(true);
        }else{
            textExplain.gameObject.SetActive(false);
        }
    }
	void OnDestroy () {
		InputControl.shared.DEL_DelegateMethod(1001);
		InputControl.shared.DEL_DelegateMethod_BackPressed(1001);
	}
	
}

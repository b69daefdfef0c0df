/*
 * Root of the take-shot screen: it sets shared and registers with the play-object manager before
 * adding the print, preview, button and reward components, whose Awake methods parent their panels
 * to shared.
 */
using UnityEngine;

public class GUIPhotoTakeShotCustum : BF2Stage_Transform {
	public static GUIPhotoTakeShotCustum shared;
	
	protected override void Awake () {
        base.Awake();
		
		shared = this;

        PlayObjectRoot.shared.playObjectManager.Insert( 100000, this);

		gameObject.AddComponent<GUIPhotoTakeShotPrint>();
		gameObject.AddComponent<GUIPhotoTakeShotPreview>();
		gameObject.AddComponent<GUIPhotoTakeShotBtns>();
        gameObject.AddComponent<GUIAchievementReward>();
	}

    protected override void OnDestroy(){
        if(BF2Global.bOnApplicationQuit){return;}
        base.OnDestroy();

		shared = null;
    }
}

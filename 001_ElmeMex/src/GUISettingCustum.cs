/*
 * Builds the settings screen. Awake registers this stage with the play object manager at 100000
 * and creates the shared settings animation, whose collision regions the setting components test.
 * It then adds one component per setting. shared and aniOptionSetting must be set before the
 * AddComponent calls, because each component's Awake runs inside AddComponent and reads them.
 * FixedUpdate polls for multiplayer matching requests.
 */
using UnityEngine;
/* 
 Option Setting Page
 */
public class GUISettingCustum : BF2Stage_Transform {

	public static GUISettingCustum shared;
	
	public AnimationPlay aniOptionSetting;
	
    protected override void Awake()
    {
		base.Awake();
		
		shared = this;
		PlayObjectRoot.shared.playObjectManager.Insert(100000, this);
		aniOptionSetting = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING.ANI", 0);
		aniOptionSetting.SetPosition(960/2, 640/2);
        
        gameObject.AddComponent<GUISettingEffectVolume>();
        gameObject.AddComponent<GUISettingBGMVolume>();
        gameObject.AddComponent<GUISettingVibration>();
		gameObject.AddComponent<GUISettingRightHand>();
		gameObject.AddComponent<GUISettingLanguage>();		
		gameObject.AddComponent<GUISettingTwoHandPlay>();
		// The terms' row opens the provision page.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 600);
		
		SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
    }
	
	void Start()
	{
		
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(aniOptionSetting.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 105) {
			SESoundManager.shared.PlayClip(SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK));
			GUIProvisionPage.Show(null);
			return true;
		}
		return false;
	}
	
	void FixedUpdate() {
		// Runs every fixed step, so a matching request can be shown while the settings are open.
		MultiplayData.shared.CheckRequestMatchingAndShow();
	}
	
    protected override void OnDestroy()
    {
		// On application quit both the base cleanup and the handler removal are skipped.
		if(BF2Global.bOnApplicationQuit) return;
		
        base.OnDestroy();
		shared = null;
		InputControl.shared.DEL_DelegateMethod(600);
    }  
}

/*
 * Toggles vibration. Awake creates the icon, registers TouchBegin under key 603 and shows the
 * stored value, and a tap on region 100 of the icon flips bVibration and saves it.
 */
using UnityEngine;

public class GUISettingVibration : MonoBehaviour {
	AnimationPlay aniIcon;
	
	void Awake () {
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 4);
		aniIcon.SetPosition(BF2Screen.center);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 603);
		
		SetbVibration(SettingInfo.shared.bVibration);
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(aniIcon.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 100) {
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);
			
			SettingInfo.shared.bVibration = !SettingInfo.shared.bVibration;
			SettingInfo.shared.SaveToLocal();
			
			SetbVibration(SettingInfo.shared.bVibration);
			// The device vibrates once as feedback, only when the setting has just been turned on.
			if(SettingInfo.shared.bVibration) {
				UnityEngine.Handheld.Vibrate();
			}
			return true;
		}
		return false;
	}
	
	void SetbVibration(bool bOn) {
		// The icon's animation is marked ended while vibration is off.
		aniIcon.bEndAnimation = !bOn;
	}
	
	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(603);
	}
}

/*
 * Shows the language setting and cycles it. Awake creates the language icon, registers TouchBegin
 * under key 605 and shows the stored language. A tap on region 103 moves to the next language,
 * saves it and updates the icon.
 */
using UnityEngine;
/* 
 Option Setting Page
 */
public class GUISettingLanguage : MonoBehaviour {

	AnimationPlay aniIcon;

	void Awake () {
        
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 14);
		aniIcon.SetPosition(BF2Screen.center);
		
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 605);
		
		SetLanaugae(SettingInfo.shared.nLanguage);
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(GUISettingCustum.shared.aniOptionSetting.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 103) {
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);
			
			// Adds one to the enum's integer value and wraps 5 back to 0, so the setting cycles
			// through five values.
			int nLanguage = (int)SettingInfo.shared.nLanguage + 1;
			if(nLanguage==5) {  nLanguage = 0; }
			SettingInfo.shared.nLanguage = (STRING_LANGUAGE)nLanguage;
			SettingInfo.shared.SaveToLocal();
			
			SetLanaugae(SettingInfo.shared.nLanguage);
			
			return true;
		}
		
		return false;
	}
	
	void SetLanaugae(STRING_LANGUAGE nLanguage) {
		// A language without a case here leaves the icon's current animation unchanged.
		switch(nLanguage) {
		case STRING_LANGUAGE.HANGUL:
			aniIcon.SetAnimation(15);
			break;
		case STRING_LANGUAGE.ENGLISH:
			aniIcon.SetAnimation(14);
			break;
		case STRING_LANGUAGE.JAPANESE:
			aniIcon.SetAnimation(16);
			break;
		case STRING_LANGUAGE.CHINESE:
			aniIcon.SetAnimation(33);
			break;
		case STRING_LANGUAGE.CHINESE_TRADITIONAL:
			aniIcon.SetAnimation(34);
			break;
		}
	}
	
	void OnDestroy() {
		InputControl.shared.DEL_DelegateMethod(605);
	}
}

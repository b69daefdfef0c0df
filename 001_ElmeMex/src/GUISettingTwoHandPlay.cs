/*
 * Toggles two-hand play. Awake creates the icon, registers TouchBegin under key 606 and shows the
 * stored value. A tap on region 100 of the icon's own animation flips the setting and saves it.
 * SetTwoHandPlay picks the icon frame from the setting and the language.
 */
using UnityEngine;

public class GUISettingTwoHandPlay : MonoBehaviour {
	AnimationPlay aniIcon;
	
	void Awake () {
        
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 27);
		aniIcon.SetPosition(BF2Screen.center);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 606);
		
		SetTwoHandPlay(SettingInfo.shared.bTwoHandPlay);
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(aniIcon.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 100) {
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);
			
			SettingInfo.shared.bTwoHandPlay = !SettingInfo.shared.bTwoHandPlay;
			SettingInfo.shared.SaveToLocal();
			
			SetTwoHandPlay(SettingInfo.shared.bTwoHandPlay);
			return true;
		}
		return false;
	}
	
	void SetTwoHandPlay(bool bTwoHandPlay) {
		if(bTwoHandPlay) {
			// Chinese uses the English frame, and a language without a case keeps the current
			// frame.
			switch(SettingInfo.shared.nLanguage) {
			case STRING_LANGUAGE.ENGLISH:
			case STRING_LANGUAGE.CHINESE:
				aniIcon.SetAnimation(27);
				break;
			case STRING_LANGUAGE.HANGUL:
				aniIcon.SetAnimation(28);
				break;
			case STRING_LANGUAGE.JAPANESE:
				aniIcon.SetAnimation(29);
				break;
			}
		}
		else {
			switch(SettingInfo.shared.nLanguage) {
			case STRING_LANGUAGE.ENGLISH:
			case STRING_LANGUAGE.CHINESE:
				aniIcon.SetAnimation(30);
				break;
			case STRING_LANGUAGE.HANGUL:
				aniIcon.SetAnimation(31);
				break;
			case STRING_LANGUAGE.JAPANESE:
				aniIcon.SetAnimation(32);
				break;
			}
			
			// Turning the setting off shows confirm dialog 408060030. Because Awake also calls
			// this method, the dialog also appears whenever the screen opens with the setting off.
			GUIGlobalDialog.Create_Confirm(null).Show(408060030);
		}
	}
	
	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(606);
	}
}

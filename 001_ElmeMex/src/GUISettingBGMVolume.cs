/*
 * Shows the background music volume on the settings screen and steps it. Awake builds the icon and
 * a chain of five bar animations, registers TouchBegin under key 602 and draws the stored volume.
 * Each tap on collision region 102 of the settings animation raises the volume by 0.2, saves it
 * and redraws the bars. SetVolume lights one bar for each 0.2 and tells BGMScript to reread the
 * settings.
 */
using UnityEngine;

public class GUISettingBGMVolume : MonoBehaviour {
	AnimationPlay aniIcon;
	AnimationPlay[] aniVolume = new AnimationPlay[5];
	
	
	void Awake () {
        
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 2);
		aniIcon.SetPosition(BF2Screen.center);
		
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 602);
		
		int iterVolume = 1;
		for(int i=0;i<aniVolume.Length; i++) {
			if(i == 0) {
				aniVolume[i] = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 13);
			}
			else {
				// Each later bar is created on the one before it. iterVolume alternates between 1
				// and -1, so the offsets are (30,-40) and (-20,-40) in turn.
				aniVolume[i] = AnimationPlay.CreateAnimationPlay(aniVolume[i-1], BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 13);	
				aniVolume[i].linkTrackIndex = -1;
				
				aniVolume[i].SetPosition(5+25*iterVolume, -40);
				iterVolume = iterVolume*-1;
			}
			
			aniVolume[i].gameObject.SetActive(false);
		}
		
		aniVolume[0].SetPosition(620, 280);
		aniVolume[0].UpdateAnimationRecursively();
		
		SetVolume(SettingInfo.shared.fBGMVolume);
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(GUISettingCustum.shared.aniOptionSetting.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 102) {
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);
			
			float fBGMVolume = SettingInfo.shared.fBGMVolume;
			fBGMVolume += 0.2f;
			
			// From 0.8 a tap gives 1.0, which is kept. The next tap goes past 1 and wraps to 0.
			if(fBGMVolume>1) {
				fBGMVolume = 0;
			}
			
			SettingInfo.shared.fBGMVolume = fBGMVolume;
			SettingInfo.shared.SaveToLocal();
			
			SetVolume(fBGMVolume);
			return true;
		}
		
		return false;
	}
	
	void SetVolume(float fBGMVolume) {
		int iVolume = (int)(fBGMVolume*100);
		// For 0.4, (int)(0.4*100) is 40 and 40/20 is 2, so bars 0 and 1 are shown.
		int iVolume100 = iVolume/20;
		for(int i=0; i<aniVolume.Length; i++) {
			aniVolume[i].gameObject.SetActive( i < iVolume100 );
		}
		// The icon's animation is marked ended only when no bar is lit.
		aniIcon.bEndAnimation = (iVolume100==0);
        
		if(BGMScript.shared != null)
			BGMScript.shared.ChangedSettingInfo();
	}
	
	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(602);
	}
}

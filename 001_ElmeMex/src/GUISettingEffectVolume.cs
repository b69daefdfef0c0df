/*
 * Shows the sound effect volume and steps it, with key 601, collision region 101, track 12 and the
 * bar base at (400,240). Awake builds the icon and five chained bars and draws the stored volume.
 * Each tap raises the volume by 0.2, wraps it to 0 past 1, saves it and redraws. Unlike the music
 * control, it sends no notice to BGMScript.
 */
using UnityEngine;

public class GUISettingEffectVolume : MonoBehaviour {
	AnimationPlay aniIcon;
	AnimationPlay[] aniVolume = new AnimationPlay[5];
	
	
	void Awake () {
        
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 0);
		aniIcon.SetPosition(BF2Screen.center);
		
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 601);
		
		int iterVolume = 1;
		for(int i=0;i<aniVolume.Length; i++) {
			if(i == 0) {
				aniVolume[i] = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 12);
			}
			else {
				aniVolume[i] = AnimationPlay.CreateAnimationPlay(aniVolume[i-1], BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 12);	
				aniVolume[i].linkTrackIndex = -1;
				
				// iterVolume alternates between 1 and -1, giving offsets of (30,-40) and (-20,-40)
				// from the previous bar.
				aniVolume[i].SetPosition(5+25*iterVolume, -40);
				iterVolume = iterVolume*-1;
			}
			
			aniVolume[i].gameObject.SetActive(false);
		}
		
		aniVolume[0].SetPosition(400, 240);
		aniVolume[0].UpdateAnimationRecursively();
		
		SetVolume(SettingInfo.shared.fEffectVolume);
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		// The volume is saved and the bars are redrawn before the click plays, the reverse of the
		// music control's order.
		if(GUISettingCustum.shared.aniOptionSetting.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 101) {
			float fEffectVolume = SettingInfo.shared.fEffectVolume;
			fEffectVolume += 0.2f;
			
			if(fEffectVolume>1) {
				fEffectVolume = 0;
			}
			
			SettingInfo.shared.fEffectVolume = fEffectVolume;
			SettingInfo.shared.SaveToLocal();
			
			SetVolume(fEffectVolume);
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);			
			return true;
		}
		
		return false;
	}
	
	void SetVolume(float fEffectVolume) {
		int iVolume = (int)(fEffectVolume*100);
		// Integer division by 20 means any value below 0.2 lights no bar, and 1.0 lights all five.
		int iVolume100 = iVolume/20;
		for(int i=0; i<aniVolume.Length; i++) {
			aniVolume[i].gameObject.SetActive( i < iVolume100 );
		}
		// The icon's animation is marked ended only at zero volume.
		aniIcon.bEndAnimation = (iVolume100==0);
	}
	
	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(601);
	}
}

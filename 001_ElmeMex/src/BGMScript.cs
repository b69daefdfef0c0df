/*
 * Controls background music on one AudioSource. Each fixed step moves a stored volume toward the
 * music setting or toward zero, at a rate set by the fade calls, unless an absolute volume has
 * been forced. Awake publishes the instance as shared. Fade-in starts looping playback, and a
 * delayed fade-in goes through Invoke.
 */
using UnityEngine;

public class BGMScript : MonoBehaviour {

	public static BGMScript shared;
	public void SetAbsoluteSoundVolume( float fValue )
	{
		audio.volume = fValue;
		bAbsoluteSoundState = true;
	}
	
	public void ResetSoundVolume()
	{
		bAbsoluteSoundState = false;
	}
	
	float fVolume;
	float fDelayFadeIn_Time;
	bool bAbsoluteSoundState = false;
	
	void Awake() {
		shared = this;
	}
	
	float fDir = 1f;
	void FixedUpdate(){
		if( audio == null ) return;
		if( audio.isPlaying == false ) return;
		if( bAbsoluteSoundState == true ) return;
	
		// With fDir = 1/fTime the ramp reaches the full music setting in fTime seconds, whatever
		// that setting is; for example, fTime 0.5 gives fDir 2 and half a second to full.
		fVolume += Time.deltaTime * fDir * SettingInfo.shared.fBGMVolume; // avoid volume lost in timescale=0
		
		if(fVolume>=1f * SettingInfo.shared.fBGMVolume){
			fVolume = 1f * SettingInfo.shared.fBGMVolume;
		}
		if(fVolume<=0f){
			fVolume = 0f;
		}
		
		audio.volume = fVolume;
	}
	
	
	void DelayFadeIn()
	{
		SetFadeIn(fDelayFadeIn_Time);
	}
	
	public void ChangedSettingInfo()
	{
		audio.volume = fVolume * SettingInfo.shared.fBGMVolume;
	}
	
	public void SetDelayFadeIn( float fDelay, float fTime)
	{
		fDelayFadeIn_Time = fTime;
		Invoke("DelayFadeIn", fDelay);
	}
	
	
	//fTime.... 1 sec...
	public void SetFadeIn( float fTime = 0.5f ){
		audio.Play();
		audio.loop = true;
		fDir = 1f/fTime;
		CancelInvoke();
	}
	
	public void SetFadeOut( float fTime ){
		fDir = -1f/fTime;
		// CancelInvoke drops any pending delayed fade-in here, so it cannot restart the music
		// after this fade-out.
		CancelInvoke();
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}

/*
 * Drives device vibration through an Android Java plugin with three kinds of call: one-shot, a
 * randomized scratch pattern, and looping tension modes. vibrateMode records the active looping
 * mode so that repeated requests are ignored. fNoneVibTime holds the seconds since the last timed
 * vibration was requested, counting down every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageVibrate : MonoBehaviour 
{
	AndroidJavaObject vibratePlugin;
	
	public static StageVibrate shared;

	public enSTAGE_VIBRATE_MODE vibrateMode;

	public float fNoneVibTime;

	void Awake()
	{
		shared = this;
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.elmemex.support.VibratePlugin")) {
			if(jc == null)
				Debug.Log("com.elmemex.support.VibratePlugin is null");
			else
				Debug.Log("try get com.elmemex.support.VibratePlugin");
			vibratePlugin = jc.CallStatic<AndroidJavaObject>("instance");
		}
	}
	
	public void VibrateScratch(float fTime)
	{
		VibrateScratch((long)(fTime*1000.0f));
	}
	
	public void VibrateScratch(long time)
	{
		if(SettingInfo.shared.bVibration == false) return;
		
		long totalTime = time;
		List<long> list = new List<long>();
		
		list.Add(0);
		// Alternates on-gaps of 50–99 ms and off-gaps of 5–9 ms, after a leading 0, until the
		// requested time is used up, so the total can slightly overshoot. A time of 0 or less
		// leaves only the 0, and the method returns.
		while(time > 0) {
			long t1 = Random.Range(50, 100);
			time -= t1;
			list.Add(t1);
			long t2 = Random.Range(5, 10);
			time -= t2;
			list.Add(t2);
		}
		if(list.Count == 1) return;
		
		VibrateCancel();
		// One-shot patterns pass -1 here, while the looping tension modes pass 0.
		vibratePlugin.Call("VibratePattern", list.ToArray(), -1);		    
		vibrateMode = enSTAGE_VIBRATE_MODE.NONE;
		fNoneVibTime = totalTime/1000.0f;
	}

	public void Vibrate(float fTime)
	{
		Vibrate((long)(fTime*1000.0f));
	}
	
	public void Vibrate(long time)
	{
		if(SettingInfo.shared.bVibration == false) return;

		VibrateCancel();
		long[] pattern = {0, time};
		vibratePlugin.Call("VibratePattern", pattern, -1);		    
 		vibrateMode = enSTAGE_VIBRATE_MODE.NONE;
		fNoneVibTime = time/1000.0f;
	}

	public void Vibrate(enSTAGE_VIBRATE_MODE mode)
	{
		if(SettingInfo.shared.bVibration == false) return;
		
		// Asking again for the active mode is ignored, which keeps a looping pattern from
		// restarting every frame.
		if(vibrateMode == mode) {
			return;	
		}
		
		fNoneVibTime = 0.0f;
		
		vibrateMode = mode;
		switch(mode) { 
		case enSTAGE_VIBRATE_MODE.TENSION_70:
			long[] pattern = {100, 100};
			vibratePlugin.Call("VibratePattern", pattern, 0);		    
			break;
		case enSTAGE_VIBRATE_MODE.TENSION_90:
			long[] pattern2 = {50, 50};
			vibratePlugin.Call("VibratePattern", pattern2, 0);		    
			break;
		}
	}
	
    public void VibrateCancel()
    {
		vibratePlugin.Call("VibrateCancel");  
 		vibrateMode = enSTAGE_VIBRATE_MODE.NONE;
    }
	
	void FixedUpdate()
	{ 
		fNoneVibTime -= Time.deltaTime;
	}
	
	/// <summary>
	/// Stops any running vibration unless the application is quitting.
	/// </summary>
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) {
			return;
		}
		
		VibrateCancel();		
	}
}

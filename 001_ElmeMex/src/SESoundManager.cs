/*
 * Keeps a pool of 32 non-positional sound-effect channels, built from one prefab at Start and kept
 * across scene loads. PlayClip takes a clip or an SESoundTable entry, claims a channel whose clip
 * is null, sets loop, pan and volume, and returns the channel index or -1. A channel stays claimed
 * until ClearSound nulls its clip. FixedPlay does that clearing for finished, motion-changed or
 * faded channels, replays counted loops and applies the global fade. Each channel's output volume
 * is its own volume × global fVolume × the effect-volume setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SESoundSource 
{
	public GameObject gameObject;
	public AudioSource audioSource;
	/// <summary>
	/// Replays still owed after the current play; a finite count reaching 0 means the channel is
	/// freed when the sound ends.
	/// </summary>
	public int loopCount;
	public float volume;
	/// <summary>
	/// Set only for table sounds flagged bIfChangeMotionThenStop; FixedPlay clears the channel once
	/// this object reports a motion change.
	/// </summary>
	public PlayObjectBase playObjectBase_MotionChangeThenStop;
}

public class SESoundManager : MonoBehaviour
{
	static protected int maxAudioSource = 32;
	
	public static SESoundManager shared;
	
	public Object prefabAudioSource;
	protected SESoundSource[] audioSource = new SESoundSource[maxAudioSource];
	
	void Awake(){
		shared = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			audioSource[i] = new SESoundSource();
			audioSource[i].gameObject = (GameObject)Instantiate((GameObject)prefabAudioSource);
			audioSource[i].gameObject.transform.parent = transform;
			audioSource[i].gameObject.transform.localPosition = Vector3.zero;
			audioSource[i].audioSource = audioSource[i].gameObject.GetComponent<AudioSource>();
		}
		
		fDefaultMaxDistance = audioSource[0].audioSource.maxDistance;
		lastUseIndex = -1;
		DontDestroyOnLoad(transform.gameObject);
	}
	
	public bool isPlaying(SESoundInfo soundInfo)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource == null) continue;
			
			if(audioSource[i].audioSource.clip == soundInfo.audioClip
				&& audioSource[i].audioSource.isPlaying == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool isPlaying(int index)
	{
		if(index < 0 || index >= audioSource.Length) return false;
		
		return audioSource[index].audioSource.isPlaying;
	}
	
	/// <summary>
	/// Frees a channel. Removing it from the fade-out list and nulling the clip is what lets
	/// EmptyIndex hand it out again.
	/// </summary>
	void ClearSound(int index)
	{
		listFadeOutStopIndex.Remove(index);
		
		audioSource[index].audioSource.Stop();
		audioSource[index].audioSource.clip = null;
		audioSource[index].loopCount = 0;
		audioSource[index].playObjectBase_MotionChangeThenStop = null;
	}
	
	public void Stop(int index)
	{
		if(index < 0 || index >= audioSource.Length) return;
		
		ClearSound(index);
	}
	
	public void StopClip(enSoundType type, int index){
		SESoundInfo soundInfo = SESoundTable.shared.GetSoundInfo(type, index);
		if(soundInfo == null) return;
		StopClip(soundInfo.audioClip);
	}
	
	public void StopClip(AudioClip clip)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource.clip == clip)
			{
				ClearSound(i);
			}
		}
	}
	
	
	/// <summary>
	/// Uses the same wrap-around search after lastUseIndex as a ring, but here a channel is free
	/// only when its clip is null, not merely stopped. Stopped channels therefore stay reserved
	/// until cleared, and the slot at lastUseIndex is never checked.
	/// </summary>
	protected int EmptyIndex()
	{
		if(lastUseIndex < 0) lastUseIndex = 0;
		
		int index = lastUseIndex+1;
		if(index >= audioSource.Length)
			index = 0;
		
		while(index != lastUseIndex)
		{
			if(audioSource[index].audioSource.clip == null)
			{
				return index;
			}
			index++;
			if(index >= audioSource.Length)
			{
				index = 0;
			}
		}
		
		return -1;
	}
	
	public int PlayClip(enSoundType type, int index)
	{
		return PlayClip(SESoundTable.shared.GetSoundInfo(type, index));
	}
	
	public int PlayClip(SESoundInfo soundInfo)
	{
		return PlayClip(soundInfo, null);
	}
	
	public int PlayClip(SESoundInfo soundInfo, PlayObjectBase playObjectBase)
	{
		if( soundInfo == null)
		{
			return -1;
		}
		
		// A non-duplicate sound is refused with -1 while any channel is playing the same clip.
		if( soundInfo.bDuplicate == false)
		{
			foreach( SESoundSource source in audioSource )
			{
				if( source.audioSource.clip == soundInfo.audioClip && source.audioSource.isPlaying == true )
				{
					//CAN'T play duplicate sound
					return -1;
				}
			}
		}
		
		int index = EmptyIndex();
		if( index == -1 )
		{
			return -1;
		}
		
		audioSource[index].audioSource.clip = soundInfo.audioClip;
		audioSource[index].loopCount = soundInfo.LoopCnt;
		// A LoopCnt of 0 loops forever through AudioSource.loop. A positive count plays that many
		// times: 3 is stored, drops to 2 below, and FixedPlay replays the sound twice.
		audioSource[index].audioSource.loop = (soundInfo.LoopCnt==0);
		audioSource[index].volume = soundInfo.fVolume;
		audioSource[index].audioSource.volume = soundInfo.fVolume * fVolume * SettingInfo.shared.fEffectVolume;
		if(audioSource[index].loopCount>0) audioSource[index].loopCount--;
		
		audioSource[index].audioSource.pan = soundInfo.fPan;
		audioSource[index].audioSource.Play();
		lastUseIndex = index;
		
		if(soundInfo.bIfChangeMotionThenStop)
			audioSource[index].playObjectBase_MotionChangeThenStop = playObjectBase;
		else
			audioSource[index].playObjectBase_MotionChangeThenStop = null;
		
		return lastUseIndex;
	}
	
	public int PlayClip(AudioClip clip)
	{
		return PlayClip(clip, false, false);
	}
	
	public int PlayClip(AudioClip clip, bool bDuplicate)
	{
		return PlayClip(clip, false, bDuplicate);
	}
	
	/// <summary>
	/// Direct clips get unit volume, centre pan and no counted loops, and are never tied to a play
	/// object.
	/// </summary>
	public int PlayClip(AudioClip clip, bool bLoop, bool bDuplicate)
	{
		if( bDuplicate == false)
		{
			foreach( SESoundSource source in audioSource )
			{
				if( source.audioSource.clip == clip && source.audioSource.isPlaying == true )
				{
					//CAN'T play duplicate sound
					return -1;
				}
			}
		}
		
		int index = EmptyIndex();
		if( index == -1 )
		{
			return -1;
		}
		
		audioSource[index].audioSource.clip = clip;
		audioSource[index].audioSource.loop = bLoop;
		audioSource[index].loopCount = 0;
		audioSource[index].volume = 1f;
		audioSource[index].audioSource.volume = 1f * fVolume * SettingInfo.shared.fEffectVolume;
		audioSource[index].audioSource.pan = 0f;
		audioSource[index].audioSource.Play();
		lastUseIndex = index;
		
		return lastUseIndex;
	}
	
	/// <summary>
	/// Updates every channel holding this clip, playing or not, and recomputes its output with the
	/// current global fade and setting.
	/// </summary>
	public void SetVolume(SESoundInfo soundInfo, float fVolume){
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource == null) continue;
			if(audioSource[i].audioSource.clip == soundInfo.audioClip){
				audioSource[i].volume = fVolume;
				audioSource[i].audioSource.volume =
					audioSource[i].volume * this.fVolume * SettingInfo.shared.fEffectVolume;
			}
		}
	}
	
	public void AllStop(){
		for(int i=0;i<audioSource.Length;i++){
			Stop(i);
		}
	}
	
	
	public float fVolume = 1f;
	float fVolumeFadeDir = 1f;
	public float fFadeOutStopTime;	//fade out stop's total fade time
	List<int> listFadeOutStopIndex = new List<int>();
	/// <summary>
	/// This is not a Unity message, so it runs only when other code calls it.
	/// </summary>
	public void FixedPlay()
	{
		float fVolumeCache = fVolume;
		// The global fade runs at half the rate set by SetFadeIn or SetFadeOut; SetFadeOut(1)
		// gives a direction of -1 and takes 2 seconds to go from 1 to 0.
		fVolume += Time.deltaTime*0.5f*fVolumeFadeDir; // avoid volume lost in timescale=0
		
		if(fVolume>=1f){
			fVolume = 1f;
		}
		if(fVolume<=0f){
			fVolume = 0f;
		}
		
		// Only playing channels are rescaled, and only on steps where the global volume actually
		// changed.
		if(fVolumeCache!=fVolume )
		{
			for(int i=0; i<audioSource.Length; i++)
			{
				//fade out? let volume lost 
				if(audioSource[i].audioSource.isPlaying == true)
				{
					audioSource[i].audioSource.volume =
						audioSource[i].volume * fVolume * SettingInfo.shared.fEffectVolume;
				}
			}
		}
		
		// Each listed channel loses 1/fFadeOutStopTime of volume per second, so volume 1 with a
		// time of 2 stops after 2 seconds. A stopped channel stays listed until the finish check
		// below clears it.
		foreach( int nIndex in listFadeOutStopIndex)
		{
			audioSource[nIndex].volume -= Time.deltaTime/fFadeOutStopTime;
			if(audioSource[nIndex].volume <= 0f)
			{
				audioSource[nIndex].volume = 0f;
				
				audioSource[nIndex].audioSource.Stop();
				audioSource[nIndex].loopCount = 0;
			}
			else
			{
				audioSource[nIndex].audioSource.volume =
					audioSource[nIndex].volume * fVolume * SettingInfo.shared.fEffectVolume;
			}
		}
		
		//sound use finish check..
		for(int i=0; i<audioSource.Length; i++)
		{
			if( audioSource[i].audioSource.clip == null ) continue;
			if( audioSource[i].audioSource.isPlaying == false )
			{
				// A counted loop replays here once its source stops; otherwise the channel is
				// freed.
				if(audioSource[i].loopCount > 0)
				{
					audioSource[i].loopCount--;
					audioSource[i].audioSource.Play();
				}
				else
				{
					ClearSound(i);
				}
			}
			else if( audioSource[i].playObjectBase_MotionChangeThenStop != null
				&& audioSource[i].playObjectBase_MotionChangeThenStop.bMotionChangeOccur == true )
			{
				ClearSound(i);
			}
		}
	}
	
	public void SetFadeIn(float fTime){
		fVolumeFadeDir = 1f/fTime;
	}
	public void SetFadeOut(float fTime){
		fVolumeFadeDir = -1f/fTime;
	}
	
	/// <summary>
	/// Marks every currently playing channel for fade-out stop. All marked channels share one fade
	/// time, including channels listed by earlier calls.
	/// </summary>
	public void SetCurrentPlayingSound_FadeOutStop(float fTime)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource.isPlaying == true && !listFadeOutStopIndex.Contains(i))
			{
				listFadeOutStopIndex.Add(i);
			}
		}
		
		fFadeOutStopTime = fTime;
	}
	
	public void RemoveIndexInFadeOutStop(int soundIndex)
	{
		listFadeOutStopIndex.Remove(soundIndex);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	protected	int lastUseIndex;
	
	void OnLevelWasLoaded()
	{
		
	}
	
	void OnDestroy()
	{
		// During application quit the static reference is left in place.
		if( BF2Global.bOnApplicationQuit == true )
		{
			return;
		}
		
		shared = null;
	}
	
	/// <summary>
	/// Stops only playing channels owned by this object; stopped ones are freed later by FixedPlay.
	/// </summary>
	public void OnPlayObjectDestroyed(PlayObjectBase playObjectBase)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if( audioSource[i] == null ) continue;
			if( audioSource[i].playObjectBase_MotionChangeThenStop != playObjectBase ) continue;
			if( audioSource[i].audioSource.isPlaying == false ) continue;
			
			ClearSound(i);
		}
	}
	
	/// <summary>
	/// Returns the lowest-numbered playing channel with this clip, or -1.
	/// </summary>
	public int FindPlayIndexThisClip(AudioClip clip)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource.clip == clip
				&& audioSource[i].audioSource.isPlaying == true)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	protected float fDefaultMaxDistance;
}

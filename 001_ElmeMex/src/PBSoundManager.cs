/*
 * Keeps a pool of 32 positional audio channels, built from one prefab at Start and kept across
 * scene loads. PlayClip picks a free channel in round-robin order after the last one used, places
 * it at a world position and returns its index, which callers pass to isPlaying or Stop; -1 means
 * nothing was played. After each level load, every channel's max distance is set to 2 for one
 * named scene, or back to the prefab's default for any other scene.
 */
using UnityEngine;

public class PBSoundSource 
{
	public GameObject gameObject;
	public AudioSource audioSource;
}

public class PBSoundManager : MonoBehaviour
{
	static protected int maxAudioSource = 32;
	protected PBSoundSource[] audioSource = new PBSoundSource[maxAudioSource];
	
	public static PBSoundManager shared;
	
	public Object prefabAudioSource;

	void Awake(){
		shared = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			audioSource[i] = new PBSoundSource();
			audioSource[i].gameObject = (GameObject)Instantiate((GameObject)prefabAudioSource);
			audioSource[i].gameObject.transform.parent = transform;
			audioSource[i].gameObject.transform.localPosition = Vector3.zero;
			audioSource[i].audioSource = audioSource[i].gameObject.GetComponent<AudioSource>();
		}
		
		// Read from channel 0 after the pool is built, and restored by OnLevelWasLoaded outside
		// the special scene.
		fDefaultMaxDistance = audioSource[0].audioSource.maxDistance;
		lastUseIndex = -1;
		DontDestroyOnLoad(transform.gameObject);
	}
	
	public bool isPlaying(int index)
	{
		if(index < 0 || index >= audioSource.Length) return false;
		
		return audioSource[index].audioSource.isPlaying;
	}
	
	public void Stop(int index)
	{
		if(index < 0 || index >= audioSource.Length) return;
		
		audioSource[index].audioSource.Stop();
	}
	
	public void StopClip(AudioClip clip)
	{
		for(int i=0; i<audioSource.Length; i++)
		{
			if(audioSource[i].audioSource.clip == clip)
			{
				audioSource[i].audioSource.Stop();
			}
		}
	}
	
	
	/// <summary>
	/// Searches from the slot after lastUseIndex, wrapping at the end, for a channel that is not
	/// playing. It stops on reaching lastUseIndex, so that slot itself is never checked and -1
	/// comes back when all the others are busy; for example, with last 31 the search runs 0 to 30.
	/// </summary>
	protected int EmptyIndex()
	{
		if(lastUseIndex < 0) lastUseIndex = 0;
		
		int index = lastUseIndex+1;
		if(index >= audioSource.Length)
			index = 0;
		
		while(index != lastUseIndex)
		{
			if(audioSource[index].audioSource.isPlaying == false)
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
	
	public int PlayClip(AudioClip clip, Vector3 position, bool bLoop, bool bDuplicate)
	{
		// Unless duplicates are allowed, a clip already playing on any channel blocks the request
		// with -1.
		if( bDuplicate == false)
		{
			foreach( PBSoundSource source in audioSource )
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
		
		audioSource[index].audioSource.transform.position = position;
		audioSource[index].audioSource.Play();
		audioSource[index].audioSource.loop = bLoop;
		lastUseIndex = index;
		
		return lastUseIndex;
	}
	
	void FixedUpdate()
	{
		transform.position = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	protected int lastUseIndex;
	
	void OnLevelWasLoaded()
	{
		float fMaxDistance = 0f;
		if( Application.loadedLevelName == "Pet Shop")
		{
			fMaxDistance = 2f;
		}
		else
		{
			fMaxDistance = fDefaultMaxDistance;
		}
		
		for(int i=0; i<audioSource.Length; i++)
		{
			audioSource[i].audioSource.maxDistance = fMaxDistance;
		}
	}
	
	protected float fDefaultMaxDistance;
}

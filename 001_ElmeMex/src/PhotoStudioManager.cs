/*
 * Registers the photo studio instance, asks the user for webcam permission on wake, and switches
 * the background music to the world map track at start.
 */
using OpenExtensions;
using UnityEngine;

public class PhotoStudioManager : MonoBehaviour
{
	public static PhotoStudioManager shared;
	
	// Awake
	void Awake()
	{
		shared = this;
		
		// 카메라 사용 권한을 요청한다.
		Application.RequestUserAuthorization(UserAuthorization.WebCam);
	}
	
	// Start
	void Start()
	{
		// BGM 변경
		BGMScript.shared.GetComponent<AudioSource>().clip =
			SEWebStreaming.shared.GetResource("DATA/BGM/BGM_WORLDMAP/BGM_WORLDMAP") as AudioClip;
	}
	
	// OnDestroy
	void OnDestroy()
	{
		shared = null;
	}
}

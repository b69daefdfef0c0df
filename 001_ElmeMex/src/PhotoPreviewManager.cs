/*
 * Builds the mini photo studio preview animation on wake, then switches the background music clip
 * to the world map track once the scene starts.
 */
using UnityEngine;

public class PhotoPreviewManager : MonoBehaviour
{
	private AnimationPlay aniPhotoPreview;
	
	/// <summary>
	/// Static so it can be set before this scene loads; Awake passes it as the animation index.
	/// </summary>
	public static int photoAniIndex = 0;
	
	// Awake
	void Awake()
	{
		aniPhotoPreview = AnimationPlay.CreateAnimationPlay(
			PlayObjectRoot.shared,
			BF2FilePath.PHOTOSTUDIO + "MINI_PHOTOSTUDIO.ANI",
			photoAniIndex );
	}
	
	// Start
	void Start()
	{
		// BGM 변경
		BGMScript.shared.GetComponent<AudioSource>().clip =
			SEWebStreaming.shared.GetResource("DATA/BGM/BGM_WORLDMAP/BGM_WORLDMAP") as AudioClip;
	}
}

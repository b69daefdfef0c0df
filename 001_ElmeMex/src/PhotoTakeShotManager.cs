/*
 * Exposes the take-shot scene's instance through shared while it exists and switches the
 * background music to the world map track at start.
 */
using UnityEngine;

public class PhotoTakeShotManager : MonoBehaviour
{
	public static PhotoTakeShotManager shared;
	
	// Awake
	void Awake()
	{
		shared = this;
	}
	
	// Start
	void Start()
	{
		BGMScript.shared.GetComponent<AudioSource>().clip =
			SEWebStreaming.shared.GetResource("DATA/BGM/BGM_WORLDMAP/BGM_WORLDMAP") as AudioClip;
	}
	
	// OnDestroy
	void OnDestroy()
	{
		shared = null;
	}
}

/*
 * Exposes the settings scene's instance through shared while it exists and plays the second shop
 * music clip at start.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour
{
	public static SettingManager shared;
	
	// Awake
	void Awake()
	{
		shared = this;
	}
	
	// Start
	void Start()
	{
		BGMScript.shared.GetComponent<AudioSource>().clip =
			SEWebStreaming.shared.GetResource("DATA-BUILTIN/BGM/BGM_SHOP02") as AudioClip;
	}
	
	// OnDestroy
	void OnDestroy()
	{
		shared = null;
	}
}

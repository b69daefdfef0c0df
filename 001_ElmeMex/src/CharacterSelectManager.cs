/*
 * Keeps the live instance in a static field and, on start, assigns the first stage's BGM clip to
 * the BGM audio source.
 */
using UnityEngine;

public class CharacterSelectManager : MonoBehaviour
{
	public static CharacterSelectManager shared;

	void	Awake()
	{
		shared = this;
	}

	void	Start()
	{
		BGMScript.shared.GetComponent<AudioSource>().clip = SEWebStreaming.shared.GetResource("DATA/BGM/STAGE01/STAGE01") as AudioClip;
	}

	void	OnDestroy()
	{
		shared = null;
	}

}

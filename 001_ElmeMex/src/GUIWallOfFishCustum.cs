/*
 * Stage for the fish-wall screen: Awake inserts it into the root manager at 100000 and adds
 * GUIWallOfFishes. Start sets the aquarium music clip, and each FixedUpdate checks for multiplayer
 * match requests.
 */
using UnityEngine;

public class GUIWallOfFishCustum : BF2Stage_Transform {
	
	public static GUIWallOfFishCustum	shared;
	
	protected override void Awake() {
		base.Awake();
		shared = this;
		
		PlayObjectRoot.shared.playObjectManager.Insert(100000, this);

		gameObject.AddComponent<GUIWallOfFishes>();
	}
	
	void Start() 
	{
		BGMScript.shared.GetComponent<AudioSource>().clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/BGM_AQUARIUM/BGM_AQUARIUM");
	}

	void FixedUpdate()
	{
		MultiplayData.shared.CheckRequestMatchingAndShow();
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return ;

		base.OnDestroy();
		shared = null;
	}
}

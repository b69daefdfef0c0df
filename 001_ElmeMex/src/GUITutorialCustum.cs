/*
 * Acts as the root stage object for the tutorial menu scene. It registers itself, adds the menu,
 * guide and achievement reward components, sets the background music clip, and calls
 * CheckRequestMatchingAndShow each fixed step.
 */
using UnityEngine;

public class GUITutorialCustum : BF2Stage_Transform {
	public static GUITutorialCustum shared = null;
	protected override void Awake() {
		base.Awake();
		
		// Set before the AddComponent calls below, because their Awake methods run during
		// AddComponent and build panels on GUITutorialCustum.shared.
		shared = this;

		// Play Object Root에 현재 스크립트 등록.
		PlayObjectRoot.shared.playObjectManager.Insert(100000 , this);

		gameObject.AddComponent<GUITutorialMain>();
		gameObject.AddComponent<GUITutorialGuide>();
		gameObject.AddComponent<GUIAchievementReward>();
	}
	
	
	void Start() {
		BGMScript.shared.GetComponent<AudioSource>().clip = (AudioClip)SEWebStreaming.shared.GetResource( "DATA-BUILTIN/BGM/BGM_SHOP02" );
	}
	
	
	void FixedUpdate() {
		MultiplayData.shared.CheckRequestMatchingAndShow();
	}
	
	protected override void OnDestroy() {
		if(BF2Global.bOnApplicationQuit == true)		return;

		base.OnDestroy();
		shared = null;
	}
}

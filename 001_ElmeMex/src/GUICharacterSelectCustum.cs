/*
 * Builds the character-select stage: sets itself as the shared parent, joins the play-object
 * manager at 100000, adds a background animation and attaches GUICharacterSelectChars.
 */
using UnityEngine;

using ElmeMex.Lib.BigFish2; 
 
public class GUICharacterSelectCustum : BF2Stage_Transform
{
	public static GUICharacterSelectCustum shared; 
	
	protected override void Awake ()
	{
		base.Awake();
		shared = this;
		PlayObjectRoot.shared.playObjectManager.Insert(100000, this);
		
		AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_SELECT/UI_SELECT.ANI", 0);
		
		// shared must already be set here, because the added component's Awake runs at once and
		// uses it as parent.
		gameObject.AddComponent<GUICharacterSelectChars>();
		
		SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
	}
	
	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) { return; }
		base.OnDestroy();
		shared = null;
	} 
}

/*
 * Stage for the user-info screen: Awake sets shared, inserts the stage into the root play-object
 * manager at 100000, and adds GUIUserInfo, whose panel hangs under shared.
 */
using UnityEngine;

public class GUIUserInfoCustum : BF2Stage_Transform {
	
	public static GUIUserInfoCustum	shared;

	protected override void Awake() {
		base.Awake();
		shared = this;
		
		PlayObjectRoot.shared.playObjectManager.Insert(100000, this);

		gameObject.AddComponent<GUIUserInfo>();
		
		SESoundTable.shared.GetPublicSound( enSoundPublicType.UI_BTN_CLICK );
	}
	
	
	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return ;

		base.OnDestroy();
		shared = null;
	}
}

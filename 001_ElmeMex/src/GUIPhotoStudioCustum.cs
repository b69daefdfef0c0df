/*
 * Stores the instance in the static shared field, registers it with the play-object manager under
 * 100000, attaches GUIPhotoStudioMain, and clears shared on destroy unless the application is
 * quitting.
 */
using UnityEngine;

public class GUIPhotoStudioCustum : BF2Stage_Transform
{
	public static GUIPhotoStudioCustum shared;

	protected override void Awake()
	{
		base.Awake();
		shared = this;
		
		PlayObjectRoot.shared.playObjectManager.Insert(100000,this);
		
		gameObject.AddComponent<GUIPhotoStudioMain>();
	}

	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;

		base.OnDestroy();
		shared = null;
	}
}

/*
 * Ends a replayed tutorial with a confirm dialog. Confirming asks the asset-bundle preparer to
 * check the tutorial scene's bundle and download it if it is missing, while the update and touch
 * handlers do nothing.
 */
using UnityEngine;

public class GUITutorialActionState_ReTutorialEnd : ActionStepStateBase
{
	public override void		FixedUpdate()
	{
	}



	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		GUIGlobalDialog.Create_Confirm( Confirm ).Show( 408060020u );
	}

	public bool					Confirm()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.TUTORIAL );
		return true;
	}


	public override void		StateOff()
	{
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		return true;
	}
}

/*
 * Builds a hidden tutorial animation with a caption text under the stage GUI root in Awake, and
 * publishes the component through the static shared field. ShowTutorial_Hooking activates it and
 * restarts it from animation 0 with a loop count of 0, and OffTutorial_Hooking deactivates it
 * again.
 */
using UnityEngine;

public class GUIStageAlwaysTutorial : MonoBehaviour {
	public static GUIStageAlwaysTutorial shared;
	
	protected internal	AnimationPlay		aniTutorial;
	protected internal SETextMesh_Play		textHookingExplain;
	
	// Use this for initialization
	void Awake ()
	{
		shared = this;
		
		//----튜토리얼
		aniTutorial = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 0);
		aniTutorial.SetPosition(BF2Screen.center.x, 250);
		aniTutorial.gameObject.SetActive(false);
		textHookingExplain = SETextMesh_Play.CreateTextMeshPlay(aniTutorial, 406020050);
		textHookingExplain.SetCenterAlignment();
		textHookingExplain.linkTrackIndex = -1;
		textHookingExplain.SetPosition(0,330);
	}
	public void OffTutorial_Hooking()
	{
		aniTutorial.gameObject.SetActive(false);
	}
	public void ShowTutorial_Hooking()
	{
		aniTutorial.gameObject.SetActive(true);
		aniTutorial.SetAnimation(0);
		aniTutorial.bEndAnimation = false;
		aniTutorial.SetMaxLoopCnt(0);
	}	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) return;
		shared = null;
	}
}

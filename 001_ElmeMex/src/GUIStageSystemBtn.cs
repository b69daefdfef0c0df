/*
 * Shows a pause button in the controller panel that starts transparent and ignores touches until
 * Show fades it in. Touches arrive through the INGAME_SYSTEM_BTN input layer. In multiplayer a hit
 * opens a yes/no dialog whose Yes leaves the lobby and loads the main title; otherwise it opens
 * the pause popup. HideForever makes every later Show a no-op, and pausing the application opens
 * the pause popup in single play unless the button is hidden or the result popup is up.
 */
using UnityEngine;

public class GUIStageSystemBtn : MonoBehaviour {
	public	static	GUIStageSystemBtn	shared = null;
	//view
	private	SpritePlay	sprPause;
	private	bool		bHide;
	private	bool		bHideForever;
	
	// Use this for initialization
	void Awake () 
	{
		shared = this;
		sprPause = SpritePlay.CreateSpritePlay(GUIStageCustum.shared.panelController, 
			BF2FilePath.HUD+"UI_PAUSE_BUTTON.ISP", 0);
		sprPause.SetPosition(50,50);
		InputControl.shared.ADD_DelegateMethod(
			this.TouchBegin, null, null, (int)enINPUT_LAYER.INGAME_SYSTEM_BTN);
		bHide = true;
		sprPause.SetColor(new Color(1,1,1,0));
	}
	private	bool	LeaveMultiplay()
	{
		BFProxyServer.shared.Server.LeaveLobby();
		LoadingManager.bGoDirectToMulti = true;
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
		return true;
	}
	public bool	TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(bHide)
			return false;
		// The return value reports whether the touch hit the button.
		if(sprPause.checkCollisionWithPoint( touch.GetLTScreenPositionRate() ) != -1)
		{
			if(MultiplayData.shared.MultiplayActive)
				GUIGlobalDialog.Create_YesNo(this.LeaveMultiplay, null).Show(403070030);
			else
				GUIStagePause.shared.Show();
			return true;
		}
		return false;
	}
	public void Show()
	{
		if(bHideForever)
			return;
		bHide = false;
		PlayObjectTransitionColor.CreateTransitionFadeIn(sprPause, 1f, null);
	}
	public void HideForever()
	{
		bHideForever = true;
		this.Hide();
	}
	public void Hide()
	{
		bHide = true;
		PlayObjectTransitionColor.CreateTransitionFadeOut(sprPause, 1f, null);
	}
	void FixedUpdate () 
	{
	}
	void OnApplicationPause(bool bPause)
	{
		if(bHide)
			return;
		if(GUIPopupFishingResult.shared != null
			&& GUIPopupFishingResult.shared.IsShow())
			return;
		if(MultiplayData.shared.MultiplayActive)
			return;			
		if(bPause)
		{
			GUIStagePause.shared.Show();
		}
	}
	void OnDestroy()
	{
		shared = null;
		// Unregisters the touch handler that Awake added for this layer.
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.INGAME_SYSTEM_BTN);
	}
}

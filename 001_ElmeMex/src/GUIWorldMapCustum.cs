/*
 * Root GUI object of the world map scene. Awake publishes it as shared, registers it with
 * PlayObjectRoot's manager under key 100000, and attaches the world-map GUI components. When
 * multiplay is active a quick-match component is added; otherwise three select-detail components
 * are added. The IPlayObjectManager members hand back its GameObject, its object manager and its
 * stored layer.
 */
using UnityEngine;
using UILibData;

public class GUIWorldMapCustum : PlayObjectBase, IPlayObjectManager {
	
	public static GUIWorldMapCustum	shared;
	
	
	protected override void Awake () 
	{
		base.Awake();
		shared = this;
		
		PlayObjectRoot.shared.playObjectManager.Insert( 100000, this );
		
		gameObject.AddComponent<GUIWorldMapWholeViewBtns>();
		
		gameObject.AddComponent<GUIWorldMapLockInfos>();
		gameObject.AddComponent<GUIWorldMapLockInfos_Minigame>();
		
		gameObject.AddComponent<GUIAchievementReward>();

		// Only one of the two branches runs, so the quick-match component and the select-detail
		// components are never both attached.
		if( MultiplayData.shared.MultiplayActive == true )
		{
			gameObject.AddComponent<GUIWorldMapQuickMatch>();
		}
		else
		{
			gameObject.AddComponent<GUIWorldMapSelectDetail>();
			gameObject.AddComponent<GUIWorldMapSelectDetail_Minigame>();
			gameObject.AddComponent<GUIWorldMapSelectDetail_PhotoStudio>();
		}
	}	
	
	void ReceiveGiftComplete(){
	}
	
	public void FixedPlay()
	{
		playObjectManager.FixedPlay();
	}
	
	protected override void OnDestroy ()
	{
		if (BF2Global.bOnApplicationQuit) return;
		base.OnDestroy ();
		shared = null;	
	}	
	
	public GameObject GetGameObject() {return gameObject;}
	public PlayObjectManager GetPlayObjectManager() {return playObjectManager;}
	
	int		nLayerInManager;
	public void SetLayerInManager( int nLayer ) {nLayerInManager = nLayer;}
	public int GetLayerInManager() {return nLayerInManager;}
	
	public override enPlayObjectType GetPlayObjectType() {return enPlayObjectType.GUI_CUSTUM;}
	
	public void Destroy()
	{
	}
}

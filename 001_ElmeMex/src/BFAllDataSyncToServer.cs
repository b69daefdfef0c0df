/*
 * Runs a fixed chain of server syncs one after another and reports one combined success flag to
 * the caller. TrySync creates a host GameObject, and the base class's Awake registers it with the
 * proxy server and sets shared before the chain starts. Each result callback ANDs its flag into
 * bAllResult and then starts the next sync, in this order: aquarium, stage playing data,
 * achievement, inventory, minigame stage info, profile. The profile callback destroys the object
 * and passes the combined result, so one false anywhere yields false.
 */
using UnityEngine;

public class BFAllDataSyncToServer : BFPacketHandler
{

	public static BFAllDataSyncToServer shared = null;
	
	public static bool TrySync(System.Action<bool> actionResult_) {
		GameObject o = new GameObject("BFAllDataSyncToServer");
		o.AddComponent<BFAllDataSyncToServer>();
		
		shared.actionResult = actionResult_;
		shared.Sync();
		return true;
	}
	
	
	private System.Action<bool> actionResult;
	private bool bAllResult = true;
	
	private void Sync() {
		UserAquariumInfo.Shared().SyncToServer(SyncToServerResult_UserAquariumInfo);
	}
	
	private void SyncToServerResult_UserStagePlayingData(bool bResult){
		bAllResult &= bResult;
		UserAchievement.shared.SyncToServer(SyncToServerResult_UserAchievement);
	}

	private void SyncToServerResult_UserAchievement(bool bResult){
		bAllResult &= bResult;
		UserInventoryInfo.shared.SyncToServer(SyncToServerResult_UserInventoryInfo);
	}
	private void SyncToServerResult_UserInventoryInfo(bool bResult){
		bAllResult &= bResult;
		UserStageInfo.shared.SyncMinigameToServer(SyncToServerResult_StageInfoMinigame);
	}
	private void SyncToServerResult_StageInfoMinigame(bool bResult){
		bAllResult &= bResult;
		UserProfileInfo.shared.SyncToServer(SyncToServerResult_UserProfileInfo);
	}
	
	private void SyncToServerResult_UserProfileInfo(bool bResult){
		System.Action<bool> call = actionResult;
		DestroyImmediate(this.gameObject);
		
		call(bResult && bAllResult);
	}
	
	
	private void SyncToServerResult_UserAquariumInfo(bool bResult) {
		bAllResult &= bResult;
		UserStagePlayingData.shared.SyncToServer(SyncToServerResult_UserStagePlayingData);
	}
	
	protected override void Awake() {
		base.Awake();
		
		shared = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
		shared = null;
	}

}

/*
 * Sets the stage background music clip in Start. Once the full-screen fade is inactive, it offers
 * a single login prompt when not logged in, then on every later fixed step has MultiplayData show
 * pending matching requests.
 */
using UnityEngine;

public class UserInfoManager : MonoBehaviour {
	
	public static UserInfoManager shared = null;
	
	
	bool bNeedSyncToServer = true;
	
	// Use this for initialization
	void Awake () 
	{	
		shared = this;
	}
	
	void Start()
	{
		BGMScript.shared.GetComponent<AudioSource>().clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/STAGE01/STAGE01");
	}
	
	
	void FixedUpdate()
	{
		if( SEEntireFade.Shared() != null && false == SEEntireFade.Shared().gameObject.activeSelf)
		{
			if( true == bNeedSyncToServer)
			{
				// Cleared before the login check, so the prompt is offered at most once per
				// instance, logged in or not.
				bNeedSyncToServer = false;
				if( false == BFProxyServer.shared.Server.IsLogin)
				{
					GUIGlobalDialog.Create_YesNo(TrySyncToServer).Show(401070390);
				}
			}
			else {
				MultiplayData.shared.CheckRequestMatchingAndShow();
			}
		}
	}
	
	bool TrySyncToServer()
	{
		GUIGlobalLoginCheck.LoginCheckWithRetryDialog( null);
		return true;
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}

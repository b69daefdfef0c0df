using UnityEngine;

/// <summary>
/// Which scene is current, which comes next, and the two before. Every scene change goes through
/// the loading scene: GotoNextScene loads it in place of the current scene, and its LoadingManager
/// loads NextScene on top and then sets CurrentScene. Each CurrentScene change moves the previous
/// one down, so once a scene has loaded PrevScene is the loading scene and PrevPrevScene is the
/// scene the player came from.
/// </summary>
public class BF2SceneLevel : MonoBehaviour
{
	public static BF2SceneLevel shared = null;

	/// <summary>
	/// Name of the scene that holds LoadingManager.
	/// </summary>
	public const string strLoadingScene = "LOADING";

	protected string		strCurrentScene		= string.Empty;
	protected string		strPrevScene		= string.Empty;
	protected string		strPrevPrevScene	= string.Empty;
	protected string		strNextScene		= string.Empty;

	/// <summary>
	/// Where a side trip (shop, aquarium) returns to, and the main menu level to open there.
	/// </summary>
	public string				TargetScene			= null;
	public enMAINMENU_LEVEL		targetMainMenuLevel	= enMAINMENU_LEVEL.TITLE;

	/// <summary>
	/// Asks the next LoadingManager to make the user data (UserPlayData) anew, which reloads it from
	/// the current account's files. LoadingManager clears it.
	/// </summary>
	public bool				bUserPlayData		= false;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	public string CurrentScene
	{
		get
		{
			// Until the first change, the current scene is the one the engine loaded last.
			if (strCurrentScene.Length == 0)
				return Application.loadedLevelName;
			return strCurrentScene;
		}
		set
		{
			strPrevPrevScene = strPrevScene;
			strPrevScene = CurrentScene;
			strCurrentScene = value;
		}
	}

	public string PrevScene
	{
		get { return strPrevScene; }
	}

	public string PrevPrevScene
	{
		get { return strPrevPrevScene; }
	}

	public string NextScene
	{
		get { return strNextScene; }
	}

	/// <summary>
	/// With bUserPlayData_ the user data is made anew on the way (see bUserPlayData), but not on the
	/// way to a visit: the player's own aquarium data going would end it (UserAquariumInfo).
	/// </summary>
	public void GotoNextScene(string strNextScene_, bool bUserPlayData_ = false)
	{
		Debug.Log("GotoNextScene : " + CurrentScene + " -> " + strNextScene_);

		strNextScene = strNextScene_;
		if (bUserPlayData_ && !UserAquariumInfo.GetbVisitMode())
			bUserPlayData = true;

		CurrentScene = strLoadingScene;
		Application.LoadLevel(strLoadingScene);
	}

	/// <summary>
	/// Changes the scene the running load goes to; LoadingManager loads NextScene afterwards.
	/// </summary>
	public void SetNextSceneByIntercept(string strNextScene_)
	{
		strNextScene = strNextScene_;
	}

	/// <summary>
	/// Makes the current scene the one a side trip returns to, at the title level of the main menu.
	/// </summary>
	public void SetCurrentTargetScene()
	{
		TargetScene = CurrentScene;
		targetMainMenuLevel = enMAINMENU_LEVEL.TITLE;
	}

	/// <summary>
	/// Returns to TargetScene; the main menu opens at targetMainMenuLevel.
	/// </summary>
	public void GotoNextScene_Target()
	{
		if (TargetScene == SCENE_LEVEL_NAME.MAIN_TITLE)
			MainMenuManager.initMenuLevel = targetMainMenuLevel;

		GotoNextScene_TargetDirect();
	}

	/// <summary>
	/// Returns to TargetScene as it opens by itself. TargetScene is used up.
	/// </summary>
	public void GotoNextScene_TargetDirect()
	{
		string strTarget = TargetScene;
		TargetScene = null;
		GotoNextScene(strTarget);
	}

	public void GotoNextScene_PrevPrev()
	{
		GotoNextScene(PrevPrevScene);
	}

	public AsyncOperation UnLoadUnUsedAssets()
	{
		return UnLoadUnUsedAssets(string.Empty);
	}

	/// <summary>
	/// strWho only names the caller in the log.
	/// </summary>
	public AsyncOperation UnLoadUnUsedAssets(string strWho)
	{
		Debug.Log("UnLoadUnUsedAssets : " + strWho);
		return Resources.UnloadUnusedAssets();
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}

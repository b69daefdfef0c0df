using System;
using UnityEngine;

/// <summary>
/// Makes sure a scene's asset bundles are there before the scene is entered, fetching the missing
/// ones first (GUIGlobalAssetbundleDownload). Every resource of this build ships inside it
/// (SEWebStreaming reads them from Resources), so no scene ever lacks a bundle and each check
/// permits at once.
/// </summary>
public class BF2SceneAssetBundlePrepare : MonoBehaviour
{
	public static BF2SceneAssetBundlePrepare shared = null;

	public const float fFadeOutTime = 0.5f;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// actionPermit gets true when the scene may be entered. It changes no scene itself.
	/// </summary>
	public void CheckAssetBundleIfNotThenTryDownload(Action<bool> actionPermit, string strSceneName)
	{
		if (actionPermit != null)
			actionPermit(true);
	}

	/// <summary>
	/// Checks and then goes to the scene.
	/// </summary>
	public void CheckAssetBundleIfNotThenTryDownload(string strSceneName)
	{
		CheckAssetBundleIfNotThenTryDownload(strSceneName, false);
	}

	/// <summary>
	/// Checks and then goes to the scene; with is_with_fade_out the screen fades out first.
	/// </summary>
	public void CheckAssetBundleIfNotThenTryDownload(string strSceneName, bool is_with_fade_out)
	{
		CheckAssetBundleIfNotThenTryDownload(delegate(bool bPermit)
		{
			if (bPermit == false)
				return;

			if (is_with_fade_out)
				SEEntireFade.Shared().FadeOut(Color.black, fFadeOutTime, delegate() { BF2SceneLevel.shared.GotoNextScene(strSceneName); });
			else
				BF2SceneLevel.shared.GotoNextScene(strSceneName);
		}, strSceneName);
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}

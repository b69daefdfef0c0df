using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's resources by path ("DATA/07_UI/HUD/STAGE_CLEAR02", "DATA/03_CHARACTERS/X.ISP") and
/// the asset bundles that hold them. This build ships every resource inside it, so a resource is
/// read from Resources under its path, and a bundle asked for is there at once: TryGetStreaming
/// answers each one as loaded, one after the other, and counts them as it goes.
/// </summary>
public class SEWebStreaming : MonoBehaviour
{
	public static SEWebStreaming shared = null;

	Dictionary<string, AssetBundleRefCount>	dicAssetBundle		= new Dictionary<string, AssetBundleRefCount>();

	int			iRequestedCount		= 0;
	int			iRemainingCount		= 0;
	float		fCurrentProgress	= 0f;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The resource at strPath, or null when there is none.
	/// </summary>
	public UnityEngine.Object GetResource(string strPath)
	{
		return Resources.Load(strPath);
	}

	/// <summary>
	/// Each of objs names a bundle. actionResult gets every bundle with its outcome; while it runs,
	/// GetRemainingCount still counts the bundle being answered, so it is 1 for the last one.
	/// </summary>
	public void TryGetStreaming(Action<AssetBundleRefCount, bool> actionResult, params object[] objs)
	{
		iRequestedCount = objs.Length;
		iRemainingCount = objs.Length;

		foreach (object obj in objs)
		{
			string strName = obj.ToString();

			AssetBundleRefCount refCount;
			if (dicAssetBundle.TryGetValue(strName, out refCount) == false)
			{
				refCount = new AssetBundleRefCount(strName);
				dicAssetBundle.Add(strName, refCount);
			}
			refCount.iRefCount++;

			fCurrentProgress = 1f;
			actionResult(refCount, true);

			iRemainingCount--;
			fCurrentProgress = 0f;
		}
	}

	public int GetRequestedCount()
	{
		return iRequestedCount;
	}

	public int GetRemainingCount()
	{
		return iRemainingCount;
	}

	/// <summary>
	/// Progress of the bundle being fetched, 0 to 1.
	/// </summary>
	public float GetCurrentProgress()
	{
		return fCurrentProgress;
	}

	/// <summary>
	/// Drops one hold on the bundle; it is let go when nothing holds it.
	/// </summary>
	public void UnLoadAssetbundles(string strName)
	{
		AssetBundleRefCount refCount;
		if (dicAssetBundle.TryGetValue(strName, out refCount) == false)
			return;

		refCount.iRefCount--;
		if (refCount.iRefCount <= 0)
			dicAssetBundle.Remove(strName);
	}

	public void UnLoadAssetbundlesAll()
	{
		dicAssetBundle.Clear();
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}

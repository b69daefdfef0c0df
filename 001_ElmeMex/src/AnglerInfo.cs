using UnityEngine;

/// <summary>
/// Holds every angler character's tuning, one entry per enANGLER value, and lives for the whole
/// run like the other info components.
/// </summary>
public class AnglerInfo : MonoBehaviour
{
	public static AnglerInfo shared = null;

	// Indexed by enANGLER.
	public AnglerInfoData[] anglerInfoDatas = new AnglerInfoData[0];

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// An angler with no entry gets a zeroed one, so its stats add nothing.
	/// </summary>
	public AnglerInfoData GetAnglerInfo(enANGLER angler)
	{
		int index = (int)angler;
		if(index >= 0 && index < anglerInfoDatas.Length && anglerInfoDatas[index] != null)
		{
			return anglerInfoDatas[index];
		}
		Debug.LogWarning("AnglerInfo has no entry for " + angler);
		return new AnglerInfoData();
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
	}
}

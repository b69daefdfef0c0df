using UnityEngine;

[ExecuteInEditMode]
public class InitData : MonoBehaviour {
	public static InitData shared = null;
	static private bool bOnceInit = false;
	
	void Awake()
	{
		if (shared == null)
			shared = this;

		// The flag is static, so a later instance only takes over shared when none is set. Fonts,
		// screen rate and DontDestroyOnLoad run once.
		if (bOnceInit == false)
		{
			SETextMesh.InitFonts();
			DontDestroyOnLoad(this);
			BF2Screen.SetScreenRate();
			bOnceInit = true;
		}
	}
	
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;

		if (shared == this)
			shared = null;
	}
}

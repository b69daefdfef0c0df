using UnityEngine;

/// <summary>
/// The camera that draws the stage. It lives in the first scene and survives every scene change;
/// scenes switch it on and off and pick what it draws (cullingMask).
/// </summary>
public class StageCamera : MonoBehaviour
{
	public static StageCamera shared = null;

	Matrix4x4	matRegular;
	bool		bResized	= false;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// For drawing into a render texture of the layout's size: the projection takes the layout's
	/// aspect instead of the screen's (its x scale goes with 1 / aspect).
	/// </summary>
	public void SetResizeCamera()
	{
		if (bResized)
			return;

		matRegular = camera.projectionMatrix;
		Matrix4x4 matResize = matRegular;
		matResize.m00 = matRegular.m00 * camera.aspect / (BF2Global.ScreenW / BF2Global.ScreenH);
		camera.projectionMatrix = matResize;
		bResized = true;
	}

	/// <summary>
	/// Back to drawing on the screen with the projection it had.
	/// </summary>
	public void SetRegularCamera()
	{
		if (bResized == false)
			return;

		camera.projectionMatrix = matRegular;
		bResized = false;
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}

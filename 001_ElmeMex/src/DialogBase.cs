using UnityEngine;

/// <summary>
/// Shared switch of the popup camera, the scene camera named "PopupCamera" that draws popup
/// dialogs over the scene.
/// </summary>
public class DialogBase
{
	public static void ActivePopupCamera(bool bActive)
	{
		GameObject popupCamera = GameObject.Find("PopupCamera");
		if(popupCamera != null)
		{
			popupCamera.SetActive(bActive);
		}
	}
}

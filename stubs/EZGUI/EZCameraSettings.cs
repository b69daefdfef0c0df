// Stands in for EZ GUI's EZCameraSettings: a camera the UIManager casts pointer rays through, and
// the layers those rays hit.
using UnityEngine;

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
	public LayerMask mask = -1;
}
